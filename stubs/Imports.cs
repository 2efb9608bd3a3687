// Stand-in for two Unity namespaces that the game's files import but do not use (ads and social platforms):
// a namespace exists for the compiler only when it holds a type.
namespace UnityEngine.Advertisements
{
    internal static class Advertisement
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class Social
    {
    }
}

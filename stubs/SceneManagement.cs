// Stand-in for Unity's scene loading. Scenes are not engine files here: the start program registers a
// builder for each scene name, and LoadScene runs it at the end of the frame, after destroying what was
// not kept with DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static string _active, _pending;

        public static Scene GetActiveScene()
        {
            return new Scene { name = _active };
        }

        public static void LoadScene(string sceneName)
        {
            if (!Builders.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' has no builder");
            _pending = sceneName;
        }

        internal static void loadPending()
        {
            if (_pending == null)
                return;
            string scene = _pending;
            _pending = null;
            foreach (GameObject go in EngineLoop.objects.ToArray())
                if (go.transform.parent == null && !go.keep)
                    Object.Destroy(go);
            _active = scene;
            Time.timeSinceLevelLoad = 0f;
            Builders[scene]();
        }

        internal static void reset()
        {
            _active = _pending = null;
        }
    }
}

// The answers of the game's Android side (its activity and plugins are not in this program), registered
// with the bridge stand-in: the device's country and language are this machine's, and the device UUID is
// an id of this installation, made once and kept in the data folder.
using System;
using System.IO;
using UnityEngine;

public static class AndroidSide
{
    public static void Register()
    {
        string[] locale = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.')[0].Split('_');
        string language = locale.Length == 2 ? locale[0] : "en";
        string country = locale.Length == 2 ? locale[1] : "US";
        AndroidJavaObject.Answers["com.unity3d.player.UnityPlayer.currentActivity"] = args => new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
        AndroidJavaObject.Answers["com.velrovo.util.CrossManager.cross_getCountry"] = args => country;
        AndroidJavaObject.Answers["com.velrovo.util.CrossManager.cross_getLanguage"] = args => language;
        AndroidJavaObject.Answers["com.velrovo.plugins.Reward.getDeviceUuid"] = args =>
        {
            string file = Path.Combine(Application.persistentDataPath, "uuid.txt");
            if (!File.Exists(file))
                File.WriteAllText(file, Guid.NewGuid().ToString());
            return File.ReadAllText(file);
        };
    }
}

// Stand-in for the Unity engine's assets and media components (Texture2D, Sprite, TextAsset, AudioClip,
// AudioSource, Material, MeshRenderer, Camera), Resources and PlayerPrefs. Nothing is drawn or played:
// pictures are known by their size, sounds by their name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Takes the picture's size from its PNG header; false when the data is not a PNG picture.
        public bool LoadImage(byte[] data)
        {
            // JPEG data gives false here and the size stays as it was, unlike Unity, whose
            // LoadImage also decodes JPEG and loads the pixels.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
                return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is dropped, unlike Unity, whose sprite keeps it.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }

        /// <summary>
        /// Play and PlayOneShot do nothing here, unlike Unity, which plays the clip.
        /// </summary>
        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }

    public class MeshRenderer : Component
    {
        public Material material { get; set; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
    }

    public static class Resources
    {
        // Files under Resources/ beside the built program, found by their path without extension, in any case.
        public static Object Load(string path)
        {
            string root = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(root))
                return null;
            string file = Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).FirstOrDefault(f =>
                string.Equals(Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/'), path, StringComparison.OrdinalIgnoreCase));
            if (file == null)
                return null;
            string name = Path.GetFileNameWithoutExtension(file);
            if (!file.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
                return new TextAsset(File.ReadAllText(file)) { name = name };
            Texture2D texture = new Texture2D(0, 0) { name = name };
            texture.LoadImage(File.ReadAllBytes(file));
            return texture;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            if (asset is Texture2D texture && typeof(T) == typeof(Sprite))
                return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero) as T;
            return asset as T;
        }

        // Every component of that type in the loaded objects, inactive ones included.
        public static T[] FindObjectsOfTypeAll<T>()
        {
            // Only components on GameObjects in EngineLoop's list are found, unlike Unity, which
            // also returns loaded assets such as prefabs.
            return EngineLoop.objects.SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    // Values live in memory and are written on Save() to PlayerPrefs.txt in the persistent data folder,
    // one "type key=value" a line.
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> _values;
        private static string _file;

        private static Dictionary<string, object> values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (_values != null && file == _file)
                    return _values;
                _file = file;
                _values = new Dictionary<string, object>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int space = line.IndexOf(' '), equals = line.IndexOf('=');
                        if (space < 0 || equals < space)
                            continue;
                        string type = line.Substring(0, space), key = line.Substring(space + 1, equals - space - 1), value = line.Substring(equals + 1);
                        _values[key] = type == "int" ? int.Parse(value, CultureInfo.InvariantCulture) : (object)value.Replace("\\n", "\n");
                    }
                return _values;
            }
        }

        internal static void unload()
        {
            _values = null;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Nothing reaches the file unless Save is called, unlike Unity, which also saves on quit.
        /// </summary>
        public static void Save()
        {
            Dictionary<string, object> saved = values;
            File.WriteAllLines(_file, saved.Select(p => (p.Value is int ? "int " : "string ") + p.Key + "="
                + Convert.ToString(p.Value, CultureInfo.InvariantCulture).Replace("\n", "\\n")));
        }
    }
}

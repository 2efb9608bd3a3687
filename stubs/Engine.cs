// Stand-in for the Unity player loop: MonoBehaviour messages (Awake, OnEnable, Start, FixedUpdate, Update,
// OnDisable, OnDestroy), coroutines, Time, Input, Application, Screen and Debug. Written for this program;
// EngineLoop is what the start program drives in place of the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override void resetState()
        {
            awoken = started = false;
            coroutines = new List<Coroutine>();
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return start(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = EngineLoop.find(GetType(), methodName, 0);
            return start((IEnumerator)method.Invoke(this, null), methodName);
        }

        private Coroutine start(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(routine, methodName);
            coroutines.Add(co);
            co.resume();
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines.Where(c => c.methodName == methodName))
                co.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines)
                co.done = true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly string methodName;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private int _waitFrame;
        private float _waitUntil;
        internal bool done;

        internal Coroutine(IEnumerator routine, string methodName)
        {
            _stack.Push(routine);
            this.methodName = methodName;
        }

        internal bool waitsForDownload
        {
            get { return !done && _wait is WWW; }
        }

        // Resumes the routine when what it waits for has come, in the frame's update or end-of-frame phase.
        internal void step(bool endOfFrame)
        {
            if (done)
                return;
            bool ready;
            if (_wait is WaitForEndOfFrame)
                ready = endOfFrame;
            else if (endOfFrame)
                ready = false;
            else if (_wait is WaitForSeconds)
                ready = Time.time >= _waitUntil;
            else if (_wait is WWW www)
                ready = www.isDone;
            else if (_wait is Coroutine co)
                ready = co.done;
            else
                ready = _waitFrame < Time.frameCount;
            if (ready)
                resume();
        }

        internal void resume()
        {
            while (!done)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    // Logged as an error; the coroutine ends, as in Unity.
                    Debug.LogError(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    done = _stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _wait = top.Current;
                _waitFrame = Time.frameCount;
                if (_wait is WaitForSeconds w)
                    _waitUntil = Time.time + w.seconds;
                return;
            }
        }
    }

    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> _methods = new Dictionary<(Type, string, int), MethodInfo>();

        // Every live GameObject, in the order they were made.
        public static IReadOnlyList<GameObject> Objects
        {
            get { return objects; }
        }

        // True while a coroutine waits for a download.
        public static bool WaitingForDownloads
        {
            get { return scripts(objects.ToArray(), false).Any(mb => mb.coroutines.Any(c => c.waitsForDownload)); }
        }

        // One frame of the player: Start, FixedUpdate, Update, coroutines, end of frame, then a pending scene load.
        public static void Frame(float seconds)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.timeSinceLevelLoad += Time.deltaTime;
            GameObject[] snapshot = objects.ToArray();
            foreach (MonoBehaviour mb in scripts(snapshot, true))
                if (!mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    call(mb, "Start");
                }
            // FixedUpdate is sent exactly once a frame, unlike Unity, which sends it zero or more
            // times to keep a fixed timestep, and LateUpdate is never sent.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour mb in scripts(snapshot, true))
                    if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                        call(mb, message);
            foreach (bool endOfFrame in new[] { false, true })
                foreach (MonoBehaviour mb in scripts(snapshot, false))
                {
                    foreach (Coroutine co in mb.coroutines.ToArray())
                        if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                            co.step(endOfFrame);
                    mb.coroutines.RemoveAll(c => c.done);
                }
            Input.endFrame();
            SceneManagement.SceneManager.loadPending();
        }

        // Sends a message (as the engine does, e.g. OnApplicationPause) to every active script.
        public static void Broadcast(string methodName, object value)
        {
            foreach (MonoBehaviour mb in scripts(objects.ToArray(), true))
                if (mb.enabled && mb.gameObject.activeInHierarchy)
                    call(mb, methodName, value);
        }

        // Ends everything: all objects (kept ones too, and those that their OnDisable or OnDestroy makes), time,
        // input and cached PlayerPrefs, as at a fresh launch.
        public static void Reset()
        {
            while (objects.Count > 0)
                foreach (GameObject go in objects.ToArray())
                    destroy(go.transform.root.gameObject);
            Time.timeScale = 1f;
            Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0f;
            Input.endFrame();
            PlayerPrefs.unload();
            SceneManagement.SceneManager.reset();
            Application.hasQuit = false;
        }

        private static IEnumerable<MonoBehaviour> scripts(GameObject[] snapshot, bool liveOnly)
        {
            foreach (GameObject go in snapshot)
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!liveOnly || !mb.destroyed)
                        yield return mb;
        }

        internal static MethodInfo find(Type type, string name, int argCount)
        {
            if (_methods.TryGetValue((type, name, argCount), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            return _methods[(type, name, argCount)] = found;
        }

        // Calls a message by name, private methods included; a method with one parameter gets the value.
        // An exception is logged as an error and the rest goes on, as in Unity.
        internal static void call(MonoBehaviour mb, string name, object value = null)
        {
            MethodInfo method = find(mb.GetType(), name, 0);
            object[] args = null;
            if (method == null && (method = find(mb.GetType(), name, 1)) != null)
                args = new[] { value };
            if (method == null)
                return;
            try
            {
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void awake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.live)
                call(mb, "OnEnable");
        }

        // The object has become active in the hierarchy: Awake (first time) and OnEnable, then its children.
        internal static void activate(GameObject go)
        {
            if (go.live || !go.activeInHierarchy)
                return;
            go.live = true;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (go.live)
                    awake(mb);
            foreach (Transform child in go.transform.children.ToArray())
                activate(child.gameObject);
        }

        // The object is no longer active in the hierarchy: its coroutines stop and OnDisable is sent.
        internal static void deactivate(GameObject go)
        {
            if (!go.live)
                return;
            go.live = false;
            foreach (Transform child in go.transform.children.ToArray())
                deactivate(child.gameObject);
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                mb.StopAllCoroutines();
                if (mb.awoken && mb.enabled)
                    call(mb, "OnDisable");
            }
        }

        internal static void destroy(GameObject go)
        {
            if (go.destroyed)
                return;
            deactivate(go);
            destroyTree(go);
            go.transform.setParent(null);
        }

        private static void destroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                destroyTree(child.gameObject);
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                mb.StopAllCoroutines();
                if (mb.awoken)
                    call(mb, "OnDestroy");
            }
            foreach (Component c in go.components)
                c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// Only these two keys exist here, while Unity's KeyCode has a value for every key.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return _keysDown.Contains(key);
        }

        // Touches reach the game as pointer events (the start program's drag), not as mouse buttons.
        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        // Set by the start program: the key counts as pressed during the next frame.
        public static void PressKey(KeyCode key)
        {
            _keysDown.Add(key);
        }

        internal static void endFrame()
        {
            _keysDown.Clear();
        }
    }

    public static class Application
    {
        internal static bool hasQuit;

        // The folder named by UNITY_PERSISTENT_DATA_PATH, else persistent/ under the working folder.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Directory.GetCurrentDirectory(), "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool isQuitting
        {
            get { return hasQuit; }
        }

        // No store or browser here: the address is logged.
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }

        /// <summary>
        /// Only logs and sets the flag, and the program keeps running, unlike Unity, where the
        /// player closes.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            hasQuit = true;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes whatever the display, unlike Unity, which reports the current screen.
        /// </summary>
        public static int width
        {
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("[log] " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("[error] " + message);
        }
    }
}

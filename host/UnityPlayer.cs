// Plays the Unity player's part for the game: boots it, runs frames (30 a second of game time) and passes
// on a player's input, given as typed commands (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class UnityPlayer
{
    private const float FrameTime = 1f / 30f;

    // A fresh launch: the Android activity's messages at launch (each "OBJECT METHOD VALUE"), the downloads
    // they start, then AgreeScene until the terms are agreed, else MainScene.
    public static void Boot(IEnumerable<string> sends)
    {
        EngineLoop.Reset();
        Scenes.Register();
        AndroidSide.Register();
        _ = CrossManager.Instance;
        foreach (string send in sends)
            Run("send " + send, Console.Out);
        do
            EngineLoop.Frame(FrameTime);
        while (EngineLoop.WaitingForDownloads);
        SceneManager.LoadScene(PlayerInfo.Instance.isAgreeInfo ? "MainScene" : "AgreeScene");
        frame();
    }

    // Runs one command; false when it ends the program.
    public static bool Run(string line, TextWriter output)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return true;
        switch (words[0])
        {
            case "click":
                click(words[1], words[2], words.Length > 3 ? words[3] : null, output);
                break;
            case "drag":
                drag(words[1], float.Parse(words[2], CultureInfo.InvariantCulture), output);
                break;
            case "key":
                if (words[1] != "escape")
                    throw new ArgumentException("only the escape key (Android back) is known");
                Input.PressKey(KeyCode.Escape);
                break;
            case "wait":
                for (int i = (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) * 30); i > 1; i--)
                    EngineLoop.Frame(FrameTime);
                break;
            case "send":
                required(words[1], output)?.SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                break;
            case "pause":
                EngineLoop.Broadcast("OnApplicationPause", true);
                break;
            case "popup":
                UIManager.Instance.showPopup(words[1], words.Length > 2 ? int.Parse(words[2]) : 0);
                break;
            case "multi":
                GameManager.Instance.gameMode = GameManager.GameModeType.MULTI;
                GameManager.Instance.isBonusStage = false;
                GameManager.Instance.enemyName = words[1];
                GameManager.Instance.enemyNational = words[2];
                GameManager.Instance.isComputer = true;
                UIManager.Instance.changeScene("GameScene");
                break;
            case "roll":
                roll(words.Skip(1).Select(int.Parse), output);
                break;
            case "show":
                foreach (GameObject go in EngineLoop.Objects.Where(o => o.transform.parent == null && o.activeSelf).ToArray())
                    show(go.transform, 0, output);
                return true;
            case "prefs":
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                output.WriteLine(File.Exists(file) ? File.ReadAllText(file).TrimEnd() : "(no saved PlayerPrefs)");
                return true;
            case "quit":
                PlayerPrefs.Save();
                return false;
            default:
                throw new ArgumentException("unknown command: " + words[0]);
        }
        frame();
        return true;
    }

    // One frame, and one more when it loaded a scene, so that the new scene's Start has run.
    private static void frame()
    {
        string scene = SceneManager.GetActiveScene().name;
        EngineLoop.Frame(FrameTime);
        if (SceneManager.GetActiveScene().name != scene)
            EngineLoop.Frame(FrameTime);
    }

    private static GameObject find(string name)
    {
        return EngineLoop.Objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    private static GameObject required(string name, TextWriter output)
    {
        GameObject go = find(name);
        if (go == null)
            output.WriteLine(name + ": no such active object");
        return go;
    }

    // A button press: the method of that name on the object's scripts, else on those of the object holding it
    // (public, as a button's target is).
    private static void click(string name, string methodName, string arg, TextWriter output)
    {
        GameObject go = required(name, output);
        if (go == null)
            return;
        Button button = go.GetComponent<Button>();
        if (button != null && (!button.enabled || !button.interactable))
        {
            output.WriteLine(name + ": the button is locked");
            return;
        }
        for (Transform holder = go.transform; holder != null; holder = holder.parent)
        {
            foreach (MonoBehaviour script in holder.GetComponentsInChildren<MonoBehaviour>().Where(s => s.transform == holder))
            {
                MethodInfo method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                if (method == null)
                    continue;
                ParameterInfo[] parameters = method.GetParameters();
                object[] args = parameters.Length == 0 ? null : new[] { argument(parameters[0].ParameterType, arg, go) };
                try
                {
                    method.Invoke(script, args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
        output.WriteLine(name + ": no script there has " + methodName);
    }

    private static object argument(Type type, string arg, GameObject go)
    {
        if (typeof(Component).IsAssignableFrom(type))
            return go.GetComponent(type);
        if (type.IsEnum)
            return Enum.Parse(type, arg);
        return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
    }

    // Pointer down, one drag of dy, the finger stops, pointer up.
    private static void drag(string name, float dy, TextWriter output)
    {
        GameObject go = required(name, output);
        if (go == null)
            return;
        foreach (Component c in go.GetComponentsInChildren<Component>().Where(s => s.gameObject == go))
        {
            (c as IPointerDownHandler)?.OnPointerDown(new PointerEventData());
            (c as IDragHandler)?.OnDrag(new PointerEventData { delta = new Vector2(0, dy) });
            (c as IDragHandler)?.OnDrag(new PointerEventData());
            (c as IPointerUpHandler)?.OnPointerUp(new PointerEventData());
        }
    }

    // A throw, as the engine would report it: the ball enters each pin group's trigger, meets the listed
    // pins, then drops into the pit behind them.
    private static void roll(IEnumerable<int> pins, TextWriter output)
    {
        GameObject ball = required("Ball", output), pit = required("Pit", output);
        if (ball == null || pit == null)
            return;
        if (Game.Instance.currentPlayer == (int)Game.Player.MULTI)
        {
            output.WriteLine("the opponent's ball: the computer throws it");
            return;
        }
        if (!ball.GetComponent<BallControl>().throwBall())
        {
            output.WriteLine("the ball can't be thrown now");
            return;
        }
        Collider ballCollider = ball.GetComponent<Collider>();
        foreach (PinControl group in EngineLoop.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<PinControl>()).Where(c => c != null))
            group.gameObject.SendMessage("OnTriggerEnter", ballCollider);
        foreach (int number in pins)
        {
            GameObject pin = find("Pin " + number);
            if (pin == null)
            {
                output.WriteLine("Pin " + number + " is not standing");
                continue;
            }
            ball.SendMessage("OnTriggerEnter", pin.GetComponent<Collider>());
            pin.SendMessage("OnCollisionEnter", new Collision(ball));
        }
        ball.SendMessage("OnTriggerEnter", pit.GetComponent<Collider>());
    }

    // The active objects as a tree, with their texts, sprites and button states; a hidden (scaled to
    // nothing) screen is shown without its content. Outside the UI, objects without parts are left out.
    private static void show(Transform t, int depth, TextWriter output)
    {
        if (t.childCount == 0 && t.root.name != "Canvas" && t.GetComponent<Graphic>() == null)
            return;
        List<string> parts = new List<string> { new string(' ', depth * 2) + t.name };
        foreach (Component c in t.gameObject.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == t.gameObject))
        {
            string off = (c is Behaviour b && !b.enabled ? "(off)" : "") + (c is Graphic g && g.color.a < 1 ? "(alpha " + g.color.a.ToString("0.##", CultureInfo.InvariantCulture) + ")" : "");
            if (c is Text text)
                parts.Add("text" + off + "=\"" + text.text.Replace("\n", "\\n") + "\"");
            else if (c is Image image)
                parts.Add("image" + off + "=" + (image.sprite != null ? image.sprite.name : "none"));
            else if (c is Button button)
                parts.Add(button.enabled && button.interactable ? "button" : "button(locked)");
        }
        bool hidden = t.localScale == Vector3.zero;
        output.WriteLine(string.Join("  ", parts) + (hidden ? "  (hidden)" : ""));
        if (!hidden)
            foreach (Transform child in t)
                if (child.gameObject.activeSelf)
                    show(child, depth + 1, output);
    }
}

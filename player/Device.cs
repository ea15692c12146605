// The device around the game: a finger on the screen, the back key, the app leaving and regaining
// focus, turning the device, taps on buttons, and what the screen shows. The start runs the typed commands through it,
// and the tests drive the game with it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Device
{
    public const float FrameTime = 1f / 60f;

    // Plays frames for the given seconds, stopping if the game quits.
    public static void Wait(float seconds)
    {
        int frames = Mathf.RoundToInt(seconds / FrameTime);
        for (int i = 0; i < frames && !Application.hasQuit; i++) Engine.Frame(FrameTime);
    }

    public static void Hold(float seconds)
    {
        Input.touching = true;
        Wait(seconds);
        Input.touching = false;
    }

    public static void Back()
    {
        Input.PressKey(KeyCode.Escape);
        Engine.Frame(FrameTime);
    }

    // The device is turned; where it stands in a screen orientation, auto-rotation turns the
    // screen with it.
    public static void Turn(DeviceOrientation orientation)
    {
        Input.deviceOrientation = orientation;
        ScreenOrientation screen;
        if (Enum.TryParse(orientation.ToString(), out screen)) UnityEngine.Screen.orientation = screen;
    }

    // Taps the button whose On Click calls "Type.Method" or "Type[i].Method" on the i-th active
    // component of that type, as NGUI would. A button that is hidden, disabled or on a panel that
    // is not showing does not answer. Returns what happened.
    public static string Press(string target)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0) return "no such button: " + target;
        string typeName = target.Substring(0, dot);
        string method = target.Substring(dot + 1);
        int index = 0;
        int bracket = typeName.IndexOf('[');
        if (bracket >= 0)
        {
            index = int.Parse(typeName.Substring(bracket + 1, typeName.Length - bracket - 2), CultureInfo.InvariantCulture);
            typeName = typeName.Substring(0, bracket);
        }
        Type type = typeof(GameControl).Assembly.GetType(typeName);
        if (type == null) return "no such button: " + target;
        MethodInfo handler = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
        if (handler == null) return "no such button: " + target;
        UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(type);
        if (index >= found.Length) return "not on screen: " + target;
        Component component = (Component)found[index];
        if (!Showing(component) || !Enabled(component, typeName + "." + method)) return "not on screen: " + target;
        handler.Invoke(component, null);
        return "pressed " + target;
    }

    // A component on a panel answers only while that panel shows.
    static bool Showing(Component component)
    {
        for (Transform t = component.transform; t != null; t = t.parent)
        {
            foreach (KeyValuePair<Type, string> panel in Scene.Keys)
            {
                Component owner = t.GetComponent(panel.Key);
                if (owner != null) return panel.Value == null || PanelShowing(owner, panel.Value);
            }
        }
        return true;
    }

    // A panel shows while its key does and its last animation was not a hiding one (the two buy
    // popups share one key).
    static bool PanelShowing(Component panel, string key)
    {
        if (!GameUIManager.IsShowing(key)) return false;
        Animator anim = panel.GetComponent<Animator>();
        string trigger = anim == null ? null : anim.lastTrigger;
        return trigger == null ? key != "Buy" : !trigger.StartsWith("Hide") && !trigger.EndsWith("Outro");
    }

    static bool Enabled(Component component, string handler)
    {
        string[] fields;
        if (!Scene.Buttons.TryGetValue(handler, out fields)) return true;
        foreach (string name in fields)
        {
            FieldInfo field = component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object widget = field.GetValue(component);
            UIButton button = widget as UIButton;
            if (button != null && button.isEnabled && button.gameObject.activeInHierarchy) return true;
            GameObject go = widget as GameObject;
            if (go != null && go.activeInHierarchy) return true;
        }
        return false;
    }

    // What the screen shows: the panels showing and the text of their active labels, the texts of
    // the run, coins, stars, distance, the music playing and the screen's orientation.
    public static string Screen()
    {
        StringBuilder text = new StringBuilder();
        List<string> showing = new List<string>();
        foreach (KeyValuePair<Type, string> panel in Scene.Keys)
        {
            UnityEngine.Object[] found = UnityEngine.Object.FindObjectsOfType(panel.Key);
            if (found.Length == 0) continue;
            Component component = (Component)found[0];
            string labels;
            if (panel.Value != null && PanelShowing(component, panel.Value))
                labels = Labels(component, null);
            else if (panel.Key == typeof(GameUIAchievementPopup) && component.GetComponent<Animator>().isPlaying)
                labels = Labels(component, Popup(component.GetComponent<Animator>().lastTrigger));
            else
                continue;
            showing.Add(panel.Key.Name);
            text.Append(panel.Key.Name).Append(": ").Append(labels).Append('\n');
        }
        foreach (Type worldText in new[] { typeof(PositionLine), typeof(InGameText), typeof(CoinEffect) })
        {
            foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(worldText))
                text.Append(worldText.Name).Append(": ").Append(Labels((Component)found, null)).Append('\n');
        }
        GameData data = Singleton<GameData>.Instance;
        NewGameManager game = Singleton<NewGameManager>.Instance;
        int distance = game.IsInGameplay && !game.IsGameOver ? game.InProgressDistance : game.LastDistance;
        text.Append("coins: ").Append((int)data.playerData.Coins).Append("  stars: ").Append((int)data.playerData.Stars)
            .Append("  distance: ").Append(distance).Append(" m\n");
        text.Append("music: ").Append(Music()).Append('\n');
        text.Append("orientation: ").Append(UnityEngine.Screen.orientation).Append('\n');
        return "panels: " + string.Join(", ", showing) + "\n" + text;
    }

    // The popup shows the part its last animation plays.
    static string Popup(string trigger)
    {
        if (trigger == "UnlockWorldEnable") return "unlockWorld";
        if (trigger == "UnlockPlaneEnable") return "unlockPlane";
        return "achieve";
    }

    static string Labels(Component root, string part)
    {
        List<string> texts = new List<string>();
        foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
        {
            if (part != null && label.name.IndexOf(part, StringComparison.OrdinalIgnoreCase) < 0) continue;
            if (!string.IsNullOrEmpty(label.text)) texts.Add(label.text.Replace("\n", " "));
        }
        foreach (TextMesh mesh in root.GetComponentsInChildren<TextMesh>())
        {
            if (!string.IsNullOrEmpty(mesh.text)) texts.Add(mesh.text);
        }
        return string.Join(" | ", texts);
    }

    static string Music()
    {
        foreach (AudioSource source in SoundManager.Instance.GetComponentsInChildren<AudioSource>())
        {
            if (source.transform.parent.name == "BGM" || source.gameObject.name == "BGM")
            {
                if (source.clip == null) return "none";
                return source.isPlaying ? source.clip.name : source.clip.name + " (paused)";
            }
        }
        return "none";
    }

    // Runs one typed command; false if it is not one.
    public static bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        float seconds;
        switch (words[0])
        {
            case "wait":
                if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return false;
                Wait(seconds);
                return true;
            case "hold":
                if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return false;
                Hold(seconds);
                return true;
            case "press":
                if (words.Length != 2) return false;
                Console.Error.WriteLine(Press(words[1]));
                return true;
            case "back":
                Back();
                return true;
            case "background":
                Engine.Pause(true);
                return true;
            case "foreground":
                Engine.Pause(false);
                return true;
            case "screen":
                Console.Write(Screen());
                return true;
            case "turn":
                if (words.Length != 2 || !Enum.IsDefined(typeof(DeviceOrientation), words[1])) return false;
                Turn((DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), words[1]));
                return true;
            case "quit":
                Application.Quit();
                Engine.Frame(FrameTime);
                return true;
        }
        return false;
    }
}

// The host: does the part that Unity plays. It registers the scenes, loads MainMenu as a build
// would, and runs frames on the commands that the player types, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Loads MainMenu, then hands each typed line to Command. The loop ends when input runs out or
    /// when a script calls Application.Quit, which sets Engine.Quitting.
    /// </summary>
    public static void Main()
    {
        // The dialogue and title strings are not ASCII, so they are logged as UTF-8 to print
        // correctly.
        Console.OutputEncoding = Encoding.UTF8;
        Start("MainMenu");
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null) Command(line);
    }

    /// <summary>Registers the scenes and loads this one; its first frame runs with the next command.</summary>
    public static void Start(string scene)
    {
        // The scenes must be registered first, because LoadScene logs an error for any name it
        // does not know.
        Scenes.Register();
        SceneManager.LoadScene(scene);
        // LoadScene only marks the scene for loading. This frame builds it and sends Awake at its
        // end, so Start and Update first run on the next command.
        Engine.RunFrame();
    }

    public static void Command(string line)
    {
        // Empty entries are dropped, so extra spaces are ignored and a blank line does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var args = words.Skip(1).ToArray();
        switch (words[0])
        {
            // One frame holds the keys and the next holds none. GetKeyDown is true only on the
            // first frame, and the keys are released on the second, so "press Escape" counts as a
            // single tap.
            case "press" when Keys(args, out var keys):
                Engine.RunFrame(0, 0, keys);
                Engine.RunFrame();
                break;
            // The last word is the frame count. For example, "hold W LeftShift 50" holds both keys
            // for 50 frames, which is 1 s of game time at 0.02 s a frame. A count of zero or less
            // runs no frame.
            case "hold" when args.Length > 1 && int.TryParse(args[^1], out int frames) && Keys(args[..^1], out var keys):
                for (int i = 0; i < frames; i++) Engine.RunFrame(0, 0, keys);
                break;
            // Both numbers are parsed with the invariant culture, so "1.5" works on any system.
            // The values become this frame's Mouse X and Mouse Y axes.
            case "mouse" when args.Length == 2 && float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y):
                Engine.RunFrame(x, y);
                break;
            case "wait" when args.Length == 1 && int.TryParse(args[0], out int count):
                for (int i = 0; i < count; i++) Engine.RunFrame();
                break;
            // The words are joined back together, so names with spaces such as "go Main Camera"
            // work. The player is placed at the object's position, and one frame runs so the
            // scripts see it there.
            case "go" when args.Length > 0 && Scenes.Find(string.Join(" ", args)) is GameObject place && Scenes.Find("Player") is GameObject player:
                player.transform.position = place.transform.position;
                Engine.RunFrame();
                break;
            case "call" when args.Length == 1 && Call(args[0]):
                Engine.RunFrame();
                break;
            case "set" when args.Length == 2 && Set(args[0], args[1]):
                Engine.RunFrame();
                break;
            case "show":
                Console.Write(Show());
                break;
            // This case is also reached when a known command has bad arguments, because each guard
            // above rejects it.
            default:
                Console.WriteLine("Not a command here: " + line);
                break;
        }
    }

    private static bool Keys(string[] names, out KeyCode[] keys)
    {
        // Key names match without regard to case, and a name that is not a KeyCode becomes
        // KeyCode.None.
        keys = names.Select(n => Enum.TryParse(n, true, out KeyCode key) ? key : KeyCode.None).ToArray();
        // A single bad name rejects the whole command, as does an empty list.
        return keys.Length > 0 && !keys.Contains(KeyCode.None);
    }

    /// <summary>Component.Method, as a UI button or the scene's event calls it.</summary>
    private static bool Call(string target)
    {
        // The target needs exactly one dot. The component is the first one whose type name
        // matches, in Scenes.Objects order.
        var parts = target.Split('.');
        var component = parts.Length == 2 ? Scenes.Component(parts[0]) : null;
        var method = component?.GetType().GetMethod(parts[1], Type.EmptyTypes);
        // Each failure returns false so that Command prints its error: a missing component, a
        // method that is unknown or takes arguments, or a method that is not public.
        if (method == null || !method.IsPublic) return false;
        // A failing button logs its exception, as Unity's event system does.
        try { method.Invoke(component, null); }
        catch (System.Reflection.TargetInvocationException e) { Debug.LogError(e.InnerException); }
        // This returns true even after an exception, so the frame after the call still runs.
        return true;
    }

    /// <summary>A slider's or a dropdown's value, as the player drags or picks it.</summary>
    private static bool Set(string name, string value)
    {
        // The value is parsed in the invariant culture.
        var obj = Scenes.Find(name);
        if (obj == null || !float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float number)) return false;
        // The Scrollbar is checked first. Its setter clamps the value to 0..1 and fires listeners
        // only on a change, so "set MasterVolume 2" acts like 1.
        if (obj.GetComponent<Scrollbar>() is Scrollbar slider) slider.value = number;
        else if (obj.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) dropdown.value = (int)number;
        else return false;
        // A dropdown takes the value truncated to an int, so "1.9" picks option 1.
        return true;
    }

    /// <summary>The screen as text.</summary>
    public static string Show()
    {
        var text = new StringBuilder();
        text.AppendLine($"scene {Scenes.Current}, time scale {Time.timeScale}, cursor {(Cursor.visible ? "shown" : "hidden")} {Cursor.lockState}");
        // Only objects that are active in the hierarchy are reported. Destroyed entries that
        // remain in Objects are skipped.
        var live = Scenes.Objects.Where(o => o != null && o.activeInHierarchy).ToList();
        // An object counts as shown if it is on Scenes.Screen and either has no Image or has an
        // enabled one.
        var shown = live.Where(o => Scenes.Screen.Contains(o)
            && (o.GetComponent<Image>() is not Image image || image.enabled)).Select(Describe);
        text.AppendLine("shown: " + string.Join(", ", shown));
        // Labels with empty text are left out.
        foreach (var label in live.Select(o => o.GetComponent<TextMeshProUGUI>()).Where(t => t != null && t.text != ""))
            text.AppendLine($"{label.name}: {label.text.Trim()}");
        foreach (var subMesh in live.Select(o => o.GetComponent<TMP_SubMeshUI>()).Where(s => s != null))
            text.AppendLine($"{subMesh.name} font: {subMesh.fontAsset?.name}");
        // This is the first enabled camera in creation order. In MainScene the two NPC cameras
        // start disabled, so the main camera is reported until a script switches cameras.
        var camera = live.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        if (camera != null) text.AppendLine($"camera: {camera.name} at {camera.transform.position}");
        if (Scenes.Find("Player") is GameObject player)
            text.AppendLine($"player at {player.transform.position}{(player.GetComponent<PlayerManager>().isMovementBlocked ? ", held" : "")}");
        var playing = live.Select(o => o.GetComponent<AudioSource>()).Where(a => a != null && a.isPlaying);
        // A source without a clip is reported by its object's name.
        text.AppendLine("playing: " + string.Join(", ", playing.Select(a => a.clip != null ? a.clip.name : a.name)));
        if (Scenes.Current == "MainScene")
            text.AppendLine("volume: " + string.Join(", ", new[] { "Master", "Music", "Dialogue" }.Select(
                p => Scenes.Mixer.GetFloat(p, out float db) ? $"{p} {db:0.0} dB" : p + " unset")));
        return text.ToString();
    }

    private static string Describe(GameObject obj)
    {
        // Image alpha is used first, then CanvasGroup alpha, then 1. For example, an Image with
        // color alpha 0.5 is shown as "BlackScreen (alpha 0.50)", and an opaque one by name alone.
        float alpha = obj.GetComponent<Image>()?.color.a ?? obj.GetComponent<CanvasGroup>()?.alpha ?? 1;
        return alpha < 1 ? $"{obj.name} (alpha {alpha:0.00})" : obj.name;
    }
}

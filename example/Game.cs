/*
 * Drives the game from text commands. The constructor subscribes the scene builder, loads the menu
 * and runs one frame. Run then turns each line into key state, button actions, level loads, player
 * placement or preference changes, and advances frames. Clicks and menu loads go through
 * Scenes.Buttons, the same action table the scene builder fills. Show reads the scene back by
 * reflection once the frames have run, and Format prints each value the same way in every culture.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ValneTix.ModernMenu;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the part of the Unity player: opens the menu scene, then turns each command line into the
/// player's input and runs the frames.
/// </summary>
public class Game
{
    readonly TextWriter output;

    public Game(TextWriter output)
    {
        this.output = output;
        // Redirecting Console as well sends anything the game scripts print into the same stream
        // as the command replies.
        Console.SetOut(output);
        // Every KeyCode starts released, so no key state carries over from an earlier Game.
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode))) Input.SetKey(key, false);
        // Removing before adding keeps Scenes.Build subscribed once, even if a second Game is
        // created in the same process.
        SceneManager.sceneLoaded -= Scenes.Build;
        SceneManager.sceneLoaded += Scenes.Build;
        SceneManager.LoadScene(Scenes.Menu);
        // One frame lets the menu that Scenes.Build creates run before the first command.
        Engine.RunFrame();
    }

    /// <summary>Runs one command line; each runs at least one frame.</summary>
    public void Run(string line)
    {
        // Splits into at most two parts, the command word and the rest, so load and pref keep the
        // spaces in their argument.
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # return here, before any frame runs.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        int frames = 1;
        switch (words[0])
        {
            case "load": Load(arg); break;
            case "look": Look(arg); break;
            case "hold": Key(arg, true); break;
            case "release": Key(arg, false); break;
            case "press":
                // The key is held for one frame here and then released, and the loop below runs
                // one more frame with it up. Key has already checked the name, so Parse gets a
                // valid one.
                if (Key(arg, true)) { Engine.RunFrame(); Input.SetKey(Enum.Parse<KeyCode>(arg), false); }
                break;
            case "click": Click(arg); break;
            case "wait":
                // Seconds become a frame count at the current deltaTime. With a deltaTime of 0.02,
                // wait 1 gives 50 frames, and wait 0 still gives 1.
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    frames = Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
                else output.WriteLine($"wait: not a number of seconds: {arg}");
                break;
            case "pref": Pref(arg); break;
            case "show": break;
            default: output.WriteLine($"unknown command: {words[0]}"); break;
        }
        for (int i = 0; i < frames; i++) Engine.RunFrame();
        // show prints only after the frames have run, so it reports the state they produced.
        if (words[0] == "show") Show(arg);
    }

    void Load(string level)
    {
        // Only active ExtraLinks count. In a farm this finds level buttons only while the pause
        // menu is showing.
        var links = Object.FindObjectsOfType<ExtraLinks>(false);
        if (links.Length == 0) { output.WriteLine($"load: no menu is showing"); return; }
        // A button named Btn_ plus the level runs its registered click action. Any other name goes
        // straight to LoadLevel on the first ExtraLinks found.
        var button = links.FirstOrDefault(l => l.name == "Btn_" + level);
        if (button != null) Scenes.Buttons[button.gameObject]();
        else links[0].LoadLevel(level);
    }

    void Look(string name)
    {
        var target = GameObject.Find(name);
        var player = GameObject.Find("FirstPerson-AIO");
        if (target == null || player == null) { output.WriteLine($"look: no {(target == null ? name : "player")} in sight"); return; }
        var camera = player.transform.Find("Camera");
        player.transform.rotation = Quaternion.identity;
        camera.localRotation = Quaternion.identity;
        // With both rotations reset, the camera's world position is the player's plus its local
        // offset. Subtracting that offset puts the camera one unit behind the target along z,
        // facing it along +z.
        player.transform.position = target.transform.position - new Vector3(0, 0, 1) - camera.localPosition;
    }

    bool Key(string name, bool down)
    {
        // TryParse also accepts numbers such as 9999, and IsDefined rejects those that match no
        // KeyCode.
        if (!Enum.TryParse(name, out KeyCode key) || !Enum.IsDefined(key)) { output.WriteLine($"no key {name}"); return false; }
        Input.SetKey(key, down);
        return true;
    }

    void Click(string name)
    {
        // Buttons outlives scenes, so the Unity truth test skips destroyed objects from earlier
        // scenes. Among live objects, only those active in the hierarchy can be clicked.
        var button = Scenes.Buttons.Keys.FirstOrDefault(b => b && b.name == name && b.activeInHierarchy);
        if (button == null) output.WriteLine($"click: no button {name} showing");
        else Scenes.Buttons[button]();
    }

    void Pref(string arg)
    {
        var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length != 2 || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
        {
            output.WriteLine("pref: give a key and a number");
            return;
        }
        PlayerPrefs.SetFloat(parts[0], value);
        // Setting the pref alone changes nothing audible, so each active volume checker is told to
        // read it again.
        foreach (var music in Object.FindObjectsOfType<CheckMusicVolume>(false)) music.UpdateVolume();
        foreach (var effects in Object.FindObjectsOfType<CheckSFXVolume>(false)) effects.UpdateVolume();
    }

    void Show(string name)
    {
        if (name == "")
        {
            // With no name, this dumps the cursor state and then every active Text and TMP_Text as
            // parent/name: text.
            output.WriteLine($"cursor visible: {Cursor.visible}");
            foreach (var text in Object.FindObjectsOfType<Component>(false).Where(c => c is Text || c is TMPro.TMP_Text))
                output.WriteLine($"{text.transform.parent?.name}/{text.name}: {(text is Text t ? t.text : ((TMPro.TMP_Text)text).text)}");
            return;
        }
        // GameObject.Find sees only active objects, and the fallback also finds inactive ones by
        // exact name.
        var go = GameObject.Find(name) ?? Object.FindObjectsOfType<GameObject>(true).FirstOrDefault(o => o.name == name);
        if (go == null) { output.WriteLine($"show: no object {name}"); return; }
        output.WriteLine($"{name}: active {go.activeInHierarchy}, position {Format(go.transform.position)}");
        foreach (var c in Object.FindObjectsOfType<Component>(true).Where(c => c.gameObject == go))
        {
            // Lists public instance fields and unindexed properties declared by Component
            // subclasses, leaving out those of Component and Object. Other members map to null and
            // are dropped.
            var members = c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.DeclaringType.IsSubclassOf(typeof(Component)) && m.DeclaringType != typeof(Component))
                .Select(m => m switch
                {
                    FieldInfo f => $"{f.Name}={Format(f.GetValue(c))}",
                    PropertyInfo p when p.GetIndexParameters().Length == 0 => $"{p.Name}={Format(p.GetValue(c))}",
                    _ => null
                }).Where(s => s != null);
            output.WriteLine($"  {c.GetType().Name}: {string.Join(", ", members)}");
        }
    }

    /// <summary>
    /// The string case comes before IEnumerable, because a string is enumerable and would otherwise
    /// print as a list of characters. Destroyed Unity objects print null, and vectors keep at most
    /// two decimals, so 1.234 prints as 1.23.
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        Object o => o ? o.name : "null",
        Vector3 v => string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z),
        Quaternion q => Format(q.eulerAngles),
        Color c => string.Format(CultureInfo.InvariantCulture, "rgba({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a),
        ParticleSystem.EmissionModule e => $"enabled {e.enabled}",
        string s => s,
        IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]",
        _ => Convert.ToString(value, CultureInfo.InvariantCulture),
    };
}

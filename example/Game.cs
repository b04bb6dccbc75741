// The start: it does the Unity host's part with the engine stand-in (stubs/UnityEngine). It builds the
// menu scene (0) and the game scene (1) in code from the scripts, runs frames and plays typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public partial class Game
{
    /// <summary>
    /// Each frame the host runs is this long, so Run turns a wait into frames at ten a second: wait
    /// 12 runs 120 frames.
    /// </summary>
    public const float FrameLength = 0.1f;
    public readonly List<string> Started = new();
    /// <summary>
    /// The facts State gave for each object at the last report, so Note prints only what changed
    /// since; Note replaces it whole each time, and a scene load empties it.
    /// </summary>
    Dictionary<GameObject, string[]> seen = new();

    public static void Main()
    {
        var game = new Game();
        game.Started.ForEach(Console.WriteLine);
        string command;
        while (!Engine.Quitting && (command = Console.ReadLine()) != null)
            game.Do(command).ForEach(Console.WriteLine);
    }

    public Game()
    {
        Engine.Quitting = false;
        Engine.Log.Clear();
        Engine.BuildScene = n => { if (n == 0) BuildMenu(); else BuildGame(); };
        Engine.Load(0);
        // A zero wait still runs one frame, so the menu's scripts get Awake and Start, and loaded
        // makes the first report list what the menu shows.
        Run(0, Started, true);
    }

    // Runs one command and the frames for it; returns what a player would get.
    public List<string> Do(string command)
    {
        var words = command.Trim().Split(' ', 2);
        var name = words.Length > 1 ? words[1].Trim() : "";
        var target = Engine.Objects.FirstOrDefault(o => o.name == name);
        double seconds = 0;
        // Each verb acts at once and returns whether it could. Only wait sets seconds, so any
        // other command is followed by a single frame. For example, key escape parses to Escape,
        // and button pause presses Pause.
        bool done = words[0] switch
        {
            "click" => Click(name),
            "slide" => float.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out var value) && Slide(value),
            "key" => Enum.TryParse(name, true, out KeyCode key) && Press(key.ToString()),
            "button" => name != "" && Press(char.ToUpper(name[0]) + name[1..]),
            "walk" => target != null && Move(rig => rig.position = target.transform.position),
            "look" => target != null && Move(rig => Look(rig, target.transform.position)),
            "wait" => double.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0,
            _ => false,
        };
        if (!done) return new() { "unknown: " + command.Trim() };
        var lines = new List<string>();
        // Reports what the action itself did before any frame runs, so its lines come ahead of the
        // frames' lines.
        Note(lines);
        Run(seconds, lines);
        return lines;
    }

    static IEnumerable<T> Shown<T>() => Engine.Objects.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<T>());

    // A UI button: the public method of that name on the first shown script that has it.
    static bool Click(string method)
    {
        // DeclaredOnly and the empty parameter list limit the match to parameterless methods
        // written on the script's own class, not inherited ones.
        var flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        var (script, found) = Shown<MonoBehaviour>().Select(s => (s, s.GetType().GetMethod(method, flags, Type.EmptyTypes)))
            .FirstOrDefault(pair => pair.Item2 != null);
        found?.Invoke(script, null);
        return found != null;
    }

    static bool Slide(float value)
    {
        var slider = Shown<Slider>().FirstOrDefault();
        if (slider == null) return false;
        slider.value = value;
        // Setting Slider.value raises no change event here, so the menu's handler is called
        // directly; First throws if no MainMenu is shown.
        Shown<MainMenu>().First().OnValuechange();
        return true;
    }

    static bool Press(string keyOrButton)
    {
        Engine.Press(keyOrButton);
        return true;
    }

    static bool Move(Action<Transform> move)
    {
        // Moves every shown rig tagged Player, so both rigs move when both are shown, and succeeds
        // even when there is none.
        foreach (var rig in Engine.Objects.Where(o => o.activeSelf && o.tag == "Player")) move(rig.transform);
        return true;
    }

    // Steps up to 2 units in front of the place and faces it.
    static void Look(Transform rig, Vector3 place)
    {
        var way = place - rig.position;
        // From (0, 2.2, 20) toward (0, 2.2, 30), way is 10 long, so the rig goes to (0, 2.2, 28);
        // a rig already within 2 units stays put.
        if (way.magnitude > 2) rig.position = place - way * (2 / way.magnitude);
        rig.rotation = Quaternion.LookRotation(way);
    }

    void Run(double seconds, List<string> lines, bool loaded = false)
    {
        // Rounds to the nearest frame, so 0.24 seconds runs 2 frames and zero still runs 1.
        int frames = Math.Max(1, (int)Math.Round(seconds / FrameLength));
        for (int frame = 0; frame < frames && !Engine.Quitting; frame++)
            if (Engine.Frame(FrameLength))
            {
                loaded = true;
                frames = Math.Max(frames, frame + 3); // two more frames start the new scene
            }
        Note(lines, loaded);
    }

    // The event log's lines, then each object whose state changed; after a scene load, what it shows.
    void Note(List<string> lines, bool loaded = false)
    {
        lines.AddRange(Engine.Log);
        Engine.Log.Clear();
        if (loaded)
        {
            // The old scene's objects are gone, so they are not reported destroyed, and every new
            // object starts without a baseline.
            seen.Clear();
            lines.Add("shown: " + string.Join(", ", Engine.Objects.Where(o => o.activeSelf).Select(o => o.name)));
        }
        foreach (var o in Engine.Objects)
        {
            var now = State(o);
            // An object with no baseline is compared with its own facts minus the last, so only
            // its position line, when it has one, is printed: a new rig gives normal_Player at
            // (0.0, 2.2, 20.0) and not shown.
            var was = seen.GetValueOrDefault(o) ?? now[..^1].Append("").ToArray();
            lines.AddRange(now.Where((fact, i) => fact != was[i]).Select(fact => o.name + " " + fact));
        }
        lines.AddRange(seen.Keys.Where(o => !Engine.Objects.Contains(o)).Select(o => o.name + " destroyed"));
        seen = Engine.Objects.ToDictionary(o => o, State);
    }

    static string[] State(GameObject o)
    {
        var renderer = o.GetComponent<MeshRenderer>();
        // Six facts in a fixed order, so Note can compare them by index; a fact that does not
        // apply is empty.
        return new[]
        {
            o.activeSelf ? "shown" : "hidden",
            Enabled("collider", o.GetComponent<Collider>()),
            Enabled("renderer", renderer),
            Enabled("audio", o.GetComponent<AudioSource>()),
            renderer?.material.mainTexture is Texture texture ? "texture " + texture.name : "",
            o.tag == "Player" || o.GetComponent<Patrol>() != null ? "at " + o.transform.position : "",
        };
    }

    static string Enabled(string part, Behaviour behaviour) => behaviour == null ? "" : part + (behaviour.enabled ? " on" : " off");
}

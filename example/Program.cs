// The start: plays the engine's part and no more. It loads the scene named on the command line
// (the menu scene sc2 by default), then reads commands from standard input, one a line, and runs
// the frames they ask for, each 0.02 s of real time:
//   seconds S | frames N          run that much
//   key K | hold K | release K    press a key for one frame, hold it down, let it go (KeyCode names)
//   click X Y                     click at a point of the screen, origin top left, for one frame
//   screen                        print the current screen and what the last frame drew
//   touch B [field=value ...]     the player's ball touches a new level object carrying B
//   quit                          quit the game, as the end of the input does
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Menu;
using UnityEngine;
using Object = UnityEngine.Object;

static class Program {
    static readonly Stopwatch clock = Stopwatch.StartNew();
    static long framesRun;

    static void Main(string[] args) {
        Host.sceneBuilder = buildScene;
        Host.Launch();
        Host.LoadScene(args.Length > 0 ? args[0] : GeneralInfo.MAIN_SCENE);
        run(1);

        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null) {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try {
                command(words);
            } catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidOperationException) {
                Console.WriteLine("Cannot do '" + line + "': " + e.Message);
            }
        }
        if (!Host.quit) {
            Application.Quit();
            run(1);
        }
    }

    /// <summary>
    /// The scenes are not written: besides its camera, each holds the one object that starts the
    /// game there.
    /// </summary>
    internal static void buildScene(string name) {
        if (name == GeneralInfo.MAIN_SCENE) {
            new GameObject("Menu") { tag = GeneralInfo.TAG_MENU }.AddComponent<MenuBehaviour>();
        } else if (name.StartsWith("Level")) {
            new GameObject("Level").AddComponent<SetCurrentLevelFromSceneName>();
        }
    }

    static void command(string[] words) {
        switch (words[0]) {
            case "seconds":
                run((long)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Host.frameSeconds));
                break;
            case "frames":
                run(long.Parse(words[1]));
                break;
            case "key":
                Host.Press(key(words[1]));
                run(1);
                break;
            case "hold":
                Host.Hold(key(words[1]));
                break;
            case "release":
                Host.Release(key(words[1]));
                break;
            case "click":
                Host.Click(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                run(1);
                break;
            case "screen":
                printScreen();
                break;
            case "touch":
                touch(words[1], words.Skip(2));
                break;
            case "quit":
                Application.Quit();
                run(1);
                break;
            default:
                Console.WriteLine("Unknown command: " + words[0]);
                break;
        }
    }

    static KeyCode key(string name) {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    /// <summary>
    /// Runs frames no faster than the engine would: one each 0.02 s of real time.
    /// </summary>
    static void run(long frames) {
        for (long i = 0; i < frames && !Host.quit; i++) {
            Host.Frame();
            framesRun++;
            var ahead = (long)(framesRun * Host.frameSeconds * 1000) - clock.ElapsedMilliseconds;
            if (ahead > 0) Thread.Sleep((int)ahead);
        }
    }

    /// <summary>
    /// An outlined text is drawn five times over; it is printed once.
    /// </summary>
    static void printScreen() {
        Console.WriteLine("Screen: " + (MenuBehaviour.menu == null ? "none" : MenuBehaviour.menu.screen.ToString()));
        for (var i = 0; i < Host.drawn.Count; i++) {
            var drawn = Host.drawn[i];
            if (drawn.text != null && i + 1 < Host.drawn.Count && Host.drawn[i + 1].text == drawn.text) continue;
            Console.WriteLine("  " + drawn);
        }
    }

    /// <summary>
    /// The unwritten level scene and its physics contact: makes an object carrying the behaviour
    /// where the ball is, sets the fields given, gives each reference field left empty a new object
    /// of its own, then sends OnTriggerEnter with the ball's collider. Returns the object.
    /// </summary>
    internal static GameObject touch(string behaviourName, IEnumerable<string> fields) {
        var ball = GameObject.FindWithTag(GeneralInfo.TAG_PLAYER);
        if (ball == null) {
            Console.WriteLine("There is no player ball to touch anything.");
            return null;
        }
        var type = typeof(GeneralInfo).Assembly.GetTypes().First(t => t.Name == behaviourName && typeof(MonoBehaviour).IsAssignableFrom(t));
        var target = new GameObject(behaviourName);
        target.transform.position = ball.transform.position;
        var behaviour = target.AddComponent(type);
        foreach (var field in fields.Select(f => f.Split('='))) {
            var info = type.GetField(field[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info.SetValue(behaviour, parse(info.FieldType, field[1]));
        }
        foreach (var info in type.GetFields(BindingFlags.Instance | BindingFlags.Public)) {
            if (info.GetValue(behaviour) == null) info.SetValue(behaviour, make(info.FieldType, info.Name));
        }
        Console.WriteLine("The ball touches " + behaviourName + ".");
        Host.Send(target, "OnTriggerEnter", ball.collider);
        return target;
    }

    static object parse(Type type, string text) {
        if (type == typeof(Vector3)) {
            var parts = text.Split(',').Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(parts[0], parts[1], parts[2]);
        }
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static object make(Type type, string name) {
        if (type == typeof(GameObject)) return new GameObject(name);
        if (typeof(Component).IsAssignableFrom(type)) {
            var go = new GameObject(name);
            return go.GetComponent(type) ?? go.AddComponent(type);
        }
        if (type.IsArray) {
            var array = Array.CreateInstance(type.GetElementType(), 1);
            array.SetValue(make(type.GetElementType(), name), 0);
            return array;
        }
        if (type == typeof(string)) return null;
        if (typeof(Object).IsAssignableFrom(type)) return Activator.CreateInstance(type);
        var constructor = type.GetConstructors().First();
        return constructor.Invoke(constructor.GetParameters()
            .Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : make(p.ParameterType, p.Name))
            .ToArray());
    }
}

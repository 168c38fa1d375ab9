using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Menu;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh for each test, as the example does, with PlayerPrefs in a folder of
/// the test's own, and drives it frame by frame.
/// </summary>
public abstract class GameTest : IDisposable {
    readonly string prefsFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest() {
        Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", prefsFolder);
        Host.sceneBuilder = Program.buildScene;
        restart();
    }

    public virtual void Dispose() {
        if (Directory.Exists(prefsFolder)) Directory.Delete(prefsFolder, true);
    }

    /// <summary>
    /// A new launch of the program: what it kept is only what PlayerPrefs wrote to its file.
    /// </summary>
    protected void restart() {
        setStatic(typeof(MenuBehaviour), "<menu>k__BackingField", null);
        setStatic(typeof(GeneralInfo), "prepared", false);
        setStatic(typeof(Analytics.instance), "_instance", null);
        setStatic(typeof(Highscores.Highscores), "_instance", null);
        // Completions queued in the last launch go with it.
        ((System.Collections.IList)typeof(Loom).GetField("queued", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        GeneralInfo.StartedFromLevel = false;
        GeneralInfo.selectedWorld = 0;
        Host.Launch();
    }

    static void setStatic(Type type, string field, object value) {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }

    protected void launch(string scene = GeneralInfo.MAIN_SCENE) {
        Host.LoadScene(scene);
        frames(1);
    }

    /// <summary>
    /// From the splash screen to the world carousel.
    /// </summary>
    protected void toWorlds() {
        launch();
        seconds(3.1f);
        press(KeyCode.Space);
        seconds(0.6f);
    }

    /// <summary>
    /// Starts straight in a level scene and leaves its prompt with a key; the ball rolls.
    /// </summary>
    protected void roll(string scene = "Level1_5") {
        launch(scene);
        press(KeyCode.Space);
        seconds(0.2f);
    }

    protected static void frames(int count) {
        for (var i = 0; i < count; i++) Host.Frame();
    }

    protected static void seconds(float value) {
        frames(Mathf.RoundToInt(value / Host.frameSeconds));
    }

    protected static void press(KeyCode key) {
        Host.Press(key);
        frames(1);
    }

    /// <summary>
    /// Clicks the middle of the last place the texture was drawn in the last frame.
    /// </summary>
    protected static void click(string texture) {
        var rect = Host.drawn.Last(d => d.texture == texture).rect;
        Host.Click(rect.x + rect.width / 2, rect.y + rect.height / 2);
        frames(1);
    }

    protected static ScreenBase screen { get { return MenuBehaviour.menu.screen; } }

    protected static IEnumerable<string> texts { get { return Host.drawn.Where(d => d.text != null).Select(d => d.text); } }

    protected static IEnumerable<string> textures { get { return Host.drawn.Where(d => d.texture != null).Select(d => d.texture); } }

    /// <summary>
    /// What the action printed: the log lines, analytics events and opened links.
    /// </summary>
    protected static string console(Action action) {
        var output = new StringWriter();
        var standard = Console.Out;
        Console.SetOut(output);
        try {
            action();
        } finally {
            Console.SetOut(standard);
        }
        return output.ToString();
    }
}

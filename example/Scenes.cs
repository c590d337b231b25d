/*
 * Register hands Engine two builders keyed by build index, and Engine runs one whenever it loads
 * that index, holding Awake back until the builder returns and then calling it on every script.
 * BuildGame lays out the map from Nodes and Links, then the canvas texts, the managers that
 * receive those texts, the AI and the camera. Set writes a serialized field by its name through
 * reflection, so every string passed to it must match a field of the target's type. Child places a
 * new child at its parent's current position, so a parent must be positioned before its children
 * are made.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the menu scene (build index 0) and the game scene (build index 1) in code, as the editor's
/// scenes hold them: the objects, their scripts and components, and the serialized fields, set by
/// reflection as the engine's loader sets them. No art: the default material stands for every one.
/// </summary>
public static class Scenes
{
    /// <summary>The map: each node's code, its place on the x-z plane and its value.</summary>
    public static readonly (string Code, float X, float Z, int Value)[] Nodes =
    {
        ("00", 0, 0, 100), ("01", 4, 4, 200), ("02", 4, -4, 150), ("10", 9, 5, 250), ("11", 9, -5, 300),
        ("20", 14, 0, 120), ("30", 19, 5, 350), ("31", 19, -5, 220), ("40", 24, 0, 100), ("41", 28, 6, 80),
    };

    /// <summary>
    /// Each code joins two node codes with an underscore; for example, "00_01" pairs Node_00 with
    /// Node_01. AddLink only puts the code into the object's name, as Link_00_01.
    /// </summary>
    public static readonly string[] Links =
    {
        "00_01", "00_02", "01_02", "01_10", "02_11", "10_20", "11_20", "20_30", "20_31", "30_40", "31_40", "40_41",
    };

    public static void Register()
    {
        // Index 0 is the one Session boots first, and loading index 1 runs BuildGame.
        Engine.Register(0, BuildMenu);
        Engine.Register(1, BuildGame);
    }

    private static void BuildMenu()
    {
        var menu = new GameObject("Menu").AddComponent<trashloadgame>();
        Set(menu, "play", UiButton("Play"));
        Set(menu, "quit", UiButton("Quit"));

        var model = new GameObject("Model");
        model.AddComponent<Rotate>();
        var swap = model.AddComponent<SwapClr>();
        // Only the neutral variant starts active, so Session's show prints Neutral until a script
        // switches variants.
        swap.neutral = Child(model, "Neutral", true);
        swap.red = Child(model, "Red", false);
        swap.blue = Child(model, "Blue", false);

        var sparkle = new GameObject("Sparkle");
        swap.sparkle = sparkle.AddComponent<ParticleSystem>();
        sparkle.AddComponent<GravityModifierMenu>();
        swap.smoke = new GameObject("Smoke").AddComponent<ParticleSystem>();
        swap.morse = new GameObject("Morse").AddComponent<AudioSource>();
        swap.capture = new GameObject("Capture").AddComponent<AudioSource>();
    }

    private static void BuildGame()
    {
        // Nodes come first because the AI set-up below finds Node_40 by name, and GameObject.Find
        // gives null if it is missing, which would make GetComponent throw.
        foreach (var (code, x, z, value) in Nodes)
        {
            AddNode(code, x, z, value);
        }
        foreach (var code in Links)
        {
            AddLink(code);
        }

        var ui = new GameObject("Canvas");
        Text timer = UiText(ui, "TimerText", "");
        Text score = UiText(ui, "ScoreText", "  Score: 0");
        Text selected = UiText(ui, "SelectedText", "");
        Text spy = UiText(ui, "SpyStock", "");
        Text capture = UiText(ui, "CaptureStock", "");
        Text generator = UiText(ui, "GeneratorStock", "");
        Text nuke = UiText(ui, "NukeStock", "");
        Text boost = UiText(ui, "BoostStock", "");
        Text lockText = UiText(ui, "LockStock", "");
        // ScoreManager receives the win label's GameObject rather than its Text, hidden here until
        // it is shown.
        GameObject win = UiText(ui, "WinText", "YOU WIN").gameObject;
        win.SetActive(false);
        UiText(ui, "FIn", "FIN").gameObject.SetActive(false);

        // All the managers share one object, and their Awakes run only after this builder has
        // finished.
        var managers = new GameObject("Managers");
        managers.AddComponent<MessageManager>();
        managers.AddComponent<ClickManager>();
        Set(managers.AddComponent<SelectedManager>(), "_selectedText", selected);
        var powerups = managers.AddComponent<PowerupManager>();
        Set(powerups, "_spyText", spy);
        Set(powerups, "_captureText", capture);
        Set(powerups, "_genText", generator);
        Set(powerups, "_nukeText", nuke);
        Set(powerups, "_boostText", boost);
        Set(powerups, "_LockText", lockText);
        var scores = managers.AddComponent<ScoreManager>();
        Set(scores, "_scoreText", score);
        Set(scores, "_winText", win);
        Set(managers.AddComponent<TimeManager>(), "_timer", timer);
        managers.AddComponent<NodeManager>();
        managers.AddComponent<GameManager>();

        var ai = new GameObject("AI");
        Set(ai.AddComponent<AiController>(), "_startAI", GameObject.Find("Node_40").GetComponent<Node>());
        Child(ai, "APM", true).AddComponent<APM>();

        // In the stub camera, screen centre (400, 300) maps to world x 14, z 1, so Node_20 at (14,
        // 0) lands at screen (400, 280).
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(14, 20, 1);
        camera.AddComponent<Camera>();
        camera.AddComponent<PersonalCamera>();
    }

    private static void AddNode(string code, float x, float z, int value)
    {
        var go = new GameObject("Node_" + code) { tag = "node" };
        go.transform.position = new Vector3(x, 0, z);
        var node = go.AddComponent<Node>();
        go.AddComponent<Renderer>();
        Set(node, "_value", value);
        // This collider is what the click command's downward ray hits once the mouse is set to the
        // node's screen point.
        Set(node, "_coll", go.AddComponent<Collider>());
        Set(node, "soundsource2", go.AddComponent<AudioSource>());
        GameObject baseObject = Child(go, "Base", true);
        Set(node, "_base", baseObject.AddComponent<Renderer>());
        Set(node, "_colorer", baseObject.AddComponent<UpdateColor>());
        Set(node, "_model", Child(go, "Model", true));
        GameObject score = Child(go, "Score", true);
        Set(node, "_score", score);
        Set(node, "_val", score.AddComponent<TextMesh>());
        // Each icon name is also a field name, so Node must declare fields called Generateur,
        // Nuke, Spy, Boost and Unknown, each receiving an inactive child.
        foreach (var icon in new[] { "Generateur", "Nuke", "Spy", "Boost", "Unknown" })
        {
            Set(node, icon, Child(go, icon, false));
        }
        // The array lists House_None, House_Player1 and House_Player2 in that order, and only the
        // first starts active.
        Set(node, "_currentLab", new[] { Child(go, "House_None", true), Child(go, "House_Player1", false), Child(go, "House_Player2", false) });
    }

    private static void AddLink(string code)
    {
        var go = new GameObject("Link_" + code);
        var link = go.AddComponent<Link>();
        // _liner takes the two LineRenderers in child order, Line_0 first.
        Set(link, "_liner", new[] { Child(go, "Line_0", true).AddComponent<LineRenderer>(), Child(go, "Line_1", true).AddComponent<LineRenderer>() });
        Set(link, "_canal", Child(go, "Canal", true));
    }

    private static Button UiButton(string name)
    {
        var go = new GameObject(name);
        // The label is the name upper-cased, so "Play" shows PLAY.
        go.AddComponent<Text>().text = name.ToUpperInvariant();
        return go.AddComponent<Button>();
    }

    private static Text UiText(GameObject canvas, string name, string text)
    {
        Text label = Child(canvas, name, true).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static GameObject Child(GameObject parent, string name, bool active)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        // The position is copied from the parent at the time of the call, so a child made before
        // its parent moves keeps the old place.
        child.transform.position = parent.transform.position;
        child.SetActive(active);
        return child;
    }

    private static void Set(object target, string field, object value)
    {
        // GetField returns null for a name the type lacks, which makes SetValue throw
        // NullReferenceException. It also does not find private fields declared on a base class.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}

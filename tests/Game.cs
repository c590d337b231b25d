using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the example's session, seeded, driven with the commands a player types.
/// </summary>
internal sealed class Game
{
    private readonly Session _session;

    public Game(bool play = true)
    {
        UnityEngine.Random.InitState(1);
        _session = new Session(TextWriter.Null);
        if (play)
        {
            // The nodes roll their bonuses in the game's first frame; a test hides its own after it.
            Do("button Play", "wait 0.02");
            foreach (var node in Scenes.Nodes)
            {
                Hide(node.Code, EPowerUp.None);
            }
        }
    }

    /// <summary>Runs the commands; false once the game has quit.</summary>
    public bool Do(params string[] commands)
    {
        bool running = true;
        foreach (var command in commands)
        {
            running = _session.Execute(command);
        }
        return running;
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds of game time.</summary>
    public bool RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / Engine.FrameSeconds && !condition(); i++)
        {
            Do("wait 0.02");
        }
        return condition();
    }

    public static Node Node(string code) => GameObject.Find("Node_" + code).GetComponent<Node>();

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    public static bool Visible(string code) => Node(code).GetComponent<Collider>().enabled;

    /// <summary>Sets the bonus that a node rolled at its start, as a roll would.</summary>
    public static void Hide(string code, EPowerUp bonus) =>
        typeof(Node).GetProperty("Bonus", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Node(code), bonus);
}

/*
 * Plays the game scene through Game, which seeds the random generator, presses Play, runs one
 * frame and clears every node's rolled bonus. Each test then feeds it typed commands such as
 * click, rclick, key, axis, mouse, wait and export, and reads results back by object name: node
 * status, colour, value and lock flag, the timer, score, selection and stock labels, and whether a
 * node's collider is enabled, which counts as the node being visible. Game.Hide plants a chosen
 * bonus on a node before its capture, so what the capture adds to the stock is fixed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameSceneTests
{
    /// <summary>
    /// Reads the six stock labels in the order of keys 1 to 6; Capture shows ∞ and Lock shows True
    /// or False instead of a count.
    /// </summary>
    private static string[] Stock() =>
        new[] { "Spy", "Capture", "Generator", "Nuke", "Boost", "Lock" }.Select(p => Game.Text(p + "Stock")).ToArray();

    [Fact]
    public void Start_SetsBothSidesAndShowsOnlyTheStartNeighbourhood()
    {
        var game = new Game();
        // At 1.02 s the timer already reads 1 while the score is still 0, because the first score
        // tick comes at five seconds.
        game.Do("wait 1");

        Assert.Equal(EPossession.Player1, Game.Node("00").Status);
        Assert.True(Game.Node("00").Fix);
        Assert.Equal(EPossession.Player2, Game.Node("40").Status);
        Assert.True(Game.Node("40").Fix);
        Assert.True(Game.Visible("00") && Game.Visible("01") && Game.Visible("02"));
        Assert.False(Game.Visible("10") || Game.Visible("40"));
        Assert.Equal(2, Game.Node("00").Links.Length);
        Assert.Equal(" 200", GameObject.Find("Node_01").GetComponentInChildren<TextMesh>().text);
        Assert.Equal("Timer: 1", Game.Text("TimerText"));
        Assert.Equal("  Score: 0", Game.Text("ScoreText"));
        Assert.Equal("CAPTURE", Game.Text("SelectedText"));
        Assert.Equal(new[] { "0", "∞", "0", "0", "0", "True" }, Stock());
    }

    [Fact]
    public void Capture_TakesANeighbourThroughItsLinks()
    {
        var game = new Game();
        Game.Hide("01", EPowerUp.Spy);
        game.Do("click Node_10", "click Node_01", "wait 0.5");

        var line = GameObject.Find("Link_00_01").GetComponentInChildren<LineRenderer>();
        Assert.InRange(line.GetPosition(1).magnitude, 2, 4);
        Assert.Equal(EPossession.None, Game.Node("01").Status);

        game.Do("wait 3");
        Assert.Equal(EPossession.Player1, Game.Node("01").Status);
        Assert.Equal(Color.blue, Game.Node("01").GetColor());
        // At about 3.5 s no five-second tick has come yet, so these 200 points are added by taking
        // 01, whose label showed 200.
        Assert.Equal("  Score: 200", Game.Text("ScoreText"));
        Assert.True(Game.Visible("10"));
        Assert.Equal("1", Game.Text("SpyStock"));
        Assert.Equal(EPossession.None, Game.Node("10").Status);
    }

    [Fact]
    public void Keys_SelectAPowerUpAndCountAsActions()
    {
        var game = new Game();
        var labels = new[] { "SPY", "CAPTURE", "GENERATOR", "NUKE", "BOOST", "LOCK" };
        for (int key = 1; key <= 6; key++)
        {
            game.Do("key " + key);
            Assert.Equal(labels[key - 1], Game.Text("SelectedText"));
        }
        Assert.Equal(EPowerUp.Lock, Container.Get<SelectedManager>().Selected);
        Assert.Equal(6, Container.Get<ClickManager>().apmsPlayer);
    }

    [Fact]
    public void SpyAndBoost_UseTheirStock()
    {
        var game = new Game();
        Game.Hide("01", EPowerUp.Spy);
        Game.Hide("02", EPowerUp.Boost);
        // This first Boost use comes before any Boost is in stock, so 01 keeps its 200.
        game.Do("click Node_01", "wait 3.1", "key 5", "click Node_01");
        Assert.Equal(200, Game.Node("01").value);

        game.Do("key 1", "click Node_02");
        Assert.True(Game.Visible("11"));
        game.Do("key 2", "click Node_02", "wait 1.1", "key 5", "click Node_01");

        // The Boost gained from 02 lifts 01 from 200 to 250, a rise of 50, and the stock row shows
        // every gained item spent.
        Assert.Equal(250, Game.Node("01").value);
        Assert.Equal(new[] { "0", "∞", "0", "0", "0", "True" }, Stock());
    }

    [Fact]
    public void GeneratorAndNuke_TakeAndClearAiNodes()
    {
        var game = new Game();
        Game.Hide("01", EPowerUp.Nuke);
        Game.Hide("02", EPowerUp.Generator);
        game.Do("click Node_01", "click Node_02", "wait 1.1");
        Assert.Equal(new[] { "0", "∞", "1", "1", "0", "True" }, Stock());
        Assert.True(game.RunUntil(() => Game.Node("11").Status == EPossession.Player2, 30));

        game.Do("wait 2.1", "key 3", "click Node_11", "wait 1.1");
        Assert.Equal(EPossession.Player1, Game.Node("11").Status);
        Assert.Equal(EPossession.Player2, Game.Node("20").Status);
        game.Do("key 4", "click Node_20");

        Assert.Equal(EPossession.None, Game.Node("20").Status);
        Assert.Equal(Color.white, Game.Node("20").GetColor());
        Assert.Equal(new[] { "0", "∞", "0", "0", "0", "True" }, Stock());
    }

    [Fact]
    public void Lock_NeedsAThousandAndFixesANode()
    {
        var game = new Game();
        // Lock is in stock from the start, yet this use is refused; RulesTests show it opens only
        // once the possession values fired total more than 1000.
        game.Do("click Node_01", "click Node_02", "wait 1.1", "key 6", "click Node_01");
        Assert.False(Game.Node("01").Fix);

        game.Do("wait 9", "click Node_01", "wait 2.1");
        Assert.True(Game.Node("01").Fix);
        Assert.Equal(Color.yellow, Game.Node("01").GetColor());
        Assert.Equal("  Score: 250", Game.Text("ScoreText"));
        Assert.Equal("False", Game.Text("LockStock"));
    }

    [Fact]
    public void Disconnection_DropsANodeCutOffFromItsOwner()
    {
        var game = new Game();
        Game.Hide("02", EPowerUp.Nuke);
        Game.Hide("01", EPowerUp.Boost);
        game.Do("click Node_02", "click Node_01", "wait 1.1", "click Node_10", "wait 2.1");
        Assert.Equal(EPossession.Player1, Game.Node("10").Status);

        // After the right click on 01 with Nuke selected, 10 no longer connects to the player's
        // 00, so it drops to neutral and white, while 02, linked to 00, stays the player's.
        game.Do("key 4", "rclick Node_01", "wait 2.1", "key 5", "click Node_10");

        Assert.Equal(EPossession.None, Game.Node("10").Status);
        Assert.Equal(Color.white, Game.Node("10").GetColor());
        Assert.Equal(250, Game.Node("10").value);
        Assert.Equal(EPossession.Player1, Game.Node("02").Status);
        Assert.Equal(EPossession.Player1, Game.Node("00").Status);
    }

    [Fact]
    public void Score_AddsThePlayersValuesEveryFiveSeconds()
    {
        var game = new Game();
        // Only 00 is owned, worth 100 (a Boost of 50 makes it 150); the tick at five seconds adds
        // that 100, and 4.92 s is still short of it.
        game.Do("wait 4.9");
        Assert.Equal("  Score: 0", Game.Text("ScoreText"));

        game.Do("wait 0.1");
        Assert.Equal("  Score: 100", Game.Text("ScoreText"));
    }

    [Fact]
    public void Timer_CountsAndTheGameIsWonAfter120Seconds()
    {
        var game = new Game();
        game.Do("click Node_01", "click Node_02", "wait 0.46");
        // Game time is 0.02 + 0.46 = 0.48 s, which the label shows to one decimal as 0.5.
        Assert.Equal("Timer: 0.5", Game.Text("TimerText"));

        Assert.True(game.Do("wait 121.5"));
        Assert.True(GameObject.Find("WinText").activeSelf);
        Assert.False(GameObject.Find("FIn").activeSelf);
        // Past 120 s the player wins and the run goes on; within five more seconds the session
        // quits, so Do returns false.
        Assert.False(game.Do("wait 5"));
    }

    [Fact]
    public void Ai_TakesTheMostValuableFrontNodeAndEndsTheGameOnNode00()
    {
        var game = new Game();
        var ai = Object.FindObjectOfType<AiController>();
        Assert.True(game.RunUntil(() => ai.Owned.Count > 1, 10));

        Assert.Equal(new[] { "Node_30", "Node_40" }, ai.Owned.Select(n => n.name).OrderBy(n => n));
        Assert.Equal(new[] { "Node_20", "Node_31", "Node_41" }, ai.Front.Select(n => n.name).OrderBy(n => n));
        Assert.True(game.RunUntil(() => Game.Node("00").Status == EPossession.Player2, 60));
        Assert.True(GameObject.Find("FIn").activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(game.Do("wait 4.9"));
        // Even with timeScale at 0 the run quits between 4.9 and 5.1 s after the loss, so that
        // countdown is not held by the zero time scale.
        Assert.False(game.Do("wait 0.2"));
    }

    [Fact]
    public void Camera_ScrollsWithTheAxesAndTheScreenEdges()
    {
        var game = new Game();
        var camera = Camera.main.transform;
        game.Do("axis 1 0", "wait 1");
        float right = camera.position.x;
        Assert.True(right > 14);

        game.Do("axis 0 0", "mouse 10 300", "wait 1");
        float left = camera.position.x;
        // The axis is reset to 0 so only the pointer at x 10, near the left edge, moves the
        // camera; at x 400 it stays put.
        Assert.True(left < right);

        game.Do("mouse 400 300", "wait 1");
        Assert.Equal(left, camera.position.x);
    }

    [Fact]
    public void RightClick_StartsAnAiCapture()
    {
        var game = new Game();
        game.Do("click Node_01", "wait 1.1");
        Assert.True(game.RunUntil(() => Game.Node("10").CanPossess(EPossession.Player2), 30));

        game.Do("rclick Node_10");
        Assert.False(Game.Node("10").CanPossess(EPossession.Player2));
        game.Do("wait 1.1");
        Assert.Equal(EPossession.Player2, Game.Node("10").Status);
    }

    [Fact]
    public void Export_WritesARowPerNode()
    {
        string path = @"C:\Users\devuser\Desktop\nodes.csv";
        new Game().Do("export");

        string[] rows = File.ReadAllLines(path);
        // The file is read and deleted before the asserts, so a failing check does not leave it
        // behind; each row begins with the node code and two numbers.
        File.Delete(path);
        Assert.Equal(Scenes.Nodes.Length, rows.Length);
        Assert.Contains("00,0,0,default", rows);
        Assert.Contains("02,4,-4,default", rows);
    }

    [Fact]
    public void PathFinderAndMetric_ScoreAOneNodePath()
    {
        new Game();
        var ai = Object.FindObjectOfType<AiController>();
        ai.Score = 5;

        List<Node> path = new GameObject("PathFinder").AddComponent<PathFinder>().FindPath(Game.Node("01"));

        Assert.Equal(new[] { Game.Node("01") }, path);
        // 205 matches 01's value of 200 plus the Score of 5 set above.
        Assert.Equal(205, new ActionChooser(ai).Metric(path));
    }

    [Fact]
    public void Boost_WorksOnTheStartNode()
    {
        var game = new Game();
        Game.Hide("01", EPowerUp.Boost);
        game.Do("click Node_01", "wait 1.1", "key 5", "click Node_00");

        // The start node's 100 rises by the Boost's 50 to 150.
        Assert.Equal(150, Game.Node("00").value);
        Assert.Equal("0", Game.Text("BoostStock"));
    }

    [Fact]
    public void AiCapture_LeavesThePlayersStockAlone()
    {
        var game = new Game();
        Game.Hide("30", EPowerUp.Spy);
        Assert.True(game.RunUntil(() => Game.Node("30").Status == EPossession.Player2, 10));

        // A bonus taken by the AI does not reach the player's stock.
        Assert.Equal("0", Game.Text("SpyStock"));
    }

    [Fact]
    public void Apm_HandsTheAiOneValueASecond()
    {
        var game = new Game();
        game.Do("wait 0.3");
        var apm = UnityEngine.Object.FindObjectOfType<APM>();
        var values = new List<float>();
        var ai = apm.Callback;
        apm.Callback = v =>
        {
            values.Add(v);
            ai(v);
        };
        game.Do("click Node_01", "key 1", "key 2", "wait 3");

        // The wrapper records each value and still passes it on to the AI's handler; three seconds
        // of play give three values, one a second, each at least 1.
        Assert.Equal(3, values.Count);
        Assert.All(values, v => Assert.True(v >= 1));
    }
}

/*
 * Checks single rules against the live scene: which nodes a side may capture, PowerupManager's
 * stock, ActionChooser's pick of a target, Link's lookup of its other end and MessageManager's
 * handlers. Own forces owners onto nodes through HardSet, so a board can be laid out without
 * playing, and each test but the last builds a Game first so the scene's services exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RulesTests
{
    private static void Own(EPossession owner, params string[] codes)
    {
        foreach (var code in codes)
        {
            Game.Node(code).HardSet(new ControlData { status = owner, color = Color.red });
        }
    }

    [Fact]
    public void CanPossess_NeutralOpponentOwnAndCapturingNodes()
    {
        var game = new Game();
        Assert.True(Game.Node("01").CanPossess(EPossession.Player1));
        Assert.False(Game.Node("10").CanPossess(EPossession.Player1));
        // 01 is a neutral neighbour, 10 lies out of reach and 00 is already the player's.
        Assert.False(Game.Node("00").CanPossess(EPossession.Player1));

        Own(EPossession.Player2, "20", "30");
        Own(EPossession.Player1, "10", "11");
        Assert.True(Game.Node("20").CanPossess(EPossession.Player1));
        Own(EPossession.Player2, "31");
        // With 10 and 11 held, the AI's 20 can be taken; once 31 is also the AI's it cannot, so a
        // link to a player node alone does not decide it.
        Assert.False(Game.Node("20").CanPossess(EPossession.Player1));

        game.Do("click Node_02");
        // A node already clicked for capture cannot be chosen again.
        Assert.False(Game.Node("02").CanPossess(EPossession.Player1));
    }

    [Fact]
    public void PowerupManager_UsesOnlyWhatIsInStock()
    {
        new Game();
        var powerups = Container.Get<PowerupManager>();
        Assert.True(powerups.CanUse(EPowerUp.Capture));
        Assert.False(powerups.CanUse(EPowerUp.Nuke));

        powerups.Add(EPowerUp.Nuke);
        Assert.True(powerups.CanUse(EPowerUp.Nuke));
        Assert.False(powerups.CanUse(EPowerUp.Spy));
        powerups.Use(EPowerUp.Nuke);
        Assert.False(powerups.CanUse(EPowerUp.Nuke));

        powerups.Add(EPowerUp.Lock);
        Container.Get<MessageManager>().FireEvent(Node.ON_POSSESSION, 1000);
        Assert.False(powerups.CanUse(EPowerUp.Lock));
        Container.Get<MessageManager>().FireEvent(Node.ON_POSSESSION, 1);
        // Lock needs the possession values fired to total more than 1000: 1000 alone keeps it
        // shut, and one more opens it.
        Assert.True(powerups.CanUse(EPowerUp.Lock));
        powerups.Use(EPowerUp.Lock);
        Assert.False(powerups.CanUse(EPowerUp.Lock));
    }

    [Fact]
    public void FindBiggestNeighbour_KeepsTheFirstOfEqualsAndGivesNullForAnEmptyFront()
    {
        new Game();
        var ai = UnityEngine.Object.FindObjectOfType<AiController>();
        var chooser = new ActionChooser(ai);

        ai.Front = new List<Node> { Game.Node("40"), Game.Node("00"), Game.Node("41") };
        Assert.Same(Game.Node("40"), chooser.FindBiggestNeighbour());
        ai.Front = new List<Node> { Game.Node("41"), Game.Node("00"), Game.Node("01") };
        // 40 comes before 00 and wins the tie, while 01, worth 200, beats 00's 100 and 41.
        Assert.Same(Game.Node("01"), chooser.FindBiggestNeighbour());
        ai.Front = new List<Node>();
        Assert.Null(chooser.FindBiggestNeighbour());
    }

    [Fact]
    public void Link_RefusesANodeItDoesNotJoin()
    {
        new Game();
        var link = GameObject.Find("Link_00_01").GetComponent<Link>();

        Assert.Same(Game.Node("01"), link.GetOther(Game.Node("00")));
        // A node that is not an end of the link makes both lookups throw a plain Exception.
        Assert.Throws<Exception>(() => link.GetOther(Game.Node("40")));
        Assert.Throws<Exception>(() => link.GetOtherValue(Game.Node("40")));
    }

    [Fact]
    public void MessageManager_CallsEveryHandlerOfAKeyAndNoneOfAnother()
    {
        var messages = new GameObject("Messages").AddComponent<MessageManager>();
        var heard = new List<string>();
        Action<object> first = o => heard.Add("first " + o);
        messages.Register("key", first);
        Action<object> second = o => heard.Add("second " + o);
        messages.Register("key", second);

        messages.FireEvent("other", 1);
        messages.FireEvent("key", 2);
        messages.Unregister("key", first);
        messages.FireEvent("key", 3);
        messages.Unregister("key", second);
        messages.FireEvent("key", 4);

        // Handlers of a key run in the order they were registered, an event of another key reaches
        // none, and unregistering one leaves the other in place.
        Assert.Equal(new[] { "first 2", "second 2", "second 3" }, heard);
    }
}

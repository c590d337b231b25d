using System.Linq;
using UnityEngine;
using Xunit;

public class GameSceneTests
{
    [Fact]
    public void Start_SetsBothSidesAndShowsOnlyTheStartNeighbourhood()
    {
        var game = new Game();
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
        Assert.Equal(new[] { "0", "∞", "0", "0", "0", "True" },
            new[] { "Spy", "Capture", "Generator", "Nuke", "Boost", "Lock" }.Select(p => Game.Text(p + "Stock")));
    }
}

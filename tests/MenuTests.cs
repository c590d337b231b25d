/*
 * Checks the menu scene, so each Game is built with play false and nothing pressed: the Play and
 * Quit buttons, the turning model, the sparkle's gravity roll and the colour swap keys, each read
 * back from objects found by name.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void Play_LoadsTheGameScene()
    {
        new Game(play: false).Do("button Play");

        Assert.Equal(1, Engine.sceneIndex);
        Assert.NotNull(GameObject.Find("Node_00"));
    }

    [Fact]
    public void Quit_EndsTheRun()
    {
        Assert.False(new Game(play: false).Do("button Quit"));
    }

    [Fact]
    public void Rotate_TurnsTheModelThirtyDegreesASecond()
    {
        new Game(play: false).Do("wait 2");

        // Two seconds at 30 degrees a second give 60; the range allows up to 1.5 degrees of frame
        // overshoot.
        Assert.InRange(GameObject.Find("Model").transform.eulerAngles.x, 60, 61.5f);
    }

    [Fact]
    public void GravityModifier_RollsEveryTwoSeconds()
    {
        var game = new Game(play: false);
        var sparkle = GameObject.Find("Sparkle").GetComponent<ParticleSystem>();
        game.Do("wait 1.9");
        Assert.Equal(0, sparkle.gravityModifier);

        game.Do("wait 0.2");
        // The roll has not come by 1.9 s but has by 2.1 s; two seconds later a new value, still
        // within -2 to 2, has replaced it.
        float first = sparkle.gravityModifier;
        game.Do("wait 2");

        Assert.NotEqual(0, first);
        Assert.NotEqual(first, sparkle.gravityModifier);
        Assert.InRange(sparkle.gravityModifier, -2, 2);
    }

    [Theory]
    [InlineData("B", "Blue")]
    [InlineData("R", "Red")]
    [InlineData("N", "Neutral")]
    public void SwapClr_ShowsOneVariantAndPlaysTheEffects(string key, string shown)
    {
        var game = new Game(play: false);
        game.Do("key " + key);

        foreach (var variant in new[] { "Blue", "Red", "Neutral" })
        {
            Assert.Equal(variant == shown, GameObject.Find(variant).activeSelf);
        }
        Assert.True(GameObject.Find("Smoke").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(GameObject.Find("Sparkle").GetComponent<ParticleSystem>().isPlaying);
        Assert.True(GameObject.Find("Morse").GetComponent<AudioSource>().isPlaying);
        Assert.True(GameObject.Find("Capture").GetComponent<AudioSource>().isPlaying);
    }
}

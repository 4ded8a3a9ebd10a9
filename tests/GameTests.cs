/*
 * Each test starts from a fresh Program.Load with console output captured, then feeds key lines
 * through Program.Frame. It checks the "plays" lines the stub audio writes, along with the Inputs
 * fields. Frames clears the capture before running, so each call returns only the lines from its
 * own frames. Sources reads the private soundSources pool by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Inputs.GameState;

public class GameTests
{
    StringWriter output = new();

    /// <summary>
    /// This is a property rather than a stored field because a reload inside Frame replaces
    /// Program.game, and the tests must see the new instance.
    /// </summary>
    Inputs game => Program.game;

    public GameTests()
    {
        // Load does not reset Application.quitCalled or Cursor.visible, so these statics carry
        // over between tests in the same process.
        Console.SetOut(output);
        Program.Load();
    }

    string[] Frames(string line, int count = 1)
    {
        output.GetStringBuilder().Clear();
        for (int i = 0; i < count; i++)
        {
            Program.Frame(line);
        }
        return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }

    List<AudioSource> Sources() => (List<AudioSource>)typeof(Inputs).GetField("soundSources", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);

    void AssertEnded(Inputs.GameState state, string sprite, string text)
    {
        Assert.Equal((state, sprite, text, true, true), (game.gameState, game.gameImage.sprite.name, game.gameOverText.text, game.gameOverText.enabled, game.infoRestart.activeSelf));
    }

    [Fact]
    public void StartHidesTheCursorAndPoolsOneSourcePerClip()
    {
        Assert.False(Cursor.visible);
        Assert.Equal(game.sounds, Sources().Select(s => s.clip));
        Assert.All(Sources(), s => Assert.Same(game.soundTransform, s.gameObject.transform.parent));
    }

    [Fact]
    public void EscapeQuits()
    {
        Frames("esc");
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void LeftBeginsMirroredWhereUpOrNoKeyDoesNothing()
    {
        Assert.Empty(Frames("up").Concat(Frames("")));
        Assert.Equal(new[] { "plays sound0" }, Frames("left"));
        Assert.Equal((Game, "journey0", -1f), (game.gameState, game.gameImage.sprite.name, game.gameImage.GetComponent<RectTransform>().localScale.x));
        Assert.False(game.musicSource.isPlaying || game.titre.activeSelf || game.infoMove.activeSelf);
    }

    [Fact]
    public void HoldingWalksOneSceneEachFrameDelay()
    {
        Assert.Equal(new[] { "plays sound0" }, Frames("right"));
        Assert.Equal(1, game.gameImage.GetComponent<RectTransform>().localScale.x);
        // Traced with a 0.1-second step: frame 1 plays sound0, frames 2 and 3 are silent, and
        // frame 4 plays sound1.
        Assert.Empty(Frames("right", 2));
        Assert.Equal(new[] { "plays sound1" }, Frames("right"));
        // Only the pooled source for clip 1 may still be playing, so the source for sound0 must
        // have stopped.
        Assert.Equal(new[] { false, true, false, false }, Sources().Select(s => s.isPlaying));
    }

    [Fact]
    public void LettingGoEarlyDiesAtTheNextScene()
    {
        Frames("right", 4);
        // After four frames sound1 has just played; releasing on the fifth frame must end the game
        // with the third loss sprite and text.
        Assert.Equal(new[] { "plays loose" }, Frames(""));
        AssertEnded(Loose, "gameOver2", "text 2");
    }

    [Fact]
    public void HoldingToTheEndOrLettingGoAtTheLastSceneWins()
    {
        // Over ten frames, sound0 to sound2 play on frames 1, 4 and 7 and are skipped; frame 10
        // plays sound3 and then win.
        Assert.Equal(new[] { "plays sound3", "plays win" }, Frames("right", 10).Skip(3));
        AssertEnded(Win, "journey3", "text 3");
        Program.Load();
        Frames("right", 7);
        // After seven frames sound2 has played; releasing on the next frame still plays sound3 and
        // then win.
        Assert.Equal(new[] { "plays sound3", "plays win" }, Frames(""));
        AssertEnded(Win, "journey3", "text 3");
    }

    [Fact]
    public void OnlyUpRestartsAfterDeathOrWin()
    {
        // Holding for 1 frame ends in a loss and holding for 10 ends in a win; "up" reloads the
        // game, so the second pass starts from the intro.
        foreach (var held in new[] { 1, 10 })
        {
            Frames("right", held);
            Frames("");
            Assert.Empty(Frames("left").Concat(Frames("right")));
            Assert.Equal(new[] { "plays music" }, Frames("up"));
            Assert.True(game.gameState == Intro && game.titre.activeSelf);
        }
    }
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Inputs.GameState;

public class GameTests
{
    StringWriter output = new();

    Inputs game => Program.game;

    public GameTests()
    {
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

    [Fact]
    public void LeftBeginsMirroredWhereUpOrNoKeyDoesNothing()
    {
        Assert.Empty(Frames("up").Concat(Frames("")));
        Assert.Equal(new[] { "plays sound0" }, Frames("left"));
        Assert.Equal((Game, "journey0", -1f), (game.gameState, game.gameImage.sprite.name, game.gameImage.GetComponent<RectTransform>().localScale.x));
        Assert.False(game.musicSource.isPlaying || game.titre.activeSelf || game.infoMove.activeSelf);
    }
}

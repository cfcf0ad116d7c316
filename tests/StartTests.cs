/*
 * Runs the program on blank input and checks that it moves from the intro to the menu, with Level1
 * loaded.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void TheStartGoesFromTheIntroToTheMenu()
    {
        // Joining 150 null entries gives 149 newlines, so the run reads 150 empty input lines.
        Program.Run(new StringReader(string.Join("\n", new string[150])), false);

        Assert.IsType<MenuState>(GameLogic.game.state);
        Assert.IsType<IntroState>(GameLogic.game.LastState);
        Assert.Equal("Level1", Application.loadedLevelName);
    }
}

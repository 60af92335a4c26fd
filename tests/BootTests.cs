/*
 * Stores a game-data string, runs 60 frames from the splash, and checks the output for scene 2,
 * menu 1, the saved 25000 lunas and looping title music.
 */
using UnityEngine;
using Xunit;

public class BootTests : Game
{
    [Fact]
    public void SplashLoadsTheTitleMenuWhichReadsBackWhatWasSaved()
    {
        PlayerPrefs.SetString("Game Data", "0 0 0 0 0 3 3 25000 0 0 1 1");
        string first = Run("frames 60".Split(' '));
        Assert.Contains("scene 2", first);
        Assert.Contains("menu 1", first);
        Assert.Contains("lunas 25000", first);
        Assert.Contains("title music (loop)", first);
    }
}

/*
 * Drives the game through a Play harness that runs text commands such as "show" and "frames 1",
 * then checks the printed scene listing and the log. The tests cover the start menu, a quick
 * game's HUD and camera sizing on a 1280 by 1024 screen.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheMenuShowsAtStart()
    {
        Play play = new Play();
        string shown = play.Run("show");
        Assert.StartsWith("scene: MenuScene", shown);
        Assert.Contains("Canvas/menu/fast_game: Quick game", shown);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void AQuickGameShowsTheMapAndTheResourcesInTheHud()
    {
        Play play = new Play();
        play.QuickGame();
        string shown = play.Run("show");
        Assert.StartsWith("scene: GameScene", shown);
        Assert.Contains("Canvas/down/mapname/Text: Quick game Stage 1", shown);
        foreach (string resource in new[] { "sword", "food", "heart", "coin" })
            Assert.Contains("Canvas/down/Canvas/" + resource + ": 6", shown);
        Assert.Contains("Canvas/up/text/population: 01", shown);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void OnAScreenNarrowerThan16By9TheCameraSizeFollowsThePixelCount()
    {
        try
        {
            Screen.width = 1280;
            Screen.height = 1024;
            new Play().Run("frames 1");
            // Traced: 540 × 1280 × 1024 / 1080 / 1920 ≈ 341.33, compared to two decimal places.
            Assert.Equal(1080 / 2f * 1280 * 1024 / 1080 / 1920, GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize, 2);
        }
        finally
        {
            // Screen is static, so restoring 1920 by 1080 keeps later tests unaffected even if an
            // assertion fails.
            Screen.width = 1920;
            Screen.height = 1080;
        }
    }
}

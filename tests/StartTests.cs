using Xunit;

public class StartTests
{
    [Fact]
    public void TheMenuShowsAtStart()
    {
        Play play = new Play();
        string shown = play.Run("show");
        // The show output always begins with the scene name.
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
}

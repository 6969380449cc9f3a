/*
 * Drives story events in a quick game: a story monster carries a dialog icon, and meeting it opens
 * a paged dialog with left and right portraits. Clicks on the dialog turn its pages while the game
 * is paused, and only after the last page does the same monster give an ordinary enlist encounter.
 * Monster fields and GameData are set directly to bring the monsters next to the hero.
 */
using UnityEngine;
using Xunit;

public class EventTests
{
    [Fact]
    public void SteppingIntoTheStoryMonsterRunsItsDialogThenAnOrdinaryEncounter()
    {
        Play play = new Play();
        play.QuickGame();
        // A scale of (1, 1, 1) on the icon means the story monster still has its dialog waiting.
        Assert.Contains("scale (1, 1, 1) position", Get(play, "Canvas/monsters/story1/dialog"));
        Assert.Contains("sprite dialogs/icon", Get(play, "Canvas/monsters/story1/dialog"));

        // The quick game's story1 monster stands above the hero, so W walks into it.
        string shown = play.Run("key W", "frames 5", "show");
        Assert.Contains("Canvas/dialog/text: Hello, traveller. The woods ahead are full of goblins.", shown);
        Assert.Contains("scale (1, 1, 1) position (0, 0, 0) sprite chars/head/fairy", Get(play, "Canvas/dialog/right"));
        // A scale x of 0 hides the portrait of the side that is not speaking.
        Assert.StartsWith("Canvas/dialog/left: scale (0, 1, 1)", Get(play, "Canvas/dialog/left"));
        // Paused: the party does not walk into the slime.
        Assert.DoesNotContain("front/enlist/name", play.Run("frames 20", "key D", "frames 20", "show"));

        // Each click on the dialog turns to the next page and swaps the speaking side: the hero's
        // head is on the left, the fairy's on the right.
        shown = play.Run("click Canvas/dialog", "show");
        Assert.Contains("Canvas/dialog/text: Then we will go through them.", shown);
        Assert.Contains("scale (1, 1, 1) position (0, 0, 0) sprite chars/head/1", Get(play, "Canvas/dialog/left"));
        Assert.StartsWith("Canvas/dialog/right: scale (0, 1, 1)", Get(play, "Canvas/dialog/right"));
        Assert.Contains("Canvas/dialog/text: Take me with you when you are ready.", play.Run("click Canvas/dialog", "show"));

        // The third page was the last, so this click ends the dialog, unpauses the game and hides
        // the monster's icon.
        shown = play.Run("click Canvas/dialog", "show");
        Assert.DoesNotContain("Canvas/dialog/text", shown);
        Assert.False(GameData.GetInstance().pause);
        Assert.Contains("scale (0, 1, 1)", Get(play, "Canvas/monsters/story1/dialog"));
        // A second step into the same monster now gives an ordinary enlist encounter, with no
        // dialog.
        shown = play.Run("frames 20", "key W", "frames 5", "show");
        Assert.Contains("front/enlist/name: Fairy", shown);
        Assert.DoesNotContain("Canvas/dialog/text", shown);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void AStoryMonsterWalkingIntoThePartyRunsItsDialogThenAnOrdinaryEncounter()
    {
        Play play = new Play();
        play.QuickGame();
        // Event monsters never patrol: give the fairy above the hero one step down.
        Monster fairy = MonsterController.GetInstance().monsterList.Find(m => m.id == "story1");
        fairy.horizon = false;
        fairy.step = 1;
        // Waits up to 300 frames for the fairy to reach the party, and stops as soon as the dialog
        // opens.
        for (int i = 0; i < 300 && !DialogController.GetInstance().isDialog; i++) play.Run("frames 1");
        Assert.Contains("Canvas/dialog/text: Hello, traveller.", play.Run("show"));

        play.Run("click Canvas/dialog", "click Canvas/dialog", "click Canvas/dialog");
        // The three clicks turn the dialog's three pages; the loop then waits for the enlist
        // encounter that follows.
        for (int i = 0; i < 300 && !GameData.GetInstance().enlist; i++) play.Run("frames 1");
        string shown = play.Run("show");
        Assert.Contains("front/enlist/name: Fairy", shown);
        Assert.DoesNotContain("Canvas/dialog/text", shown);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void AStagesEventPlacesItsMonsterWithTheIconAndItsOwnDialog()
    {
        Play play = new Play();
        play.QuickGame();
        // Stage 2 (events "story2") starts as a boss death starts it.
        play.Run("frames 20");
        // NextLevel builds stage 2, whose story2 event places its monster with the dialog icon
        // shown.
        GameData.GetInstance().NextLevel();
        Assert.Contains("sprite dialogs/icon", Get(play, "Canvas/monsters/story2/dialog"));
        Assert.StartsWith("Canvas/monsters/story2/dialog: scale (1, 1, 1)", Get(play, "Canvas/monsters/story2/dialog"));

        // It stands somewhere in x 20-39: bring it below the hero.
        MonsterController.GetInstance().monsterList.Find(m => m.id == "story2").position = new Vector2Int(2, 5);
        // S walks the hero down into the monster placed at (2, 5).
        Assert.Contains("Canvas/dialog/text: Stop! This road belongs to the dragon.", play.Run("key S", "frames 5", "show"));
        Assert.DoesNotContain("error", play.Log);
    }

    /// <summary>
    /// The "get" output for one object, with its scale, position, sprite and color.
    /// </summary>
    static string Get(Play play, string path) => play.Run("get " + path);
}

/*
 * Checks the menu's profiles and the shop through the Play helper. Profiles are read and written
 * directly through SaveController's save array and checked against the save<n>.json files in the
 * Play folder. A profile is chosen by clicking its slot and then a portrait; deleting asks for
 * confirmation; a restart reads the files back. The shop sells goods for the profile's seed,
 * removes a bought one from the list and lists it under the owned tab.
 */
using System.IO;
using Xunit;

/// <summary>The menu's profiles (choose, portrait, delete, saved across starts) and the shop.</summary>
public class MenuTests
{
    /// <summary>
    /// The slot's save, or null where the slot has no profile, as after a delete.
    /// </summary>
    static Save Profile(int no) => SaveController.GetInstance().save[no];

    /// <summary>
    /// The file a profile is saved to in the fresh Play folder, for example save1.json for slot 1.
    /// </summary>
    static string SaveFile(Play play, int no) => Path.Combine(play.folder, "save" + no + ".json");

    /// <summary>Profile no chosen with the default portrait (slot 0 of the portrait window).</summary>
    static Play Chosen(int no = 0)
    {
        // Clicking a slot opens the portrait window, and clicking portrait 0 chooses the profile
        // and closes it.
        Play play = new Play();
        play.Run("click Canvas/menu/profile/" + no, "click Canvas/menu/char_window/0");
        return play;
    }

    /// <summary>Profile 0 chosen, with this many seeds, in the shop once its clips have ended.</summary>
    static Play InShop(int seed)
    {
        Play play = Chosen();
        // The seed is set before the shop opens, so the first listing already uses it.
        SaveController.GetInstance().GetSave().seed = seed;
        play.Run("click Canvas/menu/shop", "frames 70");
        return play;
    }

    [Fact]
    public void AProfileIsChosenWithItsPortrait()
    {
        Play play = new Play();
        play.Run("click Canvas/menu/profile/1");
        Assert.Equal(1, play.ScaleX("Canvas/menu/char_window"));
        // Head_0 is owned and shown at full color, head_1 is not owned and greyed at 0.5, and slot
        // 2 is hidden.
        Assert.Contains("sprite menu_ui/profile/char/head_0 color RGBA(1, 1, 1, 1)", play.Run("get Canvas/menu/char_window/0"));
        Assert.Contains("color RGBA(0.5, 0.5, 0.5, 1)", play.Run("get Canvas/menu/char_window/1"));
        Assert.Equal(0, play.ScaleX("Canvas/menu/char_window/2"));
        // A newly chosen profile owns exactly the east hero 0 and portrait head_0.
        Assert.Equal(new[] { "heroeast_0", "head_0" }, Profile(1).charList);

        play.Run("click Canvas/menu/char_window/0");
        Assert.Equal(0, play.ScaleX("Canvas/menu/char_window"));
        Assert.Contains("Canvas/menu/profile/1/seed: 0", play.Run("show"));
        Assert.Contains("sprite menu_ui/profile/char/head_0", play.Run("get Canvas/menu/profile/1/head"));
        Assert.Contains("\"charHead\":\"head_0\"", File.ReadAllText(SaveFile(play, 1)));
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void OnlyAnOwnedPortraitBecomesTheProfilesPortrait()
    {
        Play play = Chosen();
        // With the file gone, its absence below shows that picking an unowned portrait saves
        // nothing.
        File.Delete(SaveFile(play, 0));
        play.Run("click Canvas/menu/profile/0", "click Canvas/menu/char_window/1");
        Assert.Equal("head_0", Profile(0).charHead);
        Assert.False(File.Exists(SaveFile(play, 0)));

        // Once head_1 is owned, the same click makes it the portrait and writes it to the file.
        Profile(0).charList.Add("head_1");
        play.Run("click Canvas/menu/profile/0", "click Canvas/menu/char_window/1");
        Assert.Contains("sprite menu_ui/profile/char/head_1", play.Run("get Canvas/menu/profile/0/head"));
        Assert.Contains("\"charHead\":\"head_1\"", File.ReadAllText(SaveFile(play, 0)));
    }

    [Fact]
    public void DeletingAProfileAsksFirst()
    {
        Play play = Chosen();
        // The delete button only opens the confirmation window; cancel closes it and keeps both
        // the profile and its file.
        play.Run("click Canvas/menu/profile/0/delete");
        Assert.Equal(1, play.ScaleX("Canvas/menu/delete_profile"));
        play.Run("click Canvas/menu/delete_profile/cancel");
        Assert.Equal(0, play.ScaleX("Canvas/menu/delete_profile"));
        Assert.NotNull(Profile(0));
        Assert.True(File.Exists(SaveFile(play, 0)));

        play.Run("click Canvas/menu/profile/0/delete", "click Canvas/menu/delete_profile/confirm");
        Assert.Equal(0, play.ScaleX("Canvas/menu/delete_profile"));
        // Confirm clears the slot in memory, removes its file and takes the slot's seed line off
        // the screen.
        Assert.Null(Profile(0));
        Assert.False(File.Exists(SaveFile(play, 0)));
        Assert.DoesNotContain("profile/0/seed", play.Run("show"));
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void AnEmptySlotStaysEmptyAndHasNothingToDelete()
    {
        // Slot 0 is the selected one from the start, and again once its profile is deleted.
        Play play = new Play();
        // On the empty starting slot, delete does not open the confirmation window.
        play.Run("frames 5", "click Canvas/menu/profile/0/delete");
        Assert.Equal(0, play.ScaleX("Canvas/menu/delete_profile"));
        // Slot 0 is filled, deleted, then slot 2 is filled; after that, delete on slot 0 must
        // again do nothing.
        play.Run("click Canvas/menu/profile/0", "click Canvas/menu/char_window/0",
            "click Canvas/menu/profile/0/delete", "click Canvas/menu/delete_profile/confirm", "frames 5",
            "click Canvas/menu/profile/2", "click Canvas/menu/char_window/0", "click Canvas/menu/profile/0/delete");
        Assert.Null(Profile(0));
        Assert.Equal(0, play.ScaleX("Canvas/menu/delete_profile"));
        string shown = play.Run("show");
        Assert.DoesNotContain("profile/0/seed", shown);
        Assert.Contains("profile/2/seed: 0", shown);
    }

    [Fact]
    public void ProfilesAreReadBackAtTheNextStart()
    {
        Play play = new Play();
        play.Run("click Canvas/menu/profile/2");
        // The seed is changed before the portrait click, and that click is what saves the profile,
        // so 7 reaches the file.
        SaveController.GetInstance().GetSave().seed = 7;
        play.Run("click Canvas/menu/char_window/0");
        // Restart keeps the same folder, so the new start reads profile 2 back from disk while
        // slot 0 stays empty.
        play.Restart();
        Assert.Contains("Canvas/menu/profile/2/seed: 7", play.Run("frames 1", "show"));
        Assert.Contains("sprite menu_ui/profile/char/head_0", play.Run("get Canvas/menu/profile/2/head"));
        Assert.Null(Profile(0));
    }

    [Fact]
    public void TheShopListsTheGoodsForSaleAndShowsTheSelectedOnesText()
    {
        Play play = InShop(0);
        string shown = play.Run("show");
        // The four goods for sale with their prices; a fifth slot is hidden.
        foreach (string price in new[] { "0/Text: 5", "1/Text: 20", "2/Text: 8", "3/Text: 3" })
            Assert.Contains("Canvas/shop/goods/" + price, shown);
        Assert.Contains("sprite menu_ui/goods/heroeast_2", play.Run("get Canvas/shop/goods/1"));
        Assert.Equal(0, play.ScaleX("Canvas/shop/goods/4"));

        // A first click on a good shows its text, and a second click on the same good clears it.
        play.Run("click Canvas/shop/goods/1");
        Assert.Equal("Mage, hero of the east.", play.Text("Canvas/shop/right/Text"));
        play.Run("click Canvas/shop/goods/1");
        Assert.Equal("", play.Text("Canvas/shop/right/Text"));
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void ABuyNeedsEnoughSeed()
    {
        Play play = InShop(6);
        // Good 0 costs 5, so 6 seed leaves 1. The bought hero leaves the list, so the 20 good
        // moves to slot 0 and slot 3 empties.
        play.Run("click Canvas/shop/goods/0", "click Canvas/shop/buy");
        string shown = play.Run("show");
        Assert.Contains("Canvas/menu/profile/0/seed: 1", shown);
        Assert.Contains("Canvas/shop/goods/0/Text: 20", shown);
        Assert.Equal(0, play.ScaleX("Canvas/shop/goods/3"));
        Assert.Contains("heroeast_1", File.ReadAllText(Path.Combine(play.folder, "save0.json")));

        // The 20 good now costs more than the remaining 1 seed, so the buy is refused and nothing
        // changes.
        play.Run("click Canvas/shop/goods/0", "click Canvas/shop/buy");
        Assert.Contains("Canvas/menu/profile/0/seed: 1", play.Run("show"));
        Assert.DoesNotContain("heroeast_2", Profile(0).charList);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void TheOwnedTabListsTheBoughtGoodsAndSellsNothing()
    {
        Play play = InShop(10);
        Profile(0).charList.Add("heroeast_2");
        // The owned tab lists only heroeast_2, the one owned good with a price, at 20.
        play.Run("click Canvas/shop/owned");
        Assert.Contains("Canvas/shop/goods/0/Text: 20", play.Run("show"));
        Assert.Equal(0, play.ScaleX("Canvas/shop/goods/1"));
        // Buy in the owned tab only shows the good's text: seed stays 10 and charList keeps its 3
        // entries.
        play.Run("click Canvas/shop/goods/0", "click Canvas/shop/buy");
        Assert.Equal("Mage, hero of the east.", play.Text("Canvas/shop/right/Text"));
        Assert.Equal(10, Profile(0).seed);
        Assert.Equal(3, Profile(0).charList.Count);

        // Return waits out its clip and puts the shop back in buy mode with no good selected, so
        // slot 0 again shows the 5 good.
        play.Run("click Canvas/shop/return", "frames 70");
        Assert.True(ShopManager.instance.buy);
        Assert.Equal("", play.Text("Canvas/shop/right/Text"));
        Assert.Contains("Canvas/shop/goods/0/Text: 5", play.Run("show"));
        Assert.DoesNotContain("error", play.Log);
    }
}

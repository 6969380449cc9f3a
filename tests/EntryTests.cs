/*
 * Walks from the main menu into a game through the Play helper. Clicks and frame counts go in as
 * typed commands, and static fields such as MenuData.map and MainMenu.heroId are set directly. The
 * results are checked through scale x values (0 hidden or locked, 1 shown), displayed texts and
 * the first ally's monster id. Several of these fields are process-wide, so some tests reset them
 * first.
 */
using Xunit;

/// <summary>From the menu into a game: the quick game, the campaign, the clip guard, quit.</summary>
public class EntryTests
{
    /// <summary>
    /// The save of whichever profile is selected at that moment, so heroes added to its charList
    /// count as owned from then on.
    /// </summary>
    static Save Profile => SaveController.GetInstance().GetSave();

    /// <summary>Profile 0 chosen, in the quick game's view with country east open.</summary>
    static Play AtEast(params string[] owned)
    {
        // The waits of 70 and 40 frames let the menu and view clips end, because clicks made while
        // a clip plays are ignored.
        Play play = new Play();
        play.Run("click Canvas/menu/profile/0", "click Canvas/menu/char_window/0");
        Profile.charList.AddRange(owned);
        play.Run("click Canvas/menu/fast_game", "frames 70", "click Canvas/area_select_fast/countries/east", "frames 40");
        return play;
    }

    /// <summary>
    /// The "get" output of the start button, which reads "not interactable" until an owned hero is
    /// selected.
    /// </summary>
    static string Start(Play play) => play.Run("get Canvas/area_select_fast/area_select_down/start");

    [Fact]
    public void AQuickGameStartsWithTheChosenHero()
    {
        Play play = AtEast("heroeast_1");
        string shown = play.Run("show");
        Assert.Contains("Canvas/area_select_fast/right/name: East", shown);
        Assert.Contains("Canvas/area_select_fast/right/info: The eastern kingdom", shown);
        Assert.Contains("not interactable", Start(play));
        // AtEast added heroeast_1, so column 1's lock is hidden while column 2's stays shown.
        Assert.Equal(0, play.ScaleX("column/1/lock"));
        Assert.Equal(1, play.ScaleX("column/2/lock"));

        play.Run("click Canvas/area_select_fast/column/1", "frames 40");
        shown = play.Run("show");
        Assert.Contains("right/flame/name: Archer", shown);
        Assert.Contains("right/flame/info: A sharp-eyed archer of the east.", shown);
        // Once a hero is selected, the right panel shows the hero's name and the country's name is
        // no longer shown.
        Assert.DoesNotContain("right/name: East", shown);
        Assert.Contains("button interactable", Start(play));

        play.Run("click Canvas/area_select_fast/area_select_down/start", "frames 60");
        Assert.Contains("Canvas/down/mapname/Text: Quick game Stage 1", play.Run("show"));
        // The hero chosen in column 1 becomes the first ally, with monster id 2.
        Assert.Equal("2", GameData.GetInstance().allies[0].monsterDatum.id);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void ALockedHeroIsRefused()
    {
        Play play = AtEast();
        Assert.Equal(1, play.ScaleX("column/1/lock"));
        play.Run("click Canvas/area_select_fast/column/1", "frames 40");
        Assert.Contains("not interactable", Start(play));
        // The hero panel stays hidden, and the HeroSelect flag below confirms that the click never
        // selected the locked hero.
        Assert.Equal(0, play.ScaleX("right/flame"));
        Assert.False(UnityEngine.GameObject.Find("column/1").GetComponent<HeroSelect>().select);
    }

    [Fact]
    public void OnlyCountriesWithAnOwnedHeroShowAndHoverShowsTheName()
    {
        Play play = new Play();
        play.Run("click Canvas/menu/profile/0", "click Canvas/menu/char_window/0", "click Canvas/menu/fast_game");
        Assert.Contains("not interactable", Start(play));
        play.Run("frames 70", "enter Canvas/area_select_fast/countries/east");
        // Hovering a country writes its name in the lower panel, and leaving it clears the name
        // again.
        Assert.Equal("East", play.Text("area_select_down/name"));
        play.Run("exit Canvas/area_select_fast/countries/east");
        Assert.Equal("", play.Text("area_select_down/name"));
        Assert.Equal(1, play.ScaleX("countries/east"));
        Assert.Equal(0, play.ScaleX("countries/west"));
        // A single frame after west's hero is added, the country is shown, so ownership is checked
        // again every frame rather than only when the view opens.
        Profile.charList.Add("herowest_0");
        play.Run("frames 1");
        Assert.Equal(1, play.ScaleX("countries/west"));
    }

    [Fact]
    public void TheReturnButtonsGoBack()
    {
        Play play = AtEast();
        play.Run("click Canvas/area_select_fast/column/0", "frames 40", "click Canvas/area_select_fast/area_select_down/return");
        // Return takes the selection back, so start is not interactable again.
        Assert.Contains("not interactable", Start(play));
        // The menu's clip follows the view's: both still play 40 frames on, and none at 70.
        play.Run("frames 40", "click Canvas/area_select_fast/area_select_down/menu", "frames 40");
        Assert.True(AnimationMonitor.IsPlaying());
        play.Run("frames 30");
        Assert.False(AnimationMonitor.IsPlaying());
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void ACampaignLevelStartsWithTheMapsOwnHero()
    {
        Play play = new Play();
        // MainMenu.heroId is set to 4, but the first ally below has id 1, so a campaign map uses
        // its own hero and not this field.
        MainMenu.heroId = "4";
        play.Run("click Canvas/menu/profile/0", "click Canvas/menu/char_window/0",
            "click Canvas/menu/campaign", "frames 70", "click Canvas/area_select/1", "frames 30");
        Assert.Equal(1, play.ScaleX("Canvas/level_select/maps/map_1"));
        // The map is shown after 30 frames, while its level button only appears 40 frames later,
        // once its clip has run.
        Assert.Equal(0, play.ScaleX("Canvas/level_select/maps/map_1/1"));
        play.Run("frames 40");
        Assert.Equal(1, play.ScaleX("Canvas/level_select/maps/map_1/1"));
        play.Run("click Canvas/level_select/maps/map_1/1", "frames 2");
        Assert.Contains("Canvas/down/mapname/Text: Campaign 1 Stage 1", play.Run("show"));
        Assert.Equal("1", GameData.GetInstance().allies[0].monsterDatum.id);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void FastAreaSelectShowsItsMapAndOpensTheQuickGameView()
    {
        Play play = new Play();
        // MenuData.map is static and outlives earlier Play instances, so it is cleared before
        // clicking.
        MenuData.map = null;
        play.Run("click Canvas/menu/fast_area/1", "frames 40");
        Assert.Equal("1", MenuData.map);
        Assert.True(AnimationMonitor.IsPlaying());
        play.Run("frames 30");
        Assert.Equal(1, play.ScaleX("Canvas/level_select/maps/map_1/1"));
        Assert.False(AnimationMonitor.IsPlaying());
    }

    [Fact]
    public void WhileAMenuClipPlaysOtherClicksAreIgnoredAndTheWindowsStayClosed()
    {
        Play play = new Play();
        MenuData.map = null;
        // The campaign click starts a menu clip. Every later click in this list falls inside it
        // and must have no effect: no shop goods, no map set, no delete window, no portrait
        // window.
        play.Run("click Canvas/menu/profile/0", "click Canvas/menu/char_window/0", "click Canvas/menu/campaign",
            "click Canvas/menu/shop", "click Canvas/menu/quit", "click Canvas/area_select/1",
            "click Canvas/menu/profile/0/delete");
        Assert.Equal(0, play.ScaleX("Canvas/menu/delete_profile"));
        play.Run("click Canvas/menu/profile/1");
        Assert.Equal(0, play.ScaleX("Canvas/menu/char_window"));
        play.Run("frames 70");
        string shown = play.Run("show");
        Assert.StartsWith("scene: MenuScene", shown);
        Assert.DoesNotContain("Canvas/shop/goods/0/Text", shown);
        Assert.Null(MenuData.map);
        Assert.Equal(0, play.ScaleX("Canvas/level_select/maps/map_1"));
    }

    [Fact]
    public void QuitEndsThePlayer()
    {
        Play play = new Play();
        // After quit, the following show prints nothing at all.
        Assert.Equal("", play.Run("click Canvas/menu/quit", "show"));
    }
}

/*
 * Tests play outside battle on a fresh quick game: stepping and holding keys, the scrolling view,
 * an ally regrouping, game speed, selecting cells, spending resources, talents and skill spread,
 * the cheat, kicking allies and random remarks. Game gives the plain start. GameWithSlime also
 * recruits the slime beside the party, so tests on a second ally start with it at (4,4). State is
 * read from the GameData singleton and from scene objects by path. At returns an object's world
 * position and fails with a null reference if the path finds nothing. One test points DATA_PATH at
 * its own map file and restores the variable afterwards.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Play outside battle: moving, speed, selecting, resources, talents, the cheat and remarks.</summary>
public class PlayTests
{
    static GameData Data => GameData.GetInstance();

    static Vector3 At(string path) => GameObject.Find(path).transform.position;

    static Play Game()
    {
        Play play = new Play();
        play.QuickGame();
        return play;
    }

    /// <summary>Walks into the lone slime and recruits it: it stands at map (4,4), object Canvas/legion/0.</summary>
    static Play GameWithSlime()
    {
        Play play = Game();
        // D walks into the slime, which opens the enlist window; recruiting pays one of each
        // resource.
        play.Run("key D", "frames 20", "click front/enlist/recruit", "frames 2");
        Assert.Equal(2, Data.allies.Count);
        Assert.Equal(CooperationSprite.yellow, GameObject.Find("Canvas/legion/0/0").GetComponent<SpriteRenderer>().color);
        return play;
    }

    [Fact]
    public void AKeyStepsThePartyAndAnObstacleOrTheMapEdgeBlocksIt()
    {
        Play play = Game();
        Vector3 start = At("Canvas/legion/player");
        // A is blocked where the party starts, and D meets the slime, which opens the window
        // instead of moving the party; so after Return the player object is back where it began.
        play.Run("key A", "frames 20", "key D", "frames 20", "click front/enlist/return", "frames 20");
        Assert.Equal(start, At("Canvas/legion/player"));
        play.Run("key S", "frames 20");
        Assert.Equal(new Vector2Int(2, 5), Data.PlayerPosition());
        // One row is 90 units on screen, downward for a larger y.
        Assert.Equal(start + new Vector3(0, -90, 0), At("Canvas/legion/player"));
        // Holding A walks left from column 2 and stops at column 0, the map's edge.
        play.Run("hold A", "frames 80", "release A");
        Assert.Equal(new Vector2Int(0, 5), Data.PlayerPosition());
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void HoldingAKeyWalksUntilItIsReleasedOrTheRightButtonClicks()
    {
        Play play = Game();
        play.Run("key S", "frames 20", "hold D", "frames 25");
        Assert.Equal(new Vector2Int(4, 5), Data.PlayerPosition());
        // A right click stops the walk even though D is still held.
        play.Run("rclick", "frames 60");
        Assert.Equal(new Vector2Int(4, 5), Data.PlayerPosition());
        // A hold of only 5 frames still finishes the step it began, moving the party one cell.
        play.Run("release D", "hold D", "frames 5", "release D", "frames 60");
        Assert.Equal(new Vector2Int(5, 5), Data.PlayerPosition());
    }

    [Fact]
    public void TheViewScrollsWithThePlayerPastTheTenthColumn()
    {
        string old = Environment.GetEnvironmentVariable("DATA_PATH");
        Play play = new Play();
        try
        {
            Environment.SetEnvironmentVariable("DATA_PATH", play.folder);
            // A map starting the party at column 9, with no obstacles or monsters, written where
            // DATA_PATH now points.
            File.WriteAllText(Path.Combine(play.folder, "mapfast.json"), "{\"start\":{\"x\":9,\"y\":4},\"obstacle\":[],\"background\":[\"field\"],"
                + "\"events\":[],\"monsters\":[],\"levels\":[{\"length\":30,\"monster\":0,\"monsterMin\":1,\"monsterMax\":1,\"legion\":0,"
                + "\"legionMin\":2,\"legionMax\":2,\"boss\":3,\"process\":4,\"events\":\"\"}],\"sword\":6,\"food\":6,\"heart\":6,\"coin\":6}");
            play.QuickGame();
        }
        finally { Environment.SetEnvironmentVariable("DATA_PATH", old); }
        Vector3 player = At("Canvas/legion/player");
        // Before scrolling the background sits at -960; one step right past column 9 shifts it by
        // one cell of 96 while the player object stays put.
        Assert.Equal(-960f, At("Canvas/background").x);
        play.Run("key D", "frames 20");
        Assert.Equal(new Vector2Int(10, 4), Data.PlayerPosition());
        Assert.Equal(-960f - 96, At("Canvas/background").x);
        Assert.Equal(player, At("Canvas/legion/player"));
        // The cells are screen cells: the hero's second cell is now screen column 10.
        Assert.Same(Data.allies[0], Utils.PosInAlly(new Vector2Int(10, 4)));
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void AnAllyCutOffFromThePartyStepsBackToIt()
    {
        Play play = GameWithSlime();
        Ally slime = Data.allies[1];
        // Two cells away from where it belongs, the slime is cut off from the party.
        slime.position = new Vector2Int(6, 4);
        play.Run("key S", "frames 20");
        // While the slime is cut off, the party stays at (2,4) after S; the slime closes in one
        // cell per 20 frames. Once it has rejoined, S moves both of them down a row.
        Assert.Equal(new Vector2Int(2, 4), Data.PlayerPosition());
        Assert.Equal(new Vector2Int(5, 4), slime.position);
        play.Run("frames 20");
        Assert.Equal(new Vector2Int(4, 4), slime.position);
        play.Run("frames 20", "key S", "frames 20");
        Assert.Equal(new Vector2Int(2, 5), Data.PlayerPosition());
        Assert.Equal(new Vector2Int(4, 5), slime.position);
    }

    [Fact]
    public void TabAndTheSpeedButtonsSetTheSpeedAndItsMarker()
    {
        Play play = Game();
        foreach (int speed in new[] { 2, 4, 1 })
        {
            play.Run("key Tab");
            Assert.Equal(speed, Data.speed);
            foreach (int n in new[] { 1, 2, 4 })
                Assert.Contains("color RGBA(1, 1, 1, " + (n == speed ? 1 : 0) + ")", play.Run("get speed/x" + n));
        }
        play.Run("click speed/x4");
        Assert.Equal(4, Data.speed);
        Assert.Contains("color RGBA(1, 1, 1, 1)", play.Run("get speed/x4"));
        Assert.Contains("color RGBA(1, 1, 1, 0)", play.Run("get speed/x1"));
    }

    [Fact]
    public void ClickingACellSelectsTheMonsterOrTheAllyOnItAndTheHudShowsIt()
    {
        Play play = Game();
        Data.allies[0].level = 5; // the HUD must not keep it once a monster is selected
        // A click made while paused selects nothing.
        play.Run("click Canvas/up/pause", "click Canvas/lattice/3_6", "click menu/pause/continue");
        Assert.Null(Data.selectedMonster);
        // (3,6) holds a goblin of the legion at (2,6)-(3,6).
        play.Run("click Canvas/lattice/3_6", "frames 1");
        Monster goblin = Data.selectedMonster;
        Assert.Equal("goblin", goblin.monsterDatum.id);
        Assert.Null(Data.selectedAlly);
        string shown = play.Run("show");
        Assert.Contains("Canvas/down/Canvas/lv: 1\n", shown);
        Assert.Contains("Canvas/down/Canvas/atk: " + goblin.GetAtk() + "\n", shown);
        Assert.Contains("Canvas/down/Canvas/def: " + goblin.GetDef() + "\n", shown);
        Assert.Contains("Canvas/down/Canvas/hp: " + goblin.GetMaxHp() + "/" + goblin.GetMaxHp() + "\n", shown);
        // Star 1 shows for the selected monster and is hidden for the ally below.
        Assert.Equal(1, GameObject.Find("Canvas/down/stars/1").transform.localScale.x);
        // The selected creature's cells are white, party cells otherwise yellow, and once an ally
        // is selected the goblin's cells turn orange.
        Assert.Equal(CooperationSprite.white, GameObject.Find(goblin.path + "/0").GetComponent<SpriteRenderer>().color);
        Assert.Equal(CooperationSprite.yellow, GameObject.Find("Canvas/legion/player/0").GetComponent<SpriteRenderer>().color);

        Ally hero = Data.allies[0];
        hero.level = 1;
        play.Run("click Canvas/lattice/3_4", "frames 1");
        Assert.Same(hero, Data.selectedAlly);
        Assert.Null(Data.selectedMonster);
        shown = play.Run("show");
        Assert.Contains("Canvas/down/Canvas/atk: " + hero.GetAtk() + "\n", shown);
        Assert.Contains("Canvas/down/Canvas/hp: " + hero.GetMaxHp() + "/" + hero.GetMaxHp() + "\n", shown);
        // A level 1 hero shows 0 of the 300 experience it needs.
        Assert.Contains("Canvas/down/Canvas/exp: 0/300\n", shown);
        Assert.Contains("Canvas/down/talent0/level: 1\n", shown);
        Assert.Contains("Canvas/down/info/name: SP 0 pts\n", shown);
        Assert.Equal(0, GameObject.Find("Canvas/down/stars/1").transform.localScale.x);
        Assert.Equal(CooperationSprite.orange, GameObject.Find(goblin.path + "/0").GetComponent<SpriteRenderer>().color);
        Assert.Equal(CooperationSprite.white, GameObject.Find("Canvas/legion/player/1").GetComponent<SpriteRenderer>().color);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void ASwordRaisesTheNextHitAndFoodHealsAfterEating()
    {
        Play play = Game();
        Ally hero = Data.allies[0];
        // Key 1 picks the sword; clicking the hero's cell puts it on the hero's next hit and
        // clears the selection, so selectedResourse returns to 0.
        play.Run("key Alpha1", "click Canvas/lattice/2_4");
        Assert.Equal(6, hero.swordAtk);
        Assert.Equal(0, Data.selectedResourse);
        string shown = play.Run("show");
        Assert.Contains("Canvas/down/Canvas/sword: 5\n", shown);
        // The HUD shows the pending change to the sword count as -1.
        Assert.Contains("Canvas/down/add/temp/number: -1\n", shown);
        // The sword waits on its cell until the hit: a second one there is refused.
        play.Run("click flame/swords", "click Canvas/lattice/2_4", "frames 1");
        Assert.Equal(6, hero.swordAtk);
        Assert.Equal(5f, Data.resourseSwords);

        // hp is a fraction of max hp: half health.
        hero.hp = 0.5f;
        play.Run("key Alpha2", "click Canvas/lattice/3_4", "frames 1");
        Assert.Contains("Canvas/down/Canvas/food: 5\n", play.Run("show"));
        // Food does not heal at once; only after 40 more frames is hp above half.
        Assert.Equal(0.5f, hero.hp);
        play.Run("frames 40");
        Assert.True(hero.hp > 0.5f);
        Assert.Contains("Canvas/down/Canvas/hp: " + hero.GetHp() + "/", play.Run("show"));
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void AHeartOrACoinRaisesANonHeroAllysAttitudeWithAMessage()
    {
        Play play = GameWithSlime();
        Ally slime = Data.allies[1];
        int attitude = slime.attitude;
        play.Run("key Alpha3", "click Canvas/lattice/4_4", "frames 1");
        // A heart adds 5 to the slime's attitude and costs one heart, 5 to 4; a coin adds another
        // 5.
        Assert.Equal(attitude + 5, slime.attitude);
        string shown = play.Run("show");
        Assert.Contains("Canvas/down/Canvas/heart: 4\n", shown);
        Assert.Contains("Canvas/message/message: Slime takes the heart.\n", shown);
        play.Run("key Alpha4", "click Canvas/lattice/4_4", "frames 1");
        Assert.Equal(attitude + 10, slime.attitude);
        Assert.Contains("Canvas/down/Canvas/coin: 4\n", play.Run("show"));

        // Never for the hero; a second press deselects.
        play.Run("key Alpha3", "click Canvas/lattice/2_4", "key Alpha3");
        Assert.Equal(4f, Data.resourseHearts);
        Assert.Contains("color RGBA(1, 1, 1, 1)", play.Run("get flame/hearts"));
        play.Run("key Alpha3");
        Assert.Equal(0, Data.selectedResourse);
        Assert.Contains("color RGBA(1, 1, 1, 0)", play.Run("get flame/hearts"));
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void TheCheatGivesSpAndATalentSlotShowsItsTextAndRisesForItsLevelInSp()
    {
        Play play = Game();
        Ally hero = Data.allies[0];
        // Keying this word with the game running gives the hero 10 sp and sets the seeds to 1000.
        play.Run("key S", "key H", "key A", "key Z", "key A", "key M", "frames 1");
        Assert.Equal(10, hero.sp);
        Assert.Equal(1000, SeedController.instance.seed);
        play.Run("click Canvas/down/talent0");
        // Each level of this talent adds 2 attack: level 1 reads +2 and level 2 reads +4, at a
        // cost of 1 sp.
        Assert.Contains("Canvas/down/info/text: Attack +2.\n", play.Run("show"));
        play.Run("click Canvas/down/talent0/arrow", "frames 1");
        string shown = play.Run("show");
        Assert.Contains("Canvas/down/talent0/level: 2\n", shown);
        Assert.Contains("Canvas/down/info/text: Attack +4.\n", shown);
        Assert.Contains("Canvas/down/info/name: SP 9 pts\n", shown);
    }

    [Fact]
    public void ATalentRisesOnlyWithEnoughSpAndNoFurtherThanTwelve()
    {
        Play play = Game();
        Talent talent = Data.allies[0].talent1;
        play.Run("click Canvas/down/talent0", "click Canvas/down/talent0/arrow");
        // With no sp the arrow leaves the talent at level 1.
        Assert.Equal(1, talent.level);
        Data.allies[0].sp = 100;
        for (int i = 0; i < 12; i++) play.Run("click Canvas/down/talent0/arrow");
        Assert.Equal(12, talent.level);
        // Raising level n to n + 1 costs n sp, so reaching 12 costs 1 + 2 + ... + 11 = 66; the
        // extra clicks beyond 12 change nothing, leaving 34 sp.
        Assert.Equal(100 - 66, Data.allies[0].sp);
        // 2 attack per level: 12 * 2 = 24.
        Assert.Contains("Canvas/down/info/text: Attack +24.\n", play.Run("show"));
    }

    [Fact]
    public void ASkillSpreadsToATouchingCellForSpreadLevelSp()
    {
        Play play = Game();
        Ally hero = Data.allies[0];
        hero.capacity[0].skill = hero.skill1 = Creature.Skill.Warrior;
        hero.capacity[0].skillLevel = 1;
        hero.capacity[1].skill = Creature.Skill.None;
        hero.capacity[1].skillLevel = 0;
        // The hero has exactly the 1 sp that a spread at spreadLevel 1 costs.
        hero.sp = 1;
        Data.selectedTalent = 0; // the spread needs no talent selected
        play.Run("click Canvas/down/talent3/arrow");
        // Starting a spread pauses the game until a cell takes the skill.
        Assert.True(Data.skillSpread && Data.pause);
        // (5,5) does not touch the hero, and (2,4) is the cell with the skill itself; neither ends
        // the spread.
        play.Run("click Canvas/lattice/5_5", "click Canvas/lattice/2_4");
        Assert.True(Data.skillSpread);
        // (3,4) touches it: the skill is copied at its level, the 1 sp is paid, spreadLevel rises
        // to 2 and the pause ends.
        play.Run("click Canvas/lattice/3_4", "frames 1");
        Assert.Equal(Creature.Skill.Warrior, hero.capacity[1].skill);
        Assert.Equal(1, hero.capacity[1].skillLevel);
        Assert.Equal(0, hero.sp);
        Assert.Equal(2, hero.spreadLevel);
        Assert.False(Data.skillSpread || Data.pause);
        Assert.Contains("Canvas/down/talent3/level: 2\n", play.Run("show"));
        // Without spreadLevel sp no spread starts.
        play.Run("click Canvas/down/talent3/arrow");
        Assert.False(Data.skillSpread);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void KickDismissesTheSelectedAllyButNeverThePlayer()
    {
        // The slime, selected as a monster, stays selected as the ally it becomes.
        Play play = Game();
        play.Run("click Canvas/lattice/4_4", "key D", "frames 20", "click front/enlist/recruit", "frames 2");
        Assert.Same(Data.allies[1], Data.selectedAlly);
        // The selected ally's cells are drawn white rather than yellow.
        Assert.Equal(CooperationSprite.white, GameObject.Find("Canvas/legion/0/0").GetComponent<SpriteRenderer>().color);
        play.Run("click Canvas/down/kick", "frames 1");
        Assert.Single(Data.allies);
        Assert.Null(GameObject.Find("Canvas/legion/0"));
        // After the kick the selection falls back to the hero, the first ally.
        Assert.Same(Data.allies[0], Data.selectedAlly);
        Assert.Contains("Canvas/up/text/population: 01\n", play.Run("show"));
        // With the hero selected, the kick removes nobody and the game goes on.
        play.Run("frames 10", "click Canvas/down/kick", "frames 10");
        Assert.Single(Data.allies);
        Assert.False(Data.gameOver);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void AlliesRemarkNowAndThenOutsideBattle()
    {
        Play play = Game();
        for (int i = 0; i < 60 && GameObject.Find("Canvas/message").transform.localScale.x == 0; i++)
        {
            // Setting textTime to 1 before each frame makes the next remark come due; the loop
            // stops once the message box has a nonzero scale, or after 60 frames.
            UIController.textTime = 1;
            play.Run("frames 1");
        }
        play.Run("frames 30");
        // The remark is one of the knight's two lines, chosen at random.
        Assert.Matches("Canvas/message/message: Knight: (Onward!|What a long road.)\n", play.Run("show"));
    }
}

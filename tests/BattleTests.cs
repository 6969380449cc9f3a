/*
 * Drives a fresh quick game per test through the Play harness, with scripted keys, holds, clicks
 * and frame counts, and checks encounters, battles, stage changes and the end of the game. Results
 * are read back from the GameData and Battle singletons, from scene objects found by path, and
 * from files the game writes into the play folder. Many tests set singleton fields directly, such
 * as hp, atk, attitude or seeds, before scripting input, so a battle ends quickly or in a chosen
 * way. RunBattle runs frames until a battle ends. KillTheBoss builds on it to reach and win the
 * boss fight. Most tests end by checking that the play log holds no "error".
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Encounters, battles and the end of a game, from the quick game's start: the lone slime at (4,4)
/// beside the party, the goblin legion at (2,6)-(3,6), the ogre that ends stage 1.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// Re-read on every use rather than cached, so each test sees the singleton of the game it just
    /// started.
    /// </summary>
    static GameData Data => GameData.GetInstance();
    static Battle Fight => Battle.GetInstance();

    /// <summary>Runs frames until the battle is over (bounded).</summary>
    static void RunBattle(Play play)
    {
        // At most 200 rounds of 10 frames, 2000 frames in all; a battle still running after that
        // fails the assert below instead of hanging the test.
        for (int i = 0; i < 200 && Fight.battle; i++) play.Run("frames 10");
        Assert.False(Fight.battle);
    }

    /// <summary>
    /// Stage progress filled, the slime struck down: the ogre enters; then the party walks right
    /// into it, and the ogre, left with little hp, dies in the battle.
    /// </summary>
    static void KillTheBoss(Play play)
    {
        // With progress already full, the next win is the one that brings the boss, as the asserts
        // on Canvas/boss below show.
        Data.levelProcess = Data.levelMaxProcess;
        play.Run("key D", "frames 20", "click front/enlist/attack");
        RunBattle(play);
        Assert.Equal(1f, play.ScaleX("Canvas/boss"));
        Assert.Equal("Ogre", play.Text("Canvas/boss/head/name"));
        // The 190 frames wait out the boss's entry, which holds the game (see the legion test).
        // Holding D then walks right, checked every 10 frames for up to 600, until the walk runs
        // into the ogre and a battle begins.
        play.Run("frames 190", "hold D");
        for (int i = 0; i < 60 && !Fight.battle; i++) play.Run("frames 10");
        play.Run("release D");
        Assert.True(Data.isBoss);
        // The enlist window stays shut: meeting the boss starts the fight directly.
        Assert.Equal(0f, play.ScaleX("front/enlist"));
        Monster ogre = Fight.monsters[0];
        Assert.True(ogre.boss);
        // hp is a fraction of max hp, as the dying test's 2f / GetMaxHp() shows, so 0.01 leaves
        // the ogre 1% of its health.
        ogre.hp = 0.01f;
        RunBattle(play);
        // A monster that dies loses its scene object, found under Canvas/monsters by its id.
        Assert.Null(GameObject.Find("Canvas/monsters/" + ogre.id));
    }

    [Fact]
    public void RecruitingPaysTheRequestsAndTheMonsterJoinsAsAnAlly()
    {
        Play play = new Play();
        play.QuickGame();
        string shown = play.Run("key D", "frames 20", "show");
        Assert.Contains("front/enlist/name: Slime", shown);
        // Each of the four requests shown for the slime costs one unit.
        foreach (string r in new[] { "sword", "heart", "food", "coin" }) Assert.Contains("front/enlist/" + r + ": 1", shown);
        shown = play.Run("click front/enlist/recruit", "frames 2", "show", "get Canvas/legion/0/0");
        Assert.Equal(0f, play.ScaleX("front/enlist"));
        // Paying the requests takes each resource from the quick game's 6 (see swords in the next
        // test) to 5.
        foreach (string r in new[] { "sword", "heart", "food", "coin" }) Assert.Contains("Canvas/down/Canvas/" + r + ": 5", shown);
        Assert.Contains("Canvas/message/message: Slime joins the party.", shown);
        // The count is shown with two digits: hero plus slime gives "02".
        Assert.Contains("Canvas/up/text/population: 02", shown);
        // The "get" output lists the new ally's first cell, drawn in CooperationSprite.yellow.
        Assert.Contains("color " + CooperationSprite.yellow, shown);
        Assert.Equal(2, Data.allies.Count);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void WithoutEnoughResourcesRecruitingDoesNothingAndReturnClosesTheWindow()
    {
        Play play = new Play();
        play.QuickGame();
        Data.resourseCoins = 0;
        play.Run("key D", "frames 20", "click front/enlist/recruit", "frames 2");
        // A refused recruit leaves the window open and charges nothing: swords are still 6, so no
        // request is paid in part.
        Assert.Equal(1f, play.ScaleX("front/enlist"));
        Assert.Equal(6f, Data.resourseSwords);
        Assert.Null(GameObject.Find("Canvas/legion/0"));
        play.Run("click front/enlist/return", "frames 2");
        Assert.Equal(0f, play.ScaleX("front/enlist"));
        // The slime, patrolling again, steps into the party: the window opens once more.
        Monster slime = MonsterController.GetInstance().monsterList.Find(m => m.id == "0");
        slime.step = slime.moveStep = 1;
        play.Run("frames 60");
        Assert.Equal(1f, play.ScaleX("front/enlist"));
        // The same Monster object is offered again, not a new one.
        Assert.Same(slime, Data.enlistMonster);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void StrikingStartsABattleWhoseWinCountsTheRewards()
    {
        Play play = new Play();
        play.QuickGame();
        Data.allies[0].luk = 200; // every hit a critical one, which pops up its damage
        string shown = play.Run("key D", "frames 20", "click front/enlist/attack", "frames 1", "show");
        Assert.True(Fight.battle);
        Assert.Equal(0f, play.ScaleX("front/enlist"));
        Assert.Equal(1f, play.ScaleX("Canvas/mask"));
        Assert.Contains("Canvas/up/head/Text: Slime attacks!", shown);
        bool popup = false;
        // The damage popup only lasts a short time, so it is polled every 5 frames, and |= keeps
        // any single sighting.
        for (int i = 0; i < 200 && Fight.battle; i++)
        {
            play.Run("frames 5");
            popup |= GameObject.Find("Canvas/text/damage") != null;
        }
        Assert.True(popup);
        Assert.False(Fight.battle);
        Assert.Equal(0f, play.ScaleX("Canvas/mask"));
        Assert.Null(GameObject.Find("Canvas/monsters/0"));
        shown = play.Run("frames 1", "show");
        // The win adds one of each resource: 6 - 0 + 1 = 7, since nothing was paid to strike.
        foreach (string r in new[] { "sword", "heart", "food", "coin" }) Assert.Contains("Canvas/down/Canvas/" + r + ": 7", shown);
        // The seeds won equal the beaten monster's level, as the end-screen test spells out: the
        // slime's level 1 takes the count from 0 to 1.
        Assert.Equal(1, SeedController.instance.seed);
        Assert.Equal(1, Data.levelProcess);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void TerrorLowersTheDefenceOfTheOtherSideInBattle()
    {
        Play play = new Play();
        play.QuickGame();
        // The strike starts the battle, so Fight.monsters[0] below is the slime in the fight.
        play.Run("key D", "frames 20", "click front/enlist/attack", "frames 1");
        Ally hero = Data.allies[0];
        Monster slime = Fight.monsters[0];
        int def = hero.GetDef();
        slime.capacity[0].skill = Creature.Skill.Terror;
        slime.capacity[0].skillLevel = 4;
        // Rebuilding the slime's skill buffer after changing its first cell is what lets Terror
        // take effect; the hero's defence, read again below, drops.
        slime.ResetSkillBuffer();
        Assert.True(hero.GetDef() < def);
    }

    [Fact]
    public void ADefenderTakesTheShareOfTheBlowThatItsTalentLeavesIt()
    {
        Play play = new Play();
        play.QuickGame();
        play.Run("key D", "frames 20", "click front/enlist/recruit", "frames 2");
        Ally hero = Data.allies[0], slime = Data.allies[1];
        slime.talent1 = new Talent { talent = TalentType.Defense, parameter0 = new[] { 50f }, parameter1 = new[] { 40f } };
        // With parameter0 50 the call returns 50 for the hero's side, and it also applies the
        // defender's share of the 100 to the slime.
        Assert.Equal(50, TalentController.DefenseCorrection(slime, hero, 100));
        // The slime's share: 100 less parameter1 40 is 60, half of that (50) is 30, less a quarter
        // of its defence plus one, rounded. For a defence of 7 that is 2, so 28. Since hp is a
        // fraction, the lost hp is (1 - hp) * max hp, compared to 2 decimals.
        int taken = (100 - 40) * 50 / 100 - (int)(0.25 * (slime.GetDef() + 1) + 0.5);
        Assert.Equal(taken, (1 - slime.hp) * slime.GetMaxHp(), 2);
    }

    [Fact]
    public void AtSpeedZeroHitsAndStepsAreAsSlowAsAtSpeedOne()
    {
        Play play = new Play();
        play.QuickGame();
        Ally hero = Data.allies[0];
        Monster slime = MonsterController.GetInstance().monsterList.Find(m => m.id == "0");
        // A speed far below zero is clamped by GetSpd to 0.
        hero.spd = slime.spd = -1000;
        Assert.Equal(0, hero.GetSpd());
        // At speed 0 a hit takes 200 * 60 = 12000 frames and a move 50 * 60 = 3000, the same as at
        // speed 1, as the test's name states.
        Assert.Equal(200 * 60, hero.GetHitFlame());
        Assert.Equal(50 * 60, slime.GetMoveTime());
    }

    [Fact]
    public void AFightingLegionStepsTowardThePartyOnlyWhereEachOfItsCellsIsFree()
    {
        Play play = new Play();
        play.QuickGame();
        // A 2×2 ogre of legion 9 to the party's right: its step left is free at (8,2), and blocked
        // at (5,3) by the slime at (4,4) under its lower row.
        Monster ogre = new Monster("ogre", "ogre", new Vector2Int(8, 2), 9);
        // Added straight to the battle's list, so MonstersMove treats the ogre as fighting without
        // any encounter.
        Fight.monsters.Add(ogre);
        Fight.MonstersMove();
        Assert.Equal(new Vector2Int(7, 2), ogre.position);
        ogre.position = new Vector2Int(5, 3);
        // Clears the wait left by the first step, so the unchanged position below comes from the
        // blocked cell and not from the move timer.
        ogre.moveTime = 0;
        Fight.MonstersMove();
        Assert.Equal(new Vector2Int(5, 3), ogre.position);
    }

    [Fact]
    public void ACustomLegionIsMadeFromItsDataAndOnlyWhereItFits()
    {
        Play play = new Play();
        play.QuickGame();
        List<Monster> monsters = MonsterController.GetInstance().monsterList;
        int count = monsters.Count;
        // A member built with empty talent and skill names, at the given row y.
        CustomMonster Goblin(int y) => new CustomMonster { id = "goblin", y = y, talent0 = "", talent1 = "", talent2 = "", skill0 = "", skill1 = "", skills = new CustomSkill[0] };
        // Nowhere on the stage has room for a member ten rows down: nothing is placed.
        MonsterController.GetInstance().NewLegion(new CustomLegion { monsters = new[] { Goblin(10) } }, 0);
        Assert.Equal(count, monsters.Count);
        // A member of a kind whose data lists no skills still gets its cells, without skills.
        MonsterDatum goblin = MonsterData.GetMonster("goblin");
        string[] skills = goblin.skills;
        // The datum comes from data shared by every later test, so its skills are restored in
        // finally even if NewLegion throws.
        try
        {
            goblin.skills = new string[0];
            MonsterController.GetInstance().NewLegion(new CustomLegion { monsters = new[] { Goblin(0) } }, 0);
        }
        finally
        {
            goblin.skills = skills;
        }
        // New members are appended, so index count is the first one this call made.
        Monster made = monsters[count];
        Assert.Single(made.capacity);
        Assert.Equal(Creature.Skill.None, made.skill1);
        Assert.True(made.position.x >= 0 && made.position.y >= 0);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void ALegionFightsAsOneAndFillingTheStageBringsItsBoss()
    {
        Play play = new Play();
        play.QuickGame();
        // A strong hero makes the legion fight end quickly.
        Data.allies[0].atk = 500;
        // Two steps down bring the party to the goblin legion at (2,6)-(3,6); both goblins join
        // the one battle.
        play.Run("key S", "frames 20", "key S");
        Assert.Equal(2, Fight.monsters.Count);
        Assert.All(Fight.monsters, m => Assert.Equal(0, m.legion));
        // The legion called in again while it fights: none of its monsters joins twice.
        Battle.StartBattle(0, true);
        Assert.Equal(2, Fight.monsters.Count);
        RunBattle(play);
        // Winning against the legion fills the stage's progress to 4, which brings the ogre.
        Assert.Equal(4, Data.levelProcess);
        Assert.Equal(1f, play.ScaleX("Canvas/boss"));
        Assert.Equal("Ogre", play.Text("Canvas/boss/head/name"));
        Assert.True(Data.animationing);
        // The stage's monsters are gone: the boss alone is left, and its entry is in the log.
        Monster ogre = Assert.Single(MonsterController.GetInstance().monsterList);
        Assert.True(ogre.boss);
        Assert.Null(GameObject.Find("Canvas/monsters/0"));
        // The game's log file in the play folder records the boss's entry as "monster:ogre"
        // followed by a non-space token.
        Assert.Matches(@"monster:ogre \S+", File.ReadAllText(Path.Combine(play.folder, "errortest")));
        // After 190 frames the boss banner is hidden again and the entry no longer holds the game.
        play.Run("frames 190");
        Assert.Equal(0f, play.ScaleX("Canvas/boss"));
        Assert.False(Data.animationing);
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void AnAllyWhoseAttitudeFallsBelowZeroLeavesWithAMessage()
    {
        Play play = new Play();
        play.QuickGame();
        play.Run("key D", "frames 20", "click front/enlist/recruit", "frames 20");
        Ally slime = Data.allies[1];
        // Attitude 1 is about to go below zero; the huge defence keeps the slime alive through the
        // fight.
        slime.attitude = 1;
        slime.def = 999;
        Data.allies[0].atk = 500;
        play.Run("key S", "frames 20", "key S");
        // Striking the legion here gives a battle rated 4 stars.
        Assert.Equal(4, Fight.battleStar);
        for (int i = 0; i < 200 && Fight.battle; i++) play.Run("frames 2");
        string shown = play.Run("frames 2", "show");
        Assert.Contains("Canvas/message/message: Slime leaves the party.", shown);
        play.Run("frames 190"); // it goes once the boss's entry no longer holds the game
        Assert.DoesNotContain(slime, Data.allies);
        Assert.Null(GameObject.Find("Canvas/legion/0"));
        Assert.Equal(100, Data.allies[0].attitude); // the hero's attitude never falls
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void TheBossDeathOpensTheNextStage()
    {
        Play play = new Play();
        play.QuickGame();
        KillTheBoss(play);
        // Stages count from 0: level 1 is shown as "Stage 2".
        Assert.Equal(1, Data.level);
        Assert.Equal(0, Data.levelProcess);
        Assert.Equal(40, Data.mapLength);
        Assert.False(Data.gameOver);
        Assert.Contains("Canvas/down/mapname/Text: Quick game Stage 2", play.Run("show"));
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void WinningTheLastStageShowsTheEndScreenAndSavesAllTheSeeds()
    {
        Play play = new Play();
        play.QuickGame();
        // With one stage left in the map data, the ogre's death ends the game instead of opening a
        // new stage.
        Data.mapData.levels = new[] { Data.mapData.levels[0] }; // a one-stage game
        SeedController.instance.seed = 1230;
        KillTheBoss(play);
        Assert.True(Data.gameOver);
        int seed = 1230 + 1 + 3; // the slime's level and the ogre's
        string shown = play.Run("frames 200", "show", "get front/end");
        Assert.Contains("sprite animation/win/mask", shown);
        // The end screen shows the seeds one digit per place: 1234 gives total/0 (units) 4 and
        // total/1 (tens) 3. The added 1234 gives add/3 (thousands) 1.
        Assert.Contains("front/end/frame/total/0: 4", shown);
        Assert.Contains("front/end/frame/total/1: 3", shown);
        Assert.Contains("front/end/frame/add/3: 1", shown);
        Assert.DoesNotContain("front/end/frame/lose", shown);
        // The saved count starts from 0 here, so the whole 1234 is saved, both in memory and in
        // save0.json.
        Assert.Equal(seed, SaveController.GetInstance().GetSave().seed);
        Assert.Contains("\"seed\":" + seed, File.ReadAllText(Path.Combine(play.folder, "save0.json")));
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void ThePlayerDyingLosesAndSavesTheSeedsLeftAfterTheCut()
    {
        Play play = new Play();
        play.QuickGame();
        SeedController.instance.seed = 1000;
        Ally hero = Data.allies[0];
        hero.atk = 0;
        hero.hp = 2f / hero.GetMaxHp(); // 2 hp, less than one hit of the slime
        play.Run("key D", "frames 20", "click front/enlist/attack");
        for (int i = 0; i < 100 && !Data.gameOver; i++) play.Run("frames 5");
        Assert.True(Data.gameOver);
        // The player's object is gone once the hero dies.
        Assert.Null(GameObject.Find("Canvas/legion/player"));
        string shown = play.Run("frames 200", "show", "get front/end");
        Assert.Contains("sprite animation/lose/mask", shown);
        // The digits read as in the win test: lose/2 is the hundreds place, so 400 of the 1000
        // seeds are cut and 600 are added to the save.
        Assert.Contains("front/end/frame/lose/2: 4", shown); // 400 cut
        Assert.Contains("front/end/frame/add/2: 6", shown); // 600 added
        Assert.Equal(600, SaveController.GetInstance().GetSave().seed);
        Assert.Contains("\"seed\":600", File.ReadAllText(Path.Combine(play.folder, "save0.json")));
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void SurrenderLosesTheSavedSeedsStopAt99999AndTheEndWindowLeadsToTheMenu()
    {
        Play play = new Play();
        play.QuickGame();
        // 99000 saved plus what survives the 5000 goes over the cap, so the saved count clamps at
        // 99999.
        SaveController.GetInstance().GetSave().seed = 99000;
        SeedController.instance.seed = 5000;
        play.Run("click Canvas/up/pause", "click menu/pause/surrender", "frames 200");
        Assert.Equal(0f, play.ScaleX("menu/pause"));
        Assert.True(Data.gameOver);
        Assert.Contains("sprite animation/lose/mask", play.Run("get front/end"));
        Assert.Equal(99999, SaveController.GetInstance().GetSave().seed);
        // Clicking the end window loads the menu scene, which "show" reports first.
        Assert.StartsWith("scene: MenuScene", play.Run("click front/end/window", "frames 1", "show"));
        Assert.DoesNotContain("error", play.Log);
    }

    [Fact]
    public void PauseFreezesTheGameContinueResumesItAndQuitLeadsToTheMenu()
    {
        Play play = new Play();
        play.QuickGame();
        // A strike's pause ends after 60 frames, and then it leaves pausing to the pause button.
        GameObject.Find("Canvas/legion").GetComponent<StrikeSprite>().Init();
        play.Run("frames 61");
        Assert.False(Data.pause);
        play.Run("click Canvas/up/pause");
        Assert.True(Data.pause);
        Assert.Equal(1f, play.ScaleX("menu/pause"));
        // While paused, time does not advance and a held D moves nobody: the party stays at (2,4).
        long time = Data.timeCounter;
        play.Run("hold D", "frames 40", "release D");
        Assert.Equal(time, Data.timeCounter);
        Assert.Equal(new Vector2Int(2, 4), Data.PlayerPosition());
        play.Run("click menu/pause/continue");
        Assert.False(Data.pause);
        Assert.Equal(0f, play.ScaleX("menu/pause"));
        play.Run("key D", "frames 20");
        Assert.Equal(1f, play.ScaleX("front/enlist"));
        // The enlist window opened by the step is closed first; then the pause menu's quit leads
        // to the menu scene.
        play.Run("click front/enlist/return", "click Canvas/up/pause");
        Assert.StartsWith("scene: MenuScene", play.Run("click menu/pause/quit", "frames 1", "show"));
        Assert.DoesNotContain("error", play.Log);
    }
}

/*
 * Runs the battle loop for the player's party against one group of monsters; a single instance is
 * reachable through GetInstance. A StartBattle overload pulls monsters into the battle list and
 * readies every ally. Each frame, Update calls Hit to resolve attacks and then UpdateBattle to
 * remove the dead, hand out rewards and retarget. UpdateBattle then steps the party or the monster
 * group one tile toward the other, but only while neither side is in contact. EndBattle runs once
 * the list is empty or the party is blocked; it closes the fight, may start the boss, and lowers
 * non-hero ally attitude by the battle's star total.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Battle : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so GetInstance and the static StartBattle overloads return null or throw
    /// before this component has woken.
    /// </summary>
    static Battle instance;
    /// <summary>
    /// True from the first StartBattle call until EndBattle; Update does nothing while it is false.
    /// </summary>
    public bool battle;
    public bool rush;
    /// <summary>
    /// Monsters currently fighting; monsters[0] is the one the party walks toward and whose legion
    /// decides if the group can move.
    /// </summary>
    public List<Monster> monsters;
    /// <summary>
    /// Stored from the StartBattle caller.
    /// </summary>
    public bool legionStart;
    
    /// <summary>
    /// Sum of the levels of the monsters in the battle, recomputed by CountStars whenever monsters
    /// join, and charged against ally attitude in EndBattle.
    /// </summary>
    public int battleStar;

    public static Battle GetInstance()
    {
        return instance;
    }
    private void Awake() 
    {
        // Awake runs before any Start, so the list exists before another component's Start can
        // call StartBattle.
        instance = this;
        battle = false;
        rush = false;
        monsters = new List<Monster>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Combat is frozen while the game is paused, the enlist screen is open or an animation
        // plays.
        if (battle && !GameData.GetInstance().pause && !GameData.GetInstance().enlist && !GameData.GetInstance().animationing)
        {
            // Attacks resolve first, so UpdateBattle sees this frame's deaths in the same frame.
            Hit();
            UpdateBattle();
        }
    }

    /**
    * 启动战斗
    * 戦い開始
    */
    public static void StartBattle(Monster monster, bool legionStart)
    {
        // Entering battle closes the enlist screen. A monster joining a fight that is already
        // running repeats the message, the star count and the retargeting, but not the ally reset.
        GameData.GetInstance().enlist = false;
        GetInstance().legionStart = legionStart;
        UIController.ShowMessage(Localization.Get("war_monster_" + monster.monsterDatum.id), monster.monsterDatum.id);
        // Party setup runs only on the first call, so a second monster joining mid-fight does not
        // wipe the allies' timers again.
        if (!Battle.instance.battle)
        {
            Transform mask = GameObject.Find("Canvas/mask").transform;
            // The mask is shown by setting its x scale to 1; EndBattle hides it again by setting x
            // to 0.
            mask.localScale = new Vector3(1, 1, 1);
            Battle.instance.battle = true;
            // Every ally gets its hit timer set to 1 and its food and eating counters cleared, and
            // it drops each resource it carries.
            foreach (Ally ally in GameData.GetInstance().allies)
            {
                ally.hitTimer = 1;
                ally.food = 0;
                ally.eating = 0;
                foreach (Capacity capa in ally.capacity)
                {
                    ally.RemoveResourse(capa);
                }
            }
        }
        // The Contains check keeps a monster from being added or reset twice when StartBattle is
        // called again for it.
        if (!Battle.instance.monsters.Contains(monster))
        {
            Battle.instance.monsters.Add(monster);
            monster.inBattle = true;
            monster.hitTimer = 1;
            monster.moveTime = 0;
            monster.moveTrailTime = 0;
            monster.SearchNewEnemy();
            Transform t = GameObject.Find("Canvas/monsters/" + monster.id).transform;
            monster.RefreshPosition();
            // Setting z to -10 moves the monster's sprite in front of sprites left at the default
            // depth.
            t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y,  -10);
                
        }
        // Recounted after the list changes, so battleStar covers every monster now fighting.
        Battle.GetInstance().CountStars();
        // Allies pick targets only after the new monsters are in the list, so they can choose
        // among them.
        foreach (Ally ally in GameData.GetInstance().allies)
        {
            ally.SearchNewEnemy();
        }
        // The message always describes monsters[0], the first monster to enter the fight, not
        // necessarily the one just added.
        MessageSprite.instance.New(Battle.instance.monsters[0].monsterDatum.id, Localization.Get("name_monster_" + Battle.instance.monsters[0].monsterDatum.id), Localization.Get("war_monster_" + Battle.instance.monsters[0].monsterDatum.id), true, 3 * 60);
    }

    /// <summary>
    /// Pulls in every monster of the given legion that is not already fighting. Unlike the
    /// single-monster overload, it also clears each monster's food and eating counters and shows no
    /// UIController message.
    /// </summary>
    public static void StartBattle(int legion, bool legionStart)
    {
        GameData.GetInstance().enlist = false;
        GetInstance().legionStart = legionStart;
        if (!Battle.instance.battle)
        {
            Transform mask = GameObject.Find("Canvas/mask").transform;
            mask.localScale = new Vector3(1, 1, 1);
            Battle.instance.battle = true;
            foreach (Ally ally in GameData.GetInstance().allies)
            {
                ally.hitTimer = 1;
                ally.food = 0;
                ally.eating = 0;
                foreach(Capacity capa in ally.capacity)
                {
                    ally.RemoveResourse(capa);
                }
            }
        }
        

        foreach (Monster monster in MonsterController.GetInstance().monsterList)
        {
            if (monster.legion == legion && !Battle.instance.monsters.Contains(monster))
            {
                Battle.instance.monsters.Add(monster);
                monster.inBattle = true;
                monster.food = 0;
                monster.eating = 0;
                monster.hitTimer = 1;
                monster.moveTime = 0;
                monster.moveTrailTime = 0;
                monster.SearchNewEnemy();
                Transform t = GameObject.Find("Canvas/monsters/" + monster.id).transform;
                monster.RefreshPosition();
                t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y,  -10);
            }
        }
        Battle.GetInstance().CountStars();
        foreach (Ally ally in GameData.GetInstance().allies)
        {
            ally.SearchNewEnemy();
        }
        MessageSprite.instance.New(Battle.instance.monsters[0].monsterDatum.id, Localization.Get("name_monster_" + Battle.instance.monsters[0].monsterDatum.id), Localization.Get("war_monster_" + Battle.instance.monsters[0].monsterDatum.id), true, 3 * 60);
    }

    /**
    * 重置治疗上限
    */
    public void ResetHealLimit()
    {
        // Each healLimit goes up by one and is capped at 1. For example, -2 becomes -1, 0 becomes
        // 1, and 1 becomes 2 and is then clamped back to 1.
        foreach (Ally ally in GameData.GetInstance().allies)
        {
            ally.healLimit++;
            if(ally.healLimit > 1)
            {
                ally.healLimit = 1;
            }
        }
        foreach (Monster monster in monsters)
        {
            monster.healLimit++;
            if(monster.healLimit > 1)
            {
                monster.healLimit = 1;
            }
        }
    }

    /**
    * 攻击判定
    */
    public void Hit()
    {
        // All allies attack before any monster does, in list order.
        foreach (Ally ally in GameData.GetInstance().allies)
        {
            ally.HitManager();
        }
        foreach (Monster monster in monsters)
        {
            monster.HitManager();
        }
    }

    public void UpdateBattle()
    {
        // Removing a dead ally shifts later allies down one index, so i-- makes the loop revisit
        // this index instead of skipping the next ally.
        for (int i = 0; i < GameData.GetInstance().allies.Count; i++)
        {
            Ally ally = GameData.GetInstance().allies[i];
            // 击杀判定
            // 死亡エクスプレス
            if (ally.dead)
            {
                TalentController.Detonate(ally);
                GameData.GetInstance().RemoveAlly(ally);
                i--;
            }
            if (ally.target == null)
            {
                ally.SearchNewEnemy();
            }
        }

        for (int i = 0; i < Battle.GetInstance().monsters.Count; i++)
        {
            Monster monster = Battle.GetInstance().monsters[i];
            // 击杀判定
            // 死亡エクスプレス
            if (monster.dead)
            {
                TalentController.Detonate(monster);
                // Each nonzero sword, heart, coin or food value of the dead monster is credited to
                // the matching resource, and a positive population value raises populationMax.
                if (monster.monsterDatum.sword != 0)
                    SwordsControllor.SwordUp(monster.monsterDatum.sword);
                if (monster.monsterDatum.heart != 0)
                    HeartsControllor.HeartUp(monster.monsterDatum.heart);
                if (monster.monsterDatum.coin != 0)
                    CoinsControllor.CoinUp(monster.monsterDatum.coin);
                if (monster.monsterDatum.food != 0)
                    FoodsControllor.FoodUp(monster.monsterDatum.food);
                if (monster.monsterDatum.population > 0)
                {
                    GameData.GetInstance().populationMax += monster.monsterDatum.population;
                }
                // The monster leaves the map list before Loot and leaves the battle list after it.
                // Only then are allies that targeted it sent to find a new enemy, so they cannot
                // pick it again.
                MonsterController.GetInstance().monsterList.Remove(monster);
                Loot(monster);
                monsters.Remove(monster);
                foreach (Ally ally in GameData.GetInstance().allies)
                {
                    if (ally.target == monster)
                    {
                        ally.SearchNewEnemy();
                    }
                }
                MonsterController.GetInstance().RefreshLink();
                GameObject.Find("Canvas/monsters/" + monster.id).GetComponent<CharSprite>().Die();
                // If any monster is selected, the selection moves to the first ally.
                if(GameData.GetInstance().selectedMonster != null)
                {
                    Ally.SelectAlly(GameData.GetInstance().allies[0]);
                }
                i--;
            }
            if (monster.target == null)
            {
                monster.SearchNewEnemy();
            }
        }
        // 结束结算
        // 終了会計
        if (Battle.GetInstance().monsters.Count == 0)
        {
            // With no monsters left the battle ends at once, and the return skips the movement
            // step.
            EndBattle();
            return;
        }

        // A side moves only when none of its members touches an enemy; a single contact holds the
        // whole side in place.
        bool alliesCanMove = true;
        bool monstersCanMove = true;

        for (int i = 0; i < GameData.GetInstance().allies.Count; i++)
        {
            Ally ally = GameData.GetInstance().allies[i];
            if (ally.GetContactEnemys().Count != 0)
            {
                alliesCanMove = false;
            }
        }
        if (alliesCanMove)
            AllyMove();

        for (int i = 0; i < Battle.GetInstance().monsters.Count; i++)
        {
            Monster monster = Battle.GetInstance().monsters[i];
            if (monster.GetContactEnemys().Count != 0)
            {
                monstersCanMove = false;
            }
        }
        if (monstersCanMove)
            MonstersMove();
        
    }

    /**
    * 战斗结束
    * 戦争の終わり
    */
    public void EndBattle()
    {
        // Heal limits are stepped before the battle list is cleared, so the monsters taking part
        // are still included.
        Battle.GetInstance().ResetHealLimit();
        Transform mask = GameObject.Find("Canvas/mask").transform;
        // Setting the x scale to 0 hides the mask that StartBattle showed.
        mask.localScale = new Vector3(0, 1, 1);

        // 冷静状态恢复
        battle = false;
        // 清理战区
        monsters.Clear();
        // 地图
        // マップ
        if (GameData.GetInstance().levelProcess >= GameData.GetInstance().levelMaxProcess)
        {
            // When level progress has reached its maximum, every map monster is removed. The boss
            // animation starts only if a boss fight is not already under way.
            MonsterController.GetInstance().RemoveAll();
            if (!GameData.GetInstance().isBoss)
            {
                GameObject.Find("Canvas/boss").GetComponent<BossAnimation>().StartAnimation(MonsterController.GetInstance().AddBoss(GameData.GetInstance().level));
            }
        }
        // Attitude loss applies only to non-hero allies. Those whose attitude is above their
        // worship value lose half of battleStar, rounded down by integer division. For example,
        // with battleStar 5 they lose 2 instead of 5.
        Ally leavingAlly = null;
        foreach (Ally ally in GameData.GetInstance().allies)
        {
            ally.atkdowntime = 0;
            ally.defdowntime = 0;
            ally.spddowntime = 0;
            TalentController.BossSkill5_2_Reset(ally);
            if (!ally.monsterDatum.hero)
            {
                if (ally.attitude > ally.monsterDatum.worship)
                {
                    ally.attitude -= battleStar / 2;
                }
                else
                {
                    ally.attitude -= battleStar;
                }
            }
            
            // Among allies whose attitude fell below zero, the one with the highest level is kept.
            // On equal levels the earlier ally in the list wins.
            if (ally.attitude < 0)
            {
                if (leavingAlly == null || ally.monsterDatum.level > leavingAlly.monsterDatum.level)
                {
                    leavingAlly = ally;
                }
            }
        }
        // Only a leave message is shown here; the ally is not removed from the party.
        if (leavingAlly != null)
        {
            MessageSprite.instance.New(leavingAlly.monsterDatum.id, Localization.Get("name_monster_" + leavingAlly.monsterDatum.id), Localization.Get("leave_monster_" + leavingAlly.monsterDatum.id), true, 3 * 60);
        }
    }

    /**
    * 战斗掉落
    * 戦闘ドロップ
    */
    public void Loot(Monster monster)
    {
        // Every kill adds the monster's level to the seed, but only non-boss kills advance the
        // level.
        if (!monster.boss)
        {
            SeedController.instance.seed += monster.monsterDatum.level;
            GameData.GetInstance().levelProcess += monster.monsterDatum.level;
            // Progress is clamped at its maximum. For example, progress 8 with maximum 10 plus a
            // level-3 kill gives 11, which is clamped to 10.
            if (GameData.GetInstance().levelProcess > GameData.GetInstance().levelMaxProcess)
            {
                GameData.GetInstance().levelProcess = GameData.GetInstance().levelMaxProcess;
            }
        }
        else
        {
            SeedController.instance.seed += monster.monsterDatum.level;
        }
    }

    public void AllyMove()
    {
        GameData gameData = GameData.GetInstance();
        // The party takes a new step only after every ally has finished its current move
        // animation.
        foreach(Ally ally in gameData.allies)
        {
            if(ally.moveTime > 0)
            {
                return;
            }
        }
        // 距离
        // 距離
        {
            // dis is player minus monsters[0], so its sign points away from the monster. The
            // branches flip it into a one-tile step toward the monster, closing the x gap before
            // the y gap.
            Vector2Int dis = GameData.GetInstance().PlayerPosition() - Battle.GetInstance().monsters[0].position;
            Log.AddLog("MyX:" + GameData.GetInstance().PlayerPosition().x);
            Log.AddLog("MyY:" + GameData.GetInstance().PlayerPosition().y);
            Log.AddLog("MonsterX:" + Battle.GetInstance().monsters[0].position.x);
            Log.AddLog("MonsterY:" + Battle.GetInstance().monsters[0].position.y);
            // For example, player at (5,2) and monster at (8,2) give dis (-3,0), so the step is
            // (1,0). On the same tile the method returns without moving.
            if (dis.x > 0)
            {
                dis = new Vector2Int(-1, 0);
            }
            else if (dis.x < 0)
            {
                dis = new Vector2Int(1, 0);
            }
            else if (dis.y < 0)
            {
                dis = new Vector2Int(0, 1);
            }
            else if (dis.y > 0)
            {
                dis = new Vector2Int(0, -1);
            }
            else
            {
                return;
            }
            // If the next tile cannot be entered, the battle ends and the monsters stay in the map
            // list. If it can, the whole party steps together and plays one sound.
            if(Utils.CanMove(GameData.GetInstance().PlayerPosition() + dis))
            {
                gameData.PlaySound(SoundController.GetInstance().audio_move);
                foreach (Ally ally in gameData.allies)
                {
                    // moveFrom records the side the ally came from, so a step of +1 in x sets
                    // Left. BackgroundController reads allies[0].moveFrom and moveTime to slide
                    // the view.
                    if (dis.x > 0)
                    {
                        ally.moveFrom = Orientation.Left;
                    }
                    else if (dis.x < 0)
                    {
                        ally.moveFrom = Orientation.Right;
                    }
                    else if (dis.y < 0)
                    {
                        ally.moveFrom = Orientation.Up;
                    }
                    else if (dis.y > 0)
                    {
                        ally.moveFrom = Orientation.Down;
                    }
                    // The move and jump timers each start at half of the game's move time.
                    ally.moveTime = gameData.GetMoveTime() / 2;
                    ally.jumpTime = gameData.GetMoveTime() / 2;
                    ally.position += dis;
                }
            }
            else{
                EndBattle();
            }
        }
    }

       /**
       * 敌人移动和启动计时器
       * 敵の動きと起動タイマーである
       */
    public void MonstersMove()
    {
        // As with the party, the group steps again only once no monster is still moving.
        foreach(Monster monster in Battle.GetInstance().monsters)
        {
            if(monster.moveTime > 0)
            {
                return;
            }
        }
        // An empty list returns here before monsters[0] is read below.
        if(Battle.GetInstance().monsters.Count == 0)
        {
            return;
        }
        // 方向和距离
        // 方向与距离
        {
            Orientation moveDirection = Orientation.None;
            // 方向和距离
            {
                // dis is monsters[0] minus the player, mapped to one step toward the player. If
                // they share a tile, no branch matches, dis stays zero and moveDirection stays
                // None.
                Vector2Int dis = Battle.GetInstance().monsters[0].position - GameData.GetInstance().PlayerPosition();
                if (dis.x > 0)
                {
                    dis = new Vector2Int(-1, 0);
                    moveDirection = Orientation.Left;
                }
                else if (dis.x < 0)
                {
                    dis = new Vector2Int(1, 0);
                    moveDirection = Orientation.Right;
                }
                else if (dis.y < 0)
                {
                    dis = new Vector2Int(0, 1);
                    moveDirection = Orientation.Down;
                }
                else if (dis.y > 0)
                {
                    dis = new Vector2Int(0, -1);
                    moveDirection = Orientation.Up;
                }
                // The legion of monsters[0] and the chosen direction decide whether the whole
                // group steps. If they cannot, nothing moves and the battle goes on.
                if(MonsterController.GetInstance().LegionCanMove(Battle.GetInstance().monsters, Battle.GetInstance().monsters[0].legion, moveDirection))
                {
                    foreach (Monster monster in Battle.GetInstance().monsters)
                    {
                        if (dis.x > 0)
                        {
                            monster.moveFrom = Orientation.Left;
                        }
                        else if (dis.x < 0)
                        {
                            monster.moveFrom = Orientation.Right;
                        }
                        else if (dis.y < 0)
                        {
                            monster.moveFrom = Orientation.Down;
                        }
                        else if (dis.y > 0)
                        {
                            monster.moveFrom = Orientation.Up;
                        }
                        // Each monster's timers use its own GetMoveTime, so monsters in one group
                        // may finish their steps at different times.
                        monster.moveTime = monster.GetMoveTime() / 2;
                        monster.jumpTime = monster.GetMoveTime() / 2;
                        monster.moveTrailTime = monster.GetMoveTime() / 2;
                        monster.position += dis;
                    }

                }
            }
        }
    }

       /**
       * 计算战斗星级
       * 戦いの星レベルを計算する
       */
    public void CountStars()
    {
        // For example, monsters of levels 2 and 3 give battleStar 5.
        battleStar = 0;
        foreach(Monster monster in monsters)
        {
            battleStar += monster.monsterDatum.level;
        }
    }
 

}

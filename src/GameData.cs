/*
 * Holds the running state of one map as a scene singleton and drives each frame of the march.
 * Awake publishes the instance, and Init loads the map JSON, the shared data tables, the icon
 * sprites and the hero, then lays out the background. Each active frame refreshes the allies, then
 * steps the formation: either in the chosen orientation or by pulling detached allies toward the
 * leader. It then redraws every ally relative to the leader at allies[0] and, outside battle,
 * removes dead allies. A blocked step turns into contact handling, which opens a scripted dialog,
 * a recruit window or a battle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so GetInstance returns null until this component has woken.
    /// </summary>
    private static GameData instance;

    /// <summary>
    /// Width of the map in cells; it starts at the first level's length and NextLevel adds each
    /// later level's length.
    /// </summary>
    public int mapLength;
    public int mapHeight;

    public MapData mapData;

    /// <summary>
    /// While any of pause, enlist or animationing is true, Update returns at once, which freezes
    /// the timers, stepping and redrawing.
    /// </summary>
    public bool pause;
    public bool animationing;
    public bool events;
    public bool skillSpread;
    public bool enlist;
    /// <summary>
    /// Set by Move(pos) to the monster the formation ran into; enlist stays true while that contact
    /// is being resolved.
    /// </summary>
    public Monster enlistMonster;
    public bool gameOver;
    public bool selected;

    /// <summary>
    /// timeCounter grows by speed on each active frame and flameCounter by one, so at speed 2 after
    /// 10 frames they read 20 and 10.
    /// </summary>
    public long timeCounter;
    public long flameCounter;

    /// <summary>
    /// Init sets 999, and InitPlayer then replaces it with the hero's population.
    /// </summary>
    public int populationMax;

    /// <summary>
    /// Reset to 0 at the start of each level; levelMaxProcess comes from the current Level.process.
    /// </summary>
    public int levelProcess;
    public int levelMaxProcess;
    public bool isBoss;
    public int level;

    /// <summary>
    /// Frames left before the next automatic step. Move subtracts speed each frame, so speed 2
    /// halves the wait.
    /// </summary>
    public int moveTime;

    /// <summary>
    /// Direction the formation keeps stepping in when nothing is detached; None leaves it standing.
    /// </summary>
    public Orientation orientation;

    //内部信息
    public List<Ally> allies;
    public List<GameEvent> dialogs;

    

    public Ally selectedAlly;
    public Monster selectedMonster;
    /// <summary>
    /// 0 means no resource is chosen; 1 sword, 2 heart, 3 food and 4 coin are the codes
    /// PutResourseIn acts on.
    /// </summary>
    public int selectedResourse;
    public int selectedTalent;

    //全局资源
    public float resourseSwords;
    public float resourseHearts;
    public float resourseFoods;
    public float resourseCoins;


    /// <summary>
    /// Loaded once in Init and shared through static fields.
    /// </summary>
    public static Sprite heal;
    public static Sprite overHeal;
    public static Sprite worship;
    public static Sprite loyal;

    public static Sprite dissatisfied;
    public static Sprite leave;

    /// <summary>
    /// Multiplier for timeCounter and for the moveTime countdown; Init sets it to 1.
    /// </summary>
    public int speed;

    public static Font font;

    public static GameData GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// The instance is published before Init, so GetInstance already works while Init runs and for
    /// every Start method.
    /// </summary>
    private void Awake()
    {
        allies = new List<Ally>();
        instance = this;
        selected = false;
        Init();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    private void Init()
    {
        // The seed is the clock's current millisecond, 0 to 999, so the random sequence depends on
        // when the scene loads.
        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);

        // Each data singleton parses its JSON here rather than on first use in play.
        MonsterData.GetInstance();
        ItemData.GetInstance();
        TalentData.GetInstance();
        EventData.GetInstance();

        dialogs = new List<GameEvent>();
        heal = Resources.Load<Sprite>("icons/heal");
        overHeal = Resources.Load<Sprite>("icons/overheal");
        worship = Resources.Load<Sprite>("icons/worship");
        loyal = Resources.Load<Sprite>("icons/loyal");
        dissatisfied = Resources.Load<Sprite>("icons/dissatisfied");
        leave = Resources.Load<Sprite>("icons/leave");

        font = Resources.Load("MSYHBD", typeof(Font)) as Font;

        mapHeight = 10;
        populationMax = 999;
        levelProcess = 0;
        level = 0;
        speed = 1;

        timeCounter = 0;
        flameCounter = 0;

        // The map file name is "map" followed by MenuData.level. It must load before any line
        // below reads mapData.
        LoadMapData( "map" + MenuData.level);

        //快速开始剧情额外处理
        if(MenuData.level.Equals("fast"))
        {
            // The hero picked in the main menu replaces the map's player id; this must happen
            // before InitPlayer reads mapData.player.
            this.mapData.player = MainMenu.heroId;
        }

        string info = Localization.Get("map_info_mapdata");
        // @p0 becomes the one-based level number, so level 0 is shown as 1.
        info = info.Replace("@p0",(level+1).ToString());
        
        GameObject.Find("Canvas/down/mapname/Text").GetComponent<Text>().text = Localization.Get("map_name_map" + MenuData.level) + " " + info;
        // Only the first level counts at start; NextLevel extends mapLength and replaces
        // levelMaxProcess.
        mapLength = mapData.levels[0].length;
        levelMaxProcess = mapData.levels[0].process;

        isBoss = false;

        selectedAlly = null;
        selectedMonster = null;

        selectedResourse = 0;
        selectedTalent = 0;

        enlist = false;
        enlistMonster = null;

        orientation = Orientation.None;
        moveTime = 0;

        pause = false;
        animationing = false;
        skillSpread = false;
        gameOver = false;

        // InitPlayer needs mapData.start and mapData.player, and InitMap copies the starting
        // resources and draws the background.
        InitAnimation();
        InitPlayer();
        InitMap();
    }

    private void InitAnimation()
    {
        SwordAnimation.Init();
        FoodAnimation.Init();
        StrikeAnimation.Init();
        DetonateAnimation.Init();
        ShakeAnimation.Init();
        StunAnimation.Init();
        EntanglingAnimation.Init();
    }

    /// <summary>
    /// Builds the hero at the map's start cell as the only entry of allies. As allies[0] it is the
    /// leader: PlayerPosition returns its position, and every other ally is placed relative to it.
    /// </summary>
    private void InitPlayer()
    {
        Ally player = new Ally(new Vector2Int(mapData.start.x, mapData.start.y));

        player.path = "Canvas/legion/player";
        player.id =  "player";
        player.ally = true;
        if(mapData.player == null)
        {
            // A map without a player id starts with monster "1".
            mapData.player = "1";
            
        }

        // CreatMe runs only when the id matches a loaded MonsterDatum.
        foreach (MonsterDatum mon in MonsterData.GetInstance().monsters)
        {
            if(mapData.player.Equals(mon.id))
            {
                player.CreatMe(mapData.player);
            }

        }

        player.DrawMe(false);

        // Replaces the list made in Awake, so the hero is the first and only ally.
        allies = new List<Ally>();
        allies.Add(player);

        RefreshLink();

        // Read after CreatMe and RefreshLink, from the hero's monster datum.
        populationMax = player.monsterDatum.population;
        Ally.SelectAlly(player);
        TalentController.SelectTalent(1);
    }

    /// <summary>
    /// Copies the map's starting stock of the four resources, then places background strips left to
    /// right along x, with width counted in cells of 96 units.
    /// </summary>
    private void InitMap()
    {
        float width = 0;
        resourseFoods = mapData.food;
        resourseCoins = mapData.coin;
        resourseHearts = mapData.heart;
        resourseSwords = mapData.sword;
        foreach (String back in mapData.background)
        {
            // An empty entry leaves a one-cell gap with no sprite.
            if(back.Equals(string.Empty))
            {
                width++;
                continue;
            }
            //图片放置
            GameObject background = GameObject.Find("Canvas/background");
            GameObject pic = new GameObject("pic");
            pic.transform.parent = background.transform;

            pic.AddComponent<SpriteRenderer>();
            Sprite image = Resources.Load("map_bg/" + back, typeof(Sprite)) as Sprite;

            pic.GetComponent<SpriteRenderer>().sprite = image;
            // Each strip starts where the previous one ended. For example, strips 192 and 288
            // pixels wide go at x 0 and 192, and width then reaches 5 cells.
            pic.transform.localPosition =new Vector3(width*96.0f, 0, -1);

            pic.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
            width += image.textureRect.width/96.0f;
        }

    }

    /// <summary>
    /// Moves on to the next entry of mapData.levels, so an entry must exist at the new index.
    /// mapLength grows by that level's length, so levels 30 and 20 long give 50. Progress resets,
    /// the caption is rewritten, the monsters are told the new level, and everything is redrawn.
    /// </summary>
    public void NextLevel()
    {
        this.isBoss = false;

        level++;
        mapLength += mapData.levels[level].length;
        levelMaxProcess = mapData.levels[level].process;
        levelProcess = 0;
        string info = Localization.Get("map_info_mapdata");
        info = info.Replace("@p0", (level + 1).ToString());
        GameObject.Find("Canvas/down/mapname/Text").GetComponent<Text>().text = Localization.Get("map_name_map" + MenuData.level) + " " + info;
        MonsterController.GetInstance().NewLevel(level);
        MonsterController.GetInstance().UpdatePosition();
        UpdatePlayerPosition();

    }


    // Update is called once per frame
    void Update()
    {
        // Frame order is refresh, step, redraw, then the death check; the death check is skipped
        // while a battle runs.
        if(pause || enlist || animationing)
        {
            return;
        }
        
        timeCounter+=speed;
        flameCounter++;

        UpdateAlly();
        Move();

        UpdatePlayerPosition();

        if (!Battle.GetInstance().battle)
        {
            UpdateDead();
        }
        

    }

    /// <summary>
    /// The leader is allies[0]; with no allies this returns (0,0) instead of throwing.
    /// </summary>
    public Vector2Int PlayerPosition()
    {
        if (allies.Count>0)
        {
            return allies[0].position;
        }
        else
        {
            return new Vector2Int(0, 0);
        }
    }

    /// <summary>
    /// Counts moveTime down by speed. At zero, unless a battle blocks movement, it either steps the
    /// whole formation in orientation and restarts the countdown, or spends the turn pulling
    /// detached allies in.
    /// </summary>
    private void Move()
    {

        if (this.moveTime > 0)
        {
            moveTime -= GameData.GetInstance().speed;
        }
        else
        {
            //与怪物战斗时禁移动
            if (Battle.GetInstance().battle)
                return;

            // While Utils.DivisionTest reports any allies, the leader does not step.
            List<Ally> outsiders = Utils.DivisionTest();
            if (outsiders.Count == 0)
            {
                switch (orientation)
                {
                    case Orientation.Up:
                        this.Up();
                        this.MoveTime();
                        break;
                    case Orientation.Down:
                        this.Down();
                        this.MoveTime();
                        break;
                    case Orientation.Left:
                        this.Left();
                        this.MoveTime();
                        break;
                    case Orientation.Right:
                        this.Right();
                        this.MoveTime();
                        break;
                    default:
                        break;
                }
            }
            else
            {   //跟随移动
                // Each listed ally moves one cell toward the leader, closing the x gap before the
                // y gap, and only if CanMove allows that cell. For an ally at (5,3) and the leader
                // at (2,3), dev is (3,0), so it tries (4,3). A blocked ally waits for the next
                // turn.
                moveTime = this.GetMoveTime();
                foreach(Ally ally in outsiders)
                {
                   Vector2Int dev = ally.position - GameData.GetInstance().PlayerPosition();
                   if(dev.x>0)
                    {
                        if (ally.CanMove(ally.position + new Vector2Int(-1, 0)))
                            ally.position = ally.position + new Vector2Int(-1, 0);
                    }
                    else if(dev.x<0)
                    {
                        if (ally.CanMove(ally.position + new Vector2Int(1, 0)))
                            ally.position = ally.position + new Vector2Int(1, 0);
                    }
                    else if(dev.y>0)
                    {
                        if (ally.CanMove(ally.position + new Vector2Int(0, -1)))
                            ally.position = ally.position + new Vector2Int(0, -1);
                    }
                    else if(dev.y<0)
                    {
                        if (ally.CanMove(ally.position + new Vector2Int(0, 1)))
                            ally.position = ally.position + new Vector2Int(0, 1);
                    }
                }

            }



        }
    }

    private void MoveTime()
    {
        this.moveTime = this.GetMoveTime();
    }

    /// <summary>
    /// Returns 20 whatever the allies' speeds. With speed 1, Move waits 20 frames between steps,
    /// and Move(pos) gives each ally 10 frames of slide.
    /// </summary>
    public int GetMoveTime()
    {
        float spd = 0;
        int num = 0;
        int i = -1;
        foreach (Ally ally in allies)
        {
            foreach (Capacity cp in ally.capacity)
            {
                spd += ally.GetSpd();
                num += 1;
            }
            i++;
        }
        
        return 20;
    }

    private void UpdateAlly()
    {
        for(int i=0;i<allies.Count;i++)
        {
            allies [i].Refresh();
        }

    }

    private void UpdateDead()
    {
        for(int i=0 ;i<allies.Count;i++)
        {
            if(allies[i].GetHp() <= 0)
            {
                RemoveAlly(allies[i]);
                // Stepping back after a removal makes the ally that slid into slot i get checked
                // too.
                i--;
            }
        }


    }

    /// <summary>
    /// Puts each ally's GameObject on the leader's screen cell plus the ally's map offset from the
    /// leader, at depth -10 during battle and 0 otherwise. It then adds a slide offset and redraws
    /// the monsters.
    /// </summary>
    public void UpdatePlayerPosition()
    {

        Transform ally = GameObject.Find("Canvas/legion/player").transform;

        Vector2Int playerCell = Utils.PlayerMapPosition();

        //遍历所有角色
        foreach (Ally a in allies)
        {
            Transform allyTransform = GameObject.Find("Canvas/legion/" + a.id).transform;

            Vector2Int cell = playerCell + a.position - PlayerPosition();

            Vector3 coordinate = Utils.LatticeToCoordinate(cell);

            if (Battle.GetInstance().battle)
            {
                coordinate.z = -10.0f;
            }
            else
            {
                coordinate.z = 0.0f;
            }

            allyTransform.localPosition = coordinate;

            //变动
            Vector3 slideOffset = new Vector3(0, 0, 0);

            if(a.moveFrom == Orientation.Up)
            {
                // The slide is a.moveTime*2/GetMoveTime() cells back toward the side the ally came
                // from, at 90 units per cell vertically and 96 horizontally. With the 10 set by
                // Move(pos) and GetMoveTime 20 the factor is 1, a full cell back; at 5 it is half
                // a cell, and at 0 the ally sits on its cell.
                slideOffset.y = -(a.moveTime * 2.0f / GameData.GetInstance().GetMoveTime()) * 90;
            }
            else if(a.moveFrom == Orientation.Down)
            {
                slideOffset.y = (a.moveTime * 2.0f / GameData.GetInstance().GetMoveTime()) * 90;
            }

            if(a.moveFrom == Orientation.Left)
            {
                slideOffset.x = -(a.moveTime * 2.0f / GameData.GetInstance().GetMoveTime()) * 96.0f;
            }
            else if(a.moveFrom == Orientation.Right)
            {
                slideOffset.x = (a.moveTime * 2.0f / GameData.GetInstance().GetMoveTime()) * 96.0f;
            }
            
            allyTransform.localPosition += slideOffset;


        }
        MonsterController.GetInstance().UpdatePosition();
    }

    private void LoadMapData(string name)
    {
        // A file "<name>.json" under Application.dataPath takes precedence over the Resources
        // asset data/<name>. Its lines are rejoined with "\n", and the parsed result replaces
        // mapData outright.
        string path = Application.dataPath + "/" + name + ".json";
        string result = string.Empty;
        if (File.Exists(path))
        {
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                result += lines[i];
                result += "\n";
            }
        }
        else
        {
            result = Resources.Load<TextAsset>("data/" + name).text;
        }

        this.mapData = JsonUtility.FromJson<MapData>(result);


    }

    /// <summary>
    /// Returns the monsters that have a cell on any ally cell shifted by minus deviation. Move(pos)
    /// passes the leader minus the target, so the shift equals the attempted step: stepping right
    /// gives deviation (-1,0), and each ally cell is tested at x+1. The contact flag stops the
    /// search at the first hit, so each monster is listed at most once.
    /// </summary>
    public List<Monster> SearchContact(Vector2Int deviation)
    {
        List<Monster> monsters = new List<Monster>();
        foreach (Monster monster in MonsterController.GetInstance().monsterList)
        {
            bool contact = false;
            foreach (Capacity mos in monster.capacity)
            {
                foreach (Ally ally in this.allies)
                {
                    foreach (Capacity cp in ally.capacity)
                    {
                        if (new Vector2Int(ally.position.x + cp.Pos().x - deviation.x, ally.position.y + cp.Pos().y - deviation.y)
                            ==
                            monster.position + mos.Pos())
                        {
                            contact = true;
                            monsters.Add(monster);
                            break;
                        }
                    }
                    if (contact)
                        break;
                }
                if (contact)
                    break;
            }
        }
        return monsters;
    }

    /// <summary>
    /// Redraws the skill pips and link bars under "Canvas/legion/&lt;ally id&gt;/&lt;slot
    /// index&gt;" for every capacity cell of every ally, then clears every ally's skill buffer.
    /// </summary>
    public void RefreshLink()
    {
        foreach (Ally ally in allies)
        {

            for (int i = 0; i < ally.capacity.Count; i++)
            {
                //技能等级

                if (ally.capacity[i].skillLevel > 0)
                {
                    GameObject.Find("Canvas/legion/" + ally.id + "/" + i + "/0").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }
                if (ally.capacity[i].skillLevel > 1)
                {
                    GameObject.Find("Canvas/legion/" + ally.id + "/" + i + "/1").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }
                if (ally.capacity[i].skillLevel > 2)
                {
                    GameObject.Find("Canvas/legion/" + ally.id + "/" + i + "/2").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }
                if (ally.capacity[i].skillLevel > 3)
                {
                    GameObject.Find("Canvas/legion/" + ally.id + "/" + i + "/3").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                }

                //技能链接
                GameObject.Find("Canvas/legion/" + ally.id + "/" + i + "/link_h").transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
                GameObject.Find("Canvas/legion/" + ally.id + "/" + i + "/link_v").transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);

                // Both bars for this slot have just been shrunk to zero width, so a slot without a
                // skill shows none.
                if (ally.capacity[i].skill == Creature.Skill.None)
                    continue;

                // p is the slot's map cell. Every cell of every ally, this one included, is
                // tested. A cell with the same skill directly below shows link_v, and one directly
                // to the right shows link_h. Only down and right are tested, so each adjacent pair
                // is drawn once, from its upper or left cell.
                Vector2Int p = ally.position + ally.capacity[i].pos;

                foreach (Ally others in allies)
                {
                    for (int j = 0; j < others.capacity.Count; j++)
                    {
                        Vector2Int q = others.position + others.capacity[j].pos;

                        Vector2Int offset = q - p;

                        if (offset.Equals(new Vector2Int(0, 1)) && ally.capacity[i].skill == others.capacity[j].skill)
                        {
                            GameObject.Find("Canvas/legion/" + ally.id + "/" + i + "/link_v").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        }
                        else if ((q - p).Equals(new Vector2Int(1, 0)) && ally.capacity[i].skill == others.capacity[j].skill)
                        {
                            GameObject.Find("Canvas/legion/" + ally.id + "/" + i + "/link_h").transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        }

                    }
                }

            }
        }
        //重置所有技能缓存
        foreach (Ally ally in allies)
        {
            // Runs only after the links of all allies are settled.
            ally.ResetSkillBuffer();
        }
    }

    public static bool Contact(Vector2 a,Vector2 b)
    {
        // True only when the Manhattan distance is exactly 1. (2,3) and (3,3) give 1, so true;
        // (2,3) and (3,4) give 2, so false; the same point gives 0, so false.
        if (Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y) == 1)
        {
            return true;
        }
        return false;
    }

    public void Up()
    {
        // Target is one cell from the leader; up lowers y, and down raises it.
        Move(PlayerPosition() + new Vector2Int(0, -1));
    }

    public void Down()
    {
        Move(PlayerPosition() + new Vector2Int(0, 1));
    }

    public void Left()
    {
        Move(PlayerPosition() + new Vector2Int(-1, 0));
    }

    public void Right()
    {
        Move(PlayerPosition() + new Vector2Int(1, 0));
    }

    public void MouseUp()
    {
        DialogController controller = DialogController.GetInstance();
        // A click while a dialog is open advances it; otherwise nothing happens.
        if(controller.isDialog)
        {
            controller.NextEvent();
        }
    }

    /// <summary>
    /// If pos is free, every ally shifts by the same step, is given the side it came from, and gets
    /// half of GetMoveTime for moveTime and jumpTime. If pos is blocked, it resolves contact with
    /// the monsters in the way. During battle nothing moves.
    /// </summary>
    public void Move(Vector2Int pos)
    {
        
        if (Battle.GetInstance().battle)
            return;

        Vector2Int dev = this.PlayerPosition()-pos;
        if (Utils.CanMove(pos))
        {
            PlaySound(SoundController.GetInstance().audio_move);
            foreach (Ally ally in allies)
            {
                ally.position -= dev;
                // Stepping right gives dev (-1,0), so moveFrom becomes Left, the side the ally
                // slides in from.
                if(dev.x>0)
                {
                    ally.moveFrom = Orientation.Right;
                }
                else if(dev.x<0)
                {
                    ally.moveFrom = Orientation.Left;
                }
                else if(dev.y<0)
                {
                    ally.moveFrom = Orientation.Down;
                }
                else if(dev.y>0)
                {
                    ally.moveFrom = Orientation.Up;
                }

                ally.moveTime = this.GetMoveTime()/2;
                ally.jumpTime = this.GetMoveTime()/2;
            }
        }
        else
        {
            
            List<Monster> monsters = this.SearchContact(dev);

            //剧情判断
            foreach (Monster monster in monsters)
            {
                // Scripted events come first: the first contacted monster whose events id matches
                // a loaded GameEvent starts the dialog and ends the move. An id with no match
                // falls through.
                if(!monster.events.Equals(string.Empty))
                {
                    foreach (GameEvent gameEvent in EventData.GetInstance().events)
                    {
                        if (gameEvent.id.Equals(monster.events))
                        {
                            DialogController.GetInstance().StartEvent(gameEvent,monster);
                            return;
                        }
                    }
                }
            }


            //带军物质
            foreach (Monster monster in monsters)
            {
                // Only the first contacted monster is handled. enlist freezes Update, and the
                // monster's motion counters are zeroed. A boss then starts a battle with isBoss
                // set; legion -1 opens the recruit window; any other legion starts a battle
                // against that legion.
                this.enlist = true;
                monster.step = 0;
                monster.moveStep = 0;
                monster.moveTime = 0;
                monster.moveTrailTime = 0;
                monster.jumpTime = 0;
                monster.RefreshPosition();
                this.enlistMonster = monster;

                if (monster.boss)
                {
                    GameData.GetInstance().isBoss = true;
                    Battle.StartBattle(monster, false);
                }
                else if(monster.legion == -1)
                {
                    //征纳
                    EnlistSprite.UpdateWindow();
                    GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_enlist);
                }
                else
                {
                    Battle.StartBattle(monster.legion,true);
                }



                return;
            }

        }

    }

    /// <summary>
    /// Turns a monster into an ally. It charges the monster's resource requests, copies its stats
    /// into a new Ally appended to allies, and moves its GameObject from the monsters canvas to the
    /// legion canvas.
    /// </summary>
    public void TurningAlly(Monster monster)
    {

        // The cost factor is the lowest ResdownCorrection among the allies, never above 1.0.
        // Corrections 0.9 and 0.75 give 0.75, so a request of 8 swords costs 6.
        float costFactor = 1.0f;
        foreach (Ally each in GetInstance().allies)
        {
            float correction = TalentController.ResdownCorrection(each);
            if (correction < costFactor)
                costFactor = correction;
        }

        SwordsControllor.SwordUp(-monster.RequestSword() * costFactor);
        HeartsControllor.HeartUp(-monster.RequestHeart() * costFactor);
        FoodsControllor.FoodUp(-monster.RequestFood() * costFactor);
        CoinsControllor.CoinUp(-monster.RequestCoin() * costFactor);

        Ally ally = new Ally(monster.position);
        ally.monsterDatum = monster.monsterDatum;
        ally.maxHp = monster.maxHp;
        ally.hp = monster.hp;
        ally.atk = monster.atk;
        ally.def = monster.def;
        ally.spd = monster.spd;
        ally.luk = monster.luk;
        ally.id = monster.id;
        ally.path = "Canvas/legion/" + ally.id;
        GameData.GetInstance().allies.Add(ally);
        ally.talent1 = monster.talent1;
        ally.talent2 = monster.talent2;
        ally.talent3 = monster.talent3;
        ally.sprite = monster.sprite;
        ally.capacity = monster.capacity;
        ally.skill1 = monster.skill1;
        ally.skill2 = monster.skill2;
        ally.attitude = ally.monsterDatum.attitude;

        // If the monster was selected, the selection passes to the new ally.
        if(GetInstance().selectedMonster == monster)
        {
            GetInstance().selectedMonster = null;
            GetInstance().selectedAlly = ally;
        }

        monster.moveTrailTime = 0;
        monster.jumpTime = 0;
        monster.RefreshPosition();

        {
            GameObject monsterObject = GameObject.Find("Canvas/monsters/" + monster.id);
            monsterObject.transform.parent = GameObject.Find("Canvas/legion").transform;
            // Depth is set to 0 to match out-of-battle allies. Removal from monsterList takes the
            // monster out of SearchContact.
            monsterObject.transform.localPosition = new Vector3(monsterObject.transform.localPosition.x, monsterObject.transform.localPosition.y, 0.0f);

            MonsterController.GetInstance().monsterList.Remove(monster);

            GameObject.Find("Canvas/legion/" + ally.id).AddComponent<CooperationSprite>();
            GameObject.Find("Canvas/legion/" + ally.id).GetComponent<CooperationSprite>().Init(ally.id);

            UIController.ShowMessage(Localization.Get("recruit_monster_"+ally.monsterDatum.id), ally.monsterDatum.id);
            PlaySound(SoundController.GetInstance().audio_join);
            RefreshLink();
            MessageSprite.instance.New(ally.monsterDatum.id, Localization.Get("name_monster_"+ally.monsterDatum.id), Localization.Get("recruit_monster_" + ally.monsterDatum.id),true,120);
        }
    }

    /// <summary>
    /// Spends the chosen resource on the ally at pos, doing nothing while that cell has an
    /// "animation" child. Sword and food take one unit here and play their animation and sound.
    /// Heart and coin call GetHeart or GetCoin, for non-hero allies only and with at least one unit
    /// in stock. Apart from the early returns for code 0 or an unknown code, the selection is
    /// cleared. Every path returns false.
    /// </summary>
    public static bool PutResourseIn( Vector2Int pos)
    {
        if (instance.selectedResourse == 0)
            return false;
        Ally ally = Utils.PosInAlly(pos);
        Capacity capacity = Utils.PosInCapacity(pos);
        if (ally != null)
        {

            GameObject capacityGO = GameObject.Find("Canvas/legion/" + ally.id + "/" + capacity.id);



            Transform tf = capacityGO.transform.Find("animation");
            if (tf == null)
            {

                switch (instance.selectedResourse)
                {
                    case 0:
                        return false;
                    case 1:
                        if (instance.resourseSwords >= 1)
                        {
                            SwordsControllor.SwordUp(-1);
                            ally.Sword();
                            ally.SwordAnimation(capacity);
                            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_sword);
                        }
                        break;
                    case 2:
                        if (instance.resourseHearts >= 1 && (!ally.monsterDatum.hero))
                        {
                            ally.GetHeart();
                        }
                        break;
                    case 3:
                        if (instance.resourseFoods >= 1)
                        {
                            FoodsControllor.FoodUp(-1);
                            ally.Food();
                            ally.FoodAnimation(capacity);
                            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_food);
                        }
                        break;
                    case 4:
                        if (instance.resourseCoins >= 1 && (!ally.monsterDatum.hero))
                        {
                            ally.GetCoin();
                        }
                        break;
                    default:
                        return false;
                }
            }
        }

        instance.selectedResourse = 0;
        return false;
    }



    /// <summary>
    /// If CharSprite.Die reports true, the game ends. A selected ally hands the selection to
    /// allies[0] before removal. In battle, monsters targeting it look for a new enemy, and the
    /// links are redrawn.
    /// </summary>
    public void RemoveAlly(Ally ally)
    {
        if (GameObject.Find("Canvas/legion/" + ally.id).GetComponent<CharSprite>().Die())
        {
            GameOver();
        }
        
        if(GameData.GetInstance().selectedAlly == ally)
        {
            Ally.SelectAlly(GameData.GetInstance().allies[0]);
        }

        this.allies.Remove(ally);
        if(Battle.GetInstance().battle)
        {
            foreach (Monster monster in Battle.GetInstance().monsters)
            {
                if(monster.target == ally)
                {
                    monster.SearchNewEnemy();
                }
            }
        }
        this.RefreshLink();
    }

    public void GameOver()
    {

        // Ignored while animationing; otherwise it pauses the game, marks it over and plays the
        // defeat ending.
        if (!animationing)
        {
            GameData.GetInstance().pause = true;
            GameData.GetInstance().gameOver = true;
            GameObject.Find("front/end").GetComponent<EndAnimation>().StartAnimation(false);
        }
    }

    public void Win()
    {
        // Same gate as GameOver, but plays the victory ending.
        if (!animationing)
        {
            GameData.GetInstance().pause = true;
            GameData.GetInstance().gameOver = true;
            GameObject.Find("front/end").GetComponent<EndAnimation>().StartAnimation(true);
        }
    }

    public void PlaySound(AudioClip audio)
    {
        // Uses the AudioSource on this GameObject, at the volume in OptionController.sfx.
        AudioSource source = GetComponent<AudioSource>();
        source.PlayOneShot(audio,OptionController.sfx);
    }

}

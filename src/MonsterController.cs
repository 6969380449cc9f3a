/*
 * Builds and runs the map's enemy monsters. A scene singleton spawns them from map data, event
 * lists and per-level random rules (single monsters, generated or predefined legions, bosses),
 * keeps them in one shared list, and each frame updates only those near the player. A Monster
 * patrols back and forth along one axis on a timer; when its next step would land on an ally cell
 * it switches the game into enlist or battle, or starts a dialog event. Cell occupancy is tested
 * by comparing position plus capacity offsets, and drawing finds each monster's scene object by
 * the path Canvas/monsters/ plus its id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MonsterController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so GetInstance returns null until a controller has woken, and the latest one
    /// to wake replaces any earlier.
    /// </summary>
    private static MonsterController instance;

    /// <summary>
    /// Every live monster; Monster.CanMove and LegionCanMove scan it for collisions, and Update
    /// indexes it while entries may be removed during a monster's update.
    /// </summary>
    public List<Monster> monsterList;
    /// <summary>
    /// Counter turned into string ids for generated monsters; the id also names the monster's scene
    /// object under Canvas/monsters.
    /// </summary>
    private int id;
    /// <summary>
    /// Next legion number to hand out; map-data legion members move it past their own legion, and
    /// each generated legion advances it after a successful placement.
    /// </summary>
    private int legionId;

    private void Awake()
    {
        monsterList = new List<Monster>();
        id = 0;
        legionId = 0;
        instance = this;
    }

    public static MonsterController GetInstance()
    {
        return instance;
    }


    void Start()
    {
        // Fixed map monsters come first, so their legion numbers set legionId before any level-0
        // legion is generated.
        foreach (MonsterMapDatum monster in GameData.GetInstance().mapData.monsters)
        {
            NewMonster(monster);
        }


        foreach (MapEvent mapEvent in GameData.GetInstance().mapData.events)
        {
            NewMonster(mapEvent);
        }

        // Level 0 is populated at start; other levels are built only when NewLevel is called with
        // their index.
        NewLevel(0);

    }

    public void NewLevel(int level)
    {
        // At most one event monster per level, drawn from the level's event list string.
        NewMonster(GameData.GetInstance().mapData.levels[level].events, level);
        // Predefined legions returned for the level's legionMin and legionMax are used before any
        // random legion; once they run out, the remaining slots use NewLegion(min, max, level).
        List<CustomLegion> legions = LegionCustom.GetLevelList(GameData.GetInstance().mapData.levels[level].legionMin,
            GameData.GetInstance().mapData.levels[level].legionMax);

        for (int i = 0; i < GameData.GetInstance().mapData.levels[level].legion; i++)
        {
            // The first remaining predefined legion is taken and dropped, so each is placed at
            // most once, and it is dropped even when its placement finds no spot.
            if (legions.Count != 0)
            {
                NewLegion(legions[0], level);
                legions.RemoveAt(0);
            }
            else
            {
                NewLegion(GameData.GetInstance().mapData.levels[level].legionMin, GameData.GetInstance().mapData.levels[level].legionMax, level);
            }

        }

        // Each attempt may place nothing when no monster fits the level range or no free spot is
        // found, so monster is an upper bound on the count.
        for (int i = 0; i < GameData.GetInstance().mapData.levels[level].monster; i++)
        {
            NewMonster(GameData.GetInstance().mapData.levels[level].monsterMin, GameData.GetInstance().mapData.levels[level].monsterMax, level);
        }

        // Screen positions and skill links are refreshed once after all spawning, since links
        // compare cells across every monster in the list.
        UpdatePosition();
        RefreshLink();
    }

    public void NewMonster(MonsterMapDatum monsterData)
    {
        // Takes the next counter value as its id and advances the counter.
        Monster monster = new Monster(monsterData, id.ToString());
        id++;
        monsterList.Add(monster);
        // The flag passed to DrawMe is true only when the map entry has dialog text.
        monster.DrawMe(!monsterData.dialog.Equals(string.Empty));
        // Map legion members stand still (step 0) and are tinted; legionId becomes one past this
        // legion, so when several such monsters are read the last one decides where generated
        // legion numbers start.
        if (monster.legion != -1)
        {
            monster.step = 0;
            monster.ColorLegion();
            legionId = monster.legion + 1;
        }
    }

    public void NewMonster(MapEvent data)
    {
        // Event monsters take the event id as their own id instead of the counter, so the counter
        // is left unchanged; step 0 keeps them still.
        Monster monster = new Monster(data.id, EventData.GetEvent(data.id).monsterId, new Vector2Int(data.x, data.y));
        monster.events = data.id;
        monster.step = 0;
        monsterList.Add(monster);
        monster.DrawMe(true);
        if (monster.legion != -1)
        {
            monster.ColorLegion();
        }
    }

    public void NewMonster(string events, int level)
    {
        // An empty event string means the level has no event monster.
        if (events.Equals(string.Empty))
        {
            return;
        }
        List<GameEvent> eventsList = EventData.GetEventList(events);
        if (eventsList.Count == 0)
        {
            return;
        }

        // Random.Range with int arguments excludes the upper bound, so i is always a valid index
        // into eventsList.
        int i = Random.Range(0, eventsList.Count);
        // startX is the level's first map column, the summed lengths of all earlier levels;
        // lengths 30 and 40 give startX 70 for level 2.
        int startX = 0;
        for (int j = 0; j < level; j++)
        {
            startX += GameData.GetInstance().mapData.levels[j].length;
        }

        Vector2Int pos = Utils.PosForNewMonster(eventsList[i].monsterId, startX, startX + GameData.GetInstance().mapData.levels[level].length, GameData.GetInstance().mapHeight);
        // (-1, -1) from the placement helper means no spot was found, and the event is skipped for
        // this level.
        if (pos == new Vector2Int(-1, -1))
        {
            return;
        }
        // The event id is both the monster id and its events value, which Move uses to start the
        // dialog instead of enlisting.
        Monster monster = new Monster(eventsList[i].id, eventsList[i].monsterId, pos);
        monster.events = eventsList[i].id;
        monster.step = 0;
        monsterList.Add(monster);
        monster.DrawMe(true);
    }

    public void NewMonster(int min, int max, int level)
    {
        // Candidates are non-hero, non-boss monsters whose level lies in [min, max], both ends
        // included.
        List<MonsterDatum> selectList = new List<MonsterDatum>();
        foreach (MonsterDatum monsterData in MonsterData.GetInstance().monsters)
        {
            if (monsterData.level >= min && monsterData.level <= max
                                        && !monsterData.hero && !monsterData.boss)
            {
                selectList.Add(monsterData);
            }
        }

        if (selectList.Count > 0)
        {
            int i = Random.Range(0, selectList.Count);
            int startX = 0;
            for (int j = 0; j < level; j++)
            {
                startX += GameData.GetInstance().mapData.levels[j].length;
            }
            // Random single monsters start five columns into the level, while event monsters and
            // legions may use the level's first column.
            Vector2Int pos = Utils.PosForNewMonster(selectList[i].id, startX + 5, startX + GameData.GetInstance().mapData.levels[level].length, GameData.GetInstance().mapHeight);
            if (pos == new Vector2Int(-1, -1))
            {
                return;
            }
            // The counter advances only after placement succeeds, so failed attempts consume no
            // id.
            Monster monster = new Monster(id.ToString(), selectList[i].id, pos);
            id++;
            monsterList.Add(monster);
            monster.DrawMe(false);
        }
    }

    /// <summary>
    /// Builds a random legion by picking member types against a level budget, packs them into a
    /// shape with no overlapping cells, then places the whole shape in the level at once.
    /// </summary>
    public void NewLegion(int min, int max, int level)
    {
        // Each member is at most half of max (integer division: max 9 gives 4), so the two
        // unconditional picks sum to at most max and budget stays non-negative.
        int memberMaxLevel = max / 2;
        int budget = max;
        List<MonsterDatum> legion = new List<MonsterDatum>();
        List<MonsterDatum> selectList = new List<MonsterDatum>();
        foreach (MonsterDatum monsterData in MonsterData.GetInstance().monsters)
        {
            if (monsterData.level <= memberMaxLevel
                && !monsterData.hero && !monsterData.boss)
            {
                selectList.Add(monsterData);
            }
        }

        if (selectList.Count == 0)
        {
            return;
        }
        // The first two members are drawn with replacement and without checking budget or min, so
        // they may be the same type.
        int i = Random.Range(0, selectList.Count);
        legion.Add(selectList[i]);
        budget -= selectList[i].level;
        i = Random.Range(0, selectList.Count);
        legion.Add(selectList[i]);
        budget -= selectList[i].level;
        // Each round drops every candidate above the remaining budget (j-- rechecks the entry that
        // shifted down), then adds one. It stops when nothing fits or when the total exceeds min,
        // tested only after a third pick, so a legion has at least three members unless the budget
        // rules out every candidate. Example: max 10, min 6; picks of levels 3 and 2 leave budget
        // 5, a level-4 pick leaves 1 and total 9 > 6, giving three members.
        while (selectList.Count > 0)
        {
            for (int j = 0; j < selectList.Count; j++)
            {
                if (selectList[j].level > budget)
                {
                    selectList.Remove(selectList[j]);
                    j--;
                }
            }

            if (selectList.Count <= 0)
            {
                break;
            }

            i = Random.Range(0, selectList.Count);
            legion.Add(selectList[i]);
            budget -= selectList[i].level;
            // max - budget is the summed level of all members so far.
            if (max - budget > min)
            {
                break;
            }
            
        }

        // Offsets are relative to the first member at (0, 0); each later member starts at (0, 0)
        // and randomly steps right or down one cell until none of its cells overlap a placed
        // member's cells.
        List<Vector2Int> referPos = new List<Vector2Int>();
        for (i = 0; i < legion.Count; i++)
        {
            if (i == 0)
            {
                referPos.Add(new Vector2Int(0, 0));
            }
            else
            {
                Vector2Int newReferPos = new Vector2Int(0, 0);
                // Every step raises x + y by one and the placed cells are finite, so the walk ends
                // once the new member is past them.
                while (ContactTest(newReferPos, legion[i], referPos, legion))
                {
                    int roll = Random.Range(0, 2);
                    if (roll == 0)
                    {
                        newReferPos += new Vector2Int(1, 0);
                    }
                    else
                    {
                        newReferPos += new Vector2Int(0, 1);
                    }
                }

                referPos.Add(newReferPos);
            }
        }

        // All member cells shifted by their offsets form one shape, so the placement helper
        // returns an origin where the whole legion fits.
        List<Vector2Int> cap = new List<Vector2Int>();
        for (i = 0; i < referPos.Count; i++)
        {
            for (int j = 0; j < legion[i].capacity.Length; j++)
            {
                cap.Add(legion[i].capacity[j] + referPos[i]);
            }
        }
        int startX = 0;
        for (i = 0; i < level; i++)
        {
            startX += GameData.GetInstance().mapData.levels[i].length;
        }
        Vector2Int fpos = Utils.PosForNewMonsters(cap, startX, startX + GameData.GetInstance().mapData.levels[level].length, GameData.GetInstance().mapHeight);
        // On failure no member is created and legionId is not advanced.
        if (fpos == new Vector2Int(-1,-1))
        {
            return;
        }
        for (i = 0; i < referPos.Count; i++)
        {
            Vector2Int pos = referPos[i] + fpos;
            // Every member shares legionId, which RefreshLink and LegionCanMove use to treat them
            // as one group.
            Monster monster = new Monster(id.ToString(), legion[i].id, pos, legionId);
            id++;
            monsterList.Add(monster);
            monster.DrawMe(false);
            monster.ColorLegion();
        }

        legionId++;
    }

    /// <summary>
    /// Places a predefined legion whose members carry their own x, y offsets; the shape is built
    /// from each member type's cells.
    /// </summary>
    public void NewLegion(CustomLegion legion, int level)
    {
        List<Vector2Int> cap = new List<Vector2Int>();
        for (int i = 0; i < legion.monsters.Length; i++)
        {
            MonsterDatum monster = MonsterData.GetMonster(legion.monsters[i].id);
            for (int j = 0; j < monster.capacity.Length; j++)
            {
                cap.Add(monster.capacity[j] + new Vector2Int(legion.monsters[i].x, legion.monsters[i].y));
            }
        }
        int startX = 0;
        for (int i = 0; i < level; i++)
        {
            startX += GameData.GetInstance().mapData.levels[i].length;
        }

        Vector2Int fpos;
        // up is checked before down, so a legion with both flags set uses the up placement.
        if (legion.up)
        {
            fpos =
                Utils.PosForNewMonstersUp(cap, startX, startX + GameData.GetInstance().mapData.levels[level].length,
                    GameData.GetInstance().mapHeight);
        }
        else if (legion.down)
        {
            fpos =
                Utils.PosForNewMonstersDown(cap,startX, startX + GameData.GetInstance().mapData.levels[level].length,
                    GameData.GetInstance().mapHeight);
        }else
        fpos =
            Utils.PosForNewMonsters(cap, startX, startX + GameData.GetInstance().mapData.levels[level].length,
                GameData.GetInstance().mapHeight);
        if (fpos == new Vector2Int(-1,-1))
        {
            return;
        }

        foreach (CustomMonster monsterI in legion.monsters)
        {
            Vector2Int pos = fpos + new Vector2Int(monsterI.x, monsterI.y);
            // This constructor takes the CustomMonster entry and, unlike the random-legion path,
            // does not call AddTalent.
            Monster monster = new Monster(id.ToString(), monsterI, pos, legionId);
            id++;
            monsterList.Add(monster);
            monster.DrawMe(false);
            monster.ColorLegion();
        }

        legionId++;
    }

    /// <summary>
    /// Tests whether every cell of every monster in monsters can shift one cell the given way, Up
    /// being y - 1 and Down y + 1. A target cell fails when it leaves the map or hits any ally cell
    /// or a cell of a monster whose legion differs from legionNo; same-legion cells are ignored, so
    /// members may move into space a fellow member is leaving. A legionNo of -1 likewise ignores
    /// every monster without a legion.
    /// </summary>
    public bool LegionCanMove(List<Monster> monsters, int legionNo, Orientation way)
    {
        foreach (Monster monsterI in monsters)
        {
            Vector2Int pos = monsterI.position;
            foreach (Capacity capacity in monsterI.capacity)
            {
                Vector2Int cap = pos;
                switch (way)
                {
                    case Orientation.Up:
                        cap = pos + capacity.Pos() + new Vector2Int(0, -1);
                        break;
                    case Orientation.Down:
                        cap = pos + capacity.Pos() + new Vector2Int(0, 1);
                        break;
                    case Orientation.Left:
                        cap = pos + capacity.Pos() + new Vector2Int(-1, 0);
                        break;
                    case Orientation.Right:
                        cap = pos + capacity.Pos() + new Vector2Int(1, 0);
                        break;
                }

                if (cap.y < 0 || cap.y >= GameData.GetInstance().mapHeight || cap.x < 0 ||
                    cap.x >= GameData.GetInstance().mapLength)
                {
                    return false;
                }

                foreach (Monster monsterJ in GetInstance().monsterList)
                {
                    if (monsterJ.legion != legionNo)
                    {
                        foreach (Capacity capacity2 in monsterJ.capacity)
                        {
                            Vector2Int cap2 = monsterJ.position + capacity2.Pos();
                            if (cap == cap2)
                            {
                                return false;
                            }
                        }
                    }
                }

                foreach (Ally ally in GameData.GetInstance().allies)
                {
                    foreach (Capacity capacity2 in ally.capacity)
                    {
                        Vector2Int cap2 = ally.position + capacity2.Pos();
                        if (cap == cap2)
                        {
                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Hides each cell's link_h and link_v markers, then shows link_v when the cell directly below
    /// (y + 1) has the same skill and link_h when the cell to the right (x + 1) does; cells with
    /// skill None get no links. Legion members link to cells of any monster in their legion,
    /// themselves included, while other monsters link only within their own cells. The children
    /// named by cell index must exist, since GameObject.Find returns null for a missing path.
    /// </summary>
    public void RefreshLink()
    {
        foreach (Monster monster in monsterList)
        {
            for (int i = 0; i < monster.capacity.Count; i++)
            {
                GameObject.Find("Canvas/monsters/" + monster.id + "/" + i + "/link_h").transform.localScale = new Vector3(0, 1, 1);
                GameObject.Find("Canvas/monsters/" + monster.id + "/" + i + "/link_v").transform.localScale = new Vector3(0, 1, 1);
                if (monster.legion != -1)
                {
                    if (monster.capacity[i].skill == Creature.Skill.None)
                    {
                        continue;
                    }

                    Vector2Int pos = monster.position + monster.capacity[i].pos;
                    foreach (Monster monster2 in monsterList)
                    {
                        if (monster2.legion != monster.legion)
                        {
                            continue;
                        }

                        for (int j = 0; j < monster2.capacity.Count; j++)
                        {
                            Vector2Int pos2 = monster2.position + monster2.capacity[j].pos;
                            if ((pos2 - pos).Equals(new Vector2Int(0, 1)) &&
                                monster.capacity[i].skill == monster2.capacity[j].skill)
                            {
                                GameObject.Find("Canvas/monsters/" + monster.id + "/" + i + "/link_v").transform.localScale =
                                    new Vector3(1, 1, 1);
                            }
                            else if ((pos2 - pos).Equals(new Vector2Int(1, 0)) &&
                                     monster.capacity[i].skill == monster2.capacity[j].skill)
                            {
                                GameObject.Find("Canvas/monsters/" + monster.id + "/" + i + "/link_h").transform.localScale =
                                    new Vector3(1, 1, 1);
                            }
                        }
                    }
                }
                else
                {
                    if (monster.capacity[i].skill == Creature.Skill.None)
                    {
                        continue;
                    }

                    Vector2Int pos = monster.position + monster.capacity[i].pos;
                    for (int j = 0; j < monster.capacity.Count; j++)
                    {
                        Vector2Int pos2 = monster.position + monster.capacity[j].pos;
                        if ((pos2 - pos).Equals(new Vector2Int(0, 1)) &&
                            monster.capacity[i].skill == monster.capacity[j].skill)
                        {
                            GameObject.Find("Canvas/monsters/" + monster.id + "/" + i + "/link_v").transform.localScale =
                                new Vector3(1, 1, 1);
                        }
                        else if ((pos2 - pos).Equals(new Vector2Int(1, 0)) &&
                                 monster.capacity[i].skill == monster.capacity[j].skill)
                        {
                            GameObject.Find("Canvas/monsters/" + monster.id + "/" + i + "/link_h").transform.localScale =
                                new Vector3(1, 1, 1);
                        }
                    }
                }
            }
        }

        // Each monster's skill buffer is reset once, after every link marker has been set.
        foreach (Monster monster in monsterList)
        {
            monster.ResetSkillBuffer();
        }
    }

    /// <summary>
    /// Returns true when any cell of monster placed at pos coincides with a cell of a placed
    /// member; position[i] is the offset of list[i], so only the first position.Count entries of
    /// list are checked. It tests overlap, not adjacency.
    /// </summary>
    private bool ContactTest(Vector2Int pos, MonsterDatum monster, List<Vector2Int> position, List<MonsterDatum> list)
    {
        for (int i = 0; i < position.Count; i++)
        {
            foreach (Vector2Int capacityI in list[i].capacity)
            {
                Vector2Int placed = capacityI + position[i];

                foreach (Vector2Int capacityJ in monster.capacity)
                {
                    Vector2Int candidate = capacityJ + pos;
                    if (candidate == placed)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing moves while the game is paused or an enlist is in progress.
        if (GameData.GetInstance().pause || GameData.GetInstance().enlist)
        {
            return;
        }

        // Only monsters strictly within 20 columns of the player's x are updated; the rest stay
        // frozen.
        for (int i = 0; i < monsterList.Count; i++)
        {
            int countBefore = monsterList.Count;
            if (monsterList[i].position.x < GameData.GetInstance().PlayerPosition().x + 20)
            {
                if (monsterList[i].position.x > GameData.GetInstance().PlayerPosition().x - 20)
                    monsterList[i].Update();
            }

            // A monster's Update can shrink monsterList, so i steps back by the number removed to
            // avoid skipping the next entry: with five entries, a removal while i is 2 sets i to
            // 1, and the loop's ++ visits index 2, the entry formerly at 3. This assumes removed
            // entries were at or before i.
            i -= countBefore - monsterList.Count;
        }

    }

    public void UpdatePosition()
    {
        foreach (Monster monster in monsterList)
        {
            monster.RefreshPosition();
        }
    }

    /// <summary>
    /// Removes from the front while entries remain, destroying each monster's scene object before
    /// dropping it, and only for entries whose x lies before mapLength.
    /// </summary>
    public void RemoveAll()
    {
        while (monsterList.Count != 0)
        {
            if (monsterList[0].position.x < GameData.GetInstance().mapLength)
            {
                Destroy(GameObject.Find("Canvas/monsters/" + monsterList[0].id));
                monsterList.Remove(monsterList[0]);
            }
        }
    }

    /// <summary>
    /// Spawns one boss whose level equals the level's boss value and returns its monster id, or an
    /// empty string when no candidate exists or no spot is found. Unlike NewLevel monsters, it is
    /// tinted, linked and positioned right here.
    /// </summary>
    public string AddBoss(int level)
    {
        List<MonsterDatum> selectList = new List<MonsterDatum>();
        foreach (MonsterDatum monsterData in MonsterData.GetInstance().monsters)
        {
            if (monsterData.level == GameData.GetInstance().mapData.levels[level].boss
                && monsterData.boss)
            {
                selectList.Add(monsterData);
            }
        }

        Log.AddLog("ListCount:" + selectList.Count);
        if (selectList.Count > 0)
        {
            int i = Random.Range(0, selectList.Count);
            int startX = 0;
            for (int j = 0; j < level; j++)
            {
                startX += GameData.GetInstance().mapData.levels[j].length;
            }

            Vector2Int pos = Utils.PosForNewBoss(selectList[i].id, startX, startX + GameData.GetInstance().mapData.levels[level].length, GameData.GetInstance().mapHeight);
            if (pos == new Vector2Int(-1, -1))
            {
                Log.AddLog("Pos Error");
                return string.Empty;
            }

            Monster monster = new Monster(id.ToString(), selectList[i].id, pos);
            id++;
            monster.boss = true;
            monsterList.Add(monster);
            monster.DrawMe(false);
            monster.ColorBoss();
            RefreshLink();
            monster.RefreshPosition();
            Log.AddLog("monster:" + monster.monsterDatum.id);
            Log.AddLog("Summon Done");
            return monster.monsterDatum.id;
        }
        else
        {
            // With no candidate, the level and every monster's id, level and boss flag are logged
            // before returning empty.
            Log.AddLog("Level:" + level);
            Log.AddLog("MonsterLength"+MonsterData.GetInstance().monsters.Length);
            foreach (MonsterDatum monsterData in MonsterData.GetInstance().monsters)
            {
                Log.AddLog("id:"+monsterData.id);
                Log.AddLog("level:" + monsterData.level);
                if (monsterData.boss)
                {
                    Log.AddLog("!!!boss!!!");
                }
                else
                {
                    Log.AddLog("no");
                }
            }
        }

        return string.Empty;
    }
}

/// <summary>
/// A map enemy that patrols one axis on a timer, triggers enlist, battle or an event when its next
/// cell would touch an ally, and draws itself with a hop and a sliding trail.
/// </summary>
public class Monster : Creature
{
    /// <summary>
    /// true patrols along x, false along y.
    /// </summary>
    public bool horizon;
    /// <summary>
    /// Patrol length in cells; 0 keeps the monster still.
    /// </summary>
    public int step;
    /// <summary>
    /// Event id; when not empty, reaching an ally starts this event's dialog instead of enlisting.
    /// </summary>
    public string events;
    public bool inBattle;
    /// <summary>
    /// Countdown to the next move, reduced by the game speed on each Move call.
    /// </summary>
    public int moveTime;
    /// <summary>
    /// Place in the patrol cycle, 0 to 2 * step - 1; it advances only on a successful move, so a
    /// blocked monster retries the same step.
    /// </summary>
    public int moveStep;
    /// <summary>
    /// Counts down by game speed and drives the hop height in RefreshJump.
    /// </summary>
    public int jumpTime;
    /// <summary>
    /// Counts down by 1 per RefreshPosition call and drives the sliding offset from the previous
    /// cell.
    /// </summary>
    public int moveTrailTime;
    /// <summary>
    /// Legion number, or -1 for a monster not in a legion.
    /// </summary>
    public int legion;
    public bool boss;

    public Monster(MonsterMapDatum monsterMapDatum, string id)
    {
        ally = false;
        position = new Vector2Int(monsterMapDatum.x, monsterMapDatum.y);
        horizon = monsterMapDatum.horizon;
        step = monsterMapDatum.step;
        path = "Canvas/monsters/" + id;
        // With opposite set, moveStep starts at step so the first moves run backward (-1);
        // otherwise it keeps the field default 0.
        if (monsterMapDatum.opposite)
        {
            moveStep = monsterMapDatum.step;
        }

        moveTime = 0;
        moveTrailTime = 0;
        jumpTime = 0;
        inBattle = false;
        this.id = id;
        legion = monsterMapDatum.legionId;
        events = string.Empty;

        // Map-placed monsters get no random talents, unlike the generated ones.
        CreatMe(monsterMapDatum.id);
    }

    public Monster(string id, string monsterId, Vector2Int pos)
    {
        position = pos;
        ally = false;
        // Random.Range on ints excludes the upper bound, so roll is 0 or 1 and the patrol axis is
        // a coin flip; step is 0, 1 or 2.
        int roll = Random.Range(0, 2);
        if (roll == 0)
        {
            horizon = true;
        }
        else
        {
            horizon = false;
        }

        path = "Canvas/monsters/" + id;
        step = Random.Range(0, 3);
        moveStep = 0;
        moveTime = 0;
        moveTrailTime = 0;
        jumpTime = 0;
        inBattle = false;
        this.id = id;
        legion = -1;
        events = string.Empty;

        CreatMe(monsterId);
        AddTalent();
    }

    public Monster(string id, string monsterId, Vector2Int pos, int legionId)
    {
        position = pos;
        ally = false;
        // Random.Range(0, 1) on ints always returns 0, so legion members always get horizon true;
        // with step 0 they do not patrol anyway.
        int roll = Random.Range(0, 1);
        if (roll == 0)
        {
            horizon = true;
        }
        else
        {
            horizon = false;
        }

        path = "Canvas/monsters/" + id;
        step = 0;
        moveStep = 0;
        moveTime = 0;
        moveTrailTime = 0;
        jumpTime = 0;
        inBattle = false;
        this.id = id;
        legion = legionId;
        events = string.Empty;

        CreatMe(monsterId);
        AddTalent();
    }

    public Monster(string id, CustomMonster monster, Vector2Int pos, int legionId)
    {
        position = pos;
        ally = false;
        int roll = Random.Range(0, 1);
        if (roll == 0)
        {
            horizon = true;
        }
        else
        {
            horizon = false;
        }

        path = "Canvas/monsters/" + id;
        step = 0;
        moveStep = 0;
        moveTime = 0;
        moveTrailTime = 0;
        jumpTime = 0;
        inBattle = false;
        this.id = id;
        legion = legionId;
        events = string.Empty;

        CreatMe(monster);
    }

    /// <summary>
    /// Spends a budget of (game level + 1) * (monster level + 4) on random talent upgrades; heroes
    /// get none. Each iteration picks one of three slots: an empty or level-12 slot wastes one
    /// unit, otherwise the slot gains a level and raising it to level n costs n units. Example:
    /// budget 6 with slot 1 picked each time from level 0 reaches levels 1, 2, 3 after using 1, 3
    /// and 6 units.
    /// </summary>
    public void AddTalent()
    {
        if (!monsterDatum.hero)
        {
            level = monsterDatum.level;
            for (int i = 0; i < (GameData.GetInstance().level + 1) * (level + 4); i++)
            {
                int slot = Random.Range(0, 3);
                if (slot == 0)
                {
                    if (talent1.talent != TalentType.None)
                        if (talent1.level < 12)
                        {
                            talent1.level++;
                            i += (talent1.level - 1);
                        }
                }
                else if (slot == 1)
                {
                    if (talent2.talent != TalentType.None)
                        if (talent2.level < 12)
                        {
                            talent2.level++;
                            i += (talent2.level - 1);
                        }
                }
                else
                {
                    if (talent3.talent != TalentType.None)
                        if (talent3.level < 12)
                        {
                            talent3.level++;
                            i += (talent3.level - 1);
                        }
                }
            }
        }
    }

    /// <summary>
    /// Runs once per controller update and acts only when moveTime has run down.
    /// </summary>
    public void Move()
    {
        if (step == 0)
        {
            return;
        }

        moveTime -= GameData.GetInstance().speed;
        if (moveTime <= 0)
        {
            // While a battle, an enlist or this monster's own battle is active, it returns without
            // resetting moveTime, so the move is retried on the next call.
            if (Battle.GetInstance().battle || GameData.GetInstance().enlist)
            {
                return;
            }
            if(inBattle)
            {
                return;
            }

            Vector2Int pos;
            // The forward half of the cycle moves +1 on the patrol axis and the back half -1;
            // moveFrom records the side it came from for the trail in RefreshPosition.
            if (moveStep < step)
            {
                if (horizon)
                {
                    pos = new Vector2Int(position.x + 1, position.y);
                    moveFrom = Orientation.Left;
                }
                else
                {
                    pos = new Vector2Int(position.x, position.y + 1);
                    moveFrom = Orientation.Up;
                }
            }
            else
            {
                if (horizon)
                {
                    pos = new Vector2Int(position.x - 1, position.y);
                    moveFrom = Orientation.Right;
                }
                else
                {
                    pos = new Vector2Int(position.x, position.y - 1);
                    moveFrom = Orientation.Down;
                }
            }

            // Timers restart before the target cell is tested; a blocked move clears them again
            // below.
            jumpTime = GetMoveTime() / 2;
            moveTime = GetMoveTime();
            moveTrailTime = GetMoveTime() / 2;

            // Touching an ally takes priority over a normal move. An event monster starts its
            // dialog and leaves the enlist state alone; otherwise the game enters enlist, this
            // monster stops patrolling, and it starts a boss battle, opens the enlist window for a
            // lone monster, or starts a battle for its whole legion.
            if (ToBattle(pos))
            {
                if (!events.Equals(string.Empty))
                {
                    foreach (GameEvent data in EventData.GetInstance().events)
                    {
                        if (data.id.Equals(events))
                        {
                            DialogController.GetInstance().StartEvent(data, this);
                            return;
                        }
                    }
                }
                GameData.GetInstance().enlist = true;
                GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_enlist);
                GameData.GetInstance().enlistMonster = this;
                step = 0;
                moveStep = 0;
                if (boss)
                {
                    GameData.GetInstance().isBoss = true;
                    Battle.StartBattle(this, false);
                }
                else
                {
                    if (legion == -1)
                    {
                        EnlistSprite.UpdateWindow();
                    }
                    else
                    {
                        Battle.StartBattle(legion, false);
                    }
                }
            }
            else if (CanMove(pos))
            {
                position = pos;
                moveStep++;
                // After 2 * step moves the cycle restarts; step 2 moves +1, +1, -1, -1 and ends at
                // its start.
                if (moveStep >= step * 2)
                {
                    moveStep = 0;
                }
            }
            else
            {
                // A blocked move clears all timers, so it is retried next call with no hop or
                // trail.
                moveTime = 0;
                jumpTime = 0;
                moveTrailTime = 0;
            }
        }
    }

    /// <summary>
    /// True when any of this monster's cells, shifted to pos, lands on any ally cell.
    /// </summary>
    public bool ToBattle(Vector2Int pos)
    {
        foreach (Capacity cell in capacity)
        {
            Vector2Int cap = pos + cell.Pos();
            foreach (Ally ally in GameData.GetInstance().allies)
            {
                foreach (Capacity capacity2 in ally.capacity)
                {
                    Vector2Int cap2 = ally.position + capacity2.Pos();
                    if (cap == cap2)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Checks map bounds and other monsters only; allies are not tested here because Move calls
    /// ToBattle first.
    /// </summary>
    public bool CanMove(Vector2Int pos)
    {
        foreach (Capacity cell in capacity)
        {
            Vector2Int cap = pos + cell.Pos();
            if (cap.y < 0 || cap.y >= GameData.GetInstance().mapHeight || cap.x < 0 ||
                cap.x >= GameData.GetInstance().mapLength)
            {
                return false;
            }

            foreach (Monster monster in MonsterController.GetInstance().monsterList)
            {
                if (monster != this)
                {
                    foreach (Capacity capacity2 in monster.capacity)
                    {
                        Vector2Int cap2 = monster.position + capacity2.Pos();
                        if (cap == cap2)
                        {
                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Collects allies that GameData.Contact reports for any pair of cells; both loops break on the
    /// first hit, so each ally is added once.
    /// </summary>
    private List<Ally> SearchContactAlly()
    {
        List<Ally> allies = new List<Ally>();
        foreach (Ally ally in GameData.GetInstance().allies)
        {
            bool contact = false;
            foreach (Capacity capacity in ally.capacity)
            {
                foreach (Capacity capacity2 in this.capacity)
                {
                    if (GameData.Contact(new Vector2Int(position.x + capacity2.Pos().x, position.y + capacity2.Pos().y),
                        ally.position + capacity.Pos()))
                    {
                        contact = true;
                        allies.Add(ally);
                        break;
                    }
                }

                if (contact)
                {
                    break;
                }
            }
        }

        return allies;
    }

    /// <summary>
    /// The hop is computed from the timers before Move may restart or clear them in the same call.
    /// </summary>
    public void Update()
    {
        RefreshCreature();
        RefreshJump();
        Move();
    }

    /// <summary>
    /// hitTimer drops by speed / GetHitFlame per call (float division), so at speed 1 and a hit
    /// frame of 60 a hit lands every 60 calls; it resets to 1 after each hit, and hits happen only
    /// when a target is set.
    /// </summary>
    public void HitManager()
    {
        hitTimer -= (float) GameData.GetInstance().speed / GetHitFlame();
        Hitting();
        if (hitTimer <= 0 && target != null)
        {
            Hit(target);
            hitTimer = 1;
        }
    }


    public void RefreshJump()
    {
        // In battle the content child is held at its rest offset (4, -4) and any hop is cancelled.
        Transform contentTransform = GameObject.Find("Canvas/monsters/" + id + "/content").transform;
        if (Battle.GetInstance().battle)
        {
            jumpTime = 0;
            contentTransform.localPosition =
                new Vector3(4, -4, contentTransform.localPosition.z);
            return;
        }

        // jumpTime counts down by game speed and is clamped at 0, where sin(0) = 0 gives the rest
        // height.
        if (jumpTime > 0)
        {
            jumpTime -= GameData.GetInstance().speed;
            if (jumpTime < 0)
            {
                jumpTime = 0;
            }
        }

        // The hop height follows a sine of the remaining jump time. At half of the monster's move
        // time it gives sin(π/2) = 1, for a peak offset of +10.
        float y = Mathf.Sin(Mathf.PI * jumpTime / GetMoveTime());

        contentTransform.localPosition =
            new Vector3(4, y * 10 - 4, contentTransform.localPosition.z);
    }

    /// <summary>
    /// Integer arithmetic: 50 / max(spd, 1), truncated, times 60. Spd 7 gives 7 * 60 = 420, spd 1
    /// or less gives 3000, and any spd above 50 gives 0.
    /// </summary>
    public int GetMoveTime()
    {
        return (100 / 2) / Mathf.Max(GetSpd(), 1) * 60;
    }

    /// <summary>
    /// Targets the ally in range with the highest HP, keeping the earlier one on a tie. No ally
    /// clears target and orientation; a new target resets hitTimer to 1, so the first hit waits a
    /// full cycle.
    /// </summary>
    public void SearchNewEnemy()
    {
        List<Ally> allies = EnemyInRange();
        Ally ally = null;
        foreach (Ally ally2 in allies)
        {
            if (ally == null)
            {
                ally = ally2;
            }
            else if (ally.GetHp() < ally2.GetHp())
            {
                ally = ally2;
            }
        }

        if (ally == null)
        {
            hitOrientation = Orientation.None;
            target = null;
        }
        else
        {
            hitTimer = 1;
            target = ally;
            hitOrientation = FindOrientation(ally);
        }
    }

    /// <summary>
    /// An ally is in range when any of its cells lies within GetRange of any of this monster's
    /// cells by Utils.Distance; Contains keeps each ally once.
    /// </summary>
    public List<Ally> EnemyInRange()
    {
        List<Ally> alliesList = new List<Ally>();
        foreach (Capacity cell in capacity)
        {
            foreach (Ally ally in GameData.GetInstance().allies)
            {
                foreach (Capacity capacity1 in ally.capacity)
                {
                    if (Utils.Distance(position + cell.Pos(), ally.position + capacity1.Pos()) <= GetRange())
                        if (!alliesList.Contains(ally))
                        {
                            alliesList.Add(ally);
                        }
                }
            }
        }

        return alliesList;
    }

    /// <summary>
    /// Finds the closest pair of cells and turns their offset into a facing. x is checked before y,
    /// so a diagonal resolves to left or right; len.x &lt; 0 means the ally cell is to the right.
    /// Ties keep the first pair found, and identical cells give None.
    /// </summary>
    public Orientation FindOrientation(Ally ally)
    {
        int nearestDistance = -1;
        Orientation nearest = Orientation.None;
        foreach (Capacity cell in capacity)
        {
            foreach (Capacity capacityAlly in ally.capacity)
            {
                int dis = Utils.Distance(position + cell.Pos(), ally.position + capacityAlly.Pos());
                if (nearestDistance == -1)
                {
                    nearestDistance = dis;
                    Vector2Int len = (position + cell.Pos()) - (ally.position + capacityAlly.Pos());
                    if (len.x < 0)
                    {
                        nearest = Orientation.Right;
                    }
                    else if (len.x > 0)
                    {
                        nearest = Orientation.Left;
                    }
                    else if (len.y < 0)
                    {
                        nearest = Orientation.Down;
                    }
                    else if (len.y > 0)
                    {
                        nearest = Orientation.Up;
                    }
                    else
                    {
                        nearest = Orientation.None;
                    }
                }
                else
                {
                    if (nearestDistance > dis)
                    {
                        nearestDistance = dis;
                        Vector2Int len = (position + cell.Pos()) - (ally.position + capacityAlly.Pos());
                        if (len.x < 0)
                        {
                            nearest = Orientation.Right;
                        }
                        else if (len.x > 0)
                        {
                            nearest = Orientation.Left;
                        }
                        else if (len.y < 0)
                        {
                            nearest = Orientation.Down;
                        }
                        else if (len.y > 0)
                        {
                            nearest = Orientation.Up;
                        }
                        else
                        {
                            nearest = Orientation.None;
                        }
                    }
                }
            }
        }

        return nearest;
    }

    public void RefreshPosition()
    {
        Vector2Int playerPos = GameData.GetInstance().PlayerPosition();
        int addx = 0;
        // Scroll offset: none while the player is in the first 10 columns, a fixed 20 - mapLength
        // near the map's end, otherwise 9 - playerX so the player sits at screen column 9. Player
        // x 30 with mapLength 100 gives -21, so a monster at x 35 is drawn at column 14.
        if (playerPos.x < 10)
        {
            addx = 0;
        }
        else if (playerPos.x > GameData.GetInstance().mapLength - 11)
        {
            addx = 20 - GameData.GetInstance().mapLength;
        }
        else
        {
            addx = 18 / 2 - playerPos.x;
        }


        GameObject monster = GameObject.Find("Canvas/monsters/" + id);
        // Rows are 90 units with y growing downward on screen (y 0 gives -56), and columns are 96
        // units (standard), so column 14 gives 96 * 14 - 2 = 1342.
        int posy = (-45 * 2) * (position.y + 1) + 40 - 6;
        const int standard = 128 * 3 / 4;
        int posx = standard * (position.x + addx) - 2;
        Vector3 move = new Vector3(0, 0, 0);

        // The trail starts one full cell back toward the cell just left (moveTrailTime * 2 /
        // moveTime is 1 at half the move time) and shrinks to 0 as it counts down; coming from the
        // left shifts x negative, from above shifts y positive.
        if (moveFrom == Orientation.Up)
        {
            move.y = (moveTrailTime * 2 / (float) GetMoveTime()) * (45 * 2);
        }
        else if (moveFrom == Orientation.Down)
        {
            move.y = -(moveTrailTime * 2 / (float) GetMoveTime()) * (45 * 2);
        }

        if (moveFrom == Orientation.Left)
        {
            move.x = -(moveTrailTime * 2 / (float) GetMoveTime()) * (standard);
        }
        else if (moveFrom == Orientation.Right)
        {
            move.x = (moveTrailTime * 2 / (float) GetMoveTime()) * (standard);
        }

        // Unlike jumpTime, this counts down by 1 per call, not by game speed.
        if (moveTrailTime > 0)
        {
            moveTrailTime--;
        }

        monster.transform.localPosition = new Vector3(posx, posy, monster.transform.localPosition.z) + move;
    }

    /// <summary>
    /// Stores the legion color in bgColor and tints every cell child, found by its index name;
    /// ColorBoss does the same with the boss color.
    /// </summary>
    public void ColorLegion()
    {
        bgColor = CooperationSprite.orange;
        GameObject monster = GameObject.Find("Canvas/monsters/" + id);
        for (int i = 0; i < capacity.Count; i++)
        {
            monster.transform.Find(i.ToString()).GetComponent<SpriteRenderer>().color = bgColor;
        }
    }

    public void ColorBoss()
    {
        bgColor = CooperationSprite.purple;
        GameObject monster = GameObject.Find("Canvas/monsters/" + id);
        for (int i = 0; i < capacity.Count; i++)
        {
            monster.transform.Find(i.ToString()).GetComponent<SpriteRenderer>().color = bgColor;
        }
    }
}

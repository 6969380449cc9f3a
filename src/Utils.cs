/*
 * Static grid queries for a tile battle map, built on allies held by GameData and monsters held by
 * MonsterController, where each unit is its position plus the offsets of its capacity cells. Two
 * coordinate spaces are used: the world grid, and a view grid whose x is the world x shifted by
 * Scroll(), which keeps the player at view column 9 of a 20-column window except near the map
 * ends. The spawn finders scan a rectangle of anchor cells, drop any anchor whose shape leaves the
 * rectangle or overlaps or touches a unit, and then pick one of the remaining anchors. The
 * movement checks test a shifted shape against map bounds, monster cells, and obstacles or other
 * allies, and the closing enums name event, direction, talent and unit kinds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Utils
{
    /// <summary>
    /// Works in world coordinates, with no scroll offset, and scans every cell of every ally and
    /// then every monster, returning on the first cell that matches.
    /// </summary>
    public static bool PosIsFull(Vector2Int pos)//判断该位置是否有容物存在
    {
        foreach (var item in GameData.GetInstance().allies)
        {
            foreach (var c in item.capacity)
            {
                if (pos.x == c.Pos().x + item.position.x)
                {
                    if (pos.y == c.Pos().y + item.position.y) return true;
                }
            }
        }
        foreach (var item in MonsterController.GetInstance().monsterList)
        {
            foreach (var c in item.capacity)
            {
                if (pos.x == c.Pos().x + item.position.x)
                {
                    if (pos.y == c.Pos().y + item.position.y) return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// True when any unit cell is at Manhattan distance exactly 1 from pos. A cell lying on pos
    /// itself has distance 0 and does not count, so callers pair this with PosIsFull.
    /// </summary>
    public static bool PosContectOther(Vector2Int pos)
    {
        foreach (var item in GameData.GetInstance().allies)
        {
            foreach (var c in item.capacity)
            {
                if (Distance(pos, c.Pos() + item.position) == 1) return true;
            }
        }
        foreach (var item in MonsterController.GetInstance().monsterList)
        {
            foreach (var c in item.capacity)
            {
                if (Distance(pos, c.Pos() + item.position) == 1) return true;
            }
        }
        return false;
    }

    /// <summary>
    /// pos is in view coordinates, so each cell's world x is shifted by Scroll() before comparing,
    /// and the first ally in list order that covers pos is returned.
    /// </summary>
    public static Ally PosInAlly(Vector2Int pos)//获取对应位置的物体
    {
        foreach (var item in GameData.GetInstance().allies)
        {
            foreach (var c in item.capacity)
            {
                if (pos.x == c.Pos().x + item.position.x + Scroll())
                {
                    if (pos.y == c.Pos().y + item.position.y) return item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The answer comes from the first ally cell found at the view position: a non-empty item
    /// string means a resource, and an empty one returns false at once without checking later
    /// allies.
    /// </summary>
    public static bool PosHadResourse(Vector2Int pos)//判断对应位置是否有资源
    {
        foreach (var item in GameData.GetInstance().allies)
        {
            foreach (var c in item.capacity)
            {
                if (pos.x == c.Pos().x + item.position.x + Scroll())
                {
                    if (pos.y == c.Pos().y + item.position.y)
                    {
                        if (!c.item.Equals(string.Empty))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Looks up the ally cell at a view position (world x plus Scroll()), or null if no ally covers
    /// it.
    /// </summary>
    public static Capacity GetCapacity(Vector2Int pos)
    {
        foreach (var item in GameData.GetInstance().allies)
        {
            foreach (var c in item.capacity)
            {
                if (pos.x == c.Pos().x + item.position.x + Scroll())
                {
                    if (pos.y == c.Pos().y + item.position.y) return c;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Same view-coordinate lookup as PosInAlly, but over monsters.
    /// </summary>
    public static Monster PosInMonster(Vector2Int pos)//获取对应位置的物体
    {
        foreach (var item in MonsterController.GetInstance().monsterList)
        {
            foreach (var c in item.capacity)
            {
                if (pos.x == c.Pos().x + item.position.x + Scroll())
                {
                    if (pos.y == c.Pos().y + item.position.y) return item;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Picks a random anchor at which the shape of monster id fits. Anchors run over x from wFrom
    /// to wTo-1 and y from 0 to h-1, and (-1,-1) is returned when none fits.
    /// </summary>
    public static Vector2Int PosForNewMonster(string id, int wFrom, int wTo, int h)//生成空位置
    {
        List<Vector2Int> pos = new List<Vector2Int>();
        MonsterDatum monsterData = MonsterData.GetMonster(id);
        // The shape offsets are copied into a list so the scan below reads a local list of
        // Vector2Int.
        List<Vector2Int> capacity = new List<Vector2Int>();
        foreach (var item in monsterData.capacity)
        {
            capacity.Add(item);
        }
        for (int i = wFrom; i < wTo; i++)
        {
            for (int j = 0; j < h; j++)
            {
                //判断该位置可行否
                bool full = false;
                Vector2Int p = new Vector2Int(i, j);
                foreach (var k in capacity)//判断每个容物位置是否被占用
                {
                    Vector2Int pc = p + k;
                    // x must lie strictly between wFrom and wTo. For example, with wFrom 10, wTo
                    // 15 and a single (0,0) offset, only anchors with x 11 to 14 pass.
                    if (pc.x >= wTo || pc.x <= wFrom || pc.y >= h || pc.y < 0)
                    {
                        full = true;
                        break;
                    }
                    // Cells that touch a unit are rejected as well as occupied ones, so a new
                    // monster always keeps at least one empty cell between itself and every other
                    // unit.
                    if (PosIsFull(pc) || PosContectOther(pc))
                    {
                        full = true;
                        break;
                    }
                }
                if (!full)
                {
                    pos.Add(p);
                    
                }

            }
        }
        if (pos.Count > 0)
        {
            int p = UnityEngine.Random.Range(0, pos.Count);
            return pos[p];
        }
        // Callers must test for this (-1,-1) sentinel, since it lies outside every valid
        // rectangle.
        return new Vector2Int(-1, -1);
    }

    /// <summary>
    /// Uses the same fit filter as PosForNewMonster, but instead of a random pick it chooses the
    /// middle candidate in the rightmost column that has any.
    /// </summary>
    public static Vector2Int PosForNewBoss(string id, int wFrom, int wTo, int h)//生成空位置
    {
        List<Vector2Int> pos = new List<Vector2Int>();
        MonsterDatum monsterData = MonsterData.GetMonster(id);
        List<Vector2Int> capacity = new List<Vector2Int>();
        foreach (var item in monsterData.capacity)
        {
            capacity.Add(item);
        }
        for (int i = wFrom; i < wTo; i++)
        {
            for (int j = 0; j < h; j++)
            {
                //判断该位置可行否
                bool full = false;
                Vector2Int p = new Vector2Int(i, j);
                foreach (var k in capacity)//判断每个容物位置是否被占用
                {
                    Vector2Int pc = p + k;
                    if (pc.x >= wTo || pc.x <= wFrom || pc.y >= h || pc.y < 0)
                    {
                        full = true;
                        break;
                    }
                    if (PosIsFull(pc) || PosContectOther(pc))
                    {
                        full = true;
                        break;
                    }
                }
                if (!full)
                {
                    pos.Add(p);
                }

            }
        }
        List<Vector2Int> rightmostPos = new List<Vector2Int>();
        // Candidates were added in ascending x and then y, so this pass keeps only those sharing
        // the largest x, still sorted by y.
        while (pos.Count > 0)
        {
            if (rightmostPos.Count == 0) rightmostPos.Add(pos[0]);
            else
            {
                if (rightmostPos[0].x < pos[0].x) 
                {
                    rightmostPos.Clear();
                    rightmostPos.Add(pos[0]);
                }
                else if (rightmostPos[0].x == pos[0].x)rightmostPos.Add(pos[0]);
            }
            pos.RemoveAt(0);
        }
        if (rightmostPos.Count > 0)
        {
            // Count/2 picks the middle or upper-middle y. For example, if the rightmost column has
            // candidates at y 1, 2 and 4, index 1 gives y 2.
            return rightmostPos[rightmostPos.Count / 2];
        }
        return new Vector2Int(-1, -1);
    }
    /// <summary>
    /// Same search as PosForNewMonster, but the caller passes the shape offsets directly instead of
    /// a monster id.
    /// </summary>
    public static Vector2Int PosForNewMonsters(List<Vector2Int> pos, int wFrom, int wTo, int h)//生成空位置
    {
        List<Vector2Int> freePos = new List<Vector2Int>();
        
        for (int i = wFrom; i < wTo; i++)
        {
            for (int j = 0; j < h; j++)
            {
                //判断该位置可行否
                bool full = false;
                Vector2Int p = new Vector2Int(i, j);
                foreach (var k in pos)//判断每个容物位置是否被占用
                {
                    Vector2Int pc = p + k;
                    if (pc.x >= wTo || pc.x <= wFrom || pc.y >= h || pc.y < 0)
                    {
                        full = true;
                        break;
                    }
                    if (PosIsFull(pc) || PosContectOther(pc))
                    {
                        full = true;
                        break;
                    }
                }
                if (!full)
                {
                    freePos.Add(p);
                }

            }
        }
        if (freePos.Count > 0)
        {
            int p = UnityEngine.Random.Range(0, freePos.Count);
            return freePos[p];
        }
        return new Vector2Int(-1, -1);
    }

    /// <summary>
    /// Keeps only fitting anchors with the smallest y, which is the top row because
    /// LatticeToCoordinate places larger y lower, and picks one of them at random.
    /// </summary>
    public static Vector2Int PosForNewMonstersUp(List<Vector2Int> pos, int wFrom, int wTo, int h)//优先上方
    {
        List<Vector2Int> freePos = new List<Vector2Int>();
        int y = -1;
        for (int i = wFrom; i < wTo; i++)
        {
            for (int j = 0; j < h; j++)
            {
                //判断该位置可行否
                bool full = false;
                Vector2Int p = new Vector2Int(i, j);
                foreach (var k in pos)//判断每个容物位置是否被占用
                {
                    Vector2Int pc = p + k;
                    if (pc.x >= wTo || pc.x <= wFrom || pc.y >= h || pc.y < 0)
                    {
                        full = true;
                        break;
                    }
                    if (PosIsFull(pc) || PosContectOther(pc))
                    {
                        full = true;
                        break;
                    }
                }
                if (!full)
                {
                    // y starts at -1 to mean that no candidate has been kept yet. A smaller y
                    // discards the earlier candidates, and an equal y adds to them.
                    if (y == -1 || p.y <= y)
                    {
                        if (p.y < y) freePos.Clear();
                        y = p.y;
                        freePos.Add(p);
                    }
                    
                }

            }
        }
        if (freePos.Count > 0)
        {
            int p = UnityEngine.Random.Range(0, freePos.Count);
            return freePos[p];
        }
        return new Vector2Int(-1, -1);
    }

    /// <summary>
    /// Mirror of PosForNewMonstersUp: keeps the fitting anchors with the largest y, the bottom row,
    /// and picks one at random.
    /// </summary>
    public static Vector2Int PosForNewMonstersDown(List<Vector2Int> pos, int wFrom, int wTo, int h)//优先下方
    {
        List<Vector2Int> freePos = new List<Vector2Int>();
        int y = -1;
        for (int i = wFrom; i < wTo; i++)
        {
            for (int j = 0; j < h; j++)
            {
                //判断该位置可行否
                bool full = false;
                Vector2Int p = new Vector2Int(i, j);
                foreach (var k in pos)//判断每个容物位置是否被占用
                {
                    Vector2Int pc = p + k;
                    if (pc.x >= wTo || pc.x <= wFrom || pc.y >= h || pc.y < 0)
                    {
                        full = true;
                        break;
                    }
                    if (PosIsFull(pc) || PosContectOther(pc))
                    {
                        full = true;
                        break;
                    }
                }
                if (!full)
                {
                    // On the first fit y is -1, so p.y > y holds and clearing the still-empty list
                    // does no harm.
                    if (y == -1 || p.y >= y)
                    {
                        if (p.y > y) freePos.Clear();
                        y = p.y;
                        freePos.Add(p);
                    }
                    
                }

            }
        }
        if (freePos.Count > 0)
        {
            int p = UnityEngine.Random.Range(0, freePos.Count);
            return freePos[p];
        }
        return new Vector2Int(-1, -1);
    }

    /// <summary>
    /// Offset added to a world x to get a view x. With mapLength 30, a player at x 5 gives 0, x 15
    /// gives -6 (view column 9), and x 25 gives -10 (view column 15).
    /// </summary>
    public static int Scroll()//获取滚动距离
    {
        if (GameData.GetInstance().PlayerPosition().x < 10) return 0;
        if (GameData.GetInstance().PlayerPosition().x > GameData.GetInstance().mapLength - 11) return 20 - GameData.GetInstance().mapLength;
        return 9 - GameData.GetInstance().PlayerPosition().x;
    }
    /// <summary>
    /// Manhattan distance, so the value 1 means the two cells are orthogonal neighbours.
    /// </summary>
    public static int Distance(Vector2Int pos1, Vector2Int pos2)
    {
        int x = Mathf.Abs(pos1.x - pos2.x);
        int y = Mathf.Abs(pos1.y - pos2.y);
        return x + y;
    }

    /// <summary>
    /// Gives the same result as GetCapacity: the ally cell at a view position, or null.
    /// </summary>
    public static Capacity PosInCapacity(Vector2Int pos)
    {
        foreach (var item in GameData.GetInstance().allies)
        {
            foreach (var c in item.capacity)
            {
                if (pos.x == c.Pos().x + item.position.x + Scroll())
                {
                    if (pos.y == c.Pos().y + item.position.y) return c;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Player x in view coordinates. Each branch equals the player x plus Scroll(); for example,
    /// mapLength 30 with the player at x 25 gives 20 + 25 - 30 = 15.
    /// </summary>
    public static Vector2Int PlayerMapPosition()//获取玩家的坐标
    {
        Vector2Int playerPos = GameData.GetInstance().PlayerPosition();
        int x = 0;
        if (playerPos.x < 10)
        {
            x = playerPos.x;
        }
        else if (playerPos.x > GameData.GetInstance().mapLength - 11)
        {
            x = 20 + playerPos.x - GameData.GetInstance().mapLength;
        }
        else
        {
            x = 9;
        }
        return new Vector2Int(x, playerPos.y);
    }
    //判断是否可行动
    public static bool CanMove(Vector2Int playerPosition)
    {
        foreach (var item in GameData.GetInstance().allies)
        {
            foreach (var c in item.capacity)
            {
                // The step is the same for every cell. For example, a target one cell to the right
                // gives (1,0), which is added to each ally cell's world position.
                Vector2Int step = playerPosition - GameData.GetInstance().PlayerPosition();
                Vector2Int pos = step + item.position + c.Pos();
                // Any shifted cell outside 0..mapLength-1 by 0..mapHeight-1 blocks the whole move,
                // as does any monster cell or obstacle hit below.
                if (pos.y < 0 || pos.y >= GameData.GetInstance().mapHeight || pos.x < 0 || pos.x >= GameData.GetInstance().mapLength) return false;
                foreach (var m in MonsterController.GetInstance().monsterList)
                {
                    foreach (var mc in m.capacity)
                    {
                        Vector2Int mPos = m.position + mc.Pos();
                        if (pos == mPos) return false;
                    }
                }
                foreach (var o in GameData.GetInstance().mapData.obstacle)
                {
                    if (pos == o) return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Tests a single ally placed with its anchor at position, against map bounds, monster cells
    /// and the cells of every other ally. The ally's own current cells are skipped, so it may
    /// overlap where it stands now.
    /// </summary>
    public static bool CanMove(Vector2Int position, Ally ally)
    {
        foreach (var c in ally.capacity)
        {
            Vector2Int pos = position + c.Pos();
            if (pos.y < 0 || pos.y >= GameData.GetInstance().mapHeight || pos.x < 0 || pos.x >= GameData.GetInstance().mapLength) return false;
            foreach (var m in MonsterController.GetInstance().monsterList)
            {
                foreach (var mc in m.capacity)
                {
                    Vector2Int mPos = m.position + mc.Pos();
                    if (pos == mPos) return false;
                }
            }
            foreach (var a in GameData.GetInstance().allies)
            {
                if (ally != a)
                {
                    foreach (var ac in a.capacity)
                    {
                        Vector2Int aPos = a.position + ac.Pos();
                        if (pos == aPos) return false;
                    }
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Grid cell to UI position: 96 units per column and 90 per row, with y growing downward. For
    /// example, (2,0) maps to (190,-56).
    /// </summary>
    public static Vector2 LatticeToCoordinate(Vector2Int a)
    {
        return new Vector2Int(a.x * 96 - 2, (a.y + 1) * -90 + 34);
    }

    /// <summary>
    /// Breadth-first search from allies[0] over IsContactAlly links, which needs at least one ally.
    /// It returns the allies not reached, that is, those cut off from the first ally's group.
    /// </summary>
    public static List<Ally> DivisionTest()
    {
        List<Ally> safe = new List<Ally>();
        List<Ally> testing = new List<Ally>();
        safe.Add(GameData.GetInstance().allies[0]);
        testing.Add(GameData.GetInstance().allies[0]);
        while (testing.Count > 0)
        {
            foreach (var ally in GameData.GetInstance().allies)
            {
                // Checking safe before adding keeps each ally from being queued twice, so the loop
                // ends after at most one pass per ally.
                if (testing[0].IsContactAlly(ally) && testing[0] != ally && !safe.Contains(ally))
                {
                    safe.Add(ally);
                    testing.Add(ally);                  
                }
            }
            testing.Remove(testing[0]);
        }

        List<Ally> outsider = new List<Ally>();
        // When every ally is connected, the returned list is empty.
        if (safe.Count == GameData.GetInstance().allies.Count) return outsider;

        foreach (var ally in GameData.GetInstance().allies)
        {
            if (!safe.Contains(ally))
            {
                outsider.Add(ally);
            }
        }
        return outsider;
    }

    /// <summary>
    /// Collects the cells of ally.GetAllys() that sit orthogonally next to the given cell, each only once.
    /// </summary>
    public static List<Capacity> GetContactCapcities(Creature ally, Capacity cell)
    {
        List<Capacity> contactCells = new List<Capacity>();
        List<Creature> group = ally.GetAllys();
        foreach (var c in group)
        {
            foreach (var other in c.capacity)
            {
                // cell.pos is relative to ally, so both sides are converted to world cells before
                // the distance test, and cells of ally itself can be returned too.
                if (Distance(cell.pos + ally.position, other.pos + c.position) == 1 && !contactCells.Contains(other))
                {
                    contactCells.Add(other);
                }
            }
        }
        return contactCells;
    }

}
/// <summary>
/// Kinds of map event.
/// </summary>
public enum EventType//事件类型
{
    Dialog,
    Resource,
    TransPort,
    Select,
    Fight,
    Remove
}
/// <summary>
/// None is the first member, so it is the default value of an Orientation field.
/// </summary>
public enum Orientation//方向
{
    None,
    Up,
    Down,
    Left,
    Right
}
/// <summary>
/// Talent kinds. None is value 0, and the remaining members follow in declaration order, so
/// reordering them changes their numeric values.
/// </summary>
public enum TalentType
{
    None,//无
    Hpup,//生命+
    Atkup,//魔力+
    Defup,//防卫+
    Spdup,//速度+
    Lukup,//幸运+
    Wonhpup,//生命X
    Wonatkup,//魔力X
    Wondefup,//防卫X
    Wonspdup,//速度X
    Resdown,//需求减少
    Expup,//经验增加
    Heal,//收割生命
    Vampire,//收割魔力
    Retaliate,//反击
    Poison,//毒性
    Spddown,//冰冻
    Defdown,//虚弱
    Atkdown,//削魔
    Stun,//昏眩
    Defense,//防御
    Strike,//猛击
    Aid,//支援
    Illusion,//幻觉
    Shake,//震慑
    Sputtering,//瞄准
    Swordup,//剑魂
    Foodup,//食神
    Heartup,//心之炽盛
    Coinup,//钱生钱
    Eater,//吞食者
    Bloodrage,//血脉偾张
    Hearttosword,//冰火转化
    Cointofood,//点石成金
    Hearttofood,//阴阳调和
    Cointosword,//铸剑为币
    Detonate,
    Impregnable,
    ShieldWall,
    ArmorPiercing,
    Refraction,
    EagleShield,
    Beheading,
    Dragonslayer,
    Pierce,
    BreathOfFire,
    RabidGaze,
    Entangling,
    BossSkill1_1,
    BossSkill1_2,
    BossSkill2_1,
    BossSkill2_2,
    BossSkill3_1,
    BossSkill4_1,
    BossSkill5_1,
    BossSkill5_2,

}
/// <summary>
/// Unit role, either hero or leader.
/// </summary>
public enum Type
{
    Hero,//英雄
    Head//兵头
}

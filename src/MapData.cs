/*
 * Serializable shapes for map, level and custom-legion JSON read through JsonUtility. LegionCustom
 * loads custom_legion.json lazily, from Application.dataPath if present, otherwise from Resources
 * data/custom_legion. It then finds legions by id or by level range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MapData
{
    public string player;
    public Vector2Int start;
    public Vector2Int[] obstacle;
    public string[] background;
    public MapEvent[] events;
    public MonsterMapDatum[] monsters;
    public Level[] levels;
    /// <summary>
    /// Starting stock; GameData.InitMap copies these four into its resource counters.
    /// </summary>
    public int sword = 6;
    public int food = 6;
    public int heart = 6;
    public int coin = 6;
}

[System.Serializable]
public class Level
{
    /// <summary>
    /// On reaching this level, GameData adds length to mapLength and takes process as
    /// levelMaxProcess.
    /// </summary>
    public int length;
    public int monster;
    public int monsterMin;
    public int monsterMax;
    public int legion;
    public int legionMin;
    public int legionMax;
    public int boss;
    public int process;
    public string events = string.Empty;
}

[System.Serializable]
public class MonsterMapDatum
{
    public string id;
    public string name;
    public int x;
    public int y;
    public bool horizon;
    public bool opposite;
    public int step;
    public string dialog = string.Empty;
    public int legionId = -1;
}

[System.Serializable]
public class LegionCustom
{
    public CustomLegion[] legions;
    private static LegionCustom instance;

    public static LegionCustom GetInstance()
    {
        if (instance == null)
        {
            LegionCustom legionCustom = new LegionCustom();
            legionCustom.Init();
        }
        return instance;
    }

    public static CustomLegion GetLegion(string id)
    {
        // Returns the first legion with a matching id, or null; each legion's id must be non-null
        // for Equals.
        foreach (CustomLegion l in LegionCustom.GetInstance().legions)
        {
            if (l.id.Equals(id))
                return l;
        }
        return null;
    }

    private void Init()
    {
        // Lines of the override file are rejoined with "\n", and the parsed object becomes the
        // instance.
        string path = Application.dataPath + "/" + "custom_legion.json";
        string dataAsJson = string.Empty;
        if (System.IO.File.Exists(path))
        {
            string[] lines = System.IO.File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                dataAsJson += lines[i];
                dataAsJson += "\n";
            }
        }
        else
        {
            dataAsJson = Resources.Load<TextAsset>("data/custom_legion").text;
        }

        instance = JsonUtility.FromJson<LegionCustom>(dataAsJson);
    }

    /// <summary>
    /// Both bounds are inclusive: min 2 and max 4 keep levels 2, 3 and 4. A min above max gives an
    /// empty list.
    /// </summary>
    public static List<CustomLegion> GetLevelList(int min,int max)
    {
        List<CustomLegion> list = new List<CustomLegion>();
        foreach(CustomLegion cl in LegionCustom.GetInstance().legions)
        {
            if (cl.level >= min && cl.level <= max)
                list.Add(cl);
        }
        return list;
    }

}

[System.Serializable]
public class CustomLegion
{
    public string id;
    public int level;
    public bool up;
    public bool down;
    public CustomMonster[] monsters;
}

[System.Serializable]
public class CustomMonster
{
    public string id;
    public int x;
    public int y;
    public bool customSkill;
    public bool customTalent;
    public string talent0;
    public int level0;
    public string talent1;
    public int level1;
    public string talent2;
    public int level2;
    public string skill0;
    public string skill1;
    public CustomSkill[] skills;
}

[System.Serializable]
public class CustomSkill
{
    public string skill;
    public int level;
    public int x;
    public int y;
}

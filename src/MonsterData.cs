/*
 * Lazily loads the monster table, preferring monsters.json under Application.dataPath over the
 * Resources asset data/monsters. GetInstance builds a throwaway object whose Init stores the
 * parsed copy as the instance.
 */
using System;
using System.IO;
using UnityEngine;

[System.Serializable]
public class MonsterData
{
    private static MonsterData instance;

    public MonsterDatum[] monsters;

    public static MonsterData GetInstance()
    {
        if (instance == null)
        {
            MonsterData monsterData = new MonsterData();
            monsterData.Init();
        }
        return instance;


    }

    /// <summary>
    /// Linear search by id, returning null when nothing matches. GameData.InitPlayer scans the same
    /// array to check the hero id.
    /// </summary>
    public static MonsterDatum GetMonster(string id)
    {
        foreach(MonsterDatum datum in MonsterData.GetInstance().monsters)
        {
            if (datum.id.Equals(id))
                return datum;
        }
        return null;
    }

    private void Init()
    {
        string path = Application.dataPath + "/" +"monsters.json";
        string dataAsJson = string.Empty;
        if (File.Exists(path))
        {
            string[] lines = File.ReadAllLines(path);
            for (int i = 0; i < lines.Length; i++)
            {
                dataAsJson += lines[i];
                dataAsJson += "\n";
            }
        }
        else
        {
            dataAsJson = Resources.Load<TextAsset>("data/monsters").text;
        }

        instance = JsonUtility.FromJson<MonsterData>(dataAsJson);

    }

}

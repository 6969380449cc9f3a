/*
 * Lazily loads the loot pools, preferring loot.json under Application.dataPath over the Resources
 * asset data/loot. The object made in GetInstance only runs Init, which parses the JSON and stores
 * the result as the instance. GetDatum returns the first pool with a matching id, or null.
 */
using System.IO;
using UnityEngine;

public class LootPool
{
    private static LootPool instance;

    public ItemPool[] itemPool;

    public static LootPool GetInstance()
    {
        if (instance == null)
        {
            LootPool lootPool = new LootPool();
            lootPool.Init();
        }

        return instance;
    }

    private void Init()
    {
        string path = Application.dataPath + "/" +"loot.json";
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
            dataAsJson = Resources.Load<TextAsset>("data/loot").text;
        }

        instance = JsonUtility.FromJson<LootPool>(dataAsJson);
    }

    public static ItemPool GetDatum(string id)
    {
        foreach (ItemPool datum in GetInstance().itemPool)
        {
            if (datum.id == id)
            {
                return datum;
            }
        }
        return null;
    }
}

/*
 * Lazily loads the item table from the Resources asset data/items on the first GetInstance call.
 * Init stores the parsed copy as the instance, and GetDatum scans it in order by id, returning
 * null for an unknown id.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ItemData
{
    private static ItemData instance;

    public ItemDatum[] items;

    public static ItemData GetInstance()
    {
        if(instance == null)
        {
            ItemData itemData = new ItemData();
            itemData.Init();
        }

        return instance;
    }

    private void Init()
    {
        String dataAsJson = Resources.Load<TextAsset>("data/items").text;

        instance = JsonUtility.FromJson<ItemData>(dataAsJson);
    }

    public static ItemDatum GetDatum(string id)
    {
        foreach(ItemDatum datum in GetInstance().items)
        {
            if(datum.id == id)
            {
                return datum;
            }
        }
        return null;
    }

}

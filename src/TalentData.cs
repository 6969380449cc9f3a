/*
 * Lazily loads the talent table, preferring talents.json under Application.dataPath over the
 * Resources asset data/talents. The lines are rejoined with "\n", and the parsed copy, not the
 * object built in GetInstance, becomes the instance.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 天赋管理
/// </summary>
[Serializable]
public class TalentData
{
    private static TalentData instance;
    public TalentDatum[] talents;

    public static TalentData GetInstance()
    {
        if (instance == null)
        {
            TalentData talentData = new TalentData();
            talentData.Init();
        }

        return instance;
    }

    private void Init()
    {
        string path = Application.dataPath + "/" +"talents.json";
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
            dataAsJson = Resources.Load<TextAsset>("data/talents").text;
        }

        instance = JsonUtility.FromJson<TalentData>(dataAsJson);
    }

}

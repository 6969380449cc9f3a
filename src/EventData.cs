using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Event table loaded from Resources/data/events. Init assigns the static instance.
/// </summary>
[Serializable]
public class EventData
{
    private static EventData instance;

    public GameEvent[] events;

    public static EventData GetInstance()
    {
        if (instance == null)
        {
            EventData eventData = new EventData();
            eventData.Init();
        }
        return instance;
    }

    /// <summary>
    /// Linear search by id; returns null when no event matches.
    /// </summary>
    public static GameEvent GetEvent(string id)
    {
        foreach (GameEvent data in EventData.GetInstance().events)
        {
            if (data.id.Equals(id))
                return data;
        }
        return null;
    }

    /// <summary>
    /// The events named in a stage's comma-separated list ("e1,e2"), in table order; unknown ids
    /// are left out.
    /// </summary>
    public static List<GameEvent> GetEventList(string ids)
    {
        List<GameEvent> list = new List<GameEvent>();
        string[] names = ids.Split(',');
        foreach (GameEvent data in EventData.GetInstance().events)
        {
            if (Array.IndexOf(names, data.id) >= 0)
                list.Add(data);
        }
        return list;
    }

    private void Init()
    {
        string dataAsJson = Resources.Load<TextAsset>("data/events").text;
        instance = JsonUtility.FromJson<EventData>(dataAsJson);
    }
}

/*
 * Builds a key-value table from the data/zh_cn text resource once, on first use of the class, and
 * serves lookups that fall back to an empty string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
    private static Dictionary<string, string> dic = Localization.LoadDictionary();

    private static Dictionary<string, string> LoadDictionary()
    {
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        string text = Resources.Load<TextAsset>("data/zh_cn").text;
        string[] entries = text.Split('#');
        // Starting at 1 skips whatever precedes the first '#'; each entry is key, a space, then
        // the value.
        for (int i = 1; i < entries.Length; i++)
        {
            string entry = entries[i];
            int space = entry.IndexOf(' ');
            string key = entry.Substring(0, space);
            string value = entry.Substring(space + 1);
            // Drops the final two characters before the next '#', e.g. "a xyz\r\n" yields key "a"
            // and value "xyz".
            value = value.Substring(0, value.Length - 2);
            // Add throws on a duplicate key.
            dictionary.Add(key, value);
        }
        return dictionary;
    }

    public static string Get(string key)
    {
        if (Localization.dic.ContainsKey(key))
        {
            return Localization.dic[key];
        }
        return string.Empty;
    }
}

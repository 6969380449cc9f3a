/*
 * One monster type as read from the monsters JSON: base stats, resource requests and yields, icon
 * anchors, skills, talents, and the cells it occupies.
 */
using System;
using UnityEngine;

[System.Serializable]
public class MonsterDatum
{
    public String id;
    public String dictionaryId;
    public String type;

    public bool hero;
    public bool boss;

    public int level;
    public int maxhp;
    public int atk;
    public int spd;
    public int def;
    public int luk;

    public int requestsword;
    public int requestfood;
    public int requestheart;
    public int requestcoin;

    public int sword;
    public int food;
    public int heart;
    public int coin;
    /// <summary>
    /// GameData.InitPlayer uses the hero's value as populationMax.
    /// </summary>
    public int population;
    public int attitude;

    public int worship;
    public int loyal;
    public int heartLust;
    public int coinLust;

    public int headX;
    public int headY;
    public int footX;
    public int footY;


    public string[] skills;
    public String[] talent;
    public Vector2Int[] capacity;
    /// <summary>
    /// 1 when the JSON leaves it out.
    /// </summary>
    public int range = 1;
}

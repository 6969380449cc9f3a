/*
 * Request pairs an item id with a quantity. Capacity is one cell of a creature's shape, and
 * PutResourseIn looks up its child objects by id.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Request
{
    public string item;
    public int quantity;


    public Request(string item,int quantity)
    {
        this.item = item;
        this.quantity = quantity;
    }
}

[System.Serializable]
public class Capacity
{
    public string id;
    public string item;
    public Vector2Int pos;
    public Creature.Skill skill;
    public int skillLevel;
    /// <summary>
    /// A cell with a skill starts at level 1, and one without a skill starts at 0.
    /// </summary>
    public Capacity(Vector2Int pos, Creature.Skill skill)
    {
        if (skill == Creature.Skill.None)
            skillLevel = 0;
        else
            skillLevel = 1;
        this.pos = pos;
        this.skill = skill;
    }

    public Vector2Int Pos()
    {
        return pos;
    }

}

/*
 * Serializable record of a talent's text, type, sprite, level (default 1), two float arrays and a
 * counter.
 */
using System;
using UnityEngine;

[Serializable]
public class Talent
{
    public string id = string.Empty;
    public string name = string.Empty;
    public string information = string.Empty;
    public TalentType talent;
    public Sprite pic;
    public int level = 1;
    public float[] parameter0;
    public float[] parameter1;
    public int counter;

}

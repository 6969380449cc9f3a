/*
 * One talent entry from the talents JSON, with its follow-up id and parameter arrays.
 */
using System;
using UnityEngine;

[Serializable]
public class TalentDatum
{
    public String id;
    public String name;
    public String information;
    public String talent;
    public String nextId;
    public int nextSp;
    public float[] parameter0;
    public float[] parameter1;
}

/*
 * Plain serializable records describing items and named pools of item strings, with no behavior.
 */
using System;
using UnityEngine;
[Serializable]
public class ItemDatum {
	public string id;
	public string name;
	public string content;
	public bool   active;
	public string effect;
	public string parameters;
}
[Serializable]
public class ItemPool {
	public string   id;
	public string[] item;
}

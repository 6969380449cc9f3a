/*
 * Serializable record pairing an item string with an integer percent value.
 */
using System;
[Serializable]
public class Loot {
	public int    percent;
	public string item;
}

/*
 * Serializable record placing an id at integer x and y coordinates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MapEvent {
	public string id;
	public int    x;
	public int    y;
}

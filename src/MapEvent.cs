using System;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Mathf;
using Random = UnityEngine.Random;
using Range = UnityEngine.RangeAttribute;

[Serializable]
public class MapEvent {
	public string id;
	/// <summary>
	/// Integer coordinates, so an event sits only on whole map positions.
	/// </summary>
	public int    x;
	public int    y;
}

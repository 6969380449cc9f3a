using System;

/// <summary>
/// A shop entry; seed is its price, -1 for goods never sold (a new profile owns them).
/// </summary>
[Serializable]
public class Goods {
	public string id;
	public int seed;
	public Type type;
}

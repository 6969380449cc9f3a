using System;
using System.Collections.Generic;

/// <summary>
/// One profile: seed is the money, charList the owned goods ids (heroes and portraits), charHead the
/// portrait.
/// </summary>
[Serializable]
public class Save {
	public int seed;
	public List<string> charList = new List<string> ();
	public string charHead;
}

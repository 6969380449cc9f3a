/*
 * Serializable record of one text line with a left flag and head string.
 */
using System;
[Serializable]
public class Line {
	public string line;
	public bool   left;
	public string head;
}

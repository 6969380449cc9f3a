using System;

/// <summary>
/// A story event: the monster that carries it and the lines shown when the party touches it.
/// </summary>
[Serializable]
public class GameEvent
{
    public string id;
    public string monsterId;
    public Line[] lines;
}

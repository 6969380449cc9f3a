using UnityEngine;

/// <summary>
/// Seeds earned in this game (Battle.Loot, Control.Cheat); EndAnimation shows them at the end.
/// </summary>
public class SeedController : MonoBehaviour
{
    public static SeedController instance;
    public int seed;

    private void Awake()
    {
        instance = this;
        seed = 0;
    }
}

using UnityEngine;

/// <summary>
/// Sits on each creature's object (Creature.DrawMe), which is named by the creature's id under
/// Canvas/legion or Canvas/monsters.
/// </summary>
public class CharSprite : MonoBehaviour
{
    public bool player;
    public bool boss;
    public string id;
    /// <summary>
    /// The monster data id.
    /// </summary>
    public string monster;

    /// <summary>
    /// Removes the object. A dead boss moves on to the next stage, or wins the game after the last
    /// one. Returns true when the player died, which ends the game.
    /// </summary>
    public bool Die()
    {
        Destroy(gameObject);
        if (boss)
        {
            GameData data = GameData.GetInstance();
            if (data.level + 1 < data.mapData.levels.Length)
            {
                data.NextLevel();
            }
            else
            {
                data.Win();
            }
        }
        return player;
    }
}

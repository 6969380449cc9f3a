using UnityEngine;

public class StrikeSprite : MonoBehaviour
{
    private int time;
    private Transform player;
    /// <summary>
    /// Pauses for 60 speed-scaled ticks. Update does nothing until Init sets player.
    /// </summary>
    public void Init()
    {
        GameData.GetInstance().pause = true;
        time = 60;
        player = GameObject.Find("Canvas/legion/player/content").transform;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(player == null)
        {
            return;
        }
        time -= GameData.GetInstance().speed;
        if(time <= 0)
        {
            GameData.GetInstance().pause = false;
            // When done, the game is unpaused and this StrikeSprite component is removed from
            // legion.
            Destroy(GameObject.Find("Canvas/legion").GetComponent<StrikeSprite>());
        }
        else if(time > 45)
        {
            // During the first 15 ticks the player's content rises to y 14 at shake 7, then falls
            // toward 0.
            int shake = 60 - time;
            if(shake > 7)
            {
                Vector3 p = new Vector3(0, (15 - shake) * 2, player.localPosition.z);
                player.localPosition = p;
            }
            else
            {
                Vector3 p = new Vector3(0, shake * 2 , player.localPosition.z);
                player.localPosition = p;
            }
        }
    }
}

/*
 * The pause button flattens itself for five frames as press feedback. When the game is not already
 * paused, or an animation is running, it pauses, shows the pause menu with its icon and "继续"
 * label, and plays the window sound.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    private int time;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (time > 0)
        {
            time--;
        }
        else
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
    }
    //按键->暂停游戏
    private void OnMouseUpAsButton()
    {
        time = 5;
        gameObject.transform.localScale = new Vector3(0, 1, 1);
        // Clicks while already paused and idle only replay the press feedback.
        if (!GameData.GetInstance().pause || GameData.GetInstance().animationing)
        {
            GameData.GetInstance().pause = true;
            GameObject.Find("menu/pause/icon").GetComponent<SpriteRenderer>().sprite = Resources.Load("ui/pause", typeof(Sprite)) as Sprite;
            GameObject.Find("menu/pause/continue/continue").GetComponent<UnityEngine.UI.Text>().text = "继续";
            GameObject.Find("menu/pause").transform.localScale = new Vector3(1, 1, 1);
            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_window);
        }
        

    }
}

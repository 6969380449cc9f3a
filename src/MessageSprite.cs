/*
 * Shows one speaker message at a time: New fills in the head, name and text and resets the clock,
 * Update advances time by the game speed to slide the panel in and hold it, and End hides it. A
 * time of -1 means idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageSprite : MonoBehaviour
{
    public static MessageSprite instance;
    private int timer;
    private int time = -1;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        gameObject.transform.localScale = new Vector3(0, 1, 1);
    }

    // Update is called once per frame
    void Update()
    {
        if(time != -1)
        {
            time += GameData.GetInstance().speed;
            if(time <= 30)
            {
                // During the first 30 ticks, y moves linearly from -711 to -310; at time 15 it is
                // -711 + 401·0.5 = -510.5.
                transform.localPosition = new Vector3(-607, -711 + 401 * (time / 30f), 0);
            }
            else if (time >= timer)
            {
                End();
            }
            else
            {
                transform.localPosition = new Vector3(-607, -310, 0);
            }
        }
    }

    public void New(string id, string name, string message, bool overwrite, int timer)
    {
        // A message that arrives while another is showing is dropped unless overwrite is set.
        if(time == -1 || overwrite)
        {
            time = 0;
            // 30 is added so the requested duration counts from the end of the slide-in; timer 90
            // hides the panel at time 120.
            this.timer = timer + 30;
            gameObject.transform.localScale = new Vector3(1, 1, 1);
            gameObject.transform.Find("head").GetComponent<SpriteRenderer>().sprite = Resources.Load("chars/head/" + id, typeof(Sprite)) as Sprite;
            gameObject.transform.Find("name").GetComponent<Text>().text = name;
            gameObject.transform.Find("message").GetComponent<Text>().text = message;
            transform.localPosition = new Vector3(-607, -711, 0);
        }
    }

    private void End()
    {
        time = -1;
        transform.localScale = new Vector3(0, 1, 1);
    }
}

/*
 * Plays a short bobbing effect on an item and then destroys it. play starts at -1, so Update does
 * nothing until Play is called.
 */
using UnityEngine;

public class ItemAnimation : MonoBehaviour
{
    private Vector3 position;
    private int play = -1;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //在动画期间让物品循环上浮
        if (play > 0)
        {
            play -= GameData.GetInstance().speed;
            if (play == 0)
            {
                Destroy(gameObject);
            }
            else
            {
                // The offset is 50·sin(π·play/60): about 50 units above the saved position at play
                // 30, about 35 at play 15, and near 0 as play runs out.
                float y = Mathf.Sin(Mathf.PI * play / 60) * 5;
                Vector3 v = new Vector3(0, y*10, 0);
                gameObject.transform.position = position + v;
            }

        }

    }

    public void Play()
    {
        play = 30;
        gameObject.transform.parent = GameObject.Find("Canvas").transform;
        position = gameObject.transform.position;
    }
}

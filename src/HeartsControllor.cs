/*
 * Drives the heart button on the bottom bar. Each frame it shows its highlight only while hearts
 * are the selected resource (2), and it writes the heart count into the HUD. Clicks toggle the
 * selection between 2 and 0 and are ignored while paused or animating. HeartUp is the shared way
 * to change the heart stock: it keeps the stock at zero or above and adds a pop-up under
 * Canvas/down/add, using the sprites Start loaded into the static fields.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Heart resource button: shows its highlight while selectedResourse is 2, shows the heart count, and
/// shows a pop-up on each change.
/// </summary>
public class HeartsControllor : MonoBehaviour
{
    static Sprite up;
    static Sprite down;

    void Start()
    {
        up = Resources.Load("enlist/up", typeof(Sprite)) as Sprite;
        down = Resources.Load("enlist/down", typeof(Sprite)) as Sprite;
    }

    void Update()
    {
        if(GameData.GetInstance().selectedResourse != 2)
        {
            // An alpha of 0 hides the highlight while the object stays active.
            gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,0);
        } else {
            gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,1);
        }

        // Truncated for display: 5.9 hearts shows as 5.
        GameObject.Find("Canvas/down/Canvas/heart").GetComponent<Text>().text = ((int)GameData.GetInstance().resourseHearts).ToString();
    }

    public void OnMouseUpAsButton()
    {
        if(GameData.GetInstance().pause || GameData.GetInstance().animationing)
        {
            return;
        }
        // The sound plays only when hearts become selected, not when the selection is cleared.
        if(GameData.GetInstance().selectedResourse != 2)
        {
            GameData.GetInstance().selectedResourse = 2;
            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_resource_select);
        } else {
            GameData.GetInstance().selectedResourse = 0;
        }
    }

    /// <summary>
    /// Adds num to hearts, never going below 0. As with coins, the pop-up shows num itself, and zero
    /// shows no pop-up.
    /// </summary>
    public static void HeartUp(float num)
    {
        GameData.GetInstance().resourseHearts += num;
        // With 1 heart and num -4, the stock becomes 0, yet the pop-up below shows -4.
        if(GameData.GetInstance().resourseHearts < 0)
        {
            GameData.GetInstance().resourseHearts = 0;
        }
        if(num == 0)
        {
            return;
        }
        GameObject temp = new GameObject("temp");
        temp.transform.parent = GameObject.Find("Canvas/down/add").transform;
        temp.transform.localPosition = new Vector3(1009, -46, -10);
        temp.AddComponent<HpSprite>();
        temp.AddComponent<SpriteRenderer>().sprite = num > 0 ? up : down;
        GameObject numberText = new GameObject("number");
        numberText.transform.parent = temp.transform;
        Text text = numberText.AddComponent<Text>();
        // Only positive values get a "+"; 2.5 shows "+2.5" and -3 shows "-3".
        text.text = (num > 0 ? "+" : "") + num;
        text.font = GameData.font;
        text.color = new Color(0,0,0);
        text.fontSize = 20;
        text.alignment = TextAnchor.MiddleCenter;
        numberText.transform.localPosition = new Vector3(0,0,0);
    }
}

/*
 * Drives the food button on the bottom bar. Each frame it shows its highlight only while food is
 * the selected resource, and it writes the food count into the HUD text. A click toggles the
 * selection between food (3) and none (0). Other code calls FoodUp to change the stock, which
 * stays at zero or above and adds a pop-up under Canvas/down/add. Start fills the static up and
 * down sprites that those pop-ups use.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Food resource button: shows its highlight while selectedResourse is 3, shows the food count, and
/// shows a pop-up on each change.
/// </summary>
public class FoodsControllor : MonoBehaviour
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
        // Alpha 0 hides the highlight without deactivating the object, so this script keeps
        // running each frame.
        if(GameData.GetInstance().selectedResourse != 3)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,0);
        } else {
            gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,1);
        }

        // The cast truncates the float, so 3.7 foods shows as 3.
        GameObject.Find("Canvas/down/Canvas/food").GetComponent<Text>().text = ((int)GameData.GetInstance().resourseFoods).ToString();
    }

    public void OnMouseUpAsButton()
    {
        if(GameData.GetInstance().pause || GameData.GetInstance().animationing)
        {
            return;
        }
        // Picking food while hearts (2) is selected switches straight to 3 and plays the select
        // sound. A second click on food clears the selection to 0 without a sound.
        if(GameData.GetInstance().selectedResourse != 3)
        {
            GameData.GetInstance().selectedResourse = 3;
            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_resource_select);
        } else {
            GameData.GetInstance().selectedResourse = 0;
        }
    }

    /// <summary>
    /// Adds num to foods, never going below 0. As with coins, the pop-up shows num itself, and zero
    /// shows no pop-up.
    /// </summary>
    public static void FoodUp(float num)
    {
        GameData.GetInstance().resourseFoods += num;
        // The clamp comes before the pop-up. With 2 foods and num -5, the stock ends at 0 but the
        // pop-up still reads -5.
        if(GameData.GetInstance().resourseFoods < 0)
        {
            GameData.GetInstance().resourseFoods = 0;
        }
        if(num == 0)
        {
            return;
        }
        GameObject temp = new GameObject("temp");
        temp.transform.parent = GameObject.Find("Canvas/down/add").transform;
        temp.transform.localPosition = new Vector3(913, -46, -10);
        temp.AddComponent<HpSprite>();
        // A positive num gets the up sprite and a leading +. A negative float already prints its
        // own minus.
        temp.AddComponent<SpriteRenderer>().sprite = num > 0 ? up : down;
        GameObject numberText = new GameObject("number");
        numberText.transform.parent = temp.transform;
        Text text = numberText.AddComponent<Text>();
        text.text = (num > 0 ? "+" : "") + num;
        text.font = GameData.font;
        text.color = new Color(0,0,0);
        text.fontSize = 20;
        text.alignment = TextAnchor.MiddleCenter;
        numberText.transform.localPosition = new Vector3(0,0,0);
    }
}

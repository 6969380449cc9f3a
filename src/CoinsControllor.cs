/*
 * Runs the coin slot: it toggles coins as the selected resource, keeps the coin counter text
 * current, and shows a floating +/- marker whenever coins change.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsControllor : MonoBehaviour
{
    /// <summary>
    /// The sprites are loaded in Start and shared by the static CoinUp, which needs them to draw
    /// its marker.
    /// </summary>
    static Sprite up;
    static Sprite down;
    // Start is called before the first frame update
    void Start()
    {
        up = Resources.Load("enlist/up", typeof(Sprite)) as Sprite;
        down = Resources.Load("enlist/down", typeof(Sprite)) as Sprite;
    }

    // Update is called once per frame
    void Update()
    {
        // The highlight is shown only while resource 4, coins, is selected; otherwise its alpha is
        // 0.
        if(GameData.GetInstance().selectedResourse != 4)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,0);
        } else {
            gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,1);
        }

        // The counter shows the coin total truncated toward zero, so 12.7 is displayed as 12.
        GameObject.Find("Canvas/down/Canvas/coin").GetComponent<Text>().text = ((int)GameData.GetInstance().resourseCoins).ToString();
    }

    public void OnMouseUpAsButton()
    {
        // Clicks are ignored while the game is paused or an animation plays.
        if(GameData.GetInstance().pause || GameData.GetInstance().animationing)
        {
            return;
        }
        // A click selects coins, or clears the selection to 0 if coins were already selected; the
        // sound plays only when selecting.
        if(GameData.GetInstance().selectedResourse != 4)
        {
            GameData.GetInstance().selectedResourse = 4;
            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_resource_select);
        } else {
            GameData.GetInstance().selectedResourse = 0;
        }
    }

    /// <summary>
    /// Adds num to the coin total. A negative num spends coins.
    /// </summary>
    public static void CoinUp(float num)
    {
        GameData.GetInstance().resourseCoins += num;
        // The total cannot go below zero. For example, 3 coins minus 5 ends at 0, yet the marker
        // still reads -5.
        if(GameData.GetInstance().resourseCoins < 0)
        {
            GameData.GetInstance().resourseCoins = 0;
        }
        // A positive change spawns an up marker reading "+num". A negative change spawns a down
        // marker whose text already carries the minus sign. A zero change spawns nothing.
        if(num > 0)
        {
            GameObject add = GameObject.Find("Canvas/down/add");
            GameObject temp = new GameObject("temp");
            Vector3 position = new Vector3(1105, -46, -10);
            temp.transform.parent = add.transform;
            temp.transform.localPosition = position;
            temp.AddComponent<HpSprite>();
            temp.AddComponent<SpriteRenderer>();
            temp.GetComponent<SpriteRenderer>().sprite = up;
            GameObject numberText = new GameObject("number");
            numberText.transform.parent = temp.transform;
            numberText.AddComponent<Text>();
            numberText.GetComponent<Text>().text = "+" + num;
            numberText.GetComponent<Text>().font = GameData.font;
            numberText.GetComponent<Text>().color = new Color(0,0,0);
            numberText.GetComponent<Text>().fontSize = 20;
            numberText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            numberText.transform.localPosition = new Vector3(0,0,0);
        }
        if(num < 0)
        {
            GameObject add = GameObject.Find("Canvas/down/add");
            GameObject temp = new GameObject("temp");
            Vector3 position = new Vector3(1105, -46, -10);
            temp.transform.parent = add.transform;
            temp.transform.localPosition = position;
            temp.AddComponent<HpSprite>();
            temp.AddComponent<SpriteRenderer>();
            temp.GetComponent<SpriteRenderer>().sprite = down;
            GameObject numberText = new GameObject("number");
            numberText.transform.parent = temp.transform;
            numberText.AddComponent<Text>();
            numberText.GetComponent<Text>().text = "" + num;
            numberText.GetComponent<Text>().font = GameData.font;
            numberText.GetComponent<Text>().color = new Color(0,0,0);
            numberText.GetComponent<Text>().fontSize = 20;
            numberText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            numberText.transform.localPosition = new Vector3(0,0,0);
        }
    }
}

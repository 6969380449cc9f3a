using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Coin resource button: shows its highlight while selectedResourse is 4, shows the coin count, and
/// shows a pop-up on each change.
/// </summary>
public class CoinsControllor : MonoBehaviour
{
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
        if(GameData.GetInstance().selectedResourse != 4)
        {
            gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,0);
        } else {
            gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,1);
        }

        // The count is shown truncated to a whole number.
        GameObject.Find("Canvas/down/Canvas/coin").GetComponent<Text>().text = ((int)GameData.GetInstance().resourseCoins).ToString();
    }

    public void OnMouseUpAsButton()
    {
        // Clicks do nothing while paused or animating; a second click deselects by setting 0.
        if(GameData.GetInstance().pause || GameData.GetInstance().animationing)
        {
            return;
        }
        if(GameData.GetInstance().selectedResourse != 4)
        {
            GameData.GetInstance().selectedResourse = 4;
            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_resource_select);
        } else {
            GameData.GetInstance().selectedResourse = 0;
        }
    }

    /// <summary>
    /// Adds num to coins, never going below 0. The pop-up shows num itself, not the clamped change:
    /// with 3 coins, CoinUp(-5) leaves 0 but shows "-5". Zero shows no pop-up.
    /// </summary>
    public static void CoinUp(float num)
    {
        GameData.GetInstance().resourseCoins += num;
        if(GameData.GetInstance().resourseCoins < 0)
        {
            GameData.GetInstance().resourseCoins = 0;
        }
        if(num > 0)
        {
            GameObject FB = GameObject.Find("Canvas/down/add");
            GameObject S = new GameObject("temp");
            Vector3 v = new Vector3(1105, -46, -10);
            S.transform.parent = FB.transform;
            S.transform.localPosition = v;
            S.AddComponent<HpSprite>();
            S.AddComponent<SpriteRenderer>();
            S.GetComponent<SpriteRenderer>().sprite = up;
            GameObject T = new GameObject("number");
            T.transform.parent = S.transform;
            T.AddComponent<Text>();
            T.GetComponent<Text>().text = "+" + num;
            T.GetComponent<Text>().font = GameData.font;
            T.GetComponent<Text>().color = new Color(0,0,0);
            T.GetComponent<Text>().fontSize = 20;
            T.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            T.transform.localPosition = new Vector3(0,0,0);
        }
        if(num < 0)
        {
            GameObject FB = GameObject.Find("Canvas/down/add");
            GameObject S = new GameObject("temp");
            Vector3 v = new Vector3(1105, -46, -10);
            S.transform.parent = FB.transform;
            S.transform.localPosition = v;
            S.AddComponent<HpSprite>();
            S.AddComponent<SpriteRenderer>();
            S.GetComponent<SpriteRenderer>().sprite = down;
            GameObject T = new GameObject("number");
            T.transform.parent = S.transform;
            T.AddComponent<Text>();
            // A negative num already prints its own minus sign.
            T.GetComponent<Text>().text = "" + num;
            T.GetComponent<Text>().font = GameData.font;
            T.GetComponent<Text>().color = new Color(0,0,0);
            T.GetComponent<Text>().fontSize = 20;
            T.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
            T.transform.localPosition = new Vector3(0,0,0);
        }
    }
}

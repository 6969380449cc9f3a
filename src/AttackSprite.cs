/*
 * Swaps this object's sprite between two images loaded from Resources to show a pressed state, and
 * starts a battle with the current enlist monster when a click is released over it.
 */
using UnityEngine;

public class AttackSprite : MonoBehaviour
{
    static Sprite strike;
    static Sprite strikeDown;

    // Start is called before the first frame update
    void Start()
    {
        // The sprites are static, so every instance shares whatever the latest Start loaded.
        strike = Resources.Load("enlist/strike", typeof(Sprite)) as Sprite;
        strikeDown = Resources.Load("enlist/strike_down", typeof(Sprite)) as Sprite;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnMouseDown()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = strikeDown;
    }

    void OnMouseUp()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = strike;
    }

    void OnMouseExit()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = strike;
    }

    void OnMouseUpAsButton()
    {
        Battle.StartBattle(GameData.GetInstance().enlistMonster,true);
    }
}

/*
 * The return button of the recruit window: pressing swaps to the down sprite, releasing or leaving
 * restores it, and a full click ends recruiting by clearing enlist.
 */
using UnityEngine;

public class ReturnSprite : MonoBehaviour
{
    private static Sprite returnUp;
    private static Sprite returnDown;

    /// <summary>
    /// Resets the button to its up sprite from outside. The sprites are static and loaded in Start,
    /// so they stay null until one instance has started.
    /// </summary>
    public static void UpdateWindow()
    {
        GameObject.Find("front/enlist/return").GetComponent<SpriteRenderer>().sprite = returnUp;
    }
    // Start is called before the first frame update
    void Start()
    {
        returnUp = Resources.Load("enlist/return", typeof(Sprite)) as Sprite;
        returnDown = Resources.Load("enlist/return_down", typeof(Sprite)) as Sprite;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseDown()
    {
        this.gameObject.GetComponent<SpriteRenderer>().sprite = returnDown;
    }
    private void OnMouseUp()
    {
        this.gameObject.GetComponent<SpriteRenderer>().sprite = returnUp;
    }
    private void OnMouseExit()
    {
        this.gameObject.GetComponent<SpriteRenderer>().sprite = returnUp;
    }
    private void OnMouseUpAsButton()
    {
        GameData.GetInstance().enlist = false;
    }
}

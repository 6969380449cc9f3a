/*
 * A button that removes the selected ally. Each accepted click flattens it for five Update frames
 * as press feedback, then Update restores full scale.
 */
using UnityEngine;

public class Kick : MonoBehaviour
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
    // 按键->解雇角色
    private void OnMouseUpAsButton()
    {
        if (GameData.GetInstance().pause || GameData.GetInstance().animationing ) 
        {
            return;
        }
        time = 5;
        gameObject.transform.localScale = new Vector3(0, 1, 1);
        // The player's own entry (id "player") is never removed, and nothing is removed when there
        // is no selection or while recruiting.
        if (GameData.GetInstance().selectedAlly != null && !GameData.GetInstance().pause && !GameData.GetInstance().enlist && !GameData.GetInstance().animationing && !GameData.GetInstance().selectedAlly.id.Equals("player"))
        {
            GameData.GetInstance().RemoveAlly(GameData.GetInstance().selectedAlly);
        }

    }

}

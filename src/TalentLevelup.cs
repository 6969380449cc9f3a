/*
 * Handles the talent buttons: no 1 to 3 upgrade the matching talent of the selected ally, and no 4
 * enters a skill spread mode that pauses the game until the same button is clicked again.
 */
using UnityEngine;

public class TalentLevelup : MonoBehaviour
{
    public int no;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    //按键->升级天赋
    public void OnMouseUpAsButton()
    {
        if (GameData.GetInstance().pause || GameData.GetInstance().animationing)
        {
            // While the game is paused or animating, only button 4 acts, and only to leave spread
            // mode: it unpauses and restores the arrow sprite.
            if(GameData.GetInstance().skillSpread && no == 4)
            {
                GameData.GetInstance().pause = false;
                GameData.GetInstance().skillSpread = false;
                GameObject.Find("Canvas/down/talent3/arrow").GetComponent<SpriteRenderer>().sprite = UIController.skillUp;
            }
            return;
        }
        if (GameData.GetInstance().selectedAlly != null)
        {
            Talent t = null;
            // With no talent selected, buttons 1 to 3 do nothing, but 4 still works.
            if(GameData.GetInstance().selectedTalent == 0 && no != 4)
            {
                return;
            }
            if(no == 1)
            {  
                t = GameData.GetInstance().selectedAlly.talent1;
            }
            else if(no == 2)
            {
                t = GameData.GetInstance().selectedAlly.talent2;
            }
            else if(no == 3)
            {
                t = GameData.GetInstance().selectedAlly.talent3;
            }
            else if (no == 4)
            {
                SkillUp();
                return;
            }
            // The cost equals the current level and the cap is 12: a level 3 talent needs at least
            // 3 sp, spends 3 and becomes level 4.
            if(t != null && t.level < 12 && GameData.GetInstance().selectedAlly.sp >= t.level)
            {
                GameData.GetInstance().selectedAlly.sp -= t.level;
                t.level += 1;
                TalentController.SelectTalent(GameData.GetInstance().selectedTalent);
                GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_talent_upgrade);
            }



        }

    }

    private void OnMouseDown()
    {
        // Button 4's arrow sprite is set by SkillUp and the pause branch, so these press visuals
        // apply only to buttons 1 to 3.
        if(no != 4)
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = UIController.skillUpDown;
        }

    }
    private void OnMouseExit()
    {
        if (no != 4)
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = UIController.skillUp;
        }
    }
    private void OnMouseUp()
    {
        if (no != 4)
        {
            this.gameObject.GetComponent<SpriteRenderer>().sprite = UIController.skillUp;
        }
    }

    /// <summary>
    /// Enters spread mode only when sp has reached spreadLevel; no sp is spent here.
    /// </summary>
    public void SkillUp()
    {
        if(GameData.GetInstance().selectedAlly != null && GameData.GetInstance().selectedAlly.sp >= GameData.GetInstance().selectedAlly.spreadLevel)
        {
            GameData.GetInstance().pause = true;
            GameData.GetInstance().skillSpread = true;
            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_talent_upgrade);
            GameObject.Find("Canvas/down/talent3/arrow").GetComponent<SpriteRenderer>().sprite = UIController.skillUpDown;
        }
    }
}

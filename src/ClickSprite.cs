using UnityEngine;

/// <summary>
/// Sits on each of UIController's screen cells, named "column_row". A click spreads a skill, puts
/// the selected resource in, or selects the ally or monster on the cell.
/// </summary>
public class ClickSprite : MonoBehaviour
{
    private void OnMouseUpAsButton()
    {
        GameData data = GameData.GetInstance();
        // A skill spread pauses the game and waits for exactly this click.
        if ((data.pause && !data.skillSpread) || data.animationing || data.enlist)
            return;
        string[] name = gameObject.name.Split('_');
        Vector2Int pos = new Vector2Int(int.Parse(name[0]), int.Parse(name[1]));

        if (data.skillSpread)
        {
            Spread(data.selectedAlly, pos);
            return;
        }
        if (data.selectedResourse != 0)
        {
            GameData.PutResourseIn(pos);
            return;
        }

        Ally ally = Utils.PosInAlly(pos);
        Monster monster = Utils.PosInMonster(pos);
        if (ally != null)
        {
            Ally.SelectAlly(ally);
        }
        else if (monster != null)
        {
            if (data.selectedAlly != null)
            {
                data.selectedAlly.ExitSelect();
                data.selectedAlly = null;
            }
            if (data.selectedMonster != null)
                data.selectedMonster.ExitSelect();
            data.selectedMonster = monster;
            monster.ColorSelect();
            GameObject.Find("Canvas/down/player").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("chars/head/" + monster.monsterDatum.id);
            GameObject.Find("Canvas/down/skill1").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("skill_icon/" + monster.skill1);
            GameObject.Find("Canvas/down/skill2").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("skill_icon/" + monster.skill2);
        }
        else
        {
            return;
        }
        TalentController.SelectTalent(data.selectedTalent);
    }

    /// <summary>
    /// A cell of the selected ally with no skill, next to one of its skill cells, takes that skill
    /// at level 1 for spreadLevel sp; spreadLevel rises by one and the spread ends.
    /// </summary>
    private void Spread(Ally ally, Vector2Int pos)
    {
        Capacity cell = Utils.PosInCapacity(pos);
        if (Utils.PosInAlly(pos) != ally || cell.skill != Creature.Skill.None)
            return;
        foreach (Capacity other in ally.capacity)
        {
            if (other.skill != Creature.Skill.None && Utils.Distance(other.pos, cell.pos) == 1)
            {
                cell.skill = other.skill;
                cell.skillLevel = 1;
                GameObject.Find(ally.path + "/" + cell.id + "/0").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("skill_icon/" + cell.skill);
                ally.sp -= ally.spreadLevel;
                ally.spreadLevel++;
                GameData.GetInstance().skillSpread = false;
                GameData.GetInstance().pause = false;
                return;
            }
        }
    }
}

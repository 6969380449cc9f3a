using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The recruit button of the enlist window front/enlist, which also closes the window once
/// enlisting has ended (the return button, the strike button, a recruit).
/// </summary>
public class EnlistSprite : MonoBehaviour
{
    /// <summary>
    /// Opens the window for GameData.enlistMonster: its name and what it asks for.
    /// </summary>
    public static void UpdateWindow()
    {
        Monster monster = GameData.GetInstance().enlistMonster;
        GameObject.Find("front/enlist").transform.localScale = new Vector3(1, 1, 1);
        GameObject.Find("front/enlist/name").GetComponent<Text>().text = Localization.Get("name_monster_" + monster.monsterDatum.id);
        GameObject.Find("front/enlist/sword").GetComponent<Text>().text = monster.RequestSword().ToString();
        GameObject.Find("front/enlist/heart").GetComponent<Text>().text = monster.RequestHeart().ToString();
        GameObject.Find("front/enlist/food").GetComponent<Text>().text = monster.RequestFood().ToString();
        GameObject.Find("front/enlist/coin").GetComponent<Text>().text = monster.RequestCoin().ToString();
        ReturnSprite.UpdateWindow();
    }

    void Update()
    {
        if (!GameData.GetInstance().enlist)
        {
            GameObject.Find("front/enlist").transform.localScale = new Vector3(0, 1, 1);
        }
    }

    /// <summary>
    /// Recruits only when the resources held cover every request in full. TurningAlly's talent
    /// discount is a chance drawn as it pays, so it is not counted here.
    /// </summary>
    void OnMouseUpAsButton()
    {
        GameData data = GameData.GetInstance();
        Monster monster = data.enlistMonster;
        if (data.enlist && data.resourseSwords >= monster.RequestSword() && data.resourseHearts >= monster.RequestHeart()
            && data.resourseFoods >= monster.RequestFood() && data.resourseCoins >= monster.RequestCoin())
        {
            data.TurningAlly(monster);
            data.enlist = false;
        }
    }
}

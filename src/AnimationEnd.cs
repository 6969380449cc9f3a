/*
 * Forwards animation start and end signals to AnimationMonitor, fills the quick-select panel with
 * the chosen hero's portrait, name and description, and launches GameScene in fast mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AnimationEnd : MonoBehaviour
{
    public AnimationEnd()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void StartAnimation()
    {
        AnimationMonitor.StartAnimation();
    }

    private void End()
    {
        AnimationMonitor.EndAnimation();
    }

    private void HeroInfo()
    {
        // Scaling x to 0 hides the plain name and info while leaving them active, and the flame
        // panel is shown at full size in their place.
        GameObject.Find("Canvas/area_select_fast/right/name").transform.localScale = new Vector3(0f, 1f, 1f);
        GameObject.Find("Canvas/area_select_fast/right/info").transform.localScale = new Vector3(0f, 1f, 1f);
        GameObject.Find("Canvas/area_select_fast/right/flame").transform.localScale = new Vector3(1f, 1f, 1f);
        // The portrait path is chars/head/ plus MainMenu.heroId; if nothing loads, the as-cast
        // yields null.
        GameObject.Find("Canvas/area_select_fast/right/flame/head").GetComponent<SpriteRenderer>().sprite = (Resources.Load("chars/head/" + MainMenu.heroId, typeof(Sprite)) as Sprite);
        // Localization.Get returns an empty string for an unknown key, so a missing id shows blank
        // text.
        GameObject.Find("Canvas/area_select_fast/right/flame/name").GetComponent<Text>().text = Localization.Get("name_monster_" + MainMenu.heroId);
        GameObject.Find("Canvas/area_select_fast/right/flame/info").GetComponent<Text>().text = Localization.Get("information_monster_" + MainMenu.heroId);
    }

    private void QuickStart()
    {
        // The level is set before GameScene loads so that scene can read fast mode.
        MenuData.level = "fast";
        AnimationMonitor.EndAnimation();
        SceneManager.LoadScene("GameScene");
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The story dialog box Canvas/dialog, shown while an event runs. Any left click advances it
/// (Control -> GameData.MouseUp -> NextEvent).
/// </summary>
public class DialogController : MonoBehaviour
{
    private static DialogController instance;

    public bool isDialog;
    private GameEvent gameEvent;
    private Monster monster;
    private int line;

    public static DialogController GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
        isDialog = false;
    }

    /// <summary>
    /// Pauses the game and shows the event's first line.
    /// </summary>
    public void StartEvent(GameEvent gameEvent, Monster monster)
    {
        this.gameEvent = gameEvent;
        this.monster = monster;
        line = 0;
        isDialog = true;
        GameData.GetInstance().pause = true;
        transform.localScale = new Vector3(1, 1, 1);
        ShowLine();
    }

    /// <summary>
    /// Shows the next line. After the last one the box closes, the game goes on, and the monster
    /// loses its event, so touching it again is an ordinary encounter.
    /// </summary>
    public void NextEvent()
    {
        line++;
        if (line < gameEvent.lines.Length)
        {
            ShowLine();
            return;
        }
        isDialog = false;
        transform.localScale = new Vector3(0, 1, 1);
        GameData.GetInstance().pause = false;
        monster.events = string.Empty;
        GameObject.Find(monster.path + "/dialog").transform.localScale = new Vector3(0, 1, 1);
    }

    /// <summary>
    /// The text as it is, and the speaker's portrait on the side Line.left names; the other side
    /// is hidden.
    /// </summary>
    private void ShowLine()
    {
        Line current = gameEvent.lines[line];
        transform.Find("text").GetComponent<Text>().text = current.line;
        Transform shown = transform.Find(current.left ? "left" : "right");
        Transform hidden = transform.Find(current.left ? "right" : "left");
        shown.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("chars/head/" + current.head);
        shown.localScale = new Vector3(1, 1, 1);
        hidden.localScale = new Vector3(0, 1, 1);
    }
}

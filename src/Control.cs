/*
 * Maps keyboard and mouse input to game state. The keys 1 to 4 click the four resource slots, and
 * Tab cycles the game speed. WASD and the mouse buttons set or clear the movement direction in
 * GameData, and a five-key sequence followed by M calls Cheat. Key handling lives in OnGUI, while
 * the resource shortcuts live in Update.
 */
using UnityEngine;

public class Control : MonoBehaviour
{
    /// <summary>
    /// Progress through the key sequence S, H, A, Z, A, from 0 to 5. A wrong key does not reset it,
    /// and M at step 5 calls Cheat and resets it to 0.
    /// </summary>
    int cheat;
    /*
    * 按住位置
    * ボタンを押したときの位置
    */
    Vector3 downMousePosition = Vector3.zero;
    
    bool isMouseDown;
    
    bool mouseMove;
    
    bool tabDown;
    // Start is called before the first frame update
    void Start()
    {
        cheat = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Each number key goes through the same OnMouseUpAsButton as a click, so the pause and
        // animation guards still apply.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            GameObject.Find("flame/swords").GetComponent<SwordsControllor>().OnMouseUpAsButton();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            GameObject.Find("flame/foods").GetComponent<FoodsControllor>().OnMouseUpAsButton();
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            GameObject.Find("flame/hearts").GetComponent<HeartsControllor>().OnMouseUpAsButton();
        }
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            GameObject.Find("flame/coins").GetComponent<CoinsControllor>().OnMouseUpAsButton();
        }
    }

    /**
    * 游戏快捷键设置
    * ゲームのショートカットキー
    */
    private void OnGUI()
    {
        if(Input.GetKeyDown(KeyCode.S) && cheat == 0)
        {
            cheat = 1;
        }
        if(Input.GetKeyDown(KeyCode.H) && cheat == 1)
        {
            cheat = 2;
        }
        // The A branches check step 2 before step 4. One press at step 2 moves to 3 only, because
        // the step-4 test then fails. S and A also set the direction below.
        if(Input.GetKeyDown(KeyCode.A))
        {
            if(cheat == 2)
            {
                cheat = 3;
            }
            if(cheat == 4)
            {
                cheat = 5;
            }
        }
        if(Input.GetKeyDown(KeyCode.Z) && cheat == 3)
        {
            cheat = 4;
        }
        if(Input.GetKeyDown(KeyCode.M) && cheat == 5)
        {
            Cheat();
            cheat = 0;
        }

        //鼠标取消移动
        if (Input.GetMouseButtonUp(0))
        {
            // Releasing the left button resets the drag state, and clears the direction only if
            // the mouse had moved.
            GameData.GetInstance().MouseUp();
            isMouseDown = false;
            if (mouseMove)
            {
                GameData.GetInstance().orientation = Orientation.None;
            }
            mouseMove = false;
            downMousePosition = Vector3.zero;
        }

        //鼠标退格
        if(Input.GetMouseButtonUp(1))
        {
            // Releasing the right button always clears the direction.
            GameData.GetInstance().orientation = Orientation.None;
        }
        
        if(Input.GetKeyDown(KeyCode.Alpha0))
        {

        }

        // 切换速度
        if(Input.GetKeyDown(KeyCode.Tab) && !tabDown)
        {
            // tabDown blocks repeats until Tab is released. The speed cycles 1, 2, 4 and back to
            // 1, and only the matching indicator is shown. A speed outside those three values is
            // left unchanged.
            tabDown = true;
            if(GameData.GetInstance().speed == 4)
            {
                GameData.GetInstance().speed = 1;
                GameObject.Find("Canvas/up/speed/x1").GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
                GameObject.Find("Canvas/up/speed/x2").GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
                GameObject.Find("Canvas/up/speed/x4").GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
            } else if (GameData.GetInstance().speed == 1)
            {
                GameData.GetInstance().speed = 2;
                GameObject.Find("Canvas/up/speed/x1").GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
                GameObject.Find("Canvas/up/speed/x2").GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
                GameObject.Find("Canvas/up/speed/x4").GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
            } else if (GameData.GetInstance().speed == 2)
            {
                GameData.GetInstance().speed = 4;
                GameObject.Find("Canvas/up/speed/x1").GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
                GameObject.Find("Canvas/up/speed/x2").GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
                GameObject.Find("Canvas/up/speed/x4").GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
            }
        }
        if(Input.GetKeyUp(KeyCode.Tab))
        {
            tabDown = false;
        }

        // The most recently pressed of W, A, S and D sets the direction.
        if(Input.GetKeyDown(KeyCode.W))
        {
            GameData.GetInstance().orientation = Orientation.Up;
        }
        if(Input.GetKeyDown(KeyCode.S))
        {
            GameData.GetInstance().orientation = Orientation.Down;
        }
        if(Input.GetKeyDown(KeyCode.A))
        {
            GameData.GetInstance().orientation = Orientation.Left;
        }
        if(Input.GetKeyDown(KeyCode.D))
        {
            GameData.GetInstance().orientation = Orientation.Right;
        }

        // Releasing a key clears the direction only if it still matches that key. For example,
        // hold W and press D, then release W: the direction stays Right.
        if(Input.GetKeyUp(KeyCode.W) && GameData.GetInstance().orientation == Orientation.Up)
        {
            GameData.GetInstance().orientation = Orientation.None;
        }
        if(Input.GetKeyUp(KeyCode.S) && GameData.GetInstance().orientation == Orientation.Down)
        {
            GameData.GetInstance().orientation = Orientation.None;
        }
        if(Input.GetKeyUp(KeyCode.A) && GameData.GetInstance().orientation == Orientation.Left)
        {
            GameData.GetInstance().orientation = Orientation.None;
        }
        if(Input.GetKeyUp(KeyCode.D) && GameData.GetInstance().orientation == Orientation.Right)
        {
            GameData.GetInstance().orientation = Orientation.None;
        }
    }

    public void Cheat()
    {
        // Raises the first ally's stats and adds 1000 to the seed. hp is set to 1, not raised.
        if(GameData.GetInstance().allies[0] != null)
        {
            GameData.GetInstance().allies[0].hp = 1;
            GameData.GetInstance().allies[0].maxHp += 100;
            GameData.GetInstance().allies[0].luk += 10;
            GameData.GetInstance().allies[0].atk += 10;
            GameData.GetInstance().allies[0].def += 10;
            GameData.GetInstance().allies[0].spd += 10;
            GameData.GetInstance().allies[0].sp += 10;
            SeedController.instance.seed += 1000;
        }
    }
}

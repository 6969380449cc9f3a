using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // 横向移动
        // 横方向への移動
        Vector2Int playerPosition = GameData.GetInstance().PlayerPosition();
        // scroll is in 96 px tiles: 0 near the left edge, 9 - x in the middle, 20 -
        // mapLength at the right. With mapLength 50 the right end gives -30, the same value 9 - x
        // reaches at x = 39, so the scroll never jumps.
        int scroll = 0;
        if (playerPosition.x < 10)
        {
            scroll = 0;
        }
        else if (playerPosition.x > GameData.GetInstance().mapLength - 11)
        {
            scroll = 20 - GameData.GetInstance().mapLength;
        }
        else
        {
            scroll = 9 - playerPosition.x;
        }
        gameObject.transform.localPosition = new Vector3(-960 + scroll * 96, 540 , 100);
        // 移动画面
        // 移動画面
        if (GameData.GetInstance().allies.Count > 0 && GameData.GetInstance().allies[0] != null)
        {
            Ally ally = GameData.GetInstance().allies[0];
            Vector3 offset = new Vector3(0, 0, 0);
            if (ally.moveTime > 0)
            {
                //标记の移動
                //转移标记
                if (ally.moveFrom == Orientation.Left)
                {
                    if (playerPosition.x <= GameData.GetInstance().mapLength - 11 && playerPosition.x >= 10)
                    {
                        // moveTime starts at half of GetMoveTime, so this offset falls from 96 px
                        // to 0 over one step; halfway through it is 48 px.
                        offset.x = -(ally.moveTime * 2f / GameData.GetInstance().GetMoveTime()) * 96;
                    }
                }
                else if (ally.moveFrom == Orientation.Right)
                {
                    if(playerPosition.x < GameData.GetInstance().mapLength - 11 && playerPosition.x >= 9)
                    {
                        offset.x = ally.moveTime * 2f / GameData.GetInstance().GetMoveTime() * 96;
                    }
                }

                Vector3 v = new Vector3(-960, 537, 0);
                // Legion and monster layers take the same offset so their sprites slide with the
                // background.
                GameObject.Find("Canvas/legion").transform.localPosition = v - offset;
                GameObject.Find("Canvas/monsters").transform.localPosition = v - offset;
                //標記に位置を合わせて動かす
                //将标记移动到该位置
                gameObject.transform.localPosition -= offset;
            }
            else
            {
                Vector3 v = new Vector3(-960, 537, 0);
                GameObject.Find("Canvas/legion").transform.localPosition = v;
                GameObject.Find("Canvas/monsters").transform.localPosition = v;
            }
        }
    }
}

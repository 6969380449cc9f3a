using UnityEngine;

public class ItemSprite : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //鼠标点击道具后，初始化道具窗口
    private void OnMouseUpAsButton()
    {
        // The object name must be an integer, or int.Parse throws.
        int i = int.Parse(this.gameObject.name);
        if (GameData.GetInstance().pause || GameData.GetInstance().enlist || GameData.GetInstance().animationing)
        {
            return;
        }
        // Clicking the selected item again sets the selection back to 0.
        if (GameData.GetInstance().selectedResourse != i)
        {
            GameData.GetInstance().selectedResourse = i;
        }
        else
        {
            GameData.GetInstance().selectedResourse = 0;
        }
    }
}

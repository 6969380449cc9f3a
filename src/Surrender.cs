using UnityEngine;

public class Surrender : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    //按键->投降
    private void OnMouseUpAsButton()
    {
        // The pause panel is hidden the same way it is shown, by X scale.
        GameObject.Find("menu/pause").transform.localScale = new Vector3(0, 1, 1);
        GameData.GetInstance().pause = false;
        GameData.GetInstance().GameOver();
        

    }
}

using UnityEngine;

public class Continue : MonoBehaviour
{
    // Button: closes the pause menu and resumes.
    private void OnMouseUpAsButton()
    {
        // Hidden the way Pause shows it, by X scale.
        GameObject.Find("menu/pause").transform.localScale = new Vector3(0, 1, 1);
        GameData.GetInstance().pause = false;
    }
}

/*
 * Drives one info popup that other code reaches through the static instance; SetInfo fills and
 * shows it, and Hide closes it. Visibility lives only in the show flag, which Update turns into
 * the x-scale every frame, so the panel is flattened to zero width rather than deactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoWindowSprite : MonoBehaviour
{
    public static InfoWindowSprite instance;
    private bool show;
    // Start is called before the first frame update
    void Start()
    {
        // This is assigned in Start, so calls through instance made before this object's Start has
        // run find it unset.
        instance = this;
        show = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (show)
        {
            gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            gameObject.transform.localScale = new Vector3(0, 1, 1);
        }

    }

    /// <summary>
    /// i picks one of three fixed horizontal slots (0, 1 or 2), and any other value leaves the
    /// window where it last was. info2 is blanked so text from an earlier four-argument call does
    /// not linger.
    /// </summary>
    public void SetInfo(string name,string info,int i)
    {
        show = true;
        switch (i)
        {
            case 0:
                transform.localPosition = new Vector3(501, 126, -1);
                break;
            case 1:
                transform.localPosition = new Vector3(967, 126, -1);
                break;
            case 2:
                transform.localPosition = new Vector3(1382, 126, -1);
                break;
        }
        gameObject.transform.Find("name").GetComponent<Text>().text = name;
        gameObject.transform.Find("info").GetComponent<Text>().text = info;
        gameObject.transform.Find("info2").GetComponent<Text>().text = "";
    }
    public void SetInfo(string name, string info,string info2, int i)
    {
        show = true;
        switch (i)
        {
            case 0:
                gameObject.transform.localPosition = new Vector3(501, 126, -1);
                break;
            case 1:
                gameObject.transform.localPosition = new Vector3(967, 126, -1);
                break;
            case 2:
                gameObject.transform.localPosition = new Vector3(1382, 126, -1);
                break;
        }
        gameObject.transform.Find("name").GetComponent<Text>().text = name;
        gameObject.transform.Find("info").GetComponent<Text>().text = info;
        gameObject.transform.Find("info2").GetComponent<Text>().text = info2;
    }
    public void Hide()
    {
        show = false;
    }
}

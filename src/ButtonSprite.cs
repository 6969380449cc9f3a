using UnityEngine;

/// <summary>
/// A white overlay that is visible only while pressed.
/// </summary>
public class ButtonSprite : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnMouseUp()
    {
        // Alpha 0 hides the overlay on release or when the pointer leaves.
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }

    void OnMouseDown()
    {
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }
    
    void OnMouseExit()
    {
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
    }
    
}

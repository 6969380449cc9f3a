using UnityEngine;

/// <summary>
/// Floats upward 0.8 units per frame for 80 frames, 64 units in all, then destroys itself.
/// </summary>
public class HpSprite : MonoBehaviour
{
    int time;
    // Start is called before the first frame update
    void Start()
    {
        time = 80;
    }

    // Update is called once per frame
    void Update()
    {
        time--;
        gameObject.transform.position = gameObject.transform.position + new Vector3(0, 0.8f, 0);
        if (time <= 0)
        {
            Destroy(gameObject);
        }
    }
}

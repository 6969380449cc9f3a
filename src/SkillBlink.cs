using UnityEngine;

public class SkillBlink : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        // Alpha follows a 120-tick triangle wave. t 60 gives 0, t 120 gives 1, and t 30 gives 0.5.
        long t = GameData.GetInstance().timeCounter % 120;
        if(t <= 0)
        {
            t = 120;
        }
        float a;
        if( t > 60)
        {
            a = t - 60;
        }
        else
        {
            a = 60 - t;
        }

        gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, a / 60f);
        
    }
}

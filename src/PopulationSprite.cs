/*
 * Rewrites the population counters in the top bar every frame from GameData.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopulationSprite : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (GameData.GetInstance().populationMax < 10)
        {
            GameObject.Find("Canvas/up/text/population_max").GetComponent<Text>().text = "0" + GameData.GetInstance().populationMax;
        }
        else
        {
            GameObject.Find("Canvas/up/text/population_max").GetComponent<Text>().text = GameData.GetInstance().populationMax + "";
        }
        // Current population is the sum of each ally's monster level, not the number of allies.
        int sum = 0;
        foreach (Ally a in GameData.GetInstance().allies)
        {
            sum += a.monsterDatum.level;
        }
        // Values below 10 get a leading zero, so 7 shows as "07" and 12 as "12".
        if (sum < 10)
        {
            GameObject.Find("Canvas/up/text/population").GetComponent<Text>().text = "0" + sum;
        }
        else
        {
            GameObject.Find("Canvas/up/text/population").GetComponent<Text>().text = sum + "";
        }

    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitToMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseUpAsButton()
    {
        // Loads by name, so "MenuScene" must be in the build's scene list.
        SceneManager.LoadScene("MenuScene");
    }
}

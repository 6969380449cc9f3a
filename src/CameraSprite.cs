/*
 * Fits the orthographic camera to the screen, caps the frame rate at 60, and plays sound effects
 * at the options volume.
 */
using UnityEngine;

public class CameraSprite : MonoBehaviour
{
    public static CameraSprite instance;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        float screenWidth =  Screen.width;
        float screenHeight =  Screen.height;
        float ratio = screenWidth / screenHeight;
        float defaultRatio = 1920f / 1080;
        if (ratio < defaultRatio)
        {
            // On screens narrower than 16:9, the view is scaled by the pixel area. For example,
            // 1440x1080 gives rate 0.75 and size 405.
            float rate = screenWidth * screenHeight / 1080 / 1920;
            GetComponent<Camera>().orthographicSize = 1080 / 2f * rate;
        }
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {
       
    }


    public void PlaySound(AudioClip audio)
    {
        GetComponent<AudioSource>().PlayOneShot(audio, OptionController.sfx);
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A level's button on a map; the object's name is the level.
/// </summary>
public class LevelSelect : MonoBehaviour {
	void OnMouseUpAsButton(){
		if (!AnimationMonitor.IsPlaying ()) {
			MenuData.level = name;
			SceneManager.LoadScene ("GameScene");
		}
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu's script: heroId and mapName are the quick game's choices.
/// </summary>
public class MainMenu : MonoBehaviour {
	public static string heroId;
	public static string mapName;
	public static MainMenu menu;

	void Awake () {
		menu = this;
	}

	void Start () {
		UpdateProfile ();
	}

	/// <summary>
	/// Shows each profile slot's seed and portrait; an empty slot shows none.
	/// </summary>
	public void UpdateProfile() {
		for (int i = 0; i < 3; i++) {
			Save save = SaveController.GetInstance ().save [i];
			Transform slot = GameObject.Find ("Canvas/menu/profile/" + i).transform;
			slot.Find ("seed").GetComponent<Text> ().text = save == null ? string.Empty : save.seed.ToString ();
			slot.Find ("head").GetComponent<SpriteRenderer> ().sprite = save == null ? null : Resources.Load ("menu_ui/profile/char/" + save.charHead, typeof(Sprite)) as Sprite;
		}
	}
}

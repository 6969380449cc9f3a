/*
 * A country choice on the fast game screen. Each frame it is shown only if the current save owns
 * at least one of the heroes named hero + name + _0, _1 or _2. Hovering shows the localized
 * country name; clicking when idle records the name in MainMenu.mapName, plays the totem entry,
 * fills the right panel, totem and column sprites, and loads the three column HeroSelect slots
 * with that country's heroes.
 */
using UnityEngine;
using UnityEngine.UI;

public class FastSelectCountry : MonoBehaviour {
	/// <summary>
	/// Hides the inherited name property, so name below means this field, which keys resource paths
	/// and localization.
	/// </summary>
	public string name;

	public FastSelectCountry() {}

	void Start () {}
	
	/// <summary>
	/// Checked every frame, so the country appears as soon as the save gains one of its heroes.
	/// </summary>
	void Update () {
		bool have = false;
		if (SaveController.GetInstance().GetSave().charList.Contains("hero" + name + "_0")) {
			have = true;
		}
		if (SaveController.GetInstance().GetSave().charList.Contains("hero" + name + "_1")) {
			have = true;
		}
		if (SaveController.GetInstance().GetSave().charList.Contains("hero" + name + "_2")) {
			have = true;
		}
		if (have) {
			gameObject.transform.localScale = new Vector3 (1, 1, 1);
		} else {
			gameObject.transform.localScale = new Vector3 (0, 1, 1);
		}
	}

	void OnMouseOver() {
		GameObject.Find ("Canvas/area_select_fast/area_select_down/name").GetComponent<Text> ().text = Localization.Get("name_country_" + name);
	}

	void OnMouseExit() {
		GameObject.Find ("Canvas/area_select_fast/area_select_down/name").GetComponent<Text> ().text = string.Empty;
	}

	void OnMouseUpAsButton(){
		if (!AnimationMonitor.IsPlaying()) {
			MainMenu.mapName = name;
			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play ("area_select_fast_totem_movein");
			GameObject.Find ("Canvas/area_select_fast/right/name").GetComponent<Text> ().text = Localization.Get("name_country_" + name);
			GameObject.Find ("Canvas/area_select_fast/right/info").GetComponent<Text> ().text = Localization.Get("name_country_info_" + name);
			GameObject.Find ("Canvas/area_select_fast/left").GetComponent<SpriteRenderer> ().sprite = Resources.Load ("menu_ui/totem/" + name, typeof(Sprite)) as Sprite;
			GameObject.Find ("Canvas/area_select_fast/column").GetComponent<SpriteRenderer> ().sprite = Resources.Load ("menu_ui/column/" + name, typeof(Sprite)) as Sprite;
			// RefreshMe sets each slot's sprite, lock and dimmed colour from the save's ownership.
			GameObject.Find ("Canvas/area_select_fast/column/0").GetComponent<HeroSelect> ().RefreshMe ("hero" + name + "_0");
			GameObject.Find ("Canvas/area_select_fast/column/1").GetComponent<HeroSelect> ().RefreshMe ("hero" + name + "_1");
			GameObject.Find ("Canvas/area_select_fast/column/2").GetComponent<HeroSelect> ().RefreshMe ("hero" + name + "_2");
			// Replacing the collider after the sprite change lets the new one take its outline
			// from the current sprite.
			Destroy (GameObject.Find ("Canvas/area_select_fast/column/0").GetComponent<PolygonCollider2D> ());
			GameObject.Find ("Canvas/area_select_fast/column/0").AddComponent<PolygonCollider2D>();
			Destroy (GameObject.Find ("Canvas/area_select_fast/column/1").GetComponent<PolygonCollider2D> ());
			GameObject.Find ("Canvas/area_select_fast/column/1").AddComponent<PolygonCollider2D>();
			Destroy (GameObject.Find ("Canvas/area_select_fast/column/2").GetComponent<PolygonCollider2D> ());
			GameObject.Find ("Canvas/area_select_fast/column/2").AddComponent<PolygonCollider2D>();
			// The country text is shown and the flame hidden for the new choice.
			GameObject.Find ("Canvas/area_select_fast/right/name").transform.localScale = new Vector3 (1, 1, 1);
			GameObject.Find ("Canvas/area_select_fast/right/info").transform.localScale = new Vector3 (1, 1, 1);
			GameObject.Find ("Canvas/area_select_fast/right/flame").transform.localScale = new Vector3 (0, 1, 1);
		}
	}
}

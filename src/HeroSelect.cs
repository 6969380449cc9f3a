/*
 * One of three hero slots in the fast game column. RefreshMe loads a hero id, its dimmed sprite
 * and collider, and locks the slot when the current save lacks that hero. Hover lightens
 * unselected, unlocked slots; clicking an unlocked slot while idle converts the id into
 * MainMenu.heroId, resets all three slots with SitDown, shows this hero's stand sprite at full
 * colour, enables start and plays hero_select.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroSelect : MonoBehaviour {
	public int no;
	public string heroId;

	/// <summary>
	/// select and locked keep the hover handlers from changing the chosen or locked slot's colour.
	/// </summary>
	public bool select = false;
	public bool locked = false;

	public HeroSelect() {}

	void Start () {}
	
	void Update () {}

	void OnMouseEnter(){
		if (!select && !locked)
			gameObject.GetComponent<SpriteRenderer> ().color = new Color (0.8f, 0.8f, 0.8f, 1f);
	}

	void OnMouseExit(){
		if (!select  && !locked)
			gameObject.GetComponent<SpriteRenderer> ().color = new Color (0.6f, 0.6f, 0.6f, 1f);
	}

	void OnMouseUpAsButton(){
		if (!locked && !AnimationMonitor.IsPlaying()) {
			MainMenu.heroId = GoodsToHero.Conversion (heroId);
			// All slots, this one included, are reset before this one is marked selected.
			GameObject.Find ("Canvas/area_select_fast/column/0").GetComponent<HeroSelect> ().SitDown ();
			GameObject.Find ("Canvas/area_select_fast/column/1").GetComponent<HeroSelect> ().SitDown ();
			GameObject.Find ("Canvas/area_select_fast/column/2").GetComponent<HeroSelect> ().SitDown ();
			GetComponent<SpriteRenderer> ().sprite = Resources.Load ("menu_ui/heros/" + heroId + "stand", typeof(Sprite)) as Sprite;

			GameObject.Find ("Canvas/area_select_fast/area_select_down/start").GetComponent<Button> ().interactable = true;

			select = true;
			gameObject.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);

			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play ("hero_select");
		}
	}

	public void RefreshMe(string heroId) {
		this.heroId = heroId;
		GetComponent<SpriteRenderer> ().sprite = Resources.Load ("menu_ui/heros/" + heroId, typeof(Sprite)) as Sprite;
		// The collider is rebuilt so its outline matches the new sprite.
		Destroy (gameObject.GetComponent<PolygonCollider2D> ());
		gameObject.AddComponent<PolygonCollider2D> ();
		GetComponent<SpriteRenderer> ().color = new Color (0.4f, 0.4f, 0.4f, 1f);
		select = false;
		if (SaveController.GetInstance ().GetSave ().charList.Contains (heroId)) {
			locked = false;
			gameObject.transform.Find ("lock").transform.localScale = new Vector3 (0, 1, 1);
		} else {
			locked = true;
			gameObject.transform.Find ("lock").transform.localScale = new Vector3 (1, 1, 1);
		}
	}

	public void SitDown() {
		GetComponent<SpriteRenderer> ().sprite = Resources.Load ("menu_ui/heros/" + heroId, typeof(Sprite)) as Sprite;
		GetComponent<SpriteRenderer> ().color = new Color (0.4f, 0.4f, 0.4f, 1f);
		select = false;
	}
}

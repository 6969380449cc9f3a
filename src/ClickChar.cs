/*
 * Opens the character window for profile slot no: selects that save, places the window at this
 * object's position plus CharWindowSprite.pos, and fills its children named 0 to 11 from the
 * Head-type goods on page 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClickChar : MonoBehaviour {
	public int no;

	public ClickChar() {}

	void Start () {}
	
	void Update () {}

	void OnMouseUpAsButton(){
		SaveController.GetInstance ().SelectSave (no);

		CharWindowSprite ws = CharWindowSprite.instance;
		ws.transform.localScale = new Vector3 (1, 1, 1);
		ws.transform.position = gameObject.transform.position + CharWindowSprite.pos;

		List<Goods> list_all = GoodsController.GetInstance ().GetAllGoods ();
		List<Goods> list_head = new List<Goods> ();
		foreach (Goods g in list_all) {
			if (g.type == Type.Head) {
				list_head.Add (g);
			}
		}
		ws.page = 0;
		for (int j = 0; j < 12; j++) {
			Transform trans = ws.transform.Find(j.ToString ());
			int index = ws.page * 12 + j;
			// Slots beyond the head list are collapsed; with 5 heads, children 5 to 11 are hidden.
			if (index >= list_head.Count) {
				trans.transform.localScale = new Vector3 (0, 1, 1);
			} else {
				trans.transform.localScale = new Vector3 (1, 1, 1);
				trans.GetComponent<SpriteRenderer> ().sprite = Resources.Load ("menu_ui/profile/char/" + list_head [index].id, typeof(Sprite)) as Sprite;
				// Heads owned by this save draw at full colour, the rest at half brightness.
				if (SaveController.GetInstance ().save [no].charList.Contains (list_head [index].id)) {
					trans.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
				} else {
					trans.GetComponent<SpriteRenderer> ().color = new Color (0.5f, 0.5f, 0.5f, 1f);
				}
			}
		}
	}
}

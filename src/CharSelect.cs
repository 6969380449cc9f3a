/*
 * Picks a profile head from the character window: hides the window, rebuilds the list of Head-type
 * goods, and maps this slot to index page*12 + no. Only an owned head is stored as charHead, saved
 * and shown in the profile; slots past the list end or unowned heads change nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharSelect : MonoBehaviour {
	public int no;

	public CharSelect() {}

	void Start () {}
	
	void Update () {}

	void OnMouseUpAsButton(){
		CharWindowSprite ws = CharWindowSprite.instance;
		ws.transform.localScale = new Vector3 (0, 1, 1);

		List<Goods> list_all = GoodsController.GetInstance ().GetAllGoods ();
		List<Goods> list_head = new List<Goods> ();
		foreach (Goods g in list_all) {
			if (g.type == Type.Head) {
				list_head.Add (g);
			}
		}

		int index = ws.page * 12 + no;

		if (index >= list_head.Count) return;

		if (SaveController.GetInstance ().GetSave ().charList.Contains (list_head [index].id)) {
			SaveController.GetInstance ().GetSave ().charHead = list_head [index].id;
			SaveController.GetInstance ().Save ();
			MainMenu.menu.UpdateProfile ();
		} else {
			return;
		}
	}
}

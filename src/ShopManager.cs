using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop on Canvas/shop: 12 slots (goods/0 to goods/11) a page, goods for sale while buy is true,
/// owned goods otherwise; select is the chosen slot, -1 for none.
/// </summary>
public class ShopManager : MonoBehaviour {
	public static ShopManager instance;
	public int select = -1;
	public int page = 0;
	public bool buy = true;

	void Awake () {
		instance = this;
	}

	public void InitThis() {
		page = 0;
		Tab (true);
	}

	/// <summary>
	/// The two tabs: for sale (true) and owned (false).
	/// </summary>
	public void Tab(bool buy) {
		this.buy = buy;
		select = -1;
		GameObject.Find ("Canvas/shop/right/Text").GetComponent<Text> ().text = string.Empty;
		RefreshThis ();
		RefreshSelect ();
	}

	/// <summary>
	/// Same filters and order as ClickGoods and Buttons.ShopBuy; slots past the end are hidden.
	/// </summary>
	public void RefreshThis() {
		List<string> list_save_charList = SaveController.GetInstance ().GetSave ().charList;
		List<Goods> list_goods = new List<Goods> ();
		foreach (Goods g in GoodsController.GetInstance ().GetAllGoods ()) {
			if ((list_save_charList.Contains (g.id) != buy) && (g.seed != -1)) {
				list_goods.Add (g);
			}
		}
		for (int j = 0; j < 12; j++) {
			Transform trans = transform.Find ("goods/" + j);
			int index = page * 12 + j;
			if (index >= list_goods.Count) {
				trans.localScale = new Vector3 (0, 1, 1);
			} else {
				trans.localScale = new Vector3 (1, 1, 1);
				trans.GetComponent<SpriteRenderer> ().sprite = Resources.Load ("menu_ui/goods/" + list_goods [index].id, typeof(Sprite)) as Sprite;
				trans.Find ("Text").GetComponent<Text> ().text = list_goods [index].seed.ToString ();
			}
		}
	}

	/// <summary>
	/// The selected slot shows at full colour, the others dimmed.
	/// </summary>
	public void RefreshSelect() {
		for (int j = 0; j < 12; j++) {
			float c = j == select ? 1f : 0.6f;
			transform.Find ("goods/" + j).GetComponent<SpriteRenderer> ().color = new Color (c, c, c, 1f);
		}
	}
}

/*
 * Toggles selection of shop slot no and shows its localized description. Clicking the selected
 * slot clears selection and text; clicking another selects it, rebuilds the list the current shop
 * mode shows (unowned goods in buy mode, owned goods otherwise, both excluding seed -1) and looks
 * up index page*12 + select.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClickGoods : MonoBehaviour {
	public int no;

	public ClickGoods() {}

	void Start () {}
	
	void Update () {}

	void OnMouseUpAsButton(){
		if (ShopManager.instance.buy) {
			if (ShopManager.instance.select == no) {
				// -1 marks no selection, which ShopBuy treats as nothing to buy.
				ShopManager.instance.select = -1;
				ShopManager.instance.RefreshSelect ();
				GameObject.Find("Canvas/shop/right/Text").GetComponent<Text>().text = string.Empty;
			} else {
				ShopManager.instance.select = no;
				ShopManager.instance.RefreshSelect ();

				Save save = SaveController.GetInstance().GetSave();
				List<Goods> list_goods = GoodsController.GetInstance().GetAllGoods();
				List<string> list_save_charList = save.charList;
				List<Goods> list_goods_selling = new List<Goods>();
				foreach (Goods g in list_goods) {
					if ((!list_save_charList.Contains (g.id)) && (g.seed != -1)) {
						list_goods_selling.Add (g);
					}
				}
				// A slot past the list end stays selected but leaves the previous text in place.
				if (ShopManager.instance.page * 12 + ShopManager.instance.select < list_goods_selling.Count) {
					GameObject.Find ("Canvas/shop/right/Text").GetComponent<Text> ().text = Localization.Get ("info_goods_" + list_goods_selling [ShopManager.instance.page * 12 + ShopManager.instance.select].id);
				}
			}
		} else {
			if (ShopManager.instance.select == no) {
				ShopManager.instance.select = -1;
				ShopManager.instance.RefreshSelect ();
				GameObject.Find("Canvas/shop/right/Text").GetComponent<Text>().text = string.Empty;
			} else {
				ShopManager.instance.select = no;
				ShopManager.instance.RefreshSelect ();

				Save save = SaveController.GetInstance().GetSave();
				List<Goods> list_goods = GoodsController.GetInstance().GetAllGoods();
				List<string> list_save_charList = save.charList;
				List<Goods> list_goods_have = new List<Goods>();
				foreach (Goods g in list_goods) {
					// This filter is the inverse of the buy filter, so indices here refer to owned
					// goods.
					if ((list_save_charList.Contains (g.id)) && (g.seed != -1)) {
						list_goods_have.Add (g);
					}
				}
				if (ShopManager.instance.page * 12 + ShopManager.instance.select < list_goods_have.Count) {
					// Description keys are info_goods_ followed by the goods id.
					GameObject.Find ("Canvas/shop/right/Text").GetComponent<Text> ().text = Localization.Get ("info_goods_" + list_goods_have [ShopManager.instance.page * 12 + ShopManager.instance.select].id);
				}
			}
		}
	}
}

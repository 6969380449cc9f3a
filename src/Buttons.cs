/*
 * UI button handlers for the main menu, shop and fast game area screens. Each handler does nothing
 * while AnimationMonitor reports a running animation; otherwise it plays an exit clip on the
 * Canvas Animation and usually queues the next screen's entry clip through
 * AnimationMonitor.SetNext, so the transition chains once the exit ends. Most also play the shared
 * button sound via CameraSprite. ShopBuy reads the shared ShopManager page and selection, deducts
 * the goods' seed cost from the current save and refreshes the shop and profile views.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Buttons : MonoBehaviour {
	public Buttons (){}

	public void Campaign() {
		if (!AnimationMonitor.IsPlaying ()) {
			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play ("menu_moveout");
			AnimationMonitor.SetNext ("area_movein");
			CameraSprite.instance.PlaySound (SoundController.GetInstance().audio_button);
		}
	}

	public void FastGame() {
		if (!AnimationMonitor.IsPlaying ()) {
			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play ("menu_moveout");
			AnimationMonitor.SetNext ("area_select_fast_movein");
			// The start button stays disabled until HeroSelect enables it when a hero is picked.
			GameObject.Find ("area_select_fast/area_select_down/start").GetComponent<Button> ().interactable = false;

			CameraSprite.instance.PlaySound (SoundController.GetInstance().audio_button);
		}
	}

	public void Shop() {
		if (!AnimationMonitor.IsPlaying ()) {
			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play ("menu_moveout");
			AnimationMonitor.SetNext ("shop_movein");
			ShopManager.instance.InitThis ();

			CameraSprite.instance.PlaySound (SoundController.GetInstance().audio_button);
		}
	}

	public void AreaSelectFastReturnToMenu() {
		if (!AnimationMonitor.IsPlaying ()) {
			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play ("area_select_fast_moveout");
			AnimationMonitor.SetNext ("menu_movein");

			CameraSprite.instance.PlaySound (SoundController.GetInstance().audio_button);
		}
	}

	/// <summary>
	/// No next clip is queued: only the totem panel slides out and the area screen stays, so start
	/// is disabled again until a hero is chosen.
	/// </summary>
	public void ReturnToAreaSelectFast() {
		if (!AnimationMonitor.IsPlaying ()) {
			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play ("area_select_fast_totem_moveout");
			GameObject.Find ("Canvas/area_select_fast/area_select_down/start").GetComponent<Button> ().interactable = false;

			CameraSprite.instance.PlaySound (SoundController.GetInstance().audio_button);
		}
	}

	public void StartFastGame() {
		if (!AnimationMonitor.IsPlaying ()) {
			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play ("area_select_fast_start");

			CameraSprite.instance.PlaySound (SoundController.GetInstance().audio_button);
		}
	}

	public void ShopReturnToMenu() {
		if (!AnimationMonitor.IsPlaying ()) {
			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play ("shop_moveout");
			AnimationMonitor.SetNext ("menu_movein");
			ShopManager.instance.InitThis ();

			CameraSprite.instance.PlaySound (SoundController.GetInstance().audio_button);
		}
	}

	public void ShopBuy() {
		if (!AnimationMonitor.IsPlaying ()) {
			// select is -1 when nothing is chosen; then only the button sound plays.
			if (ShopManager.instance.select != -1) {
				Save save = SaveController.GetInstance().GetSave();
				CharWindowSprite ws = CharWindowSprite.instance;
				// Hides the character window by collapsing its x scale to zero.
				ws.transform.localScale = new Vector3 (0f, 1f, 1f);
				List<Goods> list_goods = GoodsController.GetInstance().GetAllGoods();
				List<string> list_save_charList = save.charList;

				List<Goods> list_goods_selling = new List<Goods> ();

				// This list must match the one the shop shows in buy mode: goods not owned and
				// with a seed price other than -1. In the other mode the method returns early,
				// skipping the button sound.
				if (ShopManager.instance.buy) {
					foreach (Goods g in list_goods) {
						if ((!list_save_charList.Contains (g.id)) && (g.seed != -1)) {
							list_goods_selling.Add (g);
						}
					}
				} else {
					return;
				}

				// Shop pages hold 12 slots, so page 1 slot 3 maps to index 15; buying needs that
				// index in range and at least that much seed in the save.
				if ((ShopManager.instance.page * 12 + ShopManager.instance.select < list_goods_selling.Count) && (SaveController.GetInstance ().GetSave ().seed >= list_goods_selling [ShopManager.instance.page * 12 + ShopManager.instance.select].seed)) {
					SaveController.GetInstance ().GetSave ().charList.Add (list_goods_selling [ShopManager.instance.page * 12 + ShopManager.instance.select].id);
					SaveController.GetInstance ().GetSave ().seed -= list_goods_selling [ShopManager.instance.page * 12 + ShopManager.instance.select].seed;
					// Saving comes before clearing the selection and refreshing, because the
					// bought item leaves the selling list and later indices shift down by one.
					SaveController.GetInstance ().Save ();
					ShopManager.instance.select = -1;
					ShopManager.instance.RefreshThis ();
					ShopManager.instance.RefreshSelect ();
					MainMenu.menu.UpdateProfile ();
				}
			}
			CameraSprite.instance.PlaySound (SoundController.GetInstance().audio_button);
		}
	}

	public void QuitGame() {
		if (!AnimationMonitor.IsPlaying ()) {
			CameraSprite.instance.PlaySound (SoundController.GetInstance().audio_button);
			Application.Quit ();
		}
	}
}

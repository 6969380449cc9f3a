/*
 * Fades a map sprite in or out over about 60 frames. Show makes it visible and raises alpha one
 * step per Update past 60, then reveals its children; Hide collapses the children at once and
 * lowers alpha until it drops below zero, then collapses the object. wake stops the work once a
 * fade ends.
 */
using UnityEngine;

public class MapSprite : MonoBehaviour {
	private float alpha = 0;
	private bool show = false;
	private bool wake = false;

	void Start () {
		alpha = 0;
		wake = false;
	}
	
	void Update () {
		if (wake) {
			if (show) {
				if (alpha <= 60) {
					alpha += 1;
					this.gameObject.GetComponent<SpriteRenderer> ().color = new Vector4 (1, 1, 1, alpha / 60f);
				} else {
					foreach (Transform child in transform) {
						child.localScale = new Vector3 (1, 1, 1);
					}
					wake = false;
				}
			} else {
				if (alpha >= 0) {
					alpha -= 1;
					this.gameObject.GetComponent<SpriteRenderer> ().color = new Vector4 (1, 1, 1, alpha / 60f);
				} else {
					transform.localScale = new Vector3 (0, 1, 1);
					wake = false;
				}
			}
		}
	}

	public void Show() {
		transform.localScale = new Vector3 (1, 1, 1);
		wake = true;
		show = true;
		alpha = 0;
	}

	public void Hide() {
		wake = true;
		show = false;
		alpha = 60f;
		foreach (Transform child in transform) {
			child.localScale = new Vector3 (0, 1, 1);
		}
	}
}

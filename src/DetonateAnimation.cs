/*
 * Steps a sprite through shared frames, then destroys its object; Init must run first to fill the
 * static arrays.
 */
using UnityEngine;
using UnityEngine.UI;

public class DetonateAnimation : MonoBehaviour {
	static Sprite[] pic;
	static int[] lag;
	public int timer;

	public static void Init () {
		pic = new Sprite[4];
		lag = new int[4];
		for (int a = 0; a < 4; a++) {
			pic[a] = Resources.Load("animation/detonate/" + a, typeof(Sprite)) as Sprite;
		}
		for (int a = 0; a < 4; a++) {
			lag[a] = 20;
		}
	}

	private void Start () {
		timer = 0;
	}

	private void Update () {
		// With lag 20 and a step of 4, the object is destroyed once timer reaches 60, on the 16th
		// Update.
		int time = 0;
		for (int a = 1; a < lag.Length; a++) {
			if (timer >= time) {
				gameObject.GetComponent<SpriteRenderer>().sprite = pic[a];
			}
			time += lag[a];
		}
		if (timer >= time) {
			Destroy(gameObject);
		}
		timer += 4;
	}
}

/*
 * Plays a boss introduction. StartAnimation sets the portrait and name, moves four frame pieces to
 * their outer positions and raises GameData.animationing. Update then advances time by one per
 * frame through three phases: a fade-and-slide-in over ms frames, a 100-frame hold, and a
 * slide-out over outMs frames. After that it restores the positions, clears animationing and hides
 * the object with an x-scale of 0. Start must run before StartAnimation, because it caches the
 * child transforms that StartAnimation uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossAnimation : MonoBehaviour {

	/// <summary>
	/// Both durations are counted in frames, since time rises by one per Update.
	/// </summary>
	private const float ms = 48;
	private const float outMs = 36;

	private bool play;
	private float time;
	private Transform left, right, up, down, head;

	private void Start () {
		left = gameObject.transform.Find("left");
		right = gameObject.transform.Find("right");
		up = gameObject.transform.Find("up");
		down = gameObject.transform.Find("down");
		head = gameObject.transform.Find("head");
	}

	private void Update () {
		if (!play) {
			return;
		}
		// At time 0 nothing changes, so the first visible movement comes on the next frame.
		if (time == 0) {

		} else if (time < ms) {	// 出場位移&淡入時間
			float rate = time / ms;
			head.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, rate);
			head.transform.localScale = new Vector3(rate, rate, 1);
			head.Find("pic").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, rate);
			head.Find("name").GetComponent<Text>().color = new Color(1, 1, 1, rate);
			// Piecewise-linear easing: a slope of 1.25 up to rate 0.5, which gives 0.625, then a
			// slope of 0.75 reaching 1. For example, rate 0.25 eases to 0.3125.
			if (rate < 0.5) {
				rate *= 1.25f;
			} else {
				rate = rate*0.75f + 0.25f;
			}
			// All four pieces meet at (960, -540). Left moves x from 172, right from 1745, up
			// moves y from -165 and down from -974.
			left.localPosition = new Vector3(172 + (960-172) * rate, -540, -1);
			right.localPosition = new Vector3(1745-(1745-960) * rate, -540, -1);
			up.localPosition = new Vector3(960, -165-(540-165) * rate, -1);
			down.localPosition = new Vector3(960, -974+(974-540) * rate, -1);
		} else if (time == ms) {
			head.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
			head.Find("pic").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
			head.Find("name").GetComponent<Text>().color = new Color(1, 1, 1, 1);
			head.transform.localScale = new Vector3(1, 1, 1);
			left.localPosition = new Vector3(960, -540, -1);
			right.localPosition = new Vector3(960, -540, -1);
			up.localPosition = new Vector3(960, -540, -1);
			down.localPosition = new Vector3(960, -540, -1);
		} else if (time < ms+100) {
		} else if (time < ms+100+outMs) {	// 離場位移&淡出時間
			// rate runs from 0 to 1 over outMs and is inverted after easing, so the pieces retrace
			// their entrance. Cleanup happens at frame 48 + 100 + 36 = 184.
			float rate = (time - ms-100) / outMs;
			if (rate < 0.5) {
				rate *= 1.25f;
			} else {
				rate = rate*0.75f + 0.25f;
			}
			rate = 1 - rate;
			left.localPosition = new Vector3(172 + (960-172) * rate, -540, -1);
			right.localPosition = new Vector3(1745-(1745-960) * rate, -540, -1);
			up.localPosition = new Vector3(960, -165-(540-165) * rate, -1);
			down.localPosition = new Vector3(960, -974+(974-540) * rate, -1);
			head.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, rate);
			head.transform.localScale = new Vector3(rate, rate, 1);
			head.Find("pic").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, rate);
			head.Find("name").GetComponent<Text>().color = new Color(1, 1, 1, rate);
		} else if (time == ms+100+outMs) {
			left.localPosition = new Vector3(172, -540, -1);
			right.localPosition = new Vector3(1745, -540, -1);
			up.localPosition = new Vector3(960, -165, -1);
			down.localPosition = new Vector3(960, -974, -1);
			play = false;
			GameData.GetInstance().animationing = false;
			this.transform.localScale = new Vector3(0, 1, 1);
		}
		time++;
	}

	public void StartAnimation (string bossId) {
		head.Find("pic").GetComponent<SpriteRenderer>().sprite = Resources.Load("chars/head/" + bossId, typeof(Sprite)) as Sprite;
		head.Find("name").GetComponent<Text>().text = Localization.Get("name_monster_" + bossId);
		play = true;
		GameData.GetInstance().animationing = true;
		time = 0;

		// The frame pieces are reset here as well, so a replay always starts from the outer
		// positions.
		gameObject.transform.localScale = new Vector3(1, 1, 1);
		head.Find("pic").GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
		head.Find("name").GetComponent<Text>().color = new Color(1, 1, 1, 0);
		head.transform.localScale = new Vector3(0, 0, 1);
		left.localPosition = new Vector3(172, -540, -1);
		right.localPosition = new Vector3(1745, -540, -1);
		up.localPosition = new Vector3(960, -165, -1);
		down.localPosition = new Vector3(960, -974, -1);
	}
}

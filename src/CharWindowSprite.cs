/*
 * Registers itself as the shared character window on Start, keeps its page and position offset,
 * and collapses while any animation plays.
 */
using UnityEngine;

public class CharWindowSprite : MonoBehaviour {
	public static Vector3 pos = new Vector3(98, -347, -7);

	public static CharWindowSprite instance;
	public int page = 0;

	public CharWindowSprite() {}

	void Start () {
		instance = this;
	}
	
	void Update () {
		if (AnimationMonitor.IsPlaying ()) {
			gameObject.transform.localScale = new Vector3 (0, 1, 1);
		}
	}
}

/*
 * Registers itself as the shared delete window on Start, holds the dialog offset, and collapses
 * while any animation plays.
 */
using UnityEngine;

public class DeleteWindowSprite : MonoBehaviour {
	public static Vector3 pos = new Vector3(38, -169, -7);

	public static DeleteWindowSprite instance;
	public int page = 0;

	public DeleteWindowSprite() {}

	void Start () {
		instance = this;
	}
	
	void Update () {
		if (AnimationMonitor.IsPlaying ()) {
			gameObject.transform.localScale = new Vector3 (0, 1, 1);
		}
	}
}

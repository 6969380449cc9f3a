/*
 * Tracks whether canvas animations are running with a start/end counter, and holds one queued clip
 * name that the Canvas Animation plays when an animation ends.
 */
using UnityEngine;

public class AnimationMonitor {
	private static string next = string.Empty;
	private static bool isPlaying = false;

	private static int counter = 0;

	public AnimationMonitor () {}

	public static void StartAnimation() {
		counter += 1;
		isPlaying = true;
	}

	public static void EndAnimation() {
		counter -= 1;
		// Clamping stops extra end calls from driving the count negative.
		if (counter <= 0) {
			counter = 0;
			isPlaying = false;
		}

		if (!next.Equals (string.Empty)) {
			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play (next);
			next = string.Empty;
		}
	}

	public static void SetNext(string name) {
		next = name;
	}

	public static bool IsPlaying() {
		return isPlaying;
	}
}

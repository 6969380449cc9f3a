/*
 * On click, if no animation runs, plays the fast area exit clip and queues the menu entry clip to
 * play when it ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class AreaSelectFastReturnToMenu : MonoBehaviour {
	void Start () {}

	void Update () {}

	void OnMouseUpAsButton(){
		if (!AnimationMonitor.IsPlaying ()) {
			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play ("area_select_fast_moveout");
			AnimationMonitor.SetNext ("menu_movein");
		}
	}
}

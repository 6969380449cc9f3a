/*
 * On click, if idle, plays the menu exit, queues the fast area entry, stores this name as
 * MenuData.map and shows the matching map sprite.
 */
using UnityEngine;

public class FastAreaSelect : MonoBehaviour {
	void Start () {}
	
	void Update () {}

	void OnMouseUpAsButton(){
		if (!AnimationMonitor.IsPlaying ()) {
			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play ("menu_moveout");
			AnimationMonitor.SetNext ("area_select_fast_movein");
			MenuData.map = name;
			GameObject.Find ("Canvas/level_select/maps/map_" + name).GetComponent<MapSprite> ().Show ();
		}
	}
}

/*
 * On click, if no animation runs, plays the area exit clip, queues level entry, stores this
 * object's name as MenuData.map and shows the map_ sprite with that name.
 */
using UnityEngine;
using UnityEngine.UI;

public class AreaSelect : MonoBehaviour {

	void Start () {}

	void Update () {}

	void OnMouseUpAsButton(){
		if (!AnimationMonitor.IsPlaying ()) {
			Animation animation = GameObject.Find ("Canvas").GetComponent<Animation> ();
			animation.Play ("area_moveout");
			AnimationMonitor.SetNext ("level_movein");
			MenuData.map = name;
			GameObject.Find ("Canvas/level_select/maps/map_" + name).GetComponent<MapSprite> ().Show ();
		}
	}
}

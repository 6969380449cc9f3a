/*
 * On click, hides the delete profile dialog by collapsing its x scale.
 */
using UnityEngine;

public class DeleteCancel : MonoBehaviour {
	public DeleteCancel() {}

	void Start () {}
	
	void Update () {}

	void OnMouseUpAsButton(){
		GameObject.Find ("Canvas/menu/delete_profile").transform.localScale = new Vector3 (0, 1, 1);
	}
}

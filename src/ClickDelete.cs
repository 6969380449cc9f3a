/*
 * If profile slot no holds a save, records no in SaveDelete and shows the delete dialog beside
 * this object, offset by DeleteWindowSprite.pos.
 */
using UnityEngine;

public class ClickDelete : MonoBehaviour {
	public int no;

	public ClickDelete() {}

	void Start () {}
	
	void Update () {}

	void OnMouseUpAsButton(){
		if (SaveController.GetInstance ().save [no] != null) {
			SaveDelete.no = no;
			GameObject.Find ("Canvas/menu/delete_profile").transform.position = gameObject.transform.position + DeleteWindowSprite.pos;
			GameObject.Find ("Canvas/menu/delete_profile").transform.localScale = new Vector3 (1, 1, 1);
		}
	}
}

using System.IO;
using UnityEngine;

/// <summary>
/// The confirm button of Canvas/menu/delete_profile; no is the profile ClickDelete chose.
/// </summary>
public class SaveDelete : MonoBehaviour {
	public static int no;

	void OnMouseUpAsButton(){
		SaveController.GetInstance ().save [no] = null;
		File.Delete (SaveController.FileName (no));
		GameObject.Find ("Canvas/menu/delete_profile").transform.localScale = new Vector3 (0, 1, 1);
		MainMenu.menu.UpdateProfile ();
	}
}

/*
 * Stores the clicked button's number as the shared game speed, then shows the matching x1, x2 or
 * x4 sprite under Canvas/up/speed and hides the other two by setting their alpha to 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpeedController : MonoBehaviour {

	/// <summary>
	/// Speed value written on click; only 1, 2 and 4 have matching indicator sprites.
	/// </summary>
	public int no;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnMouseUpAsButton(){
		GameData.GetInstance().speed = no;
		// The speed is stored before this switch, so any other value still changes the speed but
		// leaves all three indicators as they were.
		switch(no){
		case 1:
			GameObject.Find("Canvas/up/speed/x1").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
			GameObject.Find("Canvas/up/speed/x2").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
			GameObject.Find("Canvas/up/speed/x4").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
			break;
		case 2:
			GameObject.Find("Canvas/up/speed/x1").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
			GameObject.Find("Canvas/up/speed/x2").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
			GameObject.Find("Canvas/up/speed/x4").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
			break;
		case 4:
			GameObject.Find("Canvas/up/speed/x1").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
			GameObject.Find("Canvas/up/speed/x2").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,0f);
			GameObject.Find("Canvas/up/speed/x4").GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
			break;
		}
	}
}

/*
 * Runs the sword resource button and the shared sword count. Each frame the sprite is shown only
 * while selected resource 1 is active, and the count is written to a label. A click toggles the
 * selection between 1 and 0, but is ignored while paused or animating. The static SwordUp changes
 * the count, keeps it at or above zero, and spawns a marker under Canvas/down/add that shows an up
 * or down sprite with the signed amount.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwordsControllor : MonoBehaviour {
	/// <summary>
	/// Loaded in Start and shared by every instance; SwordUp reads them statically, so a call
	/// before any Start leaves the marker sprite null.
	/// </summary>
	private static Sprite up;
	private static Sprite down;

	void Start () {
		up = Resources.Load("enlist/up", typeof(Sprite)) as Sprite;
		down = Resources.Load("enlist/down", typeof(Sprite)) as Sprite;


	}
	void Update () {
		if(GameData.GetInstance().selectedResourse != 1){
			gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,0);
		}else{
			gameObject.GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,1);
		}

		// The cast truncates the fractional count, e.g. 3.7 swords shows as "3".
		GameObject.Find("Canvas/down/Canvas/sword").GetComponent<UnityEngine.UI.Text>().text = ((int)GameData.GetInstance().resourseSwords).ToString();
	}

	public void OnMouseUpAsButton(){
		if(GameData.GetInstance().pause || GameData.GetInstance().animationing){
			return;
		}

		if(GameData.GetInstance().selectedResourse != 1){
			GameData.GetInstance().selectedResourse = 1;
			GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_resource_select);
		}else{
			GameData.GetInstance().selectedResourse = 0;
		}
	}

	public static void SwordUp(float num){
		GameData.GetInstance().resourseSwords += num;

		// A count of 2 with num -5 gives -3, which is stored as 0, while the marker below still
		// shows -5.
		if(GameData.GetInstance().resourseSwords < 0){
			GameData.GetInstance().resourseSwords = 0;
		}

		// A zero amount spawns no marker. Both branches build the same object tree at the same
		// local position and differ only in sprite and text sign.
		if(num > 0){
			var add = GameObject.Find("Canvas/down/add");
			var temp = new GameObject("temp");
			var position = new Vector3(817, -46, -10);
			temp.transform.parent = add.transform;
			temp.transform.localPosition = position;

			temp.AddComponent<HpSprite>();


			temp.AddComponent<SpriteRenderer>();
			temp.GetComponent<SpriteRenderer>().sprite = up;

			var numberText = new GameObject("number");
			numberText.transform.parent = temp.transform;
			numberText.AddComponent<UnityEngine.UI.Text>();
			// Positive amounts get an explicit plus sign; negative ones already carry their minus
			// from ToString.
			numberText.GetComponent<UnityEngine.UI.Text>().text = ("+" + num.ToString());
			numberText.GetComponent<UnityEngine.UI.Text>().font = GameData.font;
			numberText.GetComponent<UnityEngine.UI.Text>().color = new Color(0,0,0);
			numberText.GetComponent<UnityEngine.UI.Text>().fontSize = 20;
			numberText.GetComponent<UnityEngine.UI.Text>().alignment = TextAnchor.MiddleCenter;
			numberText.transform.localPosition = new Vector3(0,0,0);
		}
		if(num < 0){
			var add = GameObject.Find("Canvas/down/add");
			var temp = new GameObject("temp");
			var position = new Vector3(817, -46, -10);
			temp.transform.parent = add.transform;
			temp.transform.localPosition = position;

			temp.AddComponent<HpSprite>();


			temp.AddComponent<SpriteRenderer>();
			temp.GetComponent<SpriteRenderer>().sprite = down;

			var numberText = new GameObject("number");
			numberText.transform.parent = temp.transform;
			numberText.AddComponent<UnityEngine.UI.Text>();
			numberText.GetComponent<UnityEngine.UI.Text>().text = (num.ToString());
			numberText.GetComponent<UnityEngine.UI.Text>().font = GameData.font;
			numberText.GetComponent<UnityEngine.UI.Text>().color = new Color(0,0,0);
			numberText.GetComponent<UnityEngine.UI.Text>().fontSize = 20;
			numberText.GetComponent<UnityEngine.UI.Text>().alignment = TextAnchor.MiddleCenter;
			numberText.transform.localPosition = new Vector3(0,0,0);
		}
	}
}

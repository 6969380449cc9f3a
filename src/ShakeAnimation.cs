/*
 * Grows and fades one shared sprite, advancing by the game speed, then destroys itself; Init must
 * run first.
 */
using UnityEngine;

public class ShakeAnimation: MonoBehaviour{

	static private Sprite pic;
	public float timer;

	//============================================================
	public ShakeAnimation(){
	}

	//============================================================
	static public void Init(){

		pic = Resources.Load("animation/shake/0", typeof(Sprite)) as Sprite;
	}

	//============================================================
	private void Start(){
		// A start of 45 gives scale 0.45 and alpha 0.55; they reach 1 and 0 at timer 100, where
		// the object is destroyed.
		timer = 45;
	}
	
	//============================================================
	private void Update(){

		GetComponent<SpriteRenderer>().sprite = pic;

		transform.localScale = new Vector3(timer/100, timer/100, 1);

		// 薄く.
		GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1-timer/100);

		if(timer>=100){
			Destroy(gameObject);
		}

		// 進む.
		timer += GameData.GetInstance().speed;
	}
}

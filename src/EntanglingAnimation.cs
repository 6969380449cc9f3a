/*
 * Animates a sprite with a 15-frame intro, a loop that alternates two frames and a 15-unit outro,
 * then destroys itself. A countdown timer set by the caller drives it. Init must load the shared
 * sprite table before any instance updates.
 */
using UnityEngine;

public class EntanglingAnimation: MonoBehaviour{

	static private Sprite[] pic = new Sprite[5];
	public int timer;
	public int start;

	//============================================================
	public EntanglingAnimation(){
	}

	//============================================================
	static public void Init(){

		pic[0] = Resources.Load("animation/entangling/0", typeof(Sprite)) as Sprite;
		pic[1] = Resources.Load("animation/entangling/1", typeof(Sprite)) as Sprite;
		pic[2] = Resources.Load("animation/entangling/2", typeof(Sprite)) as Sprite;
		pic[3] = Resources.Load("animation/entangling/3", typeof(Sprite)) as Sprite;
		pic[4] = Resources.Load("animation/entangling/4", typeof(Sprite)) as Sprite;
	}

	//============================================================
	private void Start(){
		start = 15;
	}
	
	//============================================================
	private void Update(){

		// timer drops by the game speed on every Update, including during the intro.
		timer -= GameData.GetInstance().speed;

		// Intro: start values 15 to 11 show pic 0, 10 to 6 show pic 1, and 5 to 1 show pic 2.
		if(start>0){
			// 15frame.
			if(start>10){
				GetComponent<SpriteRenderer>().sprite = pic[0];
			}
			else if(start>5){
				GetComponent<SpriteRenderer>().sprite = pic[1];
			}
			else if(start>0){
				GetComponent<SpriteRenderer>().sprite = pic[2];
			}
			start--;
			return;
		}
		else{
			// 15frame.
			if(timer<15){
				// The outro mirrors the intro, from pic 2 back to pic 0, and destroys the object
				// once timer reaches 0 or below.
				if(timer>10){
					GetComponent<SpriteRenderer>().sprite = pic[2];
				}
				else if(timer>5){
					GetComponent<SpriteRenderer>().sprite = pic[1];
				}
				else if(timer>0){
					GetComponent<SpriteRenderer>().sprite = pic[0];
				}
				else{
					Destroy(gameObject);
				}
				return;
			}
			// Loop: timer 15 to 19 gives num 1 and pic 4, 20 to 24 gives pic 3, and so on every 5
			// units.
			int num = timer/5;
			num = num%2;
			GetComponent<SpriteRenderer>().sprite = pic[3 + num];
		}
	}
}

/*
 * Cycles four shared sprites every 5 timer units while a timer set by the caller counts down by
 * the game speed, then destroys itself at 0. Init must run first.
 */
using UnityEngine;

public class StunAnimation: MonoBehaviour{

	static private Sprite[] pic = new Sprite[4];
	public int timer;

	//============================================================
	public StunAnimation(){
	}
	
	//============================================================
	static public void Init(){

		pic[0] = Resources.Load("animation/stun/0", typeof(Sprite)) as Sprite;
		pic[1] = Resources.Load("animation/stun/1", typeof(Sprite)) as Sprite;
		pic[2] = Resources.Load("animation/stun/2", typeof(Sprite)) as Sprite;
		pic[3] = Resources.Load("animation/stun/3", typeof(Sprite)) as Sprite;
	}

	//============================================================
	private void Start(){
	}
	
	//============================================================
	private void Update(){

		// 5フレーム切り替え.
		int num = timer/5;
		// Timer 23 gives 23/5 = 4 and 4 % 4 = 0, so pic 0; timer 17 gives 3 and pic 3.
		num = num%4;
		GetComponent<SpriteRenderer>().sprite = pic[num];

		if(timer<=0){
			Destroy(gameObject);
		}

		// 進む.
		timer -= GameData.GetInstance().speed;
	}
}

/*
 * Plays a short fixed-length frame sequence and destroys itself; Init must load the sprites first.
 */
using UnityEngine;

public class StrikeAnimation: MonoBehaviour{

	static private Sprite[] pic;
	static private int[] lag;
	public int timer;

	//============================================================
	public StrikeAnimation(){
	}

	//============================================================
	static public void Init(){

		pic = new Sprite[4];
		lag = new int[4];
		for(int i=0 ; i<4 ; i++){
			pic[i] = Resources.Load("animation/strike/"+i, typeof(Sprite)) as Sprite;
		}
		lag[0] = 5;
		lag[1] = 5;
		lag[2] = 5;
		lag[3] = 5;
	}

	//============================================================
	private void Start(){

		timer = 0;
	}
	
	//============================================================
	private void Update(){

		// Frame start times sum lag from index 1: frame 1 from 0, frame 2 from 5, frame 3 from 10,
		// ending at 15.
		int sum = 0;
		for(int i=1 ; i<lag.Length ; i++){
			if(timer>=sum){
				gameObject.GetComponent<SpriteRenderer>().sprite = pic[i];
			}
			sum += lag[i];
		}
		// timer steps by a fixed 4 rather than the game speed, so it runs 0, 4, 8, 12, 16. That
		// shows frames 1, 1, 2 and 3, then destroys the object on the fifth Update.
		if(timer>=sum){
			Destroy(gameObject);
		}

		// 進む.
		timer += 4;
	}
}

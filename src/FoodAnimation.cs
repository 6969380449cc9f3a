/*
 * Plays a one-shot frame sequence whose frame lengths come from a shared table. It advances by the
 * game speed each Update and destroys itself after the last frame. Init must run first.
 */
using UnityEngine;

public class FoodAnimation: MonoBehaviour{

	static private Sprite[] pic;
	static private int[] lag;
	public int timer;

	//============================================================
	public FoodAnimation(){
	}

	//============================================================
	static public void Init(){

		pic = new Sprite[8];
		lag = new int[8];
		for(int i=0 ; i<8 ; i++){
			pic[i] = Resources.Load("animation/food/"+i, typeof(Sprite)) as Sprite;
		}
		lag[0] = 6;
		lag[1] = 6;
		lag[2] = 12;
		lag[3] = 12;
		lag[4] = 12;
		lag[5] = 12;
		lag[6] = 6;
		lag[7] = 6;
	}

	//============================================================
	private void Start(){

		timer = 0;
	}
	
	//============================================================
	private void Update(){

		// Shows the last frame whose start has been reached, summing lag from index 1: frame 1
		// from 0, frame 2 from 6, frame 3 from 18, up to frame 7 from 60, destroyed at 66.
		int sum = 0;
		for(int i=1 ; i<lag.Length ; i++){
			if(timer>=sum){
				gameObject.GetComponent<SpriteRenderer>().sprite = pic[i];
			}
			sum += lag[i];
		}
		if(timer>=sum){
			Destroy(gameObject);
		}

		// 進む.
		timer += GameData.GetInstance().speed;
	}
}

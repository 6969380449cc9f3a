/*
 * Plays a nine-frame sword sequence that pauses on the last tick of frame 2 until UseSword
 * releases it. It then runs to the end and destroys itself. Init must load the shared tables
 * first.
 */
using UnityEngine;

public class SwordAnimation: MonoBehaviour{

	static private Sprite[] pic;
	static private int[] lag;
	public int timer;

	//============================================================
	public SwordAnimation(){
	}

	//============================================================
	static public void Init(){

		pic = new Sprite[9];
		lag = new int[9];
		for(int i=0 ; i<9 ; i++){
			pic[i] = Resources.Load("animation/sword/"+i, typeof(Sprite)) as Sprite;
		}
		lag[0] = 7;
		lag[1] = 7;
		lag[2] = 7;
		lag[3] = 7;
		lag[4] = 7;
		lag[5] = 7;
		lag[6] = 7;
		lag[7] = 7;
		lag[8] = 7;
	}

	//============================================================
	private void Start(){

		timer = 0;
	}
	
	//============================================================
	private void Update(){
		// Frames start every 7 units from index 1: frame 1 at 0, frame 2 at 7, through frame 8 at
		// 49, destroyed at 56.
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

		// The hold point is lag[0]+lag[1]-1, which is 13.
		bool isBefore = false;
		if(timer < lag[0]+lag[1]-1){
			// ソードを動かせるのは１回だけ.
			isBefore = true;
		}

		// The timer does not advance while it sits at the hold point.
		if(timer!=lag[0]+lag[1]-1){
			// 進む.
			timer += GameData.GetInstance().speed;
		}

		// A step that would jump from below 13 to past it is clamped to 13, so a high speed cannot
		// skip the hold.
		if(isBefore && timer > lag[0]+lag[1]-1){
			// ソードが動かせるままだとループしてしまう可能性がある.
			timer = lag[0]+lag[1]-1;
		}
	}

	/// <summary>
	/// Returns true and pushes the timer past the hold only when it is waiting there; any other
	/// call changes nothing and returns false.
	/// </summary>
	public bool UseSword(){
		if(timer==lag[0]+lag[1]-1){
			timer += GameData.GetInstance().speed;
			return true;
		}
		return false;
	}
}

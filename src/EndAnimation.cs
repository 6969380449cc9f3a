/*
 * Plays a timed end-of-round sequence on this object. StartAnimation picks the win or lose sprite
 * set, writes digit texts into the frame, adds to the saved seed total and resets every child to
 * its start pose. Update then moves those children one step per frame: the left, right, up and
 * down pieces and the head ease in over the first 48 frames, everything holds until frame 138, and
 * the frame and window slide in over the next 48. Start must have found the children before
 * StartAnimation runs, because both methods use those fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndAnimation: MonoBehaviour{

	/// <summary>
	/// Only StartAnimation sets this; until then Update returns at once.
	/// </summary>
	private bool play;
	/// <summary>
	/// A frame counter kept as a float but advanced by exactly 1 per Update, so the equality checks
	/// at 0, 48 and 186 are each hit once.
	/// </summary>
	private float time;

	private Transform left, right, up, down, head;
	private Transform frame, window;

	//============================================================
	public EndAnimation(){
	}
	
	//============================================================
	private void Start(){

		// All seven children must exist under these names, because Update and StartAnimation use
		// every field without checking it.
		left = gameObject.transform.Find("left");
		right = gameObject.transform.Find("right");
		up = gameObject.transform.Find("up");
		down = gameObject.transform.Find("down");
		head = gameObject.transform.Find("head");

		frame = gameObject.transform.Find("frame");
		window = gameObject.transform.Find("window");
	}
	
	//============================================================
	private void Update(){

		if(!play){
			return;
		}

		if(time==0){
		}
		else if(time<48){
			// prop runs from 0 to just under 1, and the head's alpha and scale follow it linearly.
			float prop = time/48.0f;
			head.GetComponent<SpriteRenderer>().color = new Color(1,1,1,prop);
			head.transform.localScale = new Vector3(prop,prop,1);

			// Piecewise easing speeds the first half by 1.25 and slows the second half to 0.75x
			// plus 0.25. Both halves give 0.625 at prop 0.5, and the result reaches 1 at prop 1.
			// At time 24, left x is 172+788*0.625 = 664.5.
			if(prop<0.5){
				prop*=1.25f;
			}
			else{
				prop = prop*0.75f+0.25f;
			}
			// The offsets bring all four pieces to (960, -540) at prop 1: 172+788, 1745-785,
			// -165-375 and -974+434.
			left.localPosition  = new Vector3(172 +788 *prop, -540,  -1);
			right.localPosition = new Vector3(1745+-785*prop, -540,  -1);
			up.localPosition    = new Vector3(960,            -165+-375*prop, -1);
			down.localPosition  = new Vector3(960,            -974+ 434*prop, -1);
		}
		else if(time==48){
			// Snaps to the exact end pose, because the easing branch stops just below prop 1.
			head.GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
			head.transform.localScale = new Vector3(1,1,1);

			left.localPosition  = new Vector3(960, -540, -1);
			right.localPosition = new Vector3(960, -540, -1);
			up.localPosition    = new Vector3(960, -540, -1);
			down.localPosition  = new Vector3(960, -540, -1);
		}
		else if(time<=138){
		}
		else if(time<186){
			// Uses the same easing over frames 139 to 185; at prop 1 the frame reaches x 413 and
			// the window x 1513, the values set at time 186.
			float prop = (time-138)/48.0f;
			if(prop<0.5){
				prop*=1.25f;
			}
			else{
				prop = prop*0.75f+0.25f;
			}
			frame.localPosition  = new Vector3(-323+736*prop, -507, -10);
			window.localPosition = new Vector3(2250-737*prop, -507, -10);
		}
		else if(time==186){
			frame.localPosition  = new Vector3(413, -507, -10);
			window.localPosition = new Vector3(1513, -507, -10);
		}
		// Counting goes on past 186, but no branch moves anything after that.
		time++;
	}

	//============================================================
	public void StartAnimation(bool win){

		play = true;
		GameData.GetInstance().animationing = true;
		// Resetting to 0 restarts the sequence; the first Update only counts.
		time = 0;

		int seed = SeedController.instance.seed;
		{
			// Splits seed into decimal digits, a highest and e lowest: 12345 gives a=1, b=2, c=3,
			// d=4 and e=5, and total/0 receives the ones digit.
			int a = seed/10000;
			int b = (seed-a*10000)/1000;
			int c = (seed-a*10000-b*1000)/100;
			int d = (seed-a*10000-b*1000-c*100)/10;
			int e = (seed-a*10000-b*1000-c*100-d*10);

			frame.Find("total/0").GetComponent<Text>().text = e.ToString();
			frame.Find("total/1").GetComponent<Text>().text = d.ToString();
			frame.Find("total/2").GetComponent<Text>().text = c.ToString();
			frame.Find("total/3").GetComponent<Text>().text = b.ToString();
			frame.Find("total/4").GetComponent<Text>().text = a.ToString();
		}

		if(win){

			// 画面.
			gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/win/mask", typeof(Sprite)) as Sprite;
			left.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/win/left", typeof(Sprite)) as Sprite;
			right.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/win/right", typeof(Sprite)) as Sprite;
			up.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/win/up", typeof(Sprite)) as Sprite;
			down.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/win/down", typeof(Sprite)) as Sprite;
			head.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/win/logo", typeof(Sprite)) as Sprite;
			frame.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/win/frame", typeof(Sprite)) as Sprite;
			window.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/win/window", typeof(Sprite)) as Sprite;

			{
				int a = seed/10000;
				int b = (seed-a*10000)/1000;
				int c = (seed-a*10000-b*1000)/100;
				int d = (seed-a*10000-b*1000-c*100)/10;
				int e = (seed-a*10000-b*1000-c*100-d*10);

				frame.Find("add/0").GetComponent<Text>().text = e.ToString();
				frame.Find("add/1").GetComponent<Text>().text = d.ToString();
				frame.Find("add/2").GetComponent<Text>().text = c.ToString();
				frame.Find("add/3").GetComponent<Text>().text = b.ToString();
			}
			// On a win the lose texts are blanked, and add shows the four lowest digits of seed
			// itself.
			frame.Find("lose/0").GetComponent<Text>().text = string.Empty;
			frame.Find("lose/1").GetComponent<Text>().text = string.Empty;
			frame.Find("lose/2").GetComponent<Text>().text = string.Empty;

			// The whole seed is added to the saved total, capped at 99999, then written.
			SaveController.GetInstance().GetSave().seed += seed;
			if(SaveController.GetInstance().GetSave().seed>99999){
				SaveController.GetInstance().GetSave().seed = 99999;
			}
			SaveController.GetInstance().Save();
		}
		else{

			// 画面.
			gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/lose/mask", typeof(Sprite)) as Sprite;
			left.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/lose/left", typeof(Sprite)) as Sprite;
			right.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/lose/right", typeof(Sprite)) as Sprite;
			up.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/lose/up", typeof(Sprite)) as Sprite;
			down.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/lose/down", typeof(Sprite)) as Sprite;
			head.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/lose/logo", typeof(Sprite)) as Sprite;
			frame.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/lose/frame", typeof(Sprite)) as Sprite;
			window.GetComponent<SpriteRenderer>().sprite = Resources.Load("animation/lose/window", typeof(Sprite)) as Sprite;

			{
				// On a lose, seed is split into a truncated 40% share and the rest: seed 1234
				// gives loseseed 493 (from 493.6) and addSeed 741. lose shows the three lowest
				// digits of loseseed and add the four lowest of addSeed.
				int loseseed = (int)(seed*0.4);
				int a = loseseed/10000;
				int b = (loseseed-a*10000)/1000;
				int c = (loseseed-a*10000-b*1000)/100;
				int d = (loseseed-a*10000-b*1000-c*100)/10;
				int e = (loseseed-a*10000-b*1000-c*100-d*10);

				frame.Find("lose/0").GetComponent<Text>().text = e.ToString();
				frame.Find("lose/1").GetComponent<Text>().text = d.ToString();
				frame.Find("lose/2").GetComponent<Text>().text = c.ToString();
			}

			{
				int addSeed = seed-(int)(seed*0.4);
				int a = addSeed/10000;
				int b = (addSeed-a*10000)/1000;
				int c = (addSeed-a*10000-b*1000)/100;
				int d = (addSeed-a*10000-b*1000-c*100)/10;
				int e = (addSeed-a*10000-b*1000-c*100-d*10);

				frame.Find("add/0").GetComponent<Text>().text = e.ToString();
				frame.Find("add/1").GetComponent<Text>().text = d.ToString();
				frame.Find("add/2").GetComponent<Text>().text = c.ToString();
				frame.Find("add/3").GetComponent<Text>().text = b.ToString();
			}

			// Only the remaining share, the same value as addSeed, is added to the save before the
			// same cap.
			SaveController.GetInstance().GetSave().seed += seed-(int)(seed*0.4);
			if(SaveController.GetInstance().GetSave().seed>99999){
				SaveController.GetInstance().GetSave().seed = 99999;
			}
			SaveController.GetInstance().Save();
		}

		// Puts this object and all children in the start pose, which frame 0 leaves alone and the
		// first easing step continues from.
		gameObject.transform.localScale = new Vector3(1,1,1);

		head.transform.localScale = new Vector3(0,0,1);
		left.localPosition  = new Vector3(172,  -540,  -1);
		right.localPosition = new Vector3(1745, -540,  -1);
		up.localPosition    = new Vector3(960,  -165,  -1);
		down.localPosition  = new Vector3(960,  -974,  -1);
		frame.localPosition = new Vector3(-323, -507, -10);
		window.localPosition= new Vector3(2250, -507, -10);
	}
}

/*
 * Drives the game's HUD every frame from the shared GameData singleton: a panel of stats, skills,
 * talents and stars for whichever ally or monster is selected, a level progress bar, and timed
 * ambient chatter from a random ally. Start builds a 20 by 10 grid of invisible clickable cells
 * under this object and loads the sprites that later updates reuse. Update then refreshes skills,
 * progress, the character panel and messages in that order, but only while the game is neither
 * paused nor animating. The message timer and the recent-chatter list are static so that
 * ShowMessage, which is static too, can reset the same countdown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIController : MonoBehaviour {
	/// <summary>
	/// Countdown in Update calls before the next ambient chatter roll; 600 is about ten seconds at
	/// 60 frames per second.
	/// </summary>
	public static int textTime;
	public static int spTime;
	/// <summary>
	/// Twelve talent background sprites, indexed by talent level minus one.
	/// </summary>
	public Sprite[] talentBack;
	public static Sprite skillUp;
	public static Sprite skillUpDown;
	/// <summary>
	/// Most recent chatter lines, kept to at most six, used to avoid repeating a line that is still
	/// in the list.
	/// </summary>
	public static List<string> travel;

	/// <summary>
	/// Resets the static state, so a new scene instance starts with an empty chatter history and a
	/// full countdown.
	/// </summary>
	void Start () {
		travel= new List<string>();
		textTime=10*60;
		spTime=0;
		for(int i=0;i<20;i++)
		{
			for(int j=0;j<10;j++)
			{
				// Each cell is named "column_row", for example "3_2", and placed at (3*96,
				// -2*90-60) = (288, -240) relative to this object.
				GameObject cell = new GameObject(i.ToString()+"_"+j.ToString());
				cell.transform.parent = gameObject.transform;
				cell.AddComponent<SpriteRenderer>();
				cell.transform.localScale=new Vector3(1,1,1);
				SpriteRenderer spriterender= cell.GetComponent<SpriteRenderer>();
				Sprite pic=Resources.Load("chars/w",typeof(Sprite)) as Sprite;
				// Alpha 0 makes the cell invisible; it exists only to take clicks through its
				// collider and ClickSprite.
				spriterender.color=new Vector4(1,1,1,0);
				spriterender.sprite=pic;
				cell.AddComponent<ClickSprite>();
				BoxCollider2D box=cell.AddComponent<BoxCollider2D>();
				// The offset of half the size (48, -45) makes the 96 by 90 box extend right and
				// down from the cell's position, so neighbouring cells tile without overlap.
				box.offset= new Vector2(48,-45);
				box.size= new Vector2(96,90);
				cell.transform.localPosition= new Vector3(i*96,j*-90-60,0);
			}
		}
		talentBack = new Sprite[12];
		// Loads talent_back/1 through talent_back/12 into slots 0 to 11.
		for (int i = 0; i < 12; i++)
			talentBack[i] = Resources.Load("talent_back/" + (i + 1), typeof(Sprite)) as Sprite;
		skillUp = Resources.Load("ui/skill_up", typeof(Sprite)) as Sprite;
		skillUpDown= Resources.Load("ui/skill_up_down", typeof(Sprite)) as Sprite;
	}
	
	// Update is called once per frame
	void Update () {
		// While paused or animating, nothing runs, including the message countdown, so chatter
		// timing freezes too.
		if (GameData.GetInstance().pause || GameData.GetInstance().animationing)
			return;
		UpdateSkill();
		UpdatePosition();
		UpdateChar();
		UpdateMessage();
		GameData.GetInstance().RefreshLink();

	}

	/// <summary>
	/// Shows each skill's text and hides its icon by scaling its width to 0 when the skill is None.
	/// If both an ally and a monster are selected, the monster block runs second and its values are
	/// the ones left on screen.
	/// </summary>
	void UpdateSkill () {
		//skill1
		if(GameData.GetInstance().selectedAlly!=null)
		{
			Ally ally = GameData.GetInstance().selectedAlly;
			if (ally.skill1 == Creature.Skill.None)
			{
				GameObject.Find("Canvas/down/Canvas/skill1").GetComponent<Text>().text = string.Empty;
				GameObject.Find("Canvas/down/skill1").transform.localScale = new Vector3(0, 1, 1);
			}
			else
			{
				GameObject.Find("Canvas/down/Canvas/skill1").GetComponent<Text>().text = ally.GetSkill1().ToString();
				GameObject.Find("Canvas/down/skill1").transform.localScale = new Vector3(1, 1, 1);
			}
			//skill2
			if (ally.skill2 == Creature.Skill.None)
			{
				GameObject.Find("Canvas/down/Canvas/skill2").GetComponent<Text>().text = string.Empty;
				GameObject.Find("Canvas/down/skill2").transform.localScale = new Vector3(0, 1, 1);
			}
			else
			{
				GameObject.Find("Canvas/down/Canvas/skill2").GetComponent<Text>().text = ally.GetSkill2().ToString();
				GameObject.Find("Canvas/down/skill2").transform.localScale = new Vector3(1, 1, 1);
			}
		}
		if(GameData.GetInstance().selectedMonster!=null)
		{
			Monster monster=GameData.GetInstance().selectedMonster;
			if (monster.skill1 == Creature.Skill.None)
			{
				GameObject.Find("Canvas/down/Canvas/skill1").GetComponent<Text>().text = string.Empty;
				GameObject.Find("Canvas/down/skill1").transform.localScale = new Vector3(0, 1, 1);
			}
			else
			{
				GameObject.Find("Canvas/down/Canvas/skill1").GetComponent<Text>().text = monster.GetSkill1().ToString();
				GameObject.Find("Canvas/down/skill1").transform.localScale = new Vector3(1, 1, 1);
			}
			//skill2
			if (monster.skill2 == Creature.Skill.None)
			{
				GameObject.Find("Canvas/down/Canvas/skill2").GetComponent<Text>().text = string.Empty;
				GameObject.Find("Canvas/down/skill2").transform.localScale = new Vector3(0, 1, 1);
			}
			else
			{
				GameObject.Find("Canvas/down/Canvas/skill2").GetComponent<Text>().text = monster.GetSkill2().ToString();
				GameObject.Find("Canvas/down/skill2").transform.localScale = new Vector3(1, 1, 1);
			}

		}
	}

	/// <summary>
	/// Integer percent of level progress: with 37 of 200, 3700/200 gives 18, so the bar's width
	/// scale is 0.18. Any result of 0 is raised to 1, so the bar never fully disappears.
	/// </summary>
	void UpdatePosition () {
		int percent=GameData.GetInstance().levelProcess*100/GameData.GetInstance().levelMaxProcess;
		
		if(percent==0)
			percent=1;
		SpriteRenderer sprite=GameObject.Find("Canvas/up/process/inner").GetComponent<SpriteRenderer>();
		sprite.transform.localScale=new Vector3(percent/100f,1,1);
	}
	
	/// <summary>
	/// Fills the lower panel from the selected ally, or from the selected monster only when no ally
	/// is selected. With neither selected the panel keeps whatever it last showed.
	/// </summary>
	void UpdateChar () {
		Text lv = GameObject.Find("Canvas/down/Canvas/lv").GetComponent<Text>();
		Text atk = GameObject.Find("Canvas/down/Canvas/atk").GetComponent<Text>();
		Text spd = GameObject.Find("Canvas/down/Canvas/spd").GetComponent<Text>();
		Text def = GameObject.Find("Canvas/down/Canvas/def").GetComponent<Text>();
		Text luk = GameObject.Find("Canvas/down/Canvas/luk").GetComponent<Text>();
		Text hpValue = GameObject.Find("Canvas/down/Canvas/hp").GetComponent<Text>();
		Transform hpBar = GameObject.Find("Canvas/down/hp").transform;
		Text expValue = GameObject.Find("Canvas/down/Canvas/exp").GetComponent<Text>();
		Transform expBar = GameObject.Find("Canvas/down/exp").transform;

		if(GameData.GetInstance().selectedAlly!=null)
		{
			lv.text = GameData.GetInstance().selectedAlly.level.ToString();
			atk.text = GameData.GetInstance().selectedAlly.GetAtk().ToString();
			spd.text = GameData.GetInstance().selectedAlly.GetSpd().ToString();
			def.text = GameData.GetInstance().selectedAlly.GetDef().ToString();
			luk.text = GameData.GetInstance().selectedAlly.GetLuk().ToString();
			hpValue.text = GameData.GetInstance().selectedAlly.GetHp().ToString() + "/" + GameData.GetInstance().selectedAlly.GetMaxHp().ToString();
			if (GameData.GetInstance().selectedAlly.GetMaxHp() == 0)
				Debug.Log("there");
			// Bar widths are plain ratios: 30 of 120 hp gives a width scale of 0.25.
			hpBar.localScale = new Vector3((float)GameData.GetInstance().selectedAlly.GetHp() / (float)GameData.GetInstance().selectedAlly.GetMaxHp(), 1, 1);
			expValue.text = GameData.GetInstance().selectedAlly.exp.ToString() + "/" + GameData.GetInstance().selectedAlly.GetNextLevel().ToString();
			expBar.localScale = new Vector3((float)GameData.GetInstance().selectedAlly.exp / (float)GameData.GetInstance().selectedAlly.GetNextLevel(), 1, 1);

			// Shows the first monsterDatum.level of the twelve stars and hides the rest by zero
			// width; level 4 shows stars 0 to 3.
			for (int i = 0; i < 12; i++)
			{
				Transform star= GameObject.Find("Canvas/down/stars/"+i).transform;
				if (i<GameData.GetInstance().selectedAlly.monsterDatum.level)
					star.localScale = new Vector3(1, 1, 1);
				else
					star.localScale = new Vector3(0, 1, 1);
			}

			// A talent's level selects its background, so level 3 uses talentBack[2]; an empty
			// slot gets the first background, no icon and a dash.
			if (GameData.GetInstance().selectedAlly.talent1.talent != TalentType.None)
			{
				GameObject.Find("Canvas/down/talent0").GetComponent<SpriteRenderer>().sprite = GameData.GetInstance().selectedAlly.talent1.pic;
				GameObject.Find("Canvas/down/talent0/level").GetComponent<Text>().text = GameData.GetInstance().selectedAlly.talent1.level.ToString();
				GameObject.Find("Canvas/down/talent0/back").GetComponent<SpriteRenderer>().sprite = talentBack[GameData.GetInstance().selectedAlly.talent1.level - 1];
			}
			else
			{
				GameObject.Find("Canvas/down/talent0/back").GetComponent<SpriteRenderer>().sprite = talentBack[0];
				GameObject.Find("Canvas/down/talent0").GetComponent<SpriteRenderer>().sprite = null;
				GameObject.Find("Canvas/down/talent0/level").GetComponent<Text>().text = "-";
			}
			
			if (GameData.GetInstance().selectedAlly.talent2.talent != TalentType.None)
			{
				GameObject.Find("Canvas/down/talent1").GetComponent<SpriteRenderer>().sprite = GameData.GetInstance().selectedAlly.talent2.pic;
				GameObject.Find("Canvas/down/talent1/level").GetComponent<Text>().text = GameData.GetInstance().selectedAlly.talent2.level.ToString();
				GameObject.Find("Canvas/down/talent1/back").GetComponent<SpriteRenderer>().sprite = talentBack[GameData.GetInstance().selectedAlly.talent2.level - 1];
			}
			else
			{
				GameObject.Find("Canvas/down/talent1/back").GetComponent<SpriteRenderer>().sprite = talentBack[0];
				GameObject.Find("Canvas/down/talent1").GetComponent<SpriteRenderer>().sprite = null;
				GameObject.Find("Canvas/down/talent1/level").GetComponent<Text>().text = "-";
			}

			if (GameData.GetInstance().selectedAlly.talent3.talent != TalentType.None)
			{
				GameObject.Find("Canvas/down/talent2").GetComponent<SpriteRenderer>().sprite = GameData.GetInstance().selectedAlly.talent3.pic;
				GameObject.Find("Canvas/down/talent2/level").GetComponent<Text>().text = GameData.GetInstance().selectedAlly.talent3.level.ToString();
				GameObject.Find("Canvas/down/talent2/back").GetComponent<SpriteRenderer>().sprite = talentBack[GameData.GetInstance().selectedAlly.talent3.level - 1];
			}
			else
			{
				GameObject.Find("Canvas/down/talent2/back").GetComponent<SpriteRenderer>().sprite = talentBack[0];
				GameObject.Find("Canvas/down/talent2").GetComponent<SpriteRenderer>().sprite = null;
				GameObject.Find("Canvas/down/talent2/level").GetComponent<Text>().text = "-";
			}

			// The arrow sprite follows the global skillSpread flag, and only the ally branch sets
			// it, so a selected monster keeps whichever arrow was last shown.
			GameObject.Find("Canvas/down/talent3/level").GetComponent<Text>().text = GameData.GetInstance().selectedAlly.spreadLevel.ToString();
			if (GameData.GetInstance().skillSpread)
				GameObject.Find("Canvas/down/talent3/arrow").GetComponent<SpriteRenderer>().sprite = skillUpDown;
			else
				GameObject.Find("Canvas/down/talent3/arrow").GetComponent<SpriteRenderer>().sprite = skillUp;
			
			// Builds the line from two localized pieces around the sp count, for example the
			// "sys_info_sp" text, a space, 5, then the "sys_info_point" text.
			GameObject.Find("Canvas/down/info/name").GetComponent<Text>().text = Localization.Get("sys_info_sp")+" " + GameData.GetInstance().selectedAlly.sp.ToString()+Localization.Get("sys_info_point");
		}
		else if (GameData.GetInstance().selectedMonster != null)
		{
			lv.text = GameData.GetInstance().selectedMonster.level.ToString();
			atk.text = GameData.GetInstance().selectedMonster.GetAtk().ToString();
			spd.text = GameData.GetInstance().selectedMonster.GetSpd().ToString();
			def.text = GameData.GetInstance().selectedMonster.GetDef().ToString();
			luk.text = GameData.GetInstance().selectedMonster.GetLuk().ToString();
			hpValue.text = GameData.GetInstance().selectedMonster.GetHp().ToString() + "/" + GameData.GetInstance().selectedMonster.GetMaxHp().ToString();
			hpBar.localScale = new Vector3((float)GameData.GetInstance().selectedMonster.GetHp() / (float)GameData.GetInstance().selectedMonster.GetMaxHp(), 1, 1);
			expValue.text = GameData.GetInstance().selectedMonster.exp.ToString() + "/" + GameData.GetInstance().selectedMonster.GetNextLevel().ToString();
			expBar.localScale = new Vector3((float)GameData.GetInstance().selectedMonster.exp / (float)GameData.GetInstance().selectedMonster.GetNextLevel(), 1, 1);


			for (int i = 0; i < 12; i++)
			{
				Transform star = GameObject.Find("Canvas/down/stars/" + i).transform;
				if (i < GameData.GetInstance().selectedMonster.monsterDatum.level)
					star.localScale = new Vector3(1, 1, 1);
				else
					star.localScale = new Vector3(0, 1, 1);
			}

			if (GameData.GetInstance().selectedMonster.talent1.talent != TalentType.None)
			{
				GameObject.Find("Canvas/down/talent0").GetComponent<SpriteRenderer>().sprite = GameData.GetInstance().selectedMonster.talent1.pic;
				GameObject.Find("Canvas/down/talent0/level").GetComponent<Text>().text = GameData.GetInstance().selectedMonster.talent1.level.ToString();
				GameObject.Find("Canvas/down/talent0/back").GetComponent<SpriteRenderer>().sprite = talentBack[GameData.GetInstance().selectedMonster.talent1.level - 1];
			}
			else
			{
				GameObject.Find("Canvas/down/talent0").GetComponent<SpriteRenderer>().sprite = null;
				GameObject.Find("Canvas/down/talent0/back").GetComponent<SpriteRenderer>().sprite =talentBack[0];
				GameObject.Find("Canvas/down/talent0/level").GetComponent<Text>().text = "-";
			}

			if (GameData.GetInstance().selectedMonster.talent2.talent != TalentType.None)
			{
				GameObject.Find("Canvas/down/talent1").GetComponent<SpriteRenderer>().sprite = GameData.GetInstance().selectedMonster.talent2.pic;
				GameObject.Find("Canvas/down/talent1/level").GetComponent<Text>().text = GameData.GetInstance().selectedMonster.talent2.level.ToString();
				GameObject.Find("Canvas/down/talent1/back").GetComponent<SpriteRenderer>().sprite = talentBack[GameData.GetInstance().selectedMonster.talent2.level - 1];
			}
			else
			{
				GameObject.Find("Canvas/down/talent1").GetComponent<SpriteRenderer>().sprite = null;
				GameObject.Find("Canvas/down/talent1/back").GetComponent<SpriteRenderer>().sprite = talentBack[0];
				GameObject.Find("Canvas/down/talent1/level").GetComponent<Text>().text = "-";
			}

			if (GameData.GetInstance().selectedMonster.talent3.talent != TalentType.None)
			{
				GameObject.Find("Canvas/down/talent2").GetComponent<SpriteRenderer>().sprite = GameData.GetInstance().selectedMonster.talent3.pic;
				GameObject.Find("Canvas/down/talent2/level").GetComponent<Text>().text = GameData.GetInstance().selectedMonster.talent3.level.ToString();
				GameObject.Find("Canvas/down/talent2/back").GetComponent<SpriteRenderer>().sprite = talentBack[GameData.GetInstance().selectedMonster.talent3.level - 1];
			}
			else
			{
				GameObject.Find("Canvas/down/talent2").GetComponent<SpriteRenderer>().sprite = null;
				GameObject.Find("Canvas/down/talent2/back").GetComponent<SpriteRenderer>().sprite = talentBack[0];
				GameObject.Find("Canvas/down/talent2/level").GetComponent<Text>().text = "-";
			}


			GameObject.Find("Canvas/down/talent3/level").GetComponent<Text>().text = GameData.GetInstance().selectedMonster.spreadLevel.ToString();
			GameObject.Find("Canvas/down/info/name").GetComponent<Text>().text = Localization.Get("sys_info_sp")+" " + GameData.GetInstance().selectedMonster.sp.ToString()+ Localization.Get("sys_info_point");
		}
	}

	/// <summary>
	/// Shows a line of text with the portrait loaded from chars/head/ plus the head name, and
	/// restarts the chatter countdown so ambient chatter waits a full 600 frames after it.
	/// </summary>
	public static void ShowMessage(string text, string head)
	{
		textTime = 10 * 60;
		GameObject.Find("Canvas/up/head/Text").GetComponent<Text>().text = text;
		GameObject.Find("Canvas/up/head").GetComponent<SpriteRenderer>().sprite = Resources.Load("chars/head/" + head, typeof(Sprite)) as Sprite;
	}

	/// <summary>
	/// Counts the timer down by one each frame. The zero check follows the decrement, so the frame
	/// that takes it from 1 to 0 also makes the roll.
	/// </summary>
	void UpdateMessage()
	{
		if (textTime > 0)
		{
			textTime--;
		}
		if (textTime == 0)
		{
			// During battle no chatter is chosen, but the timer is still reset below, so the next
			// try comes a full cycle later.
			if (!Battle.GetInstance().battle)
			{
				// Random.Range with integers excludes the upper bound, so ran is 0 to 99 and
				// values below 50 skip this cycle: half of all tries produce nothing.
				int ran = Random.Range(0, 100);

				if (ran < 50)
				{
					textTime = 10 * 60;
					return;
				}
				bool repeat = false;
				// Picks variant 0 or 1 and a random ally, giving a localization key such as
				// "travel1_monster_" followed by that ally's monster id.
				int randomTalking = Random.Range(0, 2);
				int randomCharacter = Random.Range(0, GameData.GetInstance().allies.Count);
				string message = Localization.Get("travel"+randomTalking+"_monster_"+GameData.GetInstance().allies[randomCharacter].monsterDatum.id);
				// Compares the chosen line against the recent ones; a match drops it for this
				// cycle rather than picking again.
				foreach (string text in travel)
				{
					if (text.Equals(message))
						repeat = true;
				}
				if (!repeat)
				{
					// Adding the seventh entry removes the oldest, so the history holds the last
					// six distinct lines.
					travel.Add(message);
					if (travel.Count > 6)
						travel.RemoveAt(0);
					// Shows the line with the ally's monster id and localized name; true and 300
					// are passed on to MessageSprite as given.
					MessageSprite.instance.New(GameData.GetInstance().allies[randomCharacter].monsterDatum.id, Localization.Get("name_monster_"+GameData.GetInstance().allies[randomCharacter].monsterDatum.id), message, true, 300);
				}
			}

			// Every path that reaches zero restarts the countdown at 600, whether or not a line
			// was shown.
			textTime = 10 * 60;
		}
	}
}

/*
 * Drives one talent or skill slot icon in the UI and holds the static rules that turn a creature's
 * three talent slots into game effects. Each frame, Update reads the selected creature from
 * GameData (an ally before a monster) and uses scale to show or hide this slot's upgrade arrow and
 * selection frame; a click calls SelectTalent, which records the slot in GameData.selectedTalent
 * and writes its description into a shared text object. Get builds a Talent from TalentData by id,
 * and the many static helpers read talent1–talent3 and index parameter0/parameter1 at level - 1.
 * Most chance effects compare a Random.Range(0, 100) roll with parameter0 as a percent, with
 * parameter1 as the size of the effect. Slots combine by taking the largest value, by letting a
 * later slot overwrite an earlier one, or by returning at the first slot that applies, and each
 * method notes which.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TalentController : MonoBehaviour
{
	/// <summary>
	/// Which slot this object shows: 1–3 are the creature's talent1–talent3, 5 and 6 are skill1 and
	/// skill2. Any other number makes Update change nothing and SelectTalent ignore the click.
	/// </summary>
	public int talent;

	// Use this for initialization
	void Start ()
	{
		

	}

	// Update is called once per frame
	void Update ()
	{
		// The selected ally takes precedence over the selected monster. With neither selected the
		// method returns before touching the icons, so arrow and frame keep whatever scale they
		// had last.
		Creature creature = null;
		if (GameData.GetInstance ().selectedAlly != null)
			creature = GameData.GetInstance ().selectedAlly;
		else if (GameData.GetInstance ().selectedMonster != null)
			creature = GameData.GetInstance ().selectedMonster;
		else
			return;

		// Talent slots 1–3 drive both an arrow and a frame; skill slots 5 and 6 further down drive
		// only a frame.
		if (talent == 1) {
			if (creature != null && creature.talent1.talent != TalentType.None) {
				
				// The arrow shows only when sp is at least the talent's level, the level is below
				// 12, and no battle is running. Example: sp 3 and level 3 shows it; level 12 hides
				// it whatever sp is. Hiding sets x scale to 0 instead of deactivating the child,
				// so Find keeps locating it.
				if (creature.sp >= creature.talent1.level && creature.talent1.level < 12 && !Battle.GetInstance ().battle)
					gameObject.transform.Find ("arrow").transform.localScale = new Vector3 (1, 1, 1);
				else
					gameObject.transform.Find ("arrow").transform.localScale = new Vector3 (0, 1, 1);

				// The frame marks the slot whose number SelectTalent last stored in
				// GameData.selectedTalent.
				if (GameData.GetInstance ().selectedTalent == 1)
					gameObject.transform.Find ("frame").transform.localScale = new Vector3 (1, 1, 1);
				else
					gameObject.transform.Find ("frame").transform.localScale = new Vector3 (0, 1, 1);
			} else {
				// An empty talent slot hides both children, so no stale arrow or frame stays on
				// screen from a creature selected earlier.
				gameObject.transform.Find ("frame").transform.localScale = new Vector3 (0, 1, 1);
				gameObject.transform.Find ("arrow").transform.localScale = new Vector3 (0, 1, 1);
			}
		} else if (talent == 2) {
			// Same rules as slot 1, applied to talent2.
			if (creature != null && creature.talent2.talent != TalentType.None) {

				if (creature.sp >= creature.talent2.level && creature.talent2.level < 12 && !Battle.GetInstance ().battle)
					gameObject.transform.Find ("arrow").transform.localScale = new Vector3 (1, 1, 1);
				else
					gameObject.transform.Find ("arrow").transform.localScale = new Vector3 (0, 1, 1);
				
				if (GameData.GetInstance ().selectedTalent == 2)
					gameObject.transform.Find ("frame").transform.localScale = new Vector3 (1, 1, 1);
				else
					gameObject.transform.Find ("frame").transform.localScale = new Vector3 (0, 1, 1);
			} else {
				gameObject.transform.Find ("frame").transform.localScale = new Vector3 (0, 1, 1);
				gameObject.transform.Find ("arrow").transform.localScale = new Vector3 (0, 1, 1);
			}
		} else if (talent == 3) {
			// Same rules as slot 1, applied to talent3.
			if (creature != null && creature.talent3.talent != TalentType.None) {

				if (creature.sp >= creature.talent3.level && creature.talent3.level < 12 && !Battle.GetInstance ().battle)
					gameObject.transform.Find ("arrow").transform.localScale = new Vector3 (1, 1, 1);
				else
					gameObject.transform.Find ("arrow").transform.localScale = new Vector3 (0, 1, 1);
				
				if (GameData.GetInstance ().selectedTalent == 3)
					gameObject.transform.Find ("frame").transform.localScale = new Vector3 (1, 1, 1);
				else
					gameObject.transform.Find ("frame").transform.localScale = new Vector3 (0, 1, 1);
			} else {
				gameObject.transform.Find ("frame").transform.localScale = new Vector3 (0, 1, 1);
				gameObject.transform.Find ("arrow").transform.localScale = new Vector3 (0, 1, 1);
			}
		} else if (talent == 5) {
			// Skill slots have no level check and no arrow; only the selection frame is driven.
			if (creature != null && creature.skill1 != Creature.Skill.None) {

				if (GameData.GetInstance ().selectedTalent == 5)
					gameObject.transform.Find ("frame").transform.localScale = new Vector3 (1, 1, 1);
				else
					gameObject.transform.Find ("frame").transform.localScale = new Vector3 (0, 1, 1);
			} else {
				// A skill of None hides the frame.
				gameObject.transform.Find ("frame").transform.localScale = new Vector3 (0, 1, 1);
			}
		} else if (talent == 6) {
			if (creature != null && creature.skill2 != Creature.Skill.None) {
				
				if (GameData.GetInstance ().selectedTalent == 6)
					gameObject.transform.Find ("frame").transform.localScale = new Vector3 (1, 1, 1);
				else
					gameObject.transform.Find ("frame").transform.localScale = new Vector3 (0, 1, 1);
			} else {
				gameObject.transform.Find ("frame").transform.localScale = new Vector3 (0, 1, 1);
			}
		} 
	}

	/// <summary>
	/// Clicks are ignored while the game is paused or an animation runs. Otherwise the selection is
	/// attempted and the sound plays, even when the slot is empty and SelectTalent changed nothing.
	/// </summary>
	void OnMouseUpAsButton() {
		if (GameData.GetInstance ().pause || GameData.GetInstance ().animationing)
			return;

		SelectTalent (talent);
		GameData.GetInstance ().PlaySound (SoundController.GetInstance ().audio_talent_select);
	}

	/// <summary>
	/// Static so it can be called without a slot object. It picks the creature the same way Update
	/// does. A filled slot stores its number in selectedTalent and replaces the info text, which is
	/// looked up by path on every call. An empty slot, a missing creature, or a number outside 1–3
	/// and 5–6 leaves both the selection and the text as they were.
	/// </summary>
	public static void SelectTalent(int no) {
		Creature creature = null;
		if (GameData.GetInstance ().selectedAlly != null)
			creature = GameData.GetInstance ().selectedAlly;
		else if (GameData.GetInstance ().selectedMonster != null)
			creature = GameData.GetInstance ().selectedMonster;
		else
			return;

		if(no == 1) {
			if (creature != null && creature.talent1.talent != TalentType.None) {
				GameData.GetInstance ().selectedTalent = 1;
				// Talent text goes through GetInfomation so its placeholders show the values for
				// the talent's current level.
				GameObject.Find ("Canvas/down/info/text").GetComponent<Text>().text = GetInfomation(creature.talent1);
			}
		} else if(no == 2) {
			if (creature != null && creature.talent2.talent != TalentType.None) {
				GameData.GetInstance ().selectedTalent = 2;
				GameObject.Find ("Canvas/down/info/text").GetComponent<Text>().text = GetInfomation(creature.talent2);
			}
		} else if (no == 3) {
			if (creature != null && creature.talent3.talent != TalentType.None) {
				GameData.GetInstance ().selectedTalent = 3;
				GameObject.Find ("Canvas/down/info/text").GetComponent<Text>().text = GetInfomation(creature.talent3);
			}
		} else if (no == 5) {
			if (creature != null && creature.skill1 != Creature.Skill.None) {
				GameData.GetInstance ().selectedTalent = 5;

				// Skill text comes straight from a localization key made of the fixed prefix and
				// the enum member name, with no placeholder filling.
				GameObject.Find ("Canvas/down/info/text").GetComponent<Text>().text = Localization.Get("information_skill_" + creature.skill1.ToString());
			}
		} else if (no == 6) {
			if (creature != null && creature.skill2 != Creature.Skill.None) {
				GameData.GetInstance ().selectedTalent = 6;

				GameObject.Find ("Canvas/down/info/text").GetComponent<Text>().text = Localization.Get("information_skill_" + creature.skill2.ToString());
			}
		}
	}

	public static string GetInfomation(Talent talent) {
		string result = talent.information;
		if (result.Contains ("@p0"))
			result = result.Replace ("@p0", talent.parameter0 [talent.level - 1].ToString ());
		if (result.Contains ("@p1"))
			result = result.Replace ("@p1", talent.parameter1 [talent.level - 1].ToString ());
		return result;
	}
		
	/// <summary>
	/// Linear search over TalentData for the first entry whose id equals the argument exactly, with
	/// case counting. Each match builds a new Talent from that entry.
	/// </summary>
	public static Talent Get(string id) {
		TalentDatum[] talents = TalentData.GetInstance ().talents;
		foreach (TalentDatum talent in talents) {
			if (talent.id.Equals (id)) {
				Talent result = new Talent ();

				result.id = talent.id;
				// Name and information are stored already localized, so GetInfomation later works
				// on translated text and the translations must keep the @p0 and @p1 markers.
				result.name = Localization.Get(talent.name);
				result.information = Localization.Get(talent.information);
				switch (talent.talent) {
				// The type string "None" makes the whole lookup return null. An unknown type
				// string goes to the default branch and still yields a filled Talent.
				case "None":
					return null;
				case "hpup":
					result.talent = TalentType.Hpup;
					break;
				case "atkup":
					result.talent = TalentType.Atkup;
					break;
				case "defup":
					result.talent = TalentType.Defup;
					break;
				case "spdup":
					result.talent = TalentType.Spdup;
					break;
				case "lukup":
					result.talent = TalentType.Lukup;
					break;
				case "wonhpup":
					result.talent = TalentType.Wonhpup;
					break;
				case "wonatkup":
					result.talent = TalentType.Wonatkup;
					break;
				case "wondefup":
					result.talent = TalentType.Wondefup;
					break;
				case "wonspdup":
					result.talent = TalentType.Wonspdup;
					break;
				case "resdown":
					result.talent = TalentType.Resdown;
					break;
				case "expup":
					result.talent = TalentType.Expup;
					break;
				case "heal":
					result.talent = TalentType.Heal;
					break;
				case "vampire":
					result.talent = TalentType.Vampire;
					break;
				case "retaliate":
					result.talent = TalentType.Retaliate;
					break;
				case "poison":
					result.talent = TalentType.Poison;
					break;
				case "spddown":
					result.talent = TalentType.Spddown;
					break;
				case "defdown":
					result.talent = TalentType.Defdown;
					break;
				case "atkdown":
					result.talent = TalentType.Atkdown;
					break;
				case "stun":
					result.talent = TalentType.Stun;
					break;
				case "defense":
					result.talent = TalentType.Defense;
					break;
				case "strike":
					result.talent = TalentType.Strike;
					break;
				case "aid":
					result.talent = TalentType.Aid;
					break;
				case "illusion":
					result.talent = TalentType.Illusion;
					break;
				case "shake":
					result.talent = TalentType.Shake;
					break;
				case "sputtering":
					result.talent = TalentType.Sputtering;
					break;
				case "swordup":
					result.talent = TalentType.Swordup;
					break;
				case "foodup":
					result.talent = TalentType.Foodup;
					break;
				case "heartup":
					result.talent = TalentType.Heartup;
					break;
				case "coinup":
					result.talent = TalentType.Coinup;
					break;
				case "eater":
					result.talent = TalentType.Eater;
					break;
				case "bloodrage":
					result.talent = TalentType.Bloodrage;
					break;
				case "hearttosword":
					result.talent = TalentType.Hearttosword;
					break;
				case "cointofood":
					result.talent = TalentType.Cointofood;
					break;
				case "cointosword":
					result.talent = TalentType.Cointosword;
					break;
				case "hearttofood":
					result.talent = TalentType.Hearttofood;
					break;
				case "detonate":
					result.talent = TalentType.Detonate;
					break;
				case "impregnable":
					result.talent = TalentType.Impregnable;
					break;
				case "shieldwall":
					result.talent = TalentType.ShieldWall;
					break;
				case "armorpiercing":
					result.talent = TalentType.ArmorPiercing;
					break;
				case "refraction":
					result.talent = TalentType.Refraction;
					break;
				case "eagleshield":
					result.talent = TalentType.EagleShield;
					break;
				case "beheading":
					result.talent = TalentType.Beheading;
					break;
				case "dragonslayer":
					result.talent = TalentType.Dragonslayer;
					break;
				case "pierce":
					result.talent = TalentType.Pierce;
					break;
				case "breathoffire":
					result.talent = TalentType.BreathOfFire;
					break;
				case "rabidgaze":
					result.talent = TalentType.RabidGaze;
					break;
				case "entangling":
					result.talent = TalentType.Entangling;
					break;
				case "BossSkill1_1":
					result.talent = TalentType.BossSkill1_1;
					break;
				case "BossSkill1_2":
					result.talent = TalentType.BossSkill1_2;
					break;
				case "BossSkill2_1":
					result.talent = TalentType.BossSkill2_1;
					break;
				case "BossSkill2_2":
					result.talent = TalentType.BossSkill2_2;
					break;
				case "BossSkill3_1":
					result.talent = TalentType.BossSkill3_1;
					break;
				case "BossSkill4_1":
					result.talent = TalentType.BossSkill4_1;
					break;
				case "BossSkill5_1":
					result.talent = TalentType.BossSkill5_1;
					break;
				case "BossSkill5_2":
					result.talent = TalentType.BossSkill5_2;
					break;
				// An unrecognised type string gives TalentType.None, but id, name, picture and
				// parameters are still set.
				default:
					result.talent = TalentType.None;
					break;
				}
				// The sprite is loaded by id from the talent folder under Resources; if no Sprite
				// is found there, the as cast leaves pic null.
				result.pic = Resources.Load("talent/" + result.id, typeof(Sprite)) as Sprite;
				result.parameter0 = talent.parameter0;
				result.parameter1 = talent.parameter1;
				// counter starts at 0. BossSkill5_2 uses it as an already-fired flag, and
				// BossSkill5_2_Reset clears it.
				result.counter = 0;

				return result;
			}
		}
		// An id with no match returns a default Talent, not null. Neither path sets level, so it
		// must be assigned before any helper indexes the parameters.
		return new Talent();
	}
		
	/// <summary>
	/// Two parts are added together. The flat part is the largest parameter0 among Hpup slots. The
	/// percent part adds parameter1 percent of maxHp for every Hpup slot. Example: two Hpup slots
	/// with flat 50 and 80, percents 10 and 5, maxHp 400: 80 + 40 + 20 = 140. With no Hpup slot it
	/// returns 0.
	/// </summary>
	public static float HpCorrection(Creature creature) {
		float result = 0;
		float value = 0;

		if (creature.talent1.talent == TalentType.Hpup) {
			float hpup = creature.talent1.parameter0 [creature.talent1.level - 1];
			if (hpup > value)
				value = hpup;
		}
		if (creature.talent2.talent == TalentType.Hpup) {
			float hpup = creature.talent2.parameter0 [creature.talent2.level - 1];
			if (hpup > value)
				value = hpup;
		}
		if (creature.talent3.talent == TalentType.Hpup) {
			float hpup = creature.talent3.parameter0 [creature.talent3.level - 1];
			if (hpup > value)
				value = hpup;
		}
		result += value;
		
		// value is cleared so the percent pass does not build on the flat maximum.
		value = 0;
		if (creature.talent1.talent == TalentType.Hpup) {
			value += creature.maxHp * creature.talent1.parameter1 [creature.talent1.level - 1] / 100.0f;
		}
		if (creature.talent2.talent == TalentType.Hpup) {
			value += creature.maxHp * creature.talent2.parameter1 [creature.talent2.level - 1] / 100.0f;
		}
		if (creature.talent3.talent == TalentType.Hpup) {
			value += creature.maxHp * creature.talent3.parameter1 [creature.talent3.level - 1] / 100.0f;
		}
		result += value;

		return result;
	}
		
	/// <summary>
	/// The largest parameter0 among Atkup slots; several slots do not stack. The result is
	/// truncated, so 12.7 becomes 12, and 0 without any Atkup slot.
	/// </summary>
	public static int AttCorrection(Creature creature) {
		float result = 0;
		float value = 0;

		if (creature.talent1.talent == TalentType.Atkup) {
			float atkup = creature.talent1.parameter0 [creature.talent1.level - 1];
			if (atkup > value)
				value = atkup;
		}
		if (creature.talent2.talent == TalentType.Atkup) {
			float atkup = creature.talent2.parameter0 [creature.talent2.level - 1];
			if (atkup > value)
				value = atkup;
		}
		if (creature.talent3.talent == TalentType.Atkup) {
			float atkup = creature.talent3.parameter0 [creature.talent3.level - 1];
			if (atkup > value)
				value = atkup;
		}
		result += value;

		return (int)result;
	}

	/// <summary>
	/// Same rule as AttCorrection: the largest parameter0 among Defup slots, truncated, 0 if none.
	/// </summary>
	public static int DefCorrection(Creature creature) {
		float result = 0;
		float value = 0;

		if (creature.talent1.talent == TalentType.Defup) {
			float defup = creature.talent1.parameter0 [creature.talent1.level - 1];
			if (defup > value)
				value = defup;
		}
		if (creature.talent2.talent == TalentType.Defup) {
			float defup = creature.talent2.parameter0 [creature.talent2.level - 1];
			if (defup > value)
				value = defup;
		}
		if (creature.talent3.talent == TalentType.Defup) {
			float defup = creature.talent3.parameter0 [creature.talent3.level - 1];
			if (defup > value)
				value = defup;
		}
		result += value;

		return (int)result;
	}

	/// <summary>
	/// The largest parameter0 among Spdup slots, truncated, 0 if none.
	/// </summary>
	public static int SpdCorrection(Creature creature) {
		float result = 0;
		float value = 0;

		if (creature.talent1.talent == TalentType.Spdup) {
			float spdup = creature.talent1.parameter0 [creature.talent1.level - 1];
			if (spdup > value)
				value = spdup;
		}
		if (creature.talent2.talent == TalentType.Spdup) {
			float spdup = creature.talent2.parameter0 [creature.talent2.level - 1];
			if (spdup > value)
				value = spdup;
		}
		if (creature.talent3.talent == TalentType.Spdup) {
			float spdup = creature.talent3.parameter0 [creature.talent3.level - 1];
			if (spdup > value)
				value = spdup;
		}
		result += value;

		return (int)result;
	}

	/// <summary>
	/// The largest parameter0 among Lukup slots, truncated, 0 if none.
	/// </summary>
	public static int LukCorrection(Creature creature) {
		float result = 0;
		float value = 0;

		if (creature.talent1.talent == TalentType.Lukup) {
			float lukup = creature.talent1.parameter0 [creature.talent1.level - 1];
			if (lukup > value)
				value = lukup;
		}
		if (creature.talent2.talent == TalentType.Lukup) {
			float lukup = creature.talent2.parameter0 [creature.talent2.level - 1];
			if (lukup > value)
				value = lukup;
		}
		if (creature.talent3.talent == TalentType.Lukup) {
			float lukup = creature.talent3.parameter0 [creature.talent3.level - 1];
			if (lukup > value)
				value = lukup;
		}
		result += value;

		return (int)result;
	}

	/// <summary>
	/// Each Wonhpup slot rolls on its own. A roll of 0–99 passes when it is below parameter0, so 30
	/// passes 30 of 100 rolls. Among the passing slots, the largest parameter1 (truncated) is added
	/// to maxHp. The stat itself is changed, so every call can raise it again. If no slot passes, 0
	/// is added.
	/// </summary>
	public static void WonhpupCorrection(Creature creature) {
		int value = 0;

		if (creature.talent1.talent == TalentType.Wonhpup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int wonhpup = (int)creature.talent1.parameter1 [creature.talent1.level - 1];
				if (wonhpup > value)
					value = wonhpup;
			}
		}
		if (creature.talent2.talent == TalentType.Wonhpup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int wonhpup = (int)creature.talent2.parameter1 [creature.talent2.level - 1];
				if (wonhpup > value)
					value = wonhpup;
			}
		}
		if (creature.talent3.talent == TalentType.Wonhpup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int wonhpup = (int)creature.talent3.parameter1 [creature.talent3.level - 1];
				if (wonhpup > value)
					value = wonhpup;
			}
		}
		
		creature.maxHp += value;
	}

	/// <summary>
	/// Same rolling and maximum as WonhpupCorrection, adding the result to atk.
	/// </summary>
	public static void WonatkupCorrection(Creature creature) {
		int value = 0;

		if (creature.talent1.talent == TalentType.Wonatkup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int wonatkup = (int)creature.talent1.parameter1 [creature.talent1.level - 1];
				if (wonatkup > value)
					value = wonatkup;
			}
		}
		if (creature.talent2.talent == TalentType.Wonatkup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int wonatkup = (int)creature.talent2.parameter1 [creature.talent2.level - 1];
				if (wonatkup > value)
					value = wonatkup;
			}
		}
		if (creature.talent3.talent == TalentType.Wonatkup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int wonatkup = (int)creature.talent3.parameter1 [creature.talent3.level - 1];
				if (wonatkup > value)
					value = wonatkup;
			}
		}
		
		creature.atk += value;
	}

	/// <summary>
	/// Same rolling and maximum as WonhpupCorrection, adding the result to def.
	/// </summary>
	public static void WondefupCorrection(Creature creature) {
		int value = 0;

		if (creature.talent1.talent == TalentType.Wondefup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int wondefup = (int)creature.talent1.parameter1 [creature.talent1.level - 1];
				if (wondefup > value)
					value = wondefup;
			}
		}
		if (creature.talent2.talent == TalentType.Wondefup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int wondefup = (int)creature.talent2.parameter1 [creature.talent2.level - 1];
				if (wondefup > value)
					value = wondefup;
			}
		}
		if (creature.talent3.talent == TalentType.Wondefup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int wondefup = (int)creature.talent3.parameter1 [creature.talent3.level - 1];
				if (wondefup > value)
					value = wondefup;
			}
		}
		
		creature.def += value;
	}

	/// <summary>
	/// Same rolling and maximum as WonhpupCorrection, adding the result to spd.
	/// </summary>
	public static void WonspdupCorrection(Creature creature) {
		int value = 0;

		if (creature.talent1.talent == TalentType.Wonspdup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int wonspdup = (int)creature.talent1.parameter1 [creature.talent1.level - 1];
				if (wonspdup > value)
					value = wonspdup;
			}
		}
		if (creature.talent2.talent == TalentType.Wonspdup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int wonspdup = (int)creature.talent2.parameter1 [creature.talent2.level - 1];
				if (wonspdup > value)
					value = wonspdup;
			}
		}
		if (creature.talent3.talent == TalentType.Wonspdup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int wonspdup = (int)creature.talent3.parameter1 [creature.talent3.level - 1];
				if (wonspdup > value)
					value = wonspdup;
			}
		}
		
		creature.spd += value;
	}

	/// <summary>
	/// Returns a multiplier that starts at 1. Each Resdown slot rolls on parameter0, and a passing
	/// slot offers 1 - parameter1/100. The smallest offer wins. Example: parameter1 25 gives 0.75.
	/// If nothing passes, the result stays 1.
	/// </summary>
	public static float ResdownCorrection(Creature creature) {
		float result = 1f;

		if (creature.talent1.talent == TalentType.Resdown) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				float resdown = 1.0f - creature.talent1.parameter1 [creature.talent1.level - 1] / 100.0f;
				if (resdown < result)
					result = resdown;
			}
		}
		if (creature.talent2.talent == TalentType.Resdown) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				float resdown = 1.0f - creature.talent2.parameter1 [creature.talent2.level - 1] / 100.0f;
				if (resdown < result)
					result = resdown;
			}
		}
		if (creature.talent3.talent == TalentType.Resdown) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				float resdown = 1.0f - creature.talent3.parameter1 [creature.talent3.level - 1] / 100.0f;
				if (resdown < result)
					result = resdown;
			}
		}

		return result;
	}

	/// <summary>
	/// Returns the largest Expup parameter0 as a fraction, with no roll. 15 gives 0.15; no slot
	/// gives 0.
	/// </summary>
	public static float ExpupCorrection(Creature creature) {
		float result = 0;

		if (creature.talent1.talent == TalentType.Expup) {
			float expup = creature.talent1.parameter0 [creature.talent1.level - 1] / 100.0f;
			if (expup > result)
				result = expup;
		}
		if (creature.talent2.talent == TalentType.Expup) {
			float expup = creature.talent2.parameter0 [creature.talent2.level - 1] / 100.0f;
			if (expup > result)
				result = expup;
		}
		if (creature.talent3.talent == TalentType.Expup) {
			float expup = creature.talent3.parameter0 [creature.talent3.level - 1] / 100.0f;
			if (expup > result)
				result = expup;
		}

		return result;
	}

	/// <summary>
	/// The largest parameter0 among Heal slots, with no roll, truncated to int.
	/// </summary>
	public static int HealCorrection(Creature creature) {
		float result = 0;
		float value = 0;

		if (creature.talent1.talent == TalentType.Heal) {
			float healup = creature.talent1.parameter0 [creature.talent1.level - 1];
			if (healup > value)
				value = healup;
		}
		if (creature.talent2.talent == TalentType.Heal) {
			float healup = creature.talent2.parameter0 [creature.talent2.level - 1];
			if (healup > value)
				value = healup;
		}
		if (creature.talent3.talent == TalentType.Heal) {
			float healup = creature.talent3.parameter0 [creature.talent3.level - 1];
			if (healup > value)
				value = healup;
		}
		result += value;

		return (int)result;
	}

	/// <summary>
	/// The largest parameter0 among Vampire slots, with no roll, truncated to int.
	/// </summary>
	public static int RestoreHealthCorrection(Creature creature) {
		float result = 0;
		float value = 0;

		if (creature.talent1.talent == TalentType.Vampire) {
			float healup = creature.talent1.parameter0 [creature.talent1.level - 1];
			if (healup > value)
				value = healup;
		}
		if (creature.talent2.talent == TalentType.Vampire) {
			float healup = creature.talent2.parameter0 [creature.talent2.level - 1];
			if (healup > value)
				value = healup;
		}
		if (creature.talent3.talent == TalentType.Vampire) {
			float healup = creature.talent3.parameter0 [creature.talent3.level - 1];
			if (healup > value)
				value = healup;
		}
		result += value;

		return (int)result;
	}

	/// <summary>
	/// The largest parameter0 among Retaliate slots, with no roll, truncated to int.
	/// </summary>
	public static int RetaliateCorrection(Creature creature) {
		float result = 0;
		float value = 0;

		if (creature.talent1.talent == TalentType.Retaliate) {
			float retaliate = creature.talent1.parameter0 [creature.talent1.level - 1];
			if (retaliate > value)
				value = retaliate;
		}
		if (creature.talent2.talent == TalentType.Retaliate) {
			float retaliate = creature.talent2.parameter0 [creature.talent2.level - 1];
			if (retaliate > value)
				value = retaliate;
		}
		if (creature.talent3.talent == TalentType.Retaliate) {
			float retaliate = creature.talent3.parameter0 [creature.talent3.level - 1];
			if (retaliate > value)
				value = retaliate;
		}
		result += value;

		return (int)result;
	}

	/// <summary>
	/// Each Poison slot rolls on parameter0. The largest truncated parameter1 among the passing
	/// slots becomes the poison value.
	/// </summary>
	public static void PoisonCorrection(Creature creature, Creature target) {
		float value = 0;

		if (creature.talent1.talent == TalentType.Poison) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int poison = (int)creature.talent1.parameter1 [creature.talent1.level - 1];
				if (poison > value)
					value = poison;
			}
		}
		if (creature.talent2.talent == TalentType.Poison) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int poison = (int)creature.talent2.parameter1 [creature.talent2.level - 1];
				if (poison > value)
					value = poison;
			}
		}
		if (creature.talent3.talent == TalentType.Poison) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int poison = (int)creature.talent3.parameter1 [creature.talent3.level - 1];
				if (poison > value)
					value = poison;
			}
		}

		// Only applied when some slot passed. The target's damage list is emptied first, so this
		// poison replaces any running entries instead of stacking with them. The other two Dot
		// arguments are fixed here.
		if (value > 0) {
			target.dotList.Clear ();
			target.dotList.Add (new Dot (5400f, value, 179));
		}
	}

	/// <summary>
	/// No roll. Every Spddown slot writes the same two target fields, so when several slots match,
	/// the last one (talent3 first, then talent2) decides. The (int) cast applies before the
	/// multiply, so a parameter1 of 2.5 becomes 2 and then 120.
	/// </summary>
	public static void SpddownCorrection(Creature creature, Creature target) {
		if (creature.talent1.talent == TalentType.Spddown) {
			target.spddown = (int)creature.talent1.parameter0 [creature.talent1.level - 1];
			target.spddowntime = (int)creature.talent1.parameter1 [creature.talent1.level - 1] * 60;
		}
		if (creature.talent2.talent == TalentType.Spddown) {
			target.spddown = (int)creature.talent2.parameter0 [creature.talent2.level - 1];
			target.spddowntime = (int)creature.talent2.parameter1 [creature.talent2.level - 1] * 60;
		}
		if (creature.talent3.talent == TalentType.Spddown) {
			target.spddown = (int)creature.talent3.parameter0 [creature.talent3.level - 1];
			target.spddowntime = (int)creature.talent3.parameter1 [creature.talent3.level - 1] * 60;
		}
	}

	/// <summary>
	/// Same overwrite-by-later-slot rule as SpddownCorrection, writing defdown and defdowntime.
	/// </summary>
	public static void DefdownCorrection(Creature creature, Creature target) {
		if (creature.talent1.talent == TalentType.Defdown) {
			target.defdown = (int)creature.talent1.parameter0 [creature.talent1.level - 1];
			target.defdowntime = (int)creature.talent1.parameter1 [creature.talent1.level - 1] * 60;
		}
		if (creature.talent2.talent == TalentType.Defdown) {
			target.defdown = (int)creature.talent2.parameter0 [creature.talent2.level - 1];
			target.defdowntime = (int)creature.talent2.parameter1 [creature.talent2.level - 1] * 60;
		}
		if (creature.talent3.talent == TalentType.Defdown) {
			target.defdown = (int)creature.talent3.parameter0 [creature.talent3.level - 1];
			target.defdowntime = (int)creature.talent3.parameter1 [creature.talent3.level - 1] * 60;
		}
	}

	/// <summary>
	/// Same overwrite-by-later-slot rule as SpddownCorrection, writing atkdown and atkdowntime.
	/// </summary>
	public static void AtkdownCorrection(Creature creature, Creature target) {
		if (creature.talent1.talent == TalentType.Atkdown) {
			target.atkdown = (int)creature.talent1.parameter0 [creature.talent1.level - 1];
			target.atkdowntime = (int)creature.talent1.parameter1 [creature.talent1.level - 1] * 60;
		}
		if (creature.talent2.talent == TalentType.Atkdown) {
			target.atkdown = (int)creature.talent2.parameter0 [creature.talent2.level - 1];
			target.atkdowntime = (int)creature.talent2.parameter1 [creature.talent2.level - 1] * 60;
		}
		if (creature.talent3.talent == TalentType.Atkdown) {
			target.atkdown = (int)creature.talent3.parameter0 [creature.talent3.level - 1];
			target.atkdowntime = (int)creature.talent3.parameter1 [creature.talent3.level - 1] * 60;
		}
	}

	/// <summary>
	/// Each Stun slot rolls on parameter0. It returns the largest truncated parameter1 among the
	/// passing slots, as a float, so 0 means no stun this time.
	/// </summary>
	public static float StunCorrection(Creature creature) {
		float value = 0;

		if (creature.talent1.talent == TalentType.Stun) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int stun = (int)creature.talent1.parameter1 [creature.talent1.level - 1];
				if (stun > value)
					value = stun;
			}
		}
		if (creature.talent2.talent == TalentType.Stun) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int stun = (int)creature.talent2.parameter1 [creature.talent2.level - 1];
				if (stun > value)
					value = stun;
			}
		}
		if (creature.talent3.talent == TalentType.Stun) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int stun = (int)creature.talent3.parameter1 [creature.talent3.level - 1];
				if (stun > value)
					value = stun;
			}
		}

		return value;
	}

	/// <summary>
	/// If the creature touches any other ally with less hp than target, dmg comes back unchanged
	/// and no slot acts. Otherwise each Defense slot in turn moves parameter0 percent of the
	/// current dmg away from target, and the creature takes (100 - parameter1) percent of that
	/// moved part itself.
	/// </summary>
	public static int DefenseCorrection(Creature creature, Creature target, int dmg) {

		foreach (Creature ally in creature.GetContactAllys()) {
			if (ally != target && ally.hp < target.hp) {
				return dmg;
			}
		}

		if (creature.talent1.talent == TalentType.Defense) {
			// Example: dmg 200, parameter0 30 gives injury 60 and dmg 140; parameter1 40 makes the
			// creature take 60 * 60 / 100 = 36. A second Defense slot would work on 140, not 200.
			// Integer division truncates each step.
			int injury = (int)(creature.talent1.parameter0 [creature.talent1.level - 1]) * dmg / 100;
			dmg -= injury;
			creature.Damage ((int)(100 - creature.talent1.parameter1 [creature.talent1.level - 1]) * injury / 100, false, 0);
		}
		if (creature.talent2.talent == TalentType.Defense) {
			int injury = (int)(creature.talent2.parameter0 [creature.talent2.level - 1]) * dmg / 100;
			dmg -= injury;
			creature.Damage ((int)(100 - creature.talent2.parameter1 [creature.talent2.level - 1]) * injury / 100, false, 0);
		}
		if (creature.talent3.talent == TalentType.Defense) {
			int injury = (int)(creature.talent3.parameter0 [creature.talent3.level - 1]) * dmg / 100;
			dmg -= injury;
			creature.Damage ((int)(100 - creature.talent3.parameter1 [creature.talent3.level - 1]) * injury / 100, false, 0);
		}

		return dmg;
	}

	/// <summary>
	/// One contact ally of the target is picked at random, once, and every Strike slot sends its
	/// share to that same ally. With no contact allies dmg is returned untouched.
	/// </summary>
	public static int StrikeCorrection(Creature creature, Creature target, int dmg) {

		List<Creature> allys = target.GetContactAllys ();

		if (allys.Count == 0)
			return dmg;
		
		int rnd = Random.Range (0, allys.Count);
		Creature ally = allys [rnd];

		if (creature.talent1.talent == TalentType.Strike) {
			// Each slot takes parameter0 percent of the remaining dmg. Example: dmg 100 and 30
			// moves 30 and leaves 70; a second slot of 30 then moves 21 and leaves 49.
			int strike = (int)creature.talent1.parameter0 [creature.talent1.level - 1] * dmg / 100;
			dmg -= strike;
			ally.Damage (strike, false, 0);
		}
		if (creature.talent2.talent == TalentType.Strike) {
			int strike = (int)creature.talent2.parameter0 [creature.talent2.level - 1] * dmg / 100;
			dmg -= strike;
			ally.Damage (strike, false, 0);
		}
		if (creature.talent3.talent == TalentType.Strike) {
			int strike = (int)creature.talent3.parameter0 [creature.talent3.level - 1] * dmg / 100;
			dmg -= strike;
			ally.Damage (strike, false, 0);
		}

		return dmg;

	}

	/// <summary>
	/// Finds the creature's contact ally with the lowest hp; because the comparison is strict, the
	/// first one found wins a tie.
	/// </summary>
	public static void AidCorrection(Creature creature) {
		Creature target = null;

		foreach (Creature ally in creature.GetContactAllys()) {
			if (target == null || ally.hp < target.hp) {
				target = ally;
			}
		}			

		// Nothing happens without a contact ally, or when that ally's hp is above .60, a threshold
		// compared directly with the hp value.
		if (target == null || target.hp > .60)
			return;

		// Every Aid slot heals separately, so two Aid slots heal the same ally twice in one call.
		if (creature.talent1.talent == TalentType.Aid) {
			target.Heal (creature.talent1.parameter0 [creature.talent1.level - 1]);
		}
		if (creature.talent2.talent == TalentType.Aid) {
			target.Heal (creature.talent2.parameter0 [creature.talent2.level - 1]);
		}
		if (creature.talent3.talent == TalentType.Aid) {
			target.Heal (creature.talent3.parameter0 [creature.talent3.level - 1]);
		}
	}

	/// <summary>
	/// Takes the largest Illusion parameter0 across the slots, then makes a single roll against it.
	/// </summary>
	public static bool DodgeCorrection(Creature creature) {
		float value = 0;

		if (creature.talent1.talent == TalentType.Illusion && creature.talent1.parameter0 [creature.talent1.level - 1] > value) {
			value = creature.talent1.parameter0 [creature.talent1.level - 1];
		}
		if (creature.talent2.talent == TalentType.Illusion && creature.talent2.parameter0 [creature.talent2.level - 1] > value) {
			value = creature.talent2.parameter0 [creature.talent2.level - 1];
		}
		if (creature.talent3.talent == TalentType.Illusion && creature.talent3.parameter0 [creature.talent3.level - 1] > value) {
			value = creature.talent3.parameter0 [creature.talent3.level - 1];
		}

		// With no Illusion slot the value stays 0, and since no roll is below 0 the method returns
		// false.
		int rnd = Random.Range (0, 100);

		return rnd < value;
	}

	/// <summary>
	/// Each Shake slot rolls on its own and plays ShakeAnimation when it passes, so two passing
	/// slots play it twice. It returns the largest parameter1 among the passing slots, truncated.
	/// </summary>
	public static int ShakeCorrection(Creature creature) {
		float result = 0;
		float value = 0;

		if (creature.talent1.talent == TalentType.Shake) {
			float rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				creature.ShakeAnimation ();
				float shake = creature.talent1.parameter1 [creature.talent1.level - 1];
				if (shake > value)
					value = shake;
			}
		}
		if (creature.talent2.talent == TalentType.Shake) {
			float rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				creature.ShakeAnimation ();
				float shake = creature.talent2.parameter1 [creature.talent2.level - 1];
				if (shake > value)
					value = shake;
			}
		}
		if (creature.talent3.talent == TalentType.Shake) {
			float rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				creature.ShakeAnimation ();
				float shake = creature.talent3.parameter1 [creature.talent3.level - 1];
				if (shake > value)
					value = shake;
			}
		}
		result += value;

		return (int)result;
	}

	/// <summary>
	/// Every Sputtering slot damages each contact ally of the target by parameter0 percent of dmg.
	/// Without contact allies nothing happens.
	/// </summary>
	public static void SputteringCorrection(Creature creature, Creature target, int dmg) {

		List<Creature> allys = target.GetContactAllys ();

		if (allys.Count == 0)
			return;

		if (creature.talent1.talent == TalentType.Sputtering) {
			// Example: dmg 90 and 20 deals 18 to each neighbour. Unlike StrikeCorrection, dmg
			// itself is not reduced, so a second slot also works from 90.
			int injury = (int)creature.talent1.parameter0 [creature.talent1.level - 1] * dmg / 100;

			foreach (Creature ally in allys) {
				ally.Damage (injury, false, 0);
			}
		}
		if (creature.talent2.talent == TalentType.Sputtering) {
			int injury = (int)creature.talent2.parameter0 [creature.talent2.level - 1] * dmg / 100;

			foreach (Creature ally in allys) {
				ally.Damage (injury, false, 0);
			}
		}
		if (creature.talent3.talent == TalentType.Sputtering) {
			int injury = (int)creature.talent3.parameter0 [creature.talent3.level - 1] * dmg / 100;

			foreach (Creature ally in allys) {
				ally.Damage (injury, false, 0);
			}
		}
	}

	/// <summary>
	/// Each Swordup slot rolls on parameter0. The largest passing parameter1 goes to
	/// SwordsControllor.SwordUp, which is called even when the value stayed 0.
	/// </summary>
	public static void SwordupCorrection(Creature creature) {
		int value = 0;

		if (creature.talent1.talent == TalentType.Swordup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int swordup = (int)creature.talent1.parameter1 [creature.talent1.level - 1];
				if (swordup > value)
					value = swordup;
			}
		}
		if (creature.talent2.talent == TalentType.Swordup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int swordup = (int)creature.talent2.parameter1 [creature.talent2.level - 1];
				if (swordup > value)
					value = swordup;
			}
		}
		if (creature.talent3.talent == TalentType.Swordup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int swordup = (int)creature.talent3.parameter1 [creature.talent3.level - 1];
				if (swordup > value)
					value = swordup;
			}
		}

		SwordsControllor.SwordUp (value);
	}

	/// <summary>
	/// Same rolling and maximum as SwordupCorrection, passed to FoodsControllor.FoodUp, including a
	/// value of 0.
	/// </summary>
	public static void FoodupCorrection(Creature creature) {
		int value = 0;

		if (creature.talent1.talent == TalentType.Foodup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int foodup = (int)creature.talent1.parameter1 [creature.talent1.level - 1];
				if (foodup > value)
					value = foodup;
			}
		}
		if (creature.talent2.talent == TalentType.Foodup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int foodup = (int)creature.talent2.parameter1 [creature.talent2.level - 1];
				if (foodup > value)
					value = foodup;
			}
		}
		if (creature.talent3.talent == TalentType.Foodup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int foodup = (int)creature.talent3.parameter1 [creature.talent3.level - 1];
				if (foodup > value)
					value = foodup;
			}
		}

		FoodsControllor.FoodUp (value);
	}

	/// <summary>
	/// Same rolling and maximum as SwordupCorrection, passed to HeartsControllor.HeartUp, including
	/// a value of 0.
	/// </summary>
	public static void HeartupCorrection(Creature creature) {
		int value = 0;

		if (creature.talent1.talent == TalentType.Heartup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int heartup = (int)creature.talent1.parameter1 [creature.talent1.level - 1];
				if (heartup > value)
					value = heartup;
			}
		}
		if (creature.talent2.talent == TalentType.Heartup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int heartup = (int)creature.talent2.parameter1 [creature.talent2.level - 1];
				if (heartup > value)
					value = heartup;
			}
		}
		if (creature.talent3.talent == TalentType.Heartup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int heartup = (int)creature.talent3.parameter1 [creature.talent3.level - 1];
				if (heartup > value)
					value = heartup;
			}
		}

		HeartsControllor.HeartUp (value);
	}

	/// <summary>
	/// Same rolling and maximum as SwordupCorrection, passed to CoinsControllor.CoinUp, including a
	/// value of 0.
	/// </summary>
	public static void CoinupCorrection(Creature creature) {
		int value = 0;

		if (creature.talent1.talent == TalentType.Coinup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int coinup = (int)creature.talent1.parameter1 [creature.talent1.level - 1];
				if (coinup > value)
					value = coinup;
			}
		}
		if (creature.talent2.talent == TalentType.Coinup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int coinup = (int)creature.talent2.parameter1 [creature.talent2.level - 1];
				if (coinup > value)
					value = coinup;
			}
		}
		if (creature.talent3.talent == TalentType.Coinup) {
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int coinup = (int)creature.talent3.parameter1 [creature.talent3.level - 1];
				if (coinup > value)
					value = coinup;
			}
		}

		CoinsControllor.CoinUp (value);
	}
	/// <summary>
	/// Writes the creature's own spddown as the negated parameter1, the opposite sign of what
	/// SpddownCorrection writes, with parameter0 scaled by 60 as the time. There is no roll, and
	/// the last matching slot wins.
	/// </summary>
	public static void EaterCorrection(Creature creature) {

		if (creature.talent1.talent == TalentType.Eater) {
			creature.spddown = (int)-creature.talent1.parameter1 [creature.talent1.level - 1];
			creature.spddowntime = (int)creature.talent1.parameter0 [creature.talent1.level - 1] * 60;
		}
		if (creature.talent2.talent == TalentType.Eater) {
			creature.spddown = (int)-creature.talent2.parameter1 [creature.talent2.level - 1];
			creature.spddowntime = (int)creature.talent2.parameter0 [creature.talent2.level - 1] * 60;
		}
		if (creature.talent3.talent == TalentType.Eater) {
			creature.spddown = (int)-creature.talent3.parameter1 [creature.talent3.level - 1];
			creature.spddowntime = (int)creature.talent3.parameter0 [creature.talent3.level - 1] * 60;
		}
	}

	/// <summary>
	/// Fills the same two fields as EaterCorrection, but parameter0 goes into spddowntime unscaled,
	/// so 5 stays 5 instead of becoming 300.
	/// </summary>
	public static void BloodrageCorrection(Creature creature) {
		if (creature.talent1.talent == TalentType.Bloodrage) {
			creature.spddown = -(int)creature.talent1.parameter1 [creature.talent1.level - 1];
			creature.spddowntime = (int)creature.talent1.parameter0 [creature.talent1.level - 1];
		}
		if (creature.talent2.talent == TalentType.Bloodrage) {
			creature.spddown = -(int)creature.talent2.parameter1 [creature.talent2.level - 1];
			creature.spddowntime = (int)creature.talent2.parameter0 [creature.talent2.level - 1];
		}
		if (creature.talent3.talent == TalentType.Bloodrage) {
			creature.spddown = -(int)creature.talent3.parameter1 [creature.talent3.level - 1];
			creature.spddowntime = (int)creature.talent3.parameter0 [creature.talent3.level - 1];
		}
	}

	/// <summary>
	/// The cast throws InvalidCastException unless the creature is an Ally. The method returns true
	/// whenever any slot holds the talent, even if every roll fails, and calls Sword once for each
	/// matching slot before rolling.
	/// </summary>
	public static bool HeartToSword(Creature creature) {
		bool result = false;
		int value = 0;

		Ally ally = (Ally)creature;

		if (creature.talent1.talent == TalentType.Hearttosword) {
			result = true;
			ally.Sword ();
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				// The (int) cast binds to parameter1 alone, then integer math follows. Example: 50
				// at creature level 4 gives 50 * 10 / 100 = 5; 9 at level 4 gives 90 / 100 = 0.
				int hearttosword = (int)creature.talent1.parameter1 [creature.talent1.level - 1] * (6 + creature.level) /100;
				if (hearttosword > value)
					value = hearttosword;
			}
		}
		if (creature.talent2.talent == TalentType.Hearttosword) {
			result = true;
			ally.Sword ();
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int hearttosword = (int)creature.talent2.parameter1 [creature.talent2.level - 1] * (6 + creature.level) /100;
				if (hearttosword > value)
					value = hearttosword;
			}
		}
		if (creature.talent3.talent == TalentType.Hearttosword) {
			result = true;
			ally.Sword ();
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int hearttosword = (int)creature.talent3.parameter1 [creature.talent3.level - 1] * (6 + creature.level) /100;
				if (hearttosword > value)
					value = hearttosword;
			}
		}

		// Adds the best passing amount, or 0 when no roll passed.
		ally.swordAtk += value;

		return result;
	}

	/// <summary>
	/// Same shape as HeartToSword but calls Food and adds to food, using a fixed factor of 12.
	/// Example: parameter1 50 gives 50 * 12 / 100 = 6.
	/// </summary>
	public static bool Cointofood(Creature creature) {
		bool result = false;
		int value = 0;

		Ally ally = (Ally)creature;

		if (creature.talent1.talent == TalentType.Cointofood) {
			result = true;
			ally.Food ();
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int cointofood = (int)creature.talent1.parameter1 [creature.talent1.level - 1]*12 /100;
				if (cointofood > value)
					value = cointofood;
			}
		}
		if (creature.talent2.talent == TalentType.Cointofood) {
			result = true;
			ally.Food ();
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int cointofood = (int)creature.talent2.parameter1 [creature.talent2.level - 1]*12 /100;
				if (cointofood > value)
					value = cointofood;
			}
		}
		if (creature.talent3.talent == TalentType.Cointofood) {
			result = true;
			ally.Food ();
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int cointofood = (int)creature.talent3.parameter1 [creature.talent3.level - 1]*12 /100;
				if (cointofood > value)
					value = cointofood;
			}
		}

		ally.food += value;

		return result;
	}

	/// <summary>
	/// Same rules and factor as Cointofood, driven by Hearttofood slots.
	/// </summary>
	public static bool Hearttofood(Creature creature) {
		bool result = false;
		int value = 0;

		Ally ally = (Ally)creature;

		if (creature.talent1.talent == TalentType.Hearttofood) {
			result = true;
			ally.Food ();
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int hearttofood = (int)creature.talent1.parameter1 [creature.talent1.level - 1]*12 /100;
				if (hearttofood > value)
					value = hearttofood;
			}
		}
		if (creature.talent2.talent == TalentType.Hearttofood) {
			result = true;
			ally.Food ();
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int hearttofood = (int)creature.talent2.parameter1 [creature.talent2.level - 1]*12 /100;
				if (hearttofood > value)
					value = hearttofood;
			}
		}
		if (creature.talent3.talent == TalentType.Hearttofood) {
			result = true;
			ally.Food ();
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int hearttofood = (int)creature.talent3.parameter1 [creature.talent3.level - 1]*12 /100;
				if (hearttofood > value)
					value = hearttofood;
			}
		}

		ally.food += value;

		return result;
	}


	/// <summary>
	/// Same rules and level-based factor as HeartToSword, driven by Cointosword slots.
	/// </summary>
	public static bool Cointosword(Creature creature) {
		bool result = false;
		int value = 0;

		Ally ally = (Ally)creature;

		if (creature.talent1.talent == TalentType.Cointosword) {
			result = true;
			ally.Sword ();
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int cointosword = (int)creature.talent1.parameter1 [creature.talent1.level - 1]*(6 + creature.level) /100;
				if (cointosword > value)
					value = cointosword;
			}
		}
		if (creature.talent2.talent == TalentType.Cointosword) {
			result = true;
			ally.Sword ();
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int cointosword = (int)creature.talent2.parameter1 [creature.talent2.level - 1]*(6 + creature.level) /100;
				if (cointosword > value)
					value = cointosword;
			}
		}
		if (creature.talent3.talent == TalentType.Cointosword) {
			result = true;
			ally.Sword ();
			int rnd = Random.Range (0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int cointosword = (int)creature.talent3.parameter1 [creature.talent3.level - 1]*(6 + creature.level) /100;
				if (cointosword > value)
					value = cointosword;
			}
		}

		ally.swordAtk += value;

		return result;
	}

	/// <summary>
	/// Every Detonate slot plays the animation and deals parameter0 as true damage to each contact
	/// enemy and then to each contact ally, so two slots hit everyone twice.
	/// </summary>
	public static void Detonate(Creature creature) {
		if (creature.talent1.talent == TalentType.Detonate) {
			List<Creature> targets = creature.GetContactEnemys ();
			creature.DetonateAnimation ();
			foreach (Creature c in targets) {
				c.TrueDamage ((int)creature.talent1.parameter0 [creature.talent1.level - 1]);
			}
			targets = creature.GetContactAllys ();
			foreach (Creature c in targets) {
				c.TrueDamage ((int)creature.talent1.parameter0 [creature.talent1.level - 1]);
			}
		}
		if (creature.talent2.talent == TalentType.Detonate) {
			List<Creature> targets = creature.GetContactEnemys ();
			creature.DetonateAnimation ();
			foreach (Creature c in targets) {
				c.TrueDamage ((int)creature.talent2.parameter0 [creature.talent2.level - 1]);
			}
			targets = creature.GetContactAllys ();
			foreach (Creature c in targets) {
				c.TrueDamage ((int)creature.talent2.parameter0 [creature.talent2.level - 1]);
			}
		}
		if (creature.talent3.talent == TalentType.Detonate) {
			List<Creature> targets = creature.GetContactEnemys ();
			creature.DetonateAnimation ();
			foreach (Creature c in targets) {
				c.TrueDamage ((int)creature.talent3.parameter0 [creature.talent3.level - 1]);
			}
			targets = creature.GetContactAllys ();
			foreach (Creature c in targets) {
				c.TrueDamage ((int)creature.talent3.parameter0 [creature.talent3.level - 1]);
			}
		}
	}

	/// <summary>
	/// The largest truncated parameter0 among Impregnable slots. It starts at -1, so without the
	/// talent the result is -1, which stays apart from a real value of 0.
	/// </summary>
	public static int Impregnable(Creature creature) {
		int result = -1;
		if (creature.talent1.talent == TalentType.Impregnable && (int)creature.talent1.parameter0 [creature.talent1.level - 1] > result)
			result = (int)creature.talent1.parameter0 [creature.talent1.level - 1];
		
		if (creature.talent2.talent == TalentType.Impregnable && (int)creature.talent2.parameter0 [creature.talent2.level - 1] > result)
			result = (int)creature.talent2.parameter0 [creature.talent2.level - 1];

		if (creature.talent3.talent == TalentType.Impregnable && (int)creature.talent3.parameter0 [creature.talent3.level - 1] > result)
			result = (int)creature.talent3.parameter0 [creature.talent3.level - 1];
		return result;
	}

	/// <summary>
	/// No roll; the last matching slot wins. parameter1 sets the shield amount and parameter0 times
	/// 60 sets its time.
	/// </summary>
	public static void ShieldWall(Creature creature) {
		if (creature.talent1.talent == TalentType.ShieldWall) {
			creature.shield = (int)creature.talent1.parameter1 [creature.talent1.level - 1];
			creature.shieldtime = (int)creature.talent1.parameter0 [creature.talent1.level - 1] * 60;
		}
		if (creature.talent2.talent == TalentType.ShieldWall) {
			creature.shield = (int)creature.talent2.parameter1 [creature.talent2.level - 1];
			creature.shieldtime = (int)creature.talent2.parameter0 [creature.talent2.level - 1] * 60;
		}
		if (creature.talent3.talent == TalentType.ShieldWall) {
			creature.shield = (int)creature.talent3.parameter1 [creature.talent3.level - 1];
			creature.shieldtime = (int)creature.talent3.parameter0 [creature.talent3.level - 1] * 60;
		}
	}

	/// <summary>
	/// The first ArmorPiercing slot answers: no 0 gives its parameter0 and 1 gives its parameter1,
	/// both truncated. Any other no skips that slot, so the method ends at 0.
	/// </summary>
	public static int ArmorPiercing(Creature creature, int no) {
		if (creature.talent1.talent == TalentType.ArmorPiercing) {
			if(no == 0) 
				return (int)creature.talent1.parameter0 [creature.talent1.level - 1];
				else if(no == 1) 
				return (int)creature.talent1.parameter1 [creature.talent1.level - 1];
		}
		if (creature.talent2.talent == TalentType.ArmorPiercing) {
			if(no == 0) 
				return (int)creature.talent2.parameter0 [creature.talent2.level - 1];
			else if(no == 1) 
				return (int)creature.talent2.parameter1 [creature.talent2.level - 1];
		}
		if (creature.talent3.talent == TalentType.ArmorPiercing) {
			if(no == 0) 
			return (int)creature.talent3.parameter0 [creature.talent3.level - 1];
			else if(no == 1) 
			return (int)creature.talent3.parameter1 [creature.talent3.level - 1];
		}
		return 0;
	}

	/// <summary>
	/// Each Refraction slot gets its own roll and the first pass returns true. Two slots of 20
	/// therefore succeed with 1 - 0.8 * 0.8 = 36% chance.
	/// </summary>
	public static bool Refraction(Creature creature) {
		if (creature.talent1.talent == TalentType.Refraction) {
			int rnd = Random.Range(0, 100);
			if (rnd < (int)creature.talent1.parameter0 [creature.talent1.level - 1])
				return true;
		}
		if (creature.talent2.talent == TalentType.Refraction) {
			int rnd = Random.Range(0, 100);
			if (rnd < (int)creature.talent2.parameter0 [creature.talent2.level - 1])
				return true;
		}
		if (creature.talent3.talent == TalentType.Refraction) {
			int rnd = Random.Range(0, 100);
			if (rnd < (int)creature.talent3.parameter0 [creature.talent3.level - 1])
				return true;
		}
		return false;
	}


	/// <summary>
	/// Takes the largest truncated EagleShield parameter0, then a fixed 40% roll unrelated to the
	/// parameters decides whether it is returned. Otherwise, or without the talent, the result is
	/// 0.
	/// </summary>
	public static int EagleShield(Creature creature) {
		int result = 0;
		if (creature.talent1.talent == TalentType.EagleShield && (int)creature.talent1.parameter0 [creature.talent1.level - 1] > result)
			result = (int)creature.talent1.parameter0 [creature.talent1.level - 1];

		if (creature.talent2.talent == TalentType.EagleShield && (int)creature.talent2.parameter0 [creature.talent2.level - 1] > result)
			result = (int)creature.talent2.parameter0 [creature.talent2.level - 1];

		if (creature.talent3.talent == TalentType.EagleShield && (int)creature.talent3.parameter0 [creature.talent3.level - 1] > result)
			result = (int)creature.talent3.parameter0 [creature.talent3.level - 1];

		int rnd = Random.Range(0, 100);
		if(rnd < 40)
			return result;
		else return 0;
	}

	/// <summary>
	/// The enemy's hp is multiplied by 100 and compared with parameter0 as a threshold. The first
	/// qualifying slot returns its truncated parameter1. Example: hp 0.2 gives 20, which is below
	/// 25, so parameter1 is returned.
	/// </summary>
	public static int Beheading(Creature creature, Creature enemy) {
		if (creature.talent1.talent == TalentType.Beheading && (enemy.hp * 100f) < creature.talent1.parameter0 [creature.talent1.level - 1]) {
			return (int)creature.talent1.parameter1 [creature.talent1.level - 1];
		}
		if (creature.talent2.talent == TalentType.Beheading && (enemy.hp * 100f) < creature.talent2.parameter0 [creature.talent2.level - 1]) {
			return (int)creature.talent2.parameter1 [creature.talent2.level - 1];
		}
		if (creature.talent3.talent == TalentType.Beheading && (enemy.hp * 100f) < creature.talent3.parameter0 [creature.talent3.level - 1]) {
			return (int)creature.talent3.parameter1 [creature.talent3.level - 1];
		}
		return 0;
	}

	/// <summary>
	/// Each Dragonslayer slot subtracts parameter0 / 100 directly from the enemy's hp field. 10
	/// removes 0.1 and does not go through Damage.
	/// </summary>
	public static void Dragonslayer(Creature creature, Creature enemy) {
		if (creature.talent1.talent == TalentType.Dragonslayer) {
			enemy.hp -= creature.talent1.parameter0 [creature.talent1.level - 1] / 100f;
		}
		if (creature.talent2.talent == TalentType.Dragonslayer) {
			enemy.hp -= creature.talent2.parameter0 [creature.talent2.level - 1] / 100f;
		}
		if (creature.talent3.talent == TalentType.Dragonslayer) {
			enemy.hp -= creature.talent3.parameter0 [creature.talent3.level - 1] / 100f;
		}
	}

	/// <summary>
	/// Each Pierce slot rolls on parameter0. On a pass, up to parameter1 contact allies of the
	/// target each take 60% of dmg.
	/// </summary>
	public static void Pierce(Creature creature, Creature target, int dmg) {
		if (creature.talent1.talent == TalentType.Pierce) {
			int rnd = Random.Range(0, 100);
			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int hitCount = (int)creature.talent1.parameter1 [creature.talent1.level - 1];

				List<Creature> allys = target.GetContactAllys ();
				for (int i = 0; i < hitCount; i++) {
					if (allys.Count > 0) {
						rnd = Random.Range (0, allys.Count);
						// Each hit picks a random remaining ally and removes it from the list, so
						// no ally is hit twice by one slot. A hit count above the ally count just
						// stops early. Example: dmg 55 gives 33.
						allys [rnd].Damage ((int)(dmg * 0.6f), false, 0);
						allys.RemoveAt (rnd);
					}
				}

			}
		}
		if (creature.talent2.talent == TalentType.Pierce) {
			int rnd = Random.Range(0, 100);
			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int hitCount = (int)creature.talent2.parameter1 [creature.talent2.level - 1];

				// Each slot fetches a new ally list, so a second passing slot can hit the allies
				// the first slot already hit.
				List<Creature> allys = target.GetContactAllys ();
				for (int i = 0; i < hitCount; i++) {
					if (allys.Count > 0) {
						rnd = Random.Range (0, allys.Count);
						allys [rnd].Damage ((int)(dmg * 0.6f), false, 0);
						allys.RemoveAt (rnd);
					}
				}


			}
		}
		if (creature.talent3.talent == TalentType.Pierce) {
			int rnd = Random.Range(0, 100);
			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int hitCount = (int)creature.talent3.parameter1 [creature.talent3.level - 1];

				List<Creature> allys = target.GetContactAllys ();
				for (int i = 0; i < hitCount; i++) {
					if (allys.Count > 0) {
						rnd = Random.Range (0, allys.Count);
						allys [rnd].Damage ((int)(dmg * 0.6f), false, 0);
						allys.RemoveAt (rnd);
					}
				}


			}
		}
	}

	/// <summary>
	/// Same per-slot rolls as Refraction: the first RabidGaze slot whose roll passes returns true,
	/// otherwise false.
	/// </summary>
	public static bool RabidGaze(Creature creature) {
		if (creature.talent1.talent == TalentType.RabidGaze) {
			int rnd = Random.Range(0, 100);
			if (rnd < (int)creature.talent1.parameter0 [creature.talent1.level - 1])
				return true;
		}
		if (creature.talent2.talent == TalentType.RabidGaze) {
			int rnd = Random.Range(0, 100);
			if (rnd < (int)creature.talent2.parameter0 [creature.talent2.level - 1])
				return true;
		}
		if (creature.talent3.talent == TalentType.RabidGaze) {
			int rnd = Random.Range(0, 100);
			if (rnd < (int)creature.talent3.parameter0 [creature.talent3.level - 1])
				return true;
		}
		return false;
	}

	/// <summary>
	/// The enemy's allies are fetched once. Each passing Entangling slot stuns every one of them
	/// with Stun(3), deals true damage of the creature's attack times parameter1 percent, and plays
	/// the entangle animation. Example: attack 200 and 30 gives 60 each.
	/// </summary>
	public static void Entangling(Creature creature, Creature enemy) {
		List<Creature> enemys = enemy.GetAllys ();

		if (creature.talent1.talent == TalentType.Entangling) {
			int rnd = Random.Range (0, 100);

			if (rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
				int entangling = (int)creature.talent1.parameter1 [creature.talent1.level - 1];
				foreach (Creature ene in enemys) {
					ene.Stun (3);
					ene.TrueDamage (creature.GetAtk() * (entangling * 0.01f));
					ene.EntanglingAnimation (180);
				}
			}
		}

		if (creature.talent2.talent == TalentType.Entangling) {
			int rnd = Random.Range (0, 100);

			if (rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
				int entangling = (int)creature.talent2.parameter1 [creature.talent2.level - 1];
				foreach (Creature ene in enemys) {
					ene.Stun (3);
					ene.TrueDamage (creature.GetAtk() * (entangling * 0.01f));
					ene.EntanglingAnimation (180);
				}
			}
		}

		if (creature.talent3.talent == TalentType.Entangling) {
			int rnd = Random.Range (0, 100);

			if (rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
				int entangling = (int)creature.talent3.parameter1 [creature.talent3.level - 1];
				foreach (Creature ene in enemys) {
					ene.Stun (3);
					ene.TrueDamage (creature.GetAtk() * (entangling * 0.01f));
					ene.EntanglingAnimation (180);
				}
			}
		}
	}

	/// <summary>
	/// A single 40% roll gates every slot. Each matching slot sets the target's spddown to
	/// parameter0 with a fixed time of 180 and adds a damage entry. Unlike PoisonCorrection, the
	/// existing list is not cleared, so entries can pile up.
	/// </summary>
	public static void BossSkill1_1(Creature creature, Creature target) {
		int rnd = Random.Range(0, 100);
		if(rnd < 40) {
			if (creature.talent1.talent == TalentType.BossSkill1_1) {
				target.spddown = (int)creature.talent1.parameter0 [creature.talent1.level - 1];
				target.spddowntime = 180;
				target.dotList.Add (new Dot (3f, (int)creature.talent1.parameter1 [creature.talent1.level - 1], 60));
			}
			if (creature.talent2.talent == TalentType.BossSkill1_1) {
				target.spddown = (int)creature.talent2.parameter0 [creature.talent2.level - 1];
				target.spddowntime = 180;
				target.dotList.Add (new Dot (3f, (int)creature.talent2.parameter1 [creature.talent2.level - 1], 60));
			}
			if (creature.talent3.talent == TalentType.BossSkill1_1) {
				target.spddown = (int)creature.talent3.parameter0 [creature.talent3.level - 1];
				target.spddowntime = 180;
				target.dotList.Add (new Dot (3f, (int)creature.talent3.parameter1 [creature.talent3.level - 1], 60));
			}
		}
	}

	/// <summary>
	/// No roll; the first BossSkill1_2 slot returns its truncated parameter0, or 0 if none holds
	/// it.
	/// </summary>
	public static int BossSkill1_2(Creature creature) {
		if (creature.talent1.talent == TalentType.BossSkill1_2) {
			return (int)creature.talent1.parameter0 [creature.talent1.level - 1];
		}
		if (creature.talent2.talent == TalentType.BossSkill1_2) {
			return (int)creature.talent2.parameter0 [creature.talent2.level - 1];
		}
		if (creature.talent3.talent == TalentType.BossSkill1_2) {
			return (int)creature.talent3.parameter0 [creature.talent3.level - 1];
		}

		return 0;
	}

	/// <summary>
	/// On a 33% roll, each matching slot sets the result to its parameter0 and gives the creature
	/// itself a defdown of -99. The last matching slot decides. A failed roll returns 0 and changes
	/// nothing.
	/// </summary>
	public static int BossSkill2_1(Creature creature) {
		int result = 0;
		int rnd = Random.Range(0, 100);
		if (rnd < 33) {
			if (creature.talent1.talent == TalentType.BossSkill2_1) {
				result = (int)creature.talent1.parameter0 [creature.talent1.level - 1];
				creature.defdown = -99;
				// Here the cast comes after the multiply, so 2.5 becomes 150, where the cast-first
				// form used elsewhere gives 120.
				creature.defdowntime = (int)(60f * creature.talent1.parameter1 [creature.talent1.level - 1]);
			}
			if (creature.talent2.talent == TalentType.BossSkill2_1) {
				result = (int)creature.talent2.parameter0 [creature.talent2.level - 1];
				creature.defdown = -99;
				creature.defdowntime = (int)(60f * creature.talent2.parameter1 [creature.talent2.level - 1]);
			}
			if (creature.talent3.talent == TalentType.BossSkill2_1) {
				result = (int)creature.talent3.parameter0 [creature.talent3.level - 1];
				creature.defdown = -99;
				creature.defdowntime = (int)(60f * creature.talent3.parameter1 [creature.talent3.level - 1]);
			}
		}
		return result;
	}

	public static int BossSkill2_2(Creature creature) {
		// Active only when hp is 0.5 or below; above that, or without the talent, the result is 0.
		if (creature.hp > 0.5)
			return 0;

		if (creature.talent1.talent == TalentType.BossSkill2_2) {
			return (int)creature.talent1.parameter0 [creature.talent1.level - 1];
		}
		if (creature.talent2.talent == TalentType.BossSkill2_2) {
			return (int)creature.talent2.parameter0 [creature.talent2.level - 1];
		}
		if (creature.talent3.talent == TalentType.BossSkill2_2) {
			return (int)creature.talent3.parameter0 [creature.talent3.level - 1];
		}

		return 0;
	}

	public static int BossSkill3_1(Creature creature) {
		// Returns 100 above half hp or without the talent. Otherwise it returns parameter0 times
		// 100, truncated, so 1.5 gives 150.
		if (creature.hp > 0.5)
			return 100;
			
		if (creature.talent1.talent == TalentType.BossSkill3_1) {
			return (int)(creature.talent1.parameter0 [creature.talent1.level - 1] * 100f);
		}
		if (creature.talent2.talent == TalentType.BossSkill3_1) {
			return (int)(creature.talent2.parameter0 [creature.talent2.level - 1] * 100f);
		}
		if (creature.talent3.talent == TalentType.BossSkill3_1) {
			return (int)(creature.talent3.parameter0 [creature.talent3.level - 1] * 100f);
		}

		return 100;
	}

	/// <summary>
	/// On a 33% roll, every creature from GetEnemys gets atkdown set to parameter0 for a fixed 120.
	/// When several slots match, the last one's value stays.
	/// </summary>
	public static void BossSkill4_1(Creature creature) {
		int rnd = Random.Range(0, 100);
		if (rnd < 33) {
			List<Creature> enemys = creature.GetEnemys ();

			if (creature.talent1.talent == TalentType.BossSkill4_1) {
				foreach (Creature enemy in enemys) {
					enemy.atkdown = (int)creature.talent1.parameter0 [creature.talent1.level - 1];
					enemy.atkdowntime = 120;
				}
			}
			if (creature.talent2.talent == TalentType.BossSkill4_1) {
				foreach (Creature enemy in enemys) {
					enemy.atkdown = (int)creature.talent2.parameter0 [creature.talent2.level - 1];
					enemy.atkdowntime = 120;
				}
			}
			if (creature.talent3.talent == TalentType.BossSkill4_1) {
				foreach (Creature enemy in enemys) {
					enemy.atkdown = (int)creature.talent3.parameter0 [creature.talent3.level - 1];
					enemy.atkdowntime = 120;
				}
			}
		}
	}

	/// <summary>
	/// One roll is shared by all slots. The first slot whose chance is above the roll heals by its
	/// truncated parameter1 and returns true, so a later slot with a higher chance can still fire
	/// after an earlier one misses.
	/// </summary>
	public static bool BossSkill5_1(Creature creature) {
		int rnd = Random.Range (0, 100);
		if (creature.talent1.talent == TalentType.BossSkill5_1 && rnd < creature.talent1.parameter0 [creature.talent1.level - 1]) {
			creature.Heal ((int)creature.talent1.parameter1 [creature.talent1.level - 1]);
			return true;
		}
		if (creature.talent2.talent == TalentType.BossSkill5_1 && rnd < creature.talent2.parameter0 [creature.talent2.level - 1]) {
			creature.Heal ((int)creature.talent2.parameter1 [creature.talent2.level - 1]);
			return true;
		}
		if (creature.talent3.talent == TalentType.BossSkill5_1 && rnd < creature.talent3.parameter0 [creature.talent3.level - 1]) {
			creature.Heal ((int)creature.talent3.parameter1 [creature.talent3.level - 1]);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The first BossSkill5_2 slot whose counter is not 1 fires once. It sets hp to parameter0 /
	/// 100 and atkdown to atk times (100 - parameter1) / 100; for example atk 80 and 25 give 60. It
	/// also sets atkdowntime to 9999, zeroes the def and spd times, and marks counter 1. It returns
	/// false when no armed slot remains until BossSkill5_2_Reset runs.
	/// </summary>
	public static bool BossSkill5_2(Creature creature) {
		if (creature.talent1.talent == TalentType.BossSkill5_2 && creature.talent1.counter != 1) {
			creature.hp = creature.talent1.parameter0 [creature.talent1.level - 1] / 100f;
			creature.atkdown = (int)(creature.atk * (100f - creature.talent1.parameter1 [creature.talent1.level - 1]) / 100f);
			creature.atkdowntime = 9999;
			creature.defdowntime = 0;
			creature.spddowntime = 0;
			creature.talent1.counter = 1;
			return true;
		}
		if (creature.talent2.talent == TalentType.BossSkill5_2 && creature.talent2.counter != 1) {

			creature.hp = creature.talent2.parameter0 [creature.talent2.level - 1] / 100f;
			creature.atkdown = (int)(creature.atk * (100f - creature.talent2.parameter1 [creature.talent2.level - 1]) / 100f);
			creature.atkdowntime = 9999;
			creature.defdowntime = 0;
			creature.spddowntime = 0;
			creature.talent2.counter = 1;
			return true;
		}
		if (creature.talent3.talent == TalentType.BossSkill5_2 && creature.talent3.counter != 1) {
			creature.hp = creature.talent3.parameter0 [creature.talent3.level - 1] / 100f;
			creature.atkdown = (int)(creature.atk * (100f - creature.talent3.parameter1 [creature.talent3.level - 1]) / 100f);
			creature.atkdowntime = 9999;
			creature.defdowntime = 0;
			creature.spddowntime = 0;
			creature.talent3.counter = 1;
			return true;
		}
		return false;
	}

	/// <summary>
	/// A slot that has already fired (counter 1) is set back to 0, so the skill is armed again.
	/// </summary>
	public static void BossSkill5_2_Reset(Creature creature) {
		if (creature.talent1.talent == TalentType.BossSkill5_2 && creature.talent1.counter == 1) {
			creature.talent1.counter = 0;
		}
		if (creature.talent2.talent == TalentType.BossSkill5_2 && creature.talent2.counter == 1) {
			creature.talent2.counter = 0;
		}
		if (creature.talent3.talent == TalentType.BossSkill5_2 && creature.talent3.counter == 1) {
			creature.talent3.counter = 0;
		}
	}
}

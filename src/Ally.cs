/*
 * An ally unit on the battle grid that occupies several cells, given as capacity offsets from its
 * position. It targets the monster in range with the highest max HP and strikes when hitTimer runs
 * out. Refresh is the per-tick update, and RefreshAttitude inside it can remove the ally once
 * attitude falls to zero or below. Coins and hearts raise attitude and post a message chosen by
 * the threshold crossed. Scene objects are reached with GameObject.Find on paths built from the
 * ally id, so the hierarchy must match those names.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Ally: Creature {

	/// <summary>
	/// Counts down by the game speed in RefreshMoveTrail and is clamped at zero.
	/// </summary>
	public int moveTime;
	/// <summary>
	/// Counts down by one per RefreshJump; its ratio to GetMoveTime drives the sine bob of the
	/// content object.
	/// </summary>
	public int jumpTime;

	/// <summary>
	/// Capacity starts empty, so range, contact and movement checks find nothing until cells are
	/// added.
	/// </summary>
	public Ally (Vector2Int position) {
		ally = true;
		this.position = position;
		base.capacity = new List<Capacity>();
		moveTime = 0;
		jumpTime = 0;
		exp = 0;
		bgColor = CooperationSprite.yellow;
	}

	/// <summary>
	/// Collects each monster from MonsterController that has any cell in contact, per
	/// GameData.Contact, with any of this ally's cells. The two breaks stop at the first contacting
	/// pair, so each monster is added at most once.
	/// </summary>
	private List<Monster> SearchContactMonster () {
		List<Monster> monsters = new List<Monster>();
		MonsterController monsterController = MonsterController.GetInstance();
		foreach (var mon in monsterController.monsterList) {
			bool contact = false;
			foreach (var pos in mon.capacity) {
				foreach (var pos2 in capacity) {
					if (GameData.Contact(position + pos2.Pos(), mon.position + pos.Pos())) {
						contact = true;
						monsters.Add(mon);
						break;
					}
				}
				if (contact)
					break;
			}
		}
		return monsters;
	}

	/// <summary>
	/// Creature state is refreshed first, then the trail timer, the jump offset and finally the
	/// attitude icon, which may remove the ally.
	/// </summary>
	public void Refresh () {
		RefreshCreature();
		RefreshMoveTrail();
		RefreshJump();
		RefreshAttitude();
	}

	// 殘留移動痕跡
	public void RefreshMoveTrail() {
		if (moveTime > 0) {
			// With moveTime 5 and speed 2, the values go 3, then 1, then -1, which is clamped to
			// 0.
			moveTime -= GameData.GetInstance().speed;
			if (moveTime < 0) {
				moveTime = 0;
			}
		}
	}

	// 移動跳躍
	public void RefreshJump () {
		Transform content = GameObject.Find("Canvas/legion/" + id + "/content").transform;
		if (jumpTime > 0) {
			jumpTime--;
		}
		// jumpTime is decremented before this line. At half of GetMoveTime the sine is 1 and the
		// content sits at y 6; at zero it rests at y -4.
		float y = Mathf.Sin(Mathf.PI * jumpTime / GameData.GetInstance().GetMoveTime());
		content.localPosition = new Vector3(4, y * 10 - 4, 1);
	}

	public void Food () {
		// The gain is 6 plus 6% of maxHp, truncated; with maxHp 150 that is 6 + 9 = 15.
		// EaterCorrection then adjusts the result.
		food += 6;
		food += (int)(maxHp * 0.06);
		eating = 36;
		TalentController.EaterCorrection(this);
	}

	public void FoodAnimation (Capacity pos) {
		GameObject cellObject = GameObject.Find("Canvas/legion/" + id + "/" + pos.id);
		GameObject gameObject = new GameObject("animation");
		gameObject.AddComponent<SpriteRenderer>();
		gameObject.AddComponent<FoodAnimation>();
		gameObject.transform.parent = cellObject.transform;
		gameObject.transform.localPosition = new Vector3(4, -4, -4);
	}

	public void Sword () {
		// Gains shrink as the bonus grows: starting from 0 the sequence is 6, 11, 15, 18, 19, 20.
		// The +2 step is only reached from 16 or 17, which that sequence skips.
		if (swordAtk == 0) {
			swordAtk += 6;
		} else if (swordAtk <= 6) {
			swordAtk += 5;
		} else if (swordAtk <= 11) {
			swordAtk += 4;
		} else if (swordAtk <= 15) {
			swordAtk += 3;
		} else if (swordAtk <= 17) {
			swordAtk += 2;
		} else {
			swordAtk += 1;
		}
		TalentController.BloodrageCorrection(this);
	}

	public void SwordAnimation (Capacity pos) {
		// The animation object becomes a child of the cell object at local (4, -4, -4); UseSword
		// later looks for its SwordAnimation component.
		GameObject cellObject = GameObject.Find("Canvas/legion/" + id + "/" + pos.id);
		GameObject gameObject = new GameObject("animation");
		gameObject.AddComponent<SpriteRenderer>();
		gameObject.AddComponent<SwordAnimation>();
		gameObject.transform.parent = cellObject.transform;
		gameObject.transform.localPosition = new Vector3(4, -4, -4);
	}

	public void HitManager () {
		// hitTimer drops by speed / GetHitFlame each call; with speed 1 and 30 it fires after 30
		// calls. Without a target it keeps sinking below zero until SearchNewEnemy sets it back to
		// 1.
		hitTimer -= (float)GameData.GetInstance().speed / (float)GetHitFlame();
		Hitting();
		if (hitTimer <= 0f && target != null) {
			Hit(target);
			UseSword();
			hitTimer = 1f;
		}
	}

	public void UseSword () {
		// Triggers the swing on each occupied cell that carries a SwordAnimation; other cells are
		// skipped.
		foreach (var pos in capacity) {
			GameObject gameObject = GameObject.Find("legion/" + id + "/" + pos.id + "/animation");
			if (gameObject != null && gameObject.GetComponent<SwordAnimation>() != null) {
				gameObject.GetComponent<SwordAnimation>().UseSword();
			}
		}
	}

	// 獲取此盟友在範圍內的怪物
	public List<Monster> EnemyInRange () {
		// Reads Battle's monster list, not MonsterController's. A monster is in range when any
		// ally cell is within GetRange of any of its cells, and the Contains check keeps it from
		// being listed twice.
		List<Monster> monsterInRange = new List<Monster>();
		foreach (var pos in capacity) {
			foreach (var monster in Battle.GetInstance().monsters) {
				foreach (var mpos in monster.capacity) {
					if (Utils.Distance(position + pos.Pos(), new Vector2Int(monster.position.x + mpos.Pos().x, monster.position.y + mpos.Pos().y)) <= GetRange() && !monsterInRange.Contains(monster)) {
						monsterInRange.Add(monster);
					}
				}
			}
		}
		return monsterInRange;
	}

	// 根據怪物的位置設定出射方向
	public Orientation FindOrientation (Monster monster) {
		// A distance of -1 means no pair has been measured yet. The closest cell pair sets the
		// orientation, and on a tie the first pair found is kept.
		int distance = -1;
		Orientation orientation = Orientation.None;
		foreach (var a in capacity) {
			foreach (var o in monster.capacity) {
				int cdistance = Utils.Distance(position + a.Pos(), monster.position + o.Pos());
				if (distance == -1) {
					distance = cdistance;
					// The x difference wins over y. For an ally cell at (2,5) and a monster cell
					// at (4,1), compare is (-2,4); since x < 0, the result is Right.
					Vector2Int compare = (position + a.Pos()) - monster.position - o.Pos();
					if (compare.x < 0)
						orientation = Orientation.Right;
					else if (compare.x > 0)
						orientation = Orientation.Left;
					else if(compare.y < 0)
						orientation = Orientation.Down;
					else if(compare.y > 0)
						orientation = Orientation.Up;
					else
						orientation = Orientation.None;
				} else if (distance > cdistance) {
					distance = cdistance;
					Vector2Int compare = (position + a.Pos()) - monster.position - o.Pos();
					if (compare.x < 0)
						orientation = Orientation.Right;
					else if (compare.x > 0)
						orientation = Orientation.Left;
					else if(compare.y < 0)
						orientation = Orientation.Down;
					else if(compare.y > 0)
						orientation = Orientation.Up;
					else
						orientation = Orientation.None;
				}
			}
		}
		return orientation;
	}

	// 在範圍內尋找一個新目標
	public void SearchNewEnemy () {
		// Picks the monster with the largest GetMaxHp; on equal values the earlier one in the list
		// stays.
		List<Monster> monsters = EnemyInRange();
		Monster maxMonster = null;
		foreach (var monster in monsters) {
			if (maxMonster == null) {
				maxMonster = monster;
			} else {
				if (maxMonster.GetMaxHp() < monster.GetMaxHp()) {
					maxMonster = monster;
				}
			}
		}
		if (maxMonster == null) {
			hitOrientation = Orientation.None;
			target = null;
		} else {
			// The timer restarts so the first hit on a new target waits a full cycle.
			hitTimer = 1f;
			target = maxMonster;
			hitOrientation = FindOrientation(maxMonster);
		}
	}

	public void RemoveResourse (Capacity capacity) {
		// The cell object is named "x_y" from the capacity offset. The item is cleared even when
		// no object is found.
		GameObject gameObject = GameObject.Find("legion/" + id + "/" + capacity.Pos().x + "_" + capacity.Pos().y);
		if (gameObject != null) {
			gameObject.GetComponent<SpriteRenderer>().sprite = null;
		}
		capacity.item = string.Empty;
	}

	public static void SelectAlly (Ally ally) {
		// Only one ally can be selected at a time. Selecting a different ally restores the old
		// one, and any selected monster is deselected and cleared.
		if (GameData.GetInstance().selectedAlly != null) {
			if (GameData.GetInstance().selectedAlly == ally) {	// 重複選取
				return;
			} else {
				GameData.GetInstance().selectedAlly.ExitSelect();
			}
		}
		if (GameData.GetInstance().selectedMonster != null) {
			GameData.GetInstance().selectedMonster.ExitSelect();
			GameData.GetInstance().selectedMonster = null;
		}
		GameData.GetInstance().selectedAlly = ally;
		GameData.GetInstance().selectedAlly.ColorSelect();
		// Elements are hidden by scaling x to 0 rather than by deactivating them.
		GameObject.Find(ally.path + "/levelup").transform.localScale = new Vector3(0, 1, 1);
		SpriteRenderer image = GameObject.Find("Canvas/down/player").GetComponent<SpriteRenderer>();
		// The portrait is loaded from Resources at chars/head/ followed by the monster datum id.
		image.sprite = Resources.Load("chars/head/" + ally.monsterDatum.id, typeof(Sprite)) as Sprite;

		// With no skill, the label is emptied and the icon hidden. Otherwise the label shows
		// GetSkill1 and the icon loads from skill_icon/ plus the enum name; skill2 below follows
		// the same pattern.
		if (ally.skill1 == Creature.Skill.None) {
			GameObject.Find("Canvas/down/Canvas/skill1").GetComponent<Text>().text = string.Empty;
			GameObject.Find("Canvas/down/skill1").transform.localScale = new Vector3(0, 1, 1);
		} else {
			GameObject.Find("Canvas/down/Canvas/skill1").GetComponent<Text>().text = ally.GetSkill1().ToString();
			GameObject.Find("Canvas/down/skill1").transform.localScale = new Vector3(1f, 1f, 1f);
			GameObject.Find("Canvas/down/skill1").GetComponent<SpriteRenderer>().sprite = Resources.Load("skill_icon/" + ally.skill1.ToString(), typeof(Sprite)) as Sprite;
		}

		if (ally.skill2 == Creature.Skill.None) {
			GameObject.Find("Canvas/down/Canvas/skill2").GetComponent<Text>().text = string.Empty;
			GameObject.Find("Canvas/down/skill2").transform.localScale = new Vector3(0, 1, 1);
		} else {
			GameObject.Find("Canvas/down/Canvas/skill2").GetComponent<Text>().text = ally.GetSkill2().ToString();
			GameObject.Find("Canvas/down/skill2").transform.localScale = new Vector3(1f, 1f, 1f);
			GameObject.Find("Canvas/down/skill2").GetComponent<SpriteRenderer>().sprite = Resources.Load("skill_icon/" + ally.skill2.ToString(), typeof(Sprite)) as Sprite;
		}
	}

	public bool CanMove (Vector2Int pos) {
		// pos is the candidate anchor, and each occupied cell must stay inside mapLength by
		// mapHeight. No cell may land on any monster cell or on another ally's cell, and the first
		// failure returns false. This ally is skipped, so it may move into cells it already holds.
		// With an empty capacity the result is true.
		foreach (var a in capacity) {
			Vector2Int compare = pos + a.Pos();
			if (compare.y < 0 || compare.y >= GameData.GetInstance().mapHeight || compare.x < 0 || compare.x >= GameData.GetInstance().mapLength) {
				return false;
			}
			foreach (var monster in MonsterController.GetInstance().monsterList) {
				foreach (var po in monster.capacity) {
					Vector2Int toCompare = monster.position + po.Pos();
					if (compare == toCompare) {
						return false;
					}
				}
			}
			foreach (var ally in GameData.GetInstance().allies) {
				if (ally != this) {
					foreach (var p in ally.capacity) {
						Vector2Int toCompare = ally.position + p.Pos();
						if (compare == toCompare) {
							return false;
						}
					}
				}
			}
		}
		return true;
	}

	public void RefreshAttitude() {
		// Heroes never show an attitude icon.
		if (monsterDatum.hero) {
			GameObject.Find(path + "/attitude").transform.localScale = new Vector3(0, 1, 1);
		} else {
			GameObject.Find(path + "/attitude").transform.localScale = new Vector3(1, 1, 1);
			SpriteRenderer spriteRenderer = GameObject.Find(path + "/attitude").GetComponent<SpriteRenderer>();
			// For example, with worship 80 and loyal 50, an attitude of 60 shows loyal, 10 shows
			// dissatisfied, and 0 shows leave and removes the ally from GameData.
			if (attitude >= monsterDatum.worship) {
				spriteRenderer.sprite = GameData.worship;
			} else if (attitude >= monsterDatum.loyal) {
				spriteRenderer.sprite = GameData.loyal;
			} else if (attitude > 0) {
				spriteRenderer.sprite = GameData.dissatisfied;
			} else if (attitude <= 0) {
				spriteRenderer.sprite = GameData.leave;
				GameData.GetInstance().RemoveAlly(this);
			}
		}
	}

	public void GetCoin() {
		// The flags are computed before attitude changes, and the worship message takes
		// precedence. With attitude 40, coinLust 15, loyal 50 and worship 80, only reachesLoyal is
		// set, so the loyal message is posted.
		bool reachesWorship = false, reachesLoyal = false;
		if (attitude < monsterDatum.worship && attitude + monsterDatum.coinLust >= monsterDatum.worship)
			reachesWorship = true;
		if (attitude < monsterDatum.loyal && attitude + monsterDatum.coinLust >= monsterDatum.loyal)
			reachesLoyal = true;
		attitude += monsterDatum.coinLust;
		// Calls CoinsControllor.CoinUp with -1.
		CoinsControllor.CoinUp(-1f);

		if (reachesWorship) {
			MessageSprite.instance.New(monsterDatum.id, Localization.Get("name_monster_" + monsterDatum.id), Localization.Get("worship_monster_" + monsterDatum.id), true, 240);
		} else if (reachesLoyal) {
			MessageSprite.instance.New(monsterDatum.id, Localization.Get("name_monster_" + monsterDatum.id), Localization.Get("loyal_monster_" + monsterDatum.id), true, 240);
		} else {
			MessageSprite.instance.New(monsterDatum.id, Localization.Get("name_monster_" + monsterDatum.id), Localization.Get("coin_monster_" + monsterDatum.id), true, 240);
		}
	}

	public void GetHeart() {
		// Same flow as GetCoin, but driven by heartLust and HeartsControllor, with the heart
		// message as the fallback.
		bool reachesWorship = false, reachesLoyal = false;
		if (attitude < monsterDatum.worship && attitude + monsterDatum.heartLust >= monsterDatum.worship)
			reachesWorship = true;
		if (attitude < monsterDatum.loyal && attitude + monsterDatum.heartLust >= monsterDatum.loyal)
			reachesLoyal = true;
		attitude += monsterDatum.heartLust;
		HeartsControllor.HeartUp(-1f);

		if (reachesWorship) {
			MessageSprite.instance.New(monsterDatum.id, Localization.Get("name_monster_" + monsterDatum.id), Localization.Get("worship_monster_" + monsterDatum.id), true, 240);
		} else if (reachesLoyal) {
			MessageSprite.instance.New(monsterDatum.id, Localization.Get("name_monster_" + monsterDatum.id), Localization.Get("loyal_monster_" + monsterDatum.id), true, 240);
		} else {
			MessageSprite.instance.New(monsterDatum.id, Localization.Get("name_monster_" + monsterDatum.id), Localization.Get("heart_monster_" + monsterDatum.id), true, 240);
		}
	}
}

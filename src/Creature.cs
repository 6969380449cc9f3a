/*
 * Holds one combat unit: its base stats, the grid of cells it occupies and the skill on each cell,
 * plus its buffs, debuffs, healing budget and experience. CreatMe fills stats, talents and cells
 * from MonsterData. DrawMe then builds the unit's GameObjects under Canvas/legion or
 * Canvas/monsters, and later methods find those objects again by name through path and id. Each
 * frame, RefreshCreature ticks timers and periodic effects. The Get* methods combine base values
 * with TalentController corrections and skills shared by touching allies, and GetSkill results are
 * cached in skillBuffer until ResetSkillBuffer runs. Hit, Damage, Heal and TrueDamage change hp,
 * which is a fraction of maximum HP, and then redraw the gauge.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Creature {
    /// <summary>
    /// Skill values are read from data strings with Enum.Parse, so renaming a member breaks any
    /// data entry that uses the old name, and an unknown name makes Parse throw.
    /// </summary>
    public enum Skill {
        None,

        Warrior,
        Shield,
        Wind,
        Critical,

        Mind,
        Range,
        Heal,

        WarSong,
        Terror,
    }

    public enum State {
        None,
        Hit,
        Move
    }

    /// <summary>
    /// Used as the name of the root GameObject in DrawMe and in the "Canvas/legion/" or
    /// "Canvas/monsters/" lookups of StrikeAnimation and DetonateAnimation; the value "player" also
    /// sets the sprite's player flag.
    /// </summary>
    public string id;
    public bool dead = false;
    public int level = 1;
    public MonsterDatum monsterDatum;
    public CharSprite sprite;
    public Talent talent1;
    public Talent talent2;
    public Talent talent3;
    public Creature.Skill skill1;
    public Creature.Skill skill2;
    /// <summary>
    /// Prefix for the GameObject.Find lookups of "/hp", "/hp/hp_front", "/heal", "/content" and
    /// "/levelup"; those children are created by DrawMe, so Damage, Heal and RefreshHp need DrawMe
    /// to have run and path to name that object.
    /// </summary>
    public string path;
    public bool ally;
    /// <summary>
    /// Grid origin of the unit; each cell's board position is position plus the cell's Pos(), as
    /// used by GetSkill, the contact tests and StrikeAnimation.
    /// </summary>
    public Vector2Int position;
    /// <summary>
    /// Drives the shake phase in Hitting; Stun adds to it in units of one hit interval.
    /// </summary>
    public float hitTimer;
    public Orientation hitOrientation;
    public Orientation moveFrom;
    /// <summary>
    /// One-shot bonus: the next Hit adds it to the attack, forces a critical and then resets it to
    /// zero.
    /// </summary>
    public int swordAtk;
    public int food;
    /// <summary>
    /// While positive, RefreshCreature only counts this down by the game speed; when it reaches
    /// zero the unit heals food HP and food is cleared.
    /// </summary>
    public int eating;
    public Creature target;
    public int spreadLevel = 1;
    /// <summary>
    /// Fraction of maximum HP, kept between 0 and 1: 1 is full and 0 is dead. GetHp converts it
    /// back to points.
    /// </summary>
    public float hp;
    public int exp;
    public int sp;
    public int maxHp;
    public int atk;
    public int spd;
    public int def;
    public int luk;
    /// <summary>
    /// The three *down fields are flat stat reductions and the matching *downtime fields are their
    /// remaining ticks; RefreshCreature zeroes a reduction once its timer is no longer positive.
    /// </summary>
    public int atkdown;
    public int spddown;
    public int defdown;
    /// <summary>
    /// Percentage cut applied in Damage after defence, so 20 removes a fifth of the damage; it is
    /// cleared by RefreshCreature when shieldtime runs out.
    /// </summary>
    public int shield;
    public int atkdowntime;
    public int spddowntime;
    public int defdowntime;
    public int shieldtime;
    /// <summary>
    /// Healing budget measured in fractions of max HP; see Heal for how it scales or blocks healing
    /// in battle, and RefreshHp for the icon it selects.
    /// </summary>
    public float healLimit = 1;
    public List<Hot> hotList = new List<Hot> ();
    public List<Dot> dotList = new List<Dot> ();
    public int request;
    public int attitude;
    /// <summary>
    /// Cells of the unit, with offsets relative to position; DrawMe sets each cell's id to its
    /// index, and that index is also the name of the cell's child GameObject.
    /// </summary>
    public List<Capacity> capacity;
    public Creature.State state = State.None;
    /// <summary>
    /// Per-skill totals cached by GetSkill; nothing here clears it except ResetSkillBuffer.
    /// </summary>
    public Dictionary<Creature.Skill, int> skillBuffer;
    public Creature.Skill[] skills;

    /// <summary>
    /// Tint of the cell backgrounds: yellow for allies and gray for monsters, set in DrawMe and
    /// restored by ExitSelect.
    /// </summary>
    public Color bgColor;

    public Creature () {
        skillBuffer = new Dictionary<Creature.Skill, int> ();
    }

    /// <summary>
    /// Builds stats, talents, skills and cells from the MonsterData entry with this id, then sets
    /// hp to full.
    /// </summary>
    public void CreatMe (string monsterId) {
        // The loop has no break, so the last entry with a matching id wins; if nothing matches,
        // monsterDatum keeps whatever value it already had.
        foreach (var monster in MonsterData.GetInstance ().monsters) {
            if (monsterId == monster.id) {
                monsterDatum = monster;
            }
        }

        // With no matching data, the method logs the id and stops, leaving stats, talents and
        // cells unset.
        if (monsterDatum == null) {
            Debug.Log (monsterId);
            return;
        }

        this.maxHp = this.monsterDatum.maxhp;
        this.atk = this.monsterDatum.atk;
        this.spd = this.monsterDatum.spd;
        this.def = this.monsterDatum.def;
        this.luk = this.monsterDatum.luk;
        atkdown = 0;
        spddown = 0;
        defdown = 0;
        this.shield = 0;
        atkdowntime = 0;
        spddowntime = 0;
        defdowntime = 0;
        this.shieldtime = 0;
        healLimit = 1;
        this.attitude = this.monsterDatum.attitude;

        // Ordinary monsters always get their first listed talent in talent1, then two random
        // distinct talents from the rest; for example, from [A,B,C,D] talent1 is A and talent2 and
        // talent3 are two different picks from B, C and D. When the talent array is null, all
        // three talents are left as they were.
        List<string> talentList = new List<string> ();
        if (this.monsterDatum.talent != null) {
            if (!this.monsterDatum.boss) {
                foreach (string talent in this.monsterDatum.talent) {
                    talentList.Add (talent);
                }
                if (talentList.Count > 0) {
                    talent1 = TalentController.Get (talentList[0]);
                    talentList.RemoveAt (0);
                } else {
                    talent1 = TalentController.Get (string.Empty);
                }
                if (talentList.Count > 0) {
                    int rnd = Random.Range (0, talentList.Count);
                    talent2 = TalentController.Get (talentList[rnd]);
                    talentList.RemoveAt (rnd);
                } else {
                    talent2 = TalentController.Get (string.Empty);
                }
                if (talentList.Count > 0) {
                    int rnd = Random.Range (0, talentList.Count);
                    talent3 = TalentController.Get (talentList[rnd]);
                } else {
                    talent3 = TalentController.Get (string.Empty);
                }
            } else {
                if (this.monsterDatum.talent.Length > 0) {
                    talent1 = TalentController.Get (this.monsterDatum.talent[0]);
                } else {
                    talent1 = TalentController.Get (string.Empty);
                }
                if (this.monsterDatum.talent.Length > 1) {
                    talent2 = TalentController.Get (this.monsterDatum.talent[1]);
                } else {
                    talent2 = TalentController.Get (string.Empty);
                }
                if (this.monsterDatum.talent.Length > 2) {
                    talent3 = TalentController.Get (this.monsterDatum.talent[2]);
                } else {
                    talent3 = TalentController.Get (string.Empty);
                }
            }
        }

        this.capacity = new List<Capacity> ();
        // Two independent random draws choose the candidate skills; when they coincide, skill2
        // becomes None, so the unit ends up with one skill.
        if (this.monsterDatum.skills.Length != 0) {
            int rnd = Random.Range (0, this.monsterDatum.skills.Length);
            this.skill1 = (Creature.Skill) System.Enum.Parse (typeof (Creature.Skill), this.monsterDatum.skills[rnd]);
            rnd = Random.Range (0, this.monsterDatum.skills.Length);
            this.skill2 = (Creature.Skill) System.Enum.Parse (typeof (Creature.Skill), this.monsterDatum.skills[rnd]);
            if (skill2 == skill1) {
                skill2 = Skill.None;
            }
            // The chance that a cell carries a skill falls as the shape grows. For example, 12
            // cells give rate 30, so each cell has a 30% chance of a skill, split evenly between
            // skill1 and skill2; 4 cells give 50%.
            int rate = 0;
            if (monsterDatum.capacity.Length > 20) {
                rate = 15;
            } else if (monsterDatum.capacity.Length > 15) {
                rate = 20;
            } else if (monsterDatum.capacity.Length > 10) {
                rate = 30;
            } else if (monsterDatum.capacity.Length > 5) {
                rate = 40;
            } else {
                rate = 50;
            }
            // A cell that rolls skill2 while skill2 is None simply stays without a skill.
            foreach (Vector2Int pos in this.monsterDatum.capacity) {
                int roll = Random.Range (0, 100);
                if (roll < rate) {
                    rnd = Random.Range (0, 2);
                    if (rnd == 0) {
                        this.capacity.Add (new Capacity (pos, this.skill1));
                    } else {
                        this.capacity.Add (new Capacity (pos, this.skill2));
                    }
                } else {
                    this.capacity.Add (new Capacity (pos, Creature.Skill.None));
                }
            }
            // GetMySkill returns zero when no cell carries the skill, so a skill that no cell
            // received is dropped, and a surviving skill2 moves up into skill1.
            if (GetMySkill (this.skill2) == 0) {
                this.skill2 = Creature.Skill.None;
            }
            if (GetMySkill (this.skill1) == 0) {
                this.skill1 = Creature.Skill.None;
                if (this.skill2 != Creature.Skill.None) {
                    this.skill1 = this.skill2;
                    this.skill2 = Creature.Skill.None;
                }
            }
        } else {
            skill1 = Creature.Skill.None;
            skill2 = Creature.Skill.None;
        }

        // Creatures start at full health.
        this.hp = 1;
    }

    /// <summary>
    /// Same construction as the id overload, except that a CustomMonster can fix talents and skills
    /// instead of rolling them at random.
    /// </summary>
    public void CreatMe (CustomMonster monster) {
        foreach (var item in MonsterData.GetInstance().monsters) {
            if (monster.id == item.id) {
                monsterDatum = item;
            }
        }

        if (monsterDatum == null) {
            Debug.Log(monster.id);
            return;
        }

        maxHp = monsterDatum.maxhp;
        atk = monsterDatum.atk;
        spd = monsterDatum.spd;
        def = monsterDatum.def;
        luk = monsterDatum.luk;
        atkdown = 0;
        spddown = 0;
        defdown = 0;
        atkdowntime = 0;
        spddowntime = 0;
        defdowntime = 0;
        healLimit = 1;
        attitude = monsterDatum.attitude;

        var talentList = new List<string>();
        if (monsterDatum.talent != null) {
            if (!monsterDatum.boss) {
                // Custom talents map talent0, talent1 and talent2 to talent1, talent2 and talent3.
                // A level is applied only when the name is not empty, so an empty slot keeps
                // whatever TalentController returns for the empty name.
                if (monster.customTalent) {
                    this.talent1 = TalentController.Get(monster.talent0);
                    if (!monster.talent0.Equals(string.Empty)) {
                        this.talent1.level = monster.level0;
                    }
                    this.talent2 = TalentController.Get(monster.talent1);
                    if (!monster.talent1.Equals(string.Empty)) {
                        this.talent2.level = monster.level1;
                    }
                    this.talent3 = TalentController.Get(monster.talent2);
                    if (!monster.talent2.Equals(string.Empty)) {
                        this.talent3.level = monster.level2;
                    }

                } else {
                    foreach (var talent in monsterDatum.talent) {
                        talentList.Add(talent);
                    }
                    if (talentList.Count > 0) {
                        this.talent1 = TalentController.Get(talentList[0]);
                        talentList.RemoveAt(0);
                    } else {
                        this.talent1 = TalentController.Get(string.Empty);
                    }
                    if (talentList.Count > 0) {
                        int rnd = Random.Range(0, talentList.Count);
                        this.talent2 = TalentController.Get(talentList[rnd]);
                        talentList.RemoveAt(rnd);
                    } else {
                        this.talent2 = TalentController.Get(string.Empty);
                    }
                    if (talentList.Count > 0) {
                        int rnd = Random.Range(0, talentList.Count);
                        this.talent3 = TalentController.Get(talentList[rnd]);
                    } else {
                        this.talent3 = TalentController.Get(string.Empty);
                    }
                }
            } else {
                if (monster.customTalent) {
                    this.talent1 = TalentController.Get(monster.talent0);
                    if (!monster.talent0.Equals(string.Empty)) {
                        this.talent1.level = monster.level0;
                    }
                    this.talent2 = TalentController.Get(monster.talent1);
                    if (!monster.talent1.Equals(string.Empty)) {
                        this.talent2.level = monster.level1;
                    }
                    this.talent3 = TalentController.Get(monster.talent2);
                    if (!monster.talent2.Equals(string.Empty)) {
                        this.talent3.level = monster.level2;
                    }
                } else {
                    if (monsterDatum.talent.Length > 0) {
                        this.talent1 = TalentController.Get(monsterDatum.talent[0]);
                    } else {
                        this.talent1 = TalentController.Get(string.Empty);
                    }
                    if (monsterDatum.talent.Length > 1) {
                        this.talent2 = TalentController.Get(monsterDatum.talent[1]);
                    } else {
                        this.talent2 = TalentController.Get(string.Empty);
                    }
                    if (monsterDatum.talent.Length > 2) {
                        this.talent3 = TalentController.Get(monsterDatum.talent[2]);
                    } else {
                        this.talent3 = TalentController.Get(string.Empty);
                    }
                }
            }
        }

        this.capacity = new List<Capacity>();
        // Random skills are rolled only when the monster has no custom skill and its data lists
        // skills; otherwise the else branch below runs.
        if (!monster.customSkill && monsterDatum.skills.Length != 0) {
            int rnd = Random.Range(0, monsterDatum.skills.Length);
            skill1 = (Creature.Skill)System.Enum.Parse(typeof(Creature.Skill), monsterDatum.skills[rnd]);
            rnd = Random.Range(0, monsterDatum.skills.Length);
            skill2 = (Creature.Skill)System.Enum.Parse(typeof(Creature.Skill), monsterDatum.skills[rnd]);
            if (skill2 == skill1) {
                skill2 = Skill.None;
            }
            // Same size-to-chance table as the other overload: over 20 cells gives 15%, over 15
            // gives 20%, over 10 gives 30%, over 5 gives 40%, and anything else 50%.
            int rate = 0;
            if (monsterDatum.capacity.Length > 20) {
                rate = 15;
            } else if (monsterDatum.capacity.Length > 15) {
                rate = 20;
            } else if (monsterDatum.capacity.Length > 10) {
                rate = 30;
            } else if (monsterDatum.capacity.Length > 5) {
                rate = 40;
            } else {
                rate = 50;
            }
            foreach (var capa in monsterDatum.capacity) {
                int roll = Random.Range(0, 100);
                if (roll < rate) {
                    rnd = Random.Range(0, 2);
                    if (rnd == 0) {
                        capacity.Add(new Capacity(capa, skill1));
                    } else {
                        capacity.Add(new Capacity(capa, skill2));
                    }
                } else {
                    capacity.Add(new Capacity(capa, Skill.None));
                }
            }
            if (GetMySkill(skill2) == 0) {
                skill2 = Skill.None;
            }
            if (GetMySkill(skill1) == 0) {
                skill1 = Skill.None;
                if (skill2 != Skill.None) {
                    skill1 = skill2;
                    skill2 = Skill.None;
                }
            }
        } else {
            // Every cell starts without a skill; each entry in monster.skills whose coordinates
            // match a cell then sets that cell's skill and level. Cells with no match stay None,
            // and an empty skill0 or skill1 gives None.
            foreach (var capa in monsterDatum.capacity) {
                capacity.Add(new Capacity(capa, Skill.None));
            }

            if (!monster.skill0.Equals(string.Empty)) {
                skill1 = (Skill)System.Enum.Parse(typeof(Skill), monster.skill0);
            } else {
                skill1 = Skill.None;
            }
            if (!monster.skill1.Equals(string.Empty)) {
                skill2 = (Skill)System.Enum.Parse(typeof(Skill), monster.skill1);
            } else {
                skill2 = Skill.None;
            }

            foreach (var c in capacity) {
                foreach (var s in monster.skills) {
                    if (c.pos.x == s.x && c.pos.y == s.y) {
                        c.skill = (Skill)System.Enum.Parse(typeof(Skill), s.skill);
                        c.skillLevel = s.level;
                    }
                }
            }
        }

        // Full health, as in the other overload.
        hp = 1;
    }

    /// <summary>
    /// Builds the unit's scene objects: a root named id, a content sprite, one background child per
    /// cell with skill icons and chain pieces, a generated outline texture with shadows, an HP
    /// gauge, and hidden icons for dialog, heal, level-up and attitude.
    /// </summary>
    public void DrawMe (bool isDialog) {
        GameObject me = new GameObject (id);
        GameObject parent = null;
        // Allies go under Canvas/legion and monsters under Canvas/monsters; StrikeAnimation and
        // DetonateAnimation look cells up under these same parents.
        if (ally) {
            parent = GameObject.Find ("Canvas/legion");
        } else {
            parent = GameObject.Find ("Canvas/monsters");
        }
        me.transform.parent = parent.transform;
        me.AddComponent<CharSprite> ();
        sprite = me.GetComponent<CharSprite> ();
        if (id.Equals ("player")) {
            sprite.player = true;
        }
        if (monsterDatum.boss) {
            sprite.boss = true;
        }
        sprite.id = id;
        sprite.monster = monsterDatum.id;
        // This renderer on the root receives the generated outline sprite at the end of the
        // method.
        me.AddComponent<SpriteRenderer> ();
        SpriteRenderer backRenderer = me.GetComponent<SpriteRenderer> ();

        GameObject content = new GameObject ("content");
        content.transform.parent = me.transform;
        content.AddComponent<SpriteRenderer> ();
        Sprite contentSprite = Resources.Load ("chars/content/" + monsterDatum.id, typeof (Sprite)) as Sprite;
        content.GetComponent<SpriteRenderer> ().sprite = contentSprite;
        content.transform.localPosition = new Vector3 (4, -4, -1);

        int maxX = 0;
        int maxY = 0;
        if (ally) {
            bgColor = CooperationSprite.yellow;
        } else {
            bgColor = CooperationSprite.gray;
        }
        // Records the largest x and y offsets, which size the outline texture, and names each cell
        // child by its index so it can be found later by capacity id.
        for (int i = 0; i < this.capacity.Count; i++) {
            if (this.capacity[i].Pos ().x > maxX) {
                maxX = this.capacity[i].Pos ().x;
            }
            if (this.capacity[i].Pos ().y > maxY) {
                maxY = this.capacity[i].Pos ().y;
            }

            capacity[i].id = i.ToString ();
            GameObject child = new GameObject (i.ToString ());
            child.AddComponent<SpriteRenderer> ();
            SpriteRenderer cellRenderer = child.GetComponent<SpriteRenderer> ();
            cellRenderer.sprite = Resources.Load ("chars/w", typeof (Sprite)) as Sprite;
            cellRenderer.color = bgColor;
            child.transform.parent = me.transform;
            // Cells are laid out 96 units apart horizontally and 90 units apart downward, so a
            // cell at offset (2,1) sits at (192,-90).
            child.transform.localPosition = new Vector3 (this.capacity[i].Pos ().x * 96, this.capacity[i].Pos ().y * -90, 3);

            // skill
            for (int j = 0; j < 4; j++) {
                // Each cell has four icon slots and four chain pieces; any part that should not
                // show is hidden by setting its x scale to 0 rather than being removed.
                GameObject icon = new GameObject (j.ToString ());
                icon.transform.parent = child.transform;
                icon.AddComponent<SpriteRenderer> ();
                icon.AddComponent<SkillBlink> ();

                GameObject chain = new GameObject ("chain" + j.ToString ());
                chain.transform.parent = child.transform;
                chain.AddComponent<SpriteRenderer> ();
                chain.AddComponent<SkillBlink> ();
                chain.transform.localScale = new Vector3 (0, 1, 1);
                // Chain pieces appear as the skill level grows: piece 0 above level 1, piece 1
                // above level 2, and pieces 2 and 3 above level 3.
                switch (j) {
                    case 0:
                        chain.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("skill_icon/horizon_s");
                        chain.transform.localPosition = new Vector3 (52, -65, -5);
                        if (capacity[i].skillLevel > 1) {
                            chain.transform.localScale = new Vector3 (1, 1, 1);
                        }
                        break;
                    case 1:
                        chain.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("skill_icon/vertical_s");
                        chain.transform.localPosition = new Vector3 (75, -45, -5);
                        if (capacity[i].skillLevel > 2) {
                            chain.transform.localScale = new Vector3 (1, 1, 1);
                        }
                        break;
                    case 2:
                        chain.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("skill_icon/horizon_s");
                        chain.transform.localPosition = new Vector3 (52, -22, -5);
                        if (capacity[i].skillLevel > 3) {
                            chain.transform.localScale = new Vector3 (1, 1, 1);
                        }
                        break;
                    case 3:
                        chain.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("skill_icon/vertical_s");
                        chain.transform.localPosition = new Vector3 (29, -45, -5);
                        if (capacity[i].skillLevel > 3) {
                            chain.transform.localScale = new Vector3 (1, 1, 1);
                        }
                        break;
                }

                switch (j) {
                    case 0:
                        icon.transform.localPosition = new Vector3 (30, -65, -6);
                        break;
                    case 1:
                        icon.transform.localPosition = new Vector3 (70, -65, -6);
                        break;
                    case 2:
                        icon.transform.localPosition = new Vector3 (70, -30, -6);
                        break;
                    case 3:
                        icon.transform.localPosition = new Vector3 (30, -30, -6);
                        break;
                }
                // Icons use the sprite named after the cell's skill; slot j shows only when j is
                // below skillLevel, so a level 2 cell shows slots 0 and 1. A cell without a skill
                // gets no icon sprite.
                if (capacity[i].skill != Skill.None) {
                    icon.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("skill_icon/" + capacity[i].skill.ToString ());
                    if (j >= capacity[i].skillLevel) {
                        icon.transform.localScale = new Vector3 (0, 1, 1);
                    }
                }
            }

            // Every cell gets a long horizontal and a long vertical link at full scale, each with
            // a SkillBlink component.
            GameObject link = new GameObject ("link_h");
            link.transform.parent = child.transform;
            link.AddComponent<SpriteRenderer> ();
            link.AddComponent<SkillBlink> ();
            link.transform.localScale = new Vector3 (1, 1, 1);
            link.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("skill_icon/horizon_l");
            link.transform.localPosition = new Vector3 (80, -61, -5);

            link = new GameObject ("link_v");
            link.transform.parent = child.transform;
            link.AddComponent<SpriteRenderer> ();
            link.AddComponent<SkillBlink> ();
            link.transform.localScale = new Vector3 (1, 1, 1);
            link.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("skill_icon/vertical_l");
            link.transform.localPosition = new Vector3 (28, -106, -5);
        }

        // reflect
        {
            // The outline texture covers the bounding box of the cells plus a 4-pixel border; for
            // example, two cells side by side (maxX 1, maxY 0) give 196 by 94 pixels.
            Texture2D myTexture = new Texture2D (96 * (maxX + 1) + 4, 90 * (maxY + 1) + 4, TextureFormat.ARGB32, false);
            // Every pixel starts transparent, so only the edges drawn below are opaque.
            for (int i = 0; i < 96 * (maxX + 1) + 4; i++) {
                for (int j = 0; j < 90 * (maxY + 1) + 4; j++) {
                    myTexture.SetPixel (i, j, new Color (0, 0, 0, 0));
                }
            }
            int topx = -1;
            int topx2 = -1;
            int bottomx = -1;
            int bottomx2 = -1;
            // For each cell, the inner loop checks the four neighbouring offsets; an edge is drawn
            // only where no cell of this unit touches it, so the outline follows the outer border
            // of the shape.
            foreach (var capa in capacity) {
                bool openTop = true;
                bool openBottom = true;
                bool openLeft = true;
                bool openRight = true;
                foreach (var capa2 in capacity) {
                    if (capa2.Pos ().x == capa.Pos ().x && capa2.Pos ().y == capa.Pos ().y - 1) {
                        openTop = false;
                    }
                    if (capa2.Pos ().x == capa.Pos ().x && capa2.Pos ().y == capa.Pos ().y + 1) {
                        openBottom = false;
                    }
                    if (capa2.Pos ().x == capa.Pos ().x - 1 && capa2.Pos ().y == capa.Pos ().y) {
                        openLeft = false;
                    }
                    if (capa2.Pos ().x == capa.Pos ().x + 1 && capa2.Pos ().y == capa.Pos ().y) {
                        openRight = false;
                    }
                }
                // Top edges are 4 pixels thick and 100 pixels long so they also cover the corner
                // of the right edge.
                if (openTop) {
                    for (int i = capa.Pos ().x * 96; i < (capa.Pos ().x + 1) * 96 + 4; i++) {
                        for (int j = capa.Pos ().y * 90; j < capa.Pos ().y * 90 + 4; j++) {
                            myTexture.SetPixel (i, j, new Color (0, 0, 0, 255));
                        }
                    }
                    // topx ends as the largest x among row-0 cells that are open on both top and
                    // left, and topx2 as the smallest x among row-0 cells open on top and right;
                    // the overlay icons are anchored to these.
                    if (openLeft) {
                        if (capa.Pos ().y == 0) {
                            if (topx == -1 || topx < capa.Pos ().x) {
                                topx = capa.Pos ().x;
                            }
                        }
                        // Small 4 by 4 squares inside the open corners round off the outline.
                        for (int i = capa.Pos ().x * 96 + 4; i < capa.Pos ().x * 96 + 8; i++) {
                            for (int j = capa.Pos ().y * 90 + 4; j < capa.Pos ().y * 90 + 8; j++) {
                                myTexture.SetPixel (i, j, new Color (0, 0, 0, 255));
                            }
                        }
                    }
                    if (openRight) {
                        if (capa.Pos ().y == 0) {
                            if (topx2 == -1 || topx2 > capa.Pos ().x) {
                                topx2 = capa.Pos ().x;
                            }
                        }
                        for (int i = capa.Pos ().x * 96 + 92; i < capa.Pos ().x * 96 + 96; i++) {
                            for (int j = capa.Pos ().y * 90 + 4; j < capa.Pos ().y * 90 + 8; j++) {
                                myTexture.SetPixel (i, j, new Color (0, 0, 0, 255));
                            }
                        }
                    }
                }
                // Every cell with nothing below it also gets a drop shadow under that cell.
                if (openBottom) {
                    GameObject shadow = new GameObject ("shadow");
                    shadow.AddComponent<SpriteRenderer> ();
                    shadow.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("ui/shadow");
                    shadow.transform.parent = me.transform;
                    shadow.transform.localPosition = new Vector3 (capa.Pos ().x * 96 + 2, (-capa.Pos ().y - 1) * 90, 1);
                    for (int i = capa.Pos ().x * 96; i < (capa.Pos ().x + 1) * 96 + 4; i++) {
                        for (int j = (capa.Pos ().y + 1) * 90; j < (capa.Pos ().y + 1) * 90 + 4; j++) {
                            myTexture.SetPixel (i, j, new Color (0, 0, 0, 255));
                        }
                    }
                    // bottomx and bottomx2 track the largest x of bottom-row cells open on the
                    // left and on the right; they give the start and width of the HP gauge.
                    if (openLeft) {
                        if (capa.Pos ().y == maxY) {
                            if (bottomx == -1 || bottomx < capa.Pos ().x) {
                                bottomx = capa.Pos ().x;
                            }
                        }
                        for (int i = capa.Pos ().x * 96 + 4; i < capa.Pos ().x * 96 + 8; i++) {
                            for (int j = capa.Pos ().y * 90 + 86; j < capa.Pos ().y * 90 + 90; j++) {
                                myTexture.SetPixel (i, j, new Color (0, 0, 0, 255));
                            }
                        }
                    }
                    if (openRight) {
                        if (capa.Pos ().y == maxY) {
                            if (bottomx2 == -1 || bottomx2 < capa.Pos ().x) {
                                bottomx2 = capa.Pos ().x;
                            }
                        }
                        for (int i = capa.Pos ().x * 96 + 92; i < capa.Pos ().x * 96 + 96; i++) {
                            for (int j = capa.Pos ().y * 90 + 86; j < capa.Pos ().y * 90 + 90; j++) {
                                myTexture.SetPixel (i, j, new Color (0, 0, 0, 255));
                            }
                        }
                    }
                }
                if (openLeft) {
                    for (int i = capa.Pos ().x * 96; i < (capa.Pos ().x) * 96 + 4; i++) {
                        for (int j = capa.Pos ().y * 90; j < (capa.Pos ().y + 1) * 90; j++) {
                            myTexture.SetPixel (i, j, new Color (0, 0, 0, 255));
                        }
                    }
                }
                // The right edge is drawn from x*96+96 to +100, which is why the texture is 4
                // pixels wider than the cells.
                if (openRight) {
                    for (int i = capa.Pos ().x * 96 + 96; i < (capa.Pos ().x) * 96 + 100; i++) {
                        for (int j = capa.Pos ().y * 90; j < (capa.Pos ().y + 1) * 90 + 4; j++) {
                            myTexture.SetPixel (i, j, new Color (0, 0, 0, 255));
                        }
                    }
                }
            }
            // Rows were written with j increasing down the shape, but Unity's Texture2D row 0 is
            // the bottom, so the rows are copied in reverse order into a second texture.
            myTexture.Apply ();
            Texture2D myTexture2 = new Texture2D (96 * (maxX + 1) + 4, 90 * (maxY + 1) + 4, TextureFormat.ARGB32, false);
            for (int i = 0; i < myTexture.width; i++) {
                for (int j = 0; j < myTexture.height; j++) {
                    myTexture2.SetPixel (i, j, myTexture.GetPixel (i, myTexture.height - j - 1));
                }
            }
            myTexture2.Apply ();
            Object.Destroy (myTexture);
            // The pivot at the top-left (0,1) and 1 pixel per unit make texture pixels match the
            // 96 by 90 local offsets used for the cells.
            backRenderer.sprite = Sprite.Create (myTexture2, new Rect (0, 0, 96 * (maxX + 1) + 4, 90 * (maxY + 1) + 4), new Vector2 (0, 1), 1);

            GameObject gauge = new GameObject ("hp");
            gauge.transform.parent = me.transform;
            gauge.AddComponent<SpriteRenderer> ();

            GameObject front = new GameObject ("hp_front");
            front.transform.parent = gauge.transform;
            front.AddComponent<SpriteRenderer> ();

            GameObject highlight = new GameObject ("highlight");
            highlight.transform.parent = content.transform;
            highlight.AddComponent<SpriteRenderer> ();

            gauge.GetComponent<SpriteRenderer> ().sprite = Resources.Load("ui/hp_back", typeof (Sprite)) as Sprite;
            front.GetComponent<SpriteRenderer> ().sprite = Resources.Load ("ui/hp_front", typeof (Sprite)) as Sprite;
            highlight.GetComponent<SpriteRenderer> ().sprite = Resources.Load ("chars/highlight/" + monsterDatum.id, typeof (Sprite)) as Sprite;
            // The gauge width in units of 100. For one row of three cells at x 0 to 2, bottomx is
            // 0 and bottomx2 is 2, so lng = (3*96+4)/100 = 2.92.
            float lng = ((bottomx2 - bottomx + 1) * 96f + 4) / 100f;
            // The gauge sits just under the bottom row, starting at the left open cell.
            gauge.transform.localPosition = new Vector3 (bottomx * 96, -(maxY + 1) * 90 + 9, 0);
            gauge.GetComponent<SpriteRenderer> ().drawMode = SpriteDrawMode.Tiled;
            gauge.transform.localScale = new Vector3 (lng, 1, 1);
            front.transform.localPosition = new Vector3 (4, -3, -1);
            highlight.transform.localPosition = new Vector3 (0, 0, 1);
            // The highlight starts hidden (x scale 0) and is parented under content, so it moves
            // with the shake in Hitting.
            highlight.transform.localScale = new Vector3 (0, 1, 1);

            // The dialog icon is created only when the caller asks for it and sits above the
            // top-left open cell.
            if (isDialog) {
                GameObject dialog = new GameObject ("dialog");
                dialog.transform.parent = me.transform;
                dialog.AddComponent<SpriteRenderer> ();
                dialog.GetComponent<SpriteRenderer> ().sprite = Resources.Load ("dialogs/icon", typeof (Sprite)) as Sprite;
                dialog.transform.localPosition = new Vector3 (topx * 96, 0, -5);
            }

            // RefreshHp later swaps this object's sprite to show the healing budget state.
            GameObject heal = new GameObject ("heal");
            heal.transform.parent = me.transform;
            heal.AddComponent<SpriteRenderer> ();
            heal.transform.localPosition = new Vector3 (topx * 96, 0, 0);
            heal.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1);
            heal.GetComponent<SpriteRenderer> ().sprite = null;

            // Hidden until Upgrade scales it to 1 after a level gain.
            GameObject lvUp = new GameObject ("levelup");
            lvUp.transform.parent = me.transform;
            lvUp.AddComponent<SpriteRenderer> ();
            lvUp.transform.localPosition = new Vector3 (topx * 96, 0, -1);
            lvUp.transform.localScale = new Vector3 (0, 1, 1);
            lvUp.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1);
            lvUp.GetComponent<SpriteRenderer> ().sprite = Resources.Load ("icons/levelup", typeof (Sprite)) as Sprite;

            // Starts hidden at the top-right open cell, 100 units to the right of topx2's column.
            GameObject attitudeIcon = new GameObject ("attitude");
            attitudeIcon.transform.parent = me.transform;
            attitudeIcon.AddComponent<SpriteRenderer> ();
            attitudeIcon.transform.localPosition = new Vector3 (topx2 * 96 + 100, 0, 0);
            attitudeIcon.GetComponent<SpriteRenderer> ().sprite = null;
            attitudeIcon.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1);
            attitudeIcon.transform.localScale = new Vector3 (0, 1, 1);
            attitudeIcon.AddComponent<SkillBlink> ();

            me.transform.localScale = new Vector3 (1, 1, 1);
        }
    }

    /// <summary>
    /// Per-frame update: digestion first, then debuff timers, periodic talent effects,
    /// heal-over-time and damage-over-time, then the HP display.
    /// </summary>
    public void RefreshCreature () {
        // While eating, nothing else updates; the early return also pauses debuff timers, periodic
        // effects and HoT/DoT ticks.
        if (this.eating > 0) {
            this.eating -= GameData.GetInstance ().speed;
            if (this.eating <= 0) {
                this.Heal (this.food);
                this.food = 0;
            }
            return;
        }

        // Timers drop by the game speed each call; the matching reduction is cleared on the first
        // call after its timer is no longer positive.
        if (this.atkdowntime > 0) {
            this.atkdowntime -= GameData.GetInstance ().speed;
        } else {
            this.atkdowntime = 0;
            this.atkdown = 0;
        }
        if (this.spddowntime > 0) {
            this.spddowntime -= GameData.GetInstance ().speed;
        } else {
            this.spddowntime = 0;
            this.spddown = 0;
        }
        if (this.defdowntime > 0) {
            this.defdowntime -= GameData.GetInstance ().speed;
        } else {
            this.defdowntime = 0;
            this.defdown = 0;
        }
        if (this.shieldtime > 0) {
            this.shieldtime -= GameData.GetInstance ().speed;
        } else {
            this.shieldtime = 0;
            this.shield = 0;
        }

        // Divisors shrink as speed grows; at speed 2, EffectPerSecond runs when flameCounter is a
        // multiple of 30, EffectPerTwoSecond on multiples of 60, and TalentRecover on multiples of
        // 90.
        if (GameData.GetInstance ().flameCounter % (60 / GameData.GetInstance ().speed) == 0) {
            this.EffectPerSecond ();
        }

        if (GameData.GetInstance ().flameCounter % (120 / GameData.GetInstance ().speed) == 0) {
            this.EffectPerTwoSecond ();
        }

        if (GameData.GetInstance ().flameCounter % (180 / GameData.GetInstance ().speed) == 0) {
            this.TalentRecover ();
        }

        // HoT and DoT are ticked once per unit of speed, so their timers count in base-speed
        // ticks.
        for (int i = 0; i < GameData.GetInstance ().speed; i++) {
            this.Hot ();
            this.Dot ();
        }
        this.RefreshHp ();
    }

    // 攻撃
    public int GetAtk () {
        // Example: base 20, Warrior 5, atkdown 3 and a talent correction of 0 give 22. With an
        // ally's WarSong of 4, the buff is (int)6.0 = 6, and with BossSkill3_1 returning 100,
        // 22*1.06 = 23.32 truncates to 23.
        int atk = this.atk;
        atk += this.GetSkill (Skill.Warrior);
        atk -= atkdown;
        atk += TalentController.AttCorrection(this);

        // 戦歌補正
        List<Creature> all = GetAllys ();
        int buff = 0;
        int val = 0;
        // Only the strongest WarSong among allies counts; WarSong values are not added together.
        foreach (Creature mon in all) {
            if (val < (int) (mon.GetSkill (Skill.WarSong) * 1.5f)) {
                val = (int) (mon.GetSkill (Skill.WarSong) * 1.5f);
            }
        }
        buff += val;

        // BossSkill3_1 is offset by 100, so a return of 100 leaves the buff unchanged.
        buff += TalentController.BossSkill3_1(this) - 100;

        atk = (int) (atk * (1f + 0.01f * buff));
        // BossSkill2_2 is added after the multiplier, so it is not scaled by the buff.
        atk += TalentController.BossSkill2_2(this);
        if (atk < 0) {
            return 0;
        }

        return atk;
    }

    // 行動力
    public int GetSpd () {
        // Wind counts three times its skill total, followed by the same WarSong and BossSkill3_1
        // multiplier as GetAtk.
        int spd = this.spd;
        spd += this.GetSkill (Skill.Wind) * 3;
        spd -= spddown;
        spd += TalentController.SpdCorrection(this);

        // 戦歌補正
        List<Creature> all = this.GetAllys ();
        int buff = 0;
        int val = 0;
        foreach (Creature mon in all) {
            if (val < (int) (mon.GetSkill (Skill.WarSong) * 1.5f)) {
                val = (int) (mon.GetSkill (Skill.WarSong) * 1.5f);
            }
        }
        buff += val;

        buff += TalentController.BossSkill3_1(this) - 100;

        List<Creature> enemys = GetEnemys ();

        spd = (int) (spd * (1f + 0.01f * buff));

        // Each opponent's BossSkill1_2 is subtracted after the multiplier, and a nonzero
        // BossSkill2_2 on this unit costs a flat 36 speed.
        foreach (var i in enemys) {
            spd -= TalentController.BossSkill1_2(i);
        }

        if (TalentController.BossSkill2_2(this) != 0) {
            spd -= 36;
        }

        if (spd < 0) {
            return 0;
        }

        return spd;
    }

    // 防御力
    public int GetDef () {
        // Shield skill and the talent correction add to base defence, and defdown subtracts.
        int def = this.def;
        def += this.GetSkill (Skill.Shield);
        def -= defdown;
        def += TalentController.DefCorrection(this);

        // 技能補正
        int buff = 0;
        int val = 0;

        if (Battle.GetInstance ().battle) {
            // 恐怖補正
            if (this.ally) {
                // val starts at 0 and turns negative at the first opponent with positive Terror;
                // after that the condition always holds, so val becomes the sum of
                // -(int)(Terror*1.5) over opponents. For example, Terror 4 and 2 give -6 then -3,
                // so val is -9.
                foreach (Monster mon in Battle.GetInstance ().monsters) {
                    if (val < (int) (mon.GetSkill (Skill.Terror) * 1.5f)) {
                        val -= (int) (mon.GetSkill (Skill.Terror) * 1.5f);
                    }
                }
            } else {
                foreach (Ally mon in GameData.GetInstance ().allies) {
                    if (val < (int) (mon.GetSkill (Skill.Terror) * 1.5f)) {
                        val -= (int) (mon.GetSkill (Skill.Terror) * 1.5f);
                    }
                }
            }

        }
        buff += val;

        // The buff is floored at -10, so Terror lowers defence by at most 10%.
        if (buff < -10) {
            buff = -10;
        }

        // With the floor of -10, defence never drops below 90% from this step, before the zero
        // clamp.
        def = (int) (def * (1f + 0.01f * buff));

        if (def < 0) {
            return 0;
        }

        return def;
    }

    // 運
    public int GetLuk () {
        // Luck is clamped at zero, so GetLuk never returns a negative value.
        int luk = this.luk;

        luk += TalentController.LukCorrection(this);

        if (luk < 0) {
            return 0;
        }

        return luk;
    }

    // 射程
    public int GetRange () {
        // With no Range skill the range is 1; otherwise it is (range-1)/2 + 2 with integer
        // division, so totals 1 and 2 give 2, 3 gives 3, and 5 gives 4.
        int range = 0;
        range += this.GetSkill (Skill.Range);
        if (range == 0) {
            return 1;
        }
        range = (range - 1) / 2; //切り捨て
        range += 2;
        return range;
    }

    // 体力上限
    public int GetMaxHp () {
        // Mind adds twice its total to max HP, then the talent correction applies.
        int max = this.maxHp;
        max += this.GetSkill (Skill.Mind) * 2;

        max += (int) TalentController.HpCorrection(this);

        // 恐怖補正
        int buff = 0;
        int val = 0;

        if (Battle.GetInstance ().battle) {
            // 恐怖補正
            if (this.ally) {
                // Terror is summed the same way as in GetDef, but no floor is applied here, so
                // large Terror totals can cut max HP by more than 10%.
                foreach (Monster mon in Battle.GetInstance ().monsters) {
                    if (val < (int) (mon.GetSkill (Skill.Terror) * 1.5f)) {
                        val -= (int) (mon.GetSkill (Skill.Terror) * 1.5f);
                    }
                }
            } else {
                foreach (Ally mon in GameData.GetInstance ().allies) {
                    if (val < (int) (mon.GetSkill (Skill.Terror) * 1.5f)) {
                        val -= (int) (mon.GetSkill (Skill.Terror) * 1.5f);
                    }
                }
            }

        }
        buff += val;

        max = (int) (max * (1f + 0.01f * buff));

        return max;
    }

    public int GetHp () {
        // Converts the hp fraction into points of current maximum HP, so the value changes
        // whenever GetMaxHp changes.
        return (int) (GetMaxHp () * this.hp);
    }

    // アニメーション、ディレイなどのマジックナンバー
    public int GetHitFlame () {
        // Frames per attack: speed 100 gives (200/100)*60 = 120, and speed 0 is treated as 1,
        // giving 12000.
        int spd = Mathf.Max (GetSpd (), 1);

        return (int) ((200 / (double) spd) * 60);
    }

    public void EffectPerSecond () {
        TalentController.AidCorrection(this);
    }

    public void EffectPerTwoSecond () {
        // 回復能力
        this.Cure ();
    }

    /// <summary>
    /// Only in battle; the unit heals by the strongest Heal total among its allies, its own
    /// included, and this runs every two seconds through EffectPerTwoSecond.
    /// </summary>
    public void Cure () {
        if (!Battle.GetInstance ().battle) {
            return;
        }
        List<Creature> all = GetAllys ();
        int heal = 0;
        int value = 0;
        foreach (Creature mon in all) {
            if (mon.GetSkill (Skill.Heal) > value) {
                value = mon.GetSkill (Skill.Heal);
            }
        }
        heal += value;

        this.Heal (heal);
    }

    /// <summary>
    /// Counts cells whose skill matches, adding the creature's level for each one; CreatMe only
    /// checks whether the result is zero.
    /// </summary>
    public int GetMySkill (Creature.Skill skill) {
        int total = 0;

        foreach (var cell in capacity) {
            if (cell.skill == skill) {
                total += level;
            }
        }

        return total;
    }

    // それぞれのスキルの効果量
    public int GetSkill (Creature.Skill skill) {
        if (this.skillBuffer.ContainsKey (skill)) {
            return this.skillBuffer[skill];
        }
        List<Capacity> my = new List<Capacity> ();
        List<Capacity> other = new List<Capacity> ();

        //戦場に出ているネコたちの接続範囲を調べる
        //自分の本体の位置を考慮する
        List<Creature> all = GetAllys ();
        // Cells are copied with board positions (unit position plus offset) so the search can
        // compare units; the units' own Capacity objects are not changed.
        foreach (Creature ally in all) {
            foreach (Capacity pos in ally.capacity) {
                Capacity cap = new Capacity (ally.position + pos.Pos (), pos.skill);
                cap.skillLevel = pos.skillLevel;
                if (cap.skill == skill) {
                    if (ally == this) {
                        my.Add (cap);
                    } else {
                        other.Add (cap);
                    }
                }
            }
        }

        int count = 0;
        // Flood fill: any ally cell at Utils.Distance 1 from a collected cell joins the collected
        // list. Because the inner loop re-reads my.Count, newly added cells are searched in the
        // same pass, and the loop repeats until a pass adds nothing.
        do {
            count = 0;
            for (int i = 0; i < my.Count; i++) {
                for (int j = 0; j < other.Count; j++) {
                    if (Utils.Distance (my[i].Pos (), other[j].Pos ()) == 1) {
                        my.Add (other[j]);
                        other.RemoveAt (j);
                        j--;
                        count++;
                    }
                }
            }
        } while (count > 0);

        // Example: own cell level 2 next to an ally's level 1 cell, which touches another ally
        // cell of level 1, gives a total of 4; a matching cell that touches none of these adds
        // nothing.
        int total = 0;
        for (int i = 0; i < my.Count; i++) {
            total += my[i].skillLevel;
        }

        // The ContainsKey check at the top keeps this Add from ever seeing a duplicate key.
        this.skillBuffer.Add (skill, total);
        return total;
    }

    /// <summary>
    /// Must be called whenever positions, cells or skill levels change, because GetSkill otherwise
    /// keeps returning the old totals.
    /// </summary>
    public void ResetSkillBuffer () {
        this.skillBuffer.Clear ();
    }

    // スキル1による隣接効果
    public int GetSkill1 () {
        return this.GetSkill (this.skill1);
    }

    // スキル2による隣接効果
    public int GetSkill2 () {
        return this.GetSkill (this.skill2);
    }

    /// <summary>
    /// Applies a normal hit and returns true only when this hit kills the unit.
    /// </summary>
    public bool Damage (int atk, bool critical, int armorPiercing) {
        if (atk == 0) {
            return false;
        }

        // A unit already at zero HP is marked dead again and the call reports no kill.
        if (this.hp <= 0) {
            this.Dead ();
            return false;
        }

        int defValue = this.GetDef ();
        // Defence removes a quarter of (def+1), rounded. For example, atk 30 and def 19 give
        // 0.25*20+0.5 = 5.5, which truncates to 5, so damage is 25; a shield of 20 then removes
        // (int)5, leaving 20.
        int damage = atk - (int) (0.25 * (defValue + 1) + 0.5);
        damage -= (int) (damage * (this.shield / 100f));

        // A value of -1 means no cap; otherwise Impregnable limits a single hit.
        int value = TalentController.Impregnable(this);
        if (value != -1) {
            if (damage > value) {
                damage = value;
            }
        }

        // Every hit that gets this far deals at least 1 point.
        if (damage < 1) {
            damage = 1;
        }

        this.hp -= damage / (float) this.GetMaxHp ();

        // The damage number pops up only for critical hits, centred over the HP gauge; its colour
        // is red when an ally is hit and orange when a monster is hit.
        if (critical) {
            // ダメージポッピングの表示
            GameObject canvas = GameObject.Find ("Canvas/text");
            GameObject obj = new GameObject ("damage");
            obj.transform.parent = canvas.transform;
            obj.AddComponent<Text> ();
            obj.GetComponent<Text> ().text = damage.ToString ();
            obj.GetComponent<Text> ().font = GameData.font;
            if (ally) {
                obj.GetComponent<Text> ().color = new Color (1, 0f, 0f);
            } else {
                obj.GetComponent<Text> ().color = new Color (1, 0.6f, 0f);
            }
            obj.GetComponent<Text> ().fontSize = 24;
            obj.GetComponent<Text> ().alignment = TextAnchor.UpperCenter;
            obj.AddComponent<Outline> ();
            obj.GetComponent<Outline> ().effectDistance = new Vector2Int(3, 3);
            obj.GetComponent<Outline> ().effectColor = new Color (0, 0, 0, 1);
            Vector3 pos = GameObject.Find (this.path + "/hp").transform.position;
            pos.x += GameObject.Find (this.path + "/hp").transform.localScale.x * 96 / 2;
            obj.transform.position = pos;
            obj.AddComponent<HpSprite>();
        }

        if (this.hp <= 0) {
            this.hp = 0;
        }
        this.RefreshHp ();

        // When BossSkill5_2 returns true, hp stays at 0 but the unit is not marked dead and no
        // kill is reported.
        if (this.hp <= 0) {
            if (TalentController.BossSkill5_2(this)) {
                return false;
            }

            this.Dead ();
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Takes damage that ignores defence, shield and caps, always shows a number, and returns true
    /// when the damage kills the unit.
    /// </summary>
    public bool TrueDamage (float dmg) {
        this.hp -= dmg / this.GetMaxHp ();

        // ダメージポッピングの表示
        GameObject canvas = GameObject.Find ("Canvas/text");
        GameObject obj = new GameObject ("damage");
        obj.transform.parent = canvas.transform;
        obj.AddComponent<Text> ();
        obj.GetComponent<Text> ().text = dmg.ToString ();
        obj.GetComponent<Text> ().font = GameData.font;
        obj.GetComponent<Text> ().color = new Color (0.62352943f, 0.47843137f, 0.5764706f, 1f);
        obj.GetComponent<Text> ().fontSize = 24;
        obj.GetComponent<Text> ().alignment = TextAnchor.UpperCenter;
        obj.AddComponent<Outline> ();
        Vector3 pos = GameObject.Find (this.path + "/hp").transform.position;
        pos.x += GameObject.Find (this.path + "/hp").transform.localScale.x * 96 / 2;
        obj.transform.position = pos;
        obj.AddComponent<HpSprite>();

        if (this.hp <= 0) {
            this.hp = 0;
        }
        this.RefreshHp ();

        if (this.hp <= 0) {
            this.Dead ();
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Allies also post a message with their localized name and death line for 180 ticks.
    /// </summary>
    public void Dead () {
        if (ally) {
            MessageSprite.instance.New(monsterDatum.id,
                Localization.Get("name_monster_" + monsterDatum.id),
                Localization.Get("die_monster_" + monsterDatum.id),
                true, 180);
        }
        this.hp = 0;
        this.dead = true;
    }

    /// <summary>
    /// Adds heal points as a fraction of max HP. In battle, a budget of 0 or more heals in full, a
    /// budget between -1 and 0 halves the heal, and below -1 healing is refused. For example, max
    /// 100, hp 0.9, heal 30 and budget 1: power 0.3 raises hp to 1.2, the 0.2 overflow is trimmed
    /// to reach exactly 1, the budget falls to 0.8, and 20 is shown.
    /// </summary>
    public void Heal (float heal) {
        float power = heal / this.GetMaxHp ();
        if (Battle.GetInstance().battle) {
            if (healLimit >= 0) {
                this.hp += power;
            } else if (healLimit >= -1) {
                power *= 0.5f;
                this.hp += power;
            } else {
                return;
            }
        } else {
            this.hp += power;
        }
        // Overflow is removed from power so the budget only pays for HP actually restored.
        if (this.hp > 1) {
            power -= (this.hp - 1);
            this.hp = 1;
        }
        // The budget also drops outside battle, even though it only limits healing in battle.
        healLimit -= power;
        power *= GetMaxHp ();

        // Heals of 1 point or less show no number, so the periodic Heal(0) calls from Cure and
        // TalentRecover only redraw.
        if (power > 1) {
            // ダメージポッピングの表示
            GameObject canvas = GameObject.Find ("Canvas/text");
            GameObject obj = new GameObject ("health");
            obj.transform.parent = canvas.transform;
            obj.AddComponent<Text> ();
            obj.GetComponent<Text> ().text = ((int) power).ToString ();
            obj.GetComponent<Text> ().font = GameData.font;
            if (ally) {
                obj.GetComponent<Text> ().color = new Color (0.1f, 1f, 0.1f);
            } else {
                obj.GetComponent<Text> ().color = new Color (0.5f, 0.5f, 0.5f);
            }
            obj.GetComponent<Text> ().fontSize = 24;
            obj.GetComponent<Text> ().alignment = TextAnchor.UpperCenter;
            obj.AddComponent<Outline> ();
            obj.GetComponent<Outline> ().effectDistance = new Vector2Int(3, 3);
            obj.GetComponent<Outline> ().effectColor = new Color (0, 0, 0, 1);
            Vector3 pos = GameObject.Find (this.path + "/hp").transform.position;
            pos.x += GameObject.Find (this.path + "/hp").transform.localScale.x * 96 / 2;
            obj.transform.position = pos;
            obj.AddComponent<HpSprite>();
        }

        this.RefreshHp ();
    }

    /// <summary>
    /// Redraws the heal icon from healLimit and the HP gauge from hp.
    /// </summary>
    public void RefreshHp () {
        SpriteRenderer back = GameObject.Find (this.path + "/heal").GetComponent<SpriteRenderer> ();
        if (healLimit >= 0) {
            back.sprite = null;
        } else if (healLimit >= -1) {
            back.sprite = GameData.heal;
        } else {
            back.sprite = GameData.overHeal;
        }

        // At exactly full health, the gauge is hidden by scaling its height to 0; otherwise it is
        // shown and the front bar is scaled to the hp fraction.
        if (this.hp == 1) {
            Transform foot = GameObject.Find (this.path + "/hp").transform;
            foot.localScale = new Vector3 (foot.localScale.x, 0, 1);
        } else {
            Transform foot = GameObject.Find (this.path + "/hp").transform;
            foot.localScale = new Vector3 (foot.localScale.x, 1, 1);
            Transform head = GameObject.Find (this.path + "/hp/hp_front").transform;
            head.localScale = new Vector3 (this.hp, 1, 1);
        }
    }

    /// <summary>
    /// Performs one attack on enemy: dodge check, critical roll, sword and talent modifiers, then
    /// possible redirection, the damage itself, kill rewards, on-hit effects and retaliation.
    /// </summary>
    public void Hit (Creature enemy) {
        if (enemy == null) {
            return;
        }
        int atkValue = 0;
        bool critical = false;

        // When DodgeCorrection reports a dodge, the whole attack is skipped, including sounds,
        // animation and retaliation.
        if (!TalentController.DodgeCorrection(enemy)) {
            // 回避判定
            if (GetLuk () >= 0) {
                // 必殺判定
                float x = GetLuk ();
                x += this.GetSkill (Skill.Critical) * 2;
                x += TalentController.ArmorPiercing(this, 1);
                if (x > 99f) {
                    x = 99f;
                }
                // Critical chance: x is luck plus twice the Critical total plus
                // ArmorPiercing(this,1), capped at 99. y is an integer from 0 to 99, so x = 16
                // crits on 17 of 100 rolls and doubles GetAtk.
                float y = Random.Range (0, 100);
                if (y <= x) {
                    atkValue = GetAtk () * 2;
                    critical = true;
                } else {
                    atkValue = GetAtk ();
                }
            } else {
                // 回避判定
                float x = -GetLuk ();
                if (x < -99f) {
                    x = -99f;
                }
                float y = Random.Range (-100, 0);
                if (y < x) {
                    atkValue = GetAtk ();
                } else {
                    return;
                }
            }

            // A stored sword bonus always counts as a critical hit.
            if (swordAtk > 0) {
                critical = true;
            }

            // BossSkill5_1 multiplies the attack before the sword bonus is added, so the sword
            // part is not scaled.
            if (TalentController.BossSkill5_1(this)) {
                atkValue = (int) (atkValue * 2.5);
            }

            // 切る相棒
            atkValue += swordAtk;
            if (swordAtk > 0) {
                //刀を使った
                GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_sword_use);
            } else {
                if (ally) {
                    //味方キャラ
                    int hitSound = Random.Range(0, 3);
                    switch (hitSound) {
                        case 0:
                            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_my_hit0);
                            break;
                        case 1:
                            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_my_hit1);
                            break;
                        case 2:
                            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_my_hit2);
                            break;
                    }
                } else {
                    //敵キャラ
                    int hitSound = Random.Range(0, 3);
                    switch (hitSound) {
                        case 0:
                            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_enemy_hit0);
                            break;
                        case 1:
                            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_enemy_hit1);
                            break;
                        case 2:
                            GameData.GetInstance().PlaySound(SoundController.GetInstance().audio_enemy_hit2);
                            break;
                    }
                }
            }



            // The sword bonus is consumed here, before any redirection, so a redirected attack
            // does not get it again.
            this.swordAtk = 0;

            atkValue += TalentController.Beheading(this, enemy);
            atkValue += TalentController.EagleShield(this);
            atkValue -= TalentController.EagleShield(enemy);
            if (atkValue < 0) {
                atkValue = 0;
            }

            // Each of the defender's allies may adjust the value in turn; StrikeCorrection then
            // uses this unit's target field rather than the enemy parameter.
            foreach (Creature mon in enemy.GetAllys()) {
                atkValue = TalentController.DefenseCorrection(mon, this, atkValue);
            }
            atkValue = TalentController.StrikeCorrection(this, this.target, atkValue);

            // 攻撃エフェクト
            enemy.StrikeAnimation(this);

            // Includes the attacker itself when its own cells touch each other, because
            // IsContactAlly compares a unit with itself too.
            List<Creature> contactAllies = GetContactAllys();

            // If any defender ally has RabidGaze and the attacker has touching allies, the attack
            // is replaced by a new Hit on one of them chosen at random; that Hit rolls everything
            // again.
            foreach (Creature mon in enemy.GetAllys()) {
                if (TalentController.RabidGaze(mon)) {
                    if (contactAllies.Count > 0) {
                        int rnd = Random.Range(0, contactAllies.Count);
                        this.Hit(contactAllies[rnd]);
                        return;
                    }
                }
            }

            // With Refraction, the damage goes to every unit in the attacker's GetAllys list
            // instead, and the kill rewards and on-hit effects below are skipped.
            if (TalentController.Refraction(enemy)) {
                foreach (var i in this.GetAllys()) {
                    i.Damage(atkValue, critical, TalentController.ArmorPiercing(this, 0));
                }
                return;
            }

            TalentController.Dragonslayer(this, enemy);
            if (enemy.Damage(atkValue, critical, TalentController.ArmorPiercing(this, 0))) {
                // Kill rewards apply only when a monster dies. The killer gets half-rate
                // experience, then every member of GameData's allies gets full-rate experience and
                // a level check, so an attacker that is also in that list is credited twice. The
                // Won* corrections run once per ally but always receive the attacker.
                if (!enemy.ally) {
                    // 経験上昇
                    this.ExpUp (enemy, true);
                    foreach (Ally al in GameData.GetInstance ().allies) {
                        al.ExpUp (enemy, false);
                        al.Upgrade ();
                        TalentController.WonhpupCorrection(this);
                        TalentController.WonatkupCorrection(this);
                        TalentController.WondefupCorrection(this);
                        TalentController.WonspdupCorrection(this);
                    }
                    if (ally) {
                        // 勝負飯補正
                        TalentController.SwordupCorrection(this);
                        TalentController.FoodupCorrection(this);
                        TalentController.HeartupCorrection(this);
                        TalentController.CoinupCorrection(this);
                    }
                }
            }

            // On-hit effects run whether or not the enemy died.
            TalentController.AtkdownCorrection(this, enemy);
            TalentController.DefdownCorrection(this, enemy);
            TalentController.SpddownCorrection(this, enemy);
            TalentController.ShieldWall(enemy);
            TalentController.SputteringCorrection(this, this.target, atkValue);
            TalentController.BossSkill1_1(this, enemy);
            TalentController.BossSkill4_1(this);
            TalentController.Entangling(this, enemy);
            TalentController.Pierce(this, target, atkValue);

            // A nonzero stun time both extends the enemy's hitTimer and shows a stun icon for
            // stunTime*60 ticks.
            float stunTime = TalentController.StunCorrection(this);
            if (stunTime != 0) {
                enemy.Stun(stunTime);
                enemy.StunAnimation((int)(stunTime * 60));
            }

            this.RestoreHealth();
            this.Swept();

            // The enemy's RetaliateCorrection is a percentage of the attacker's GetAtk. For
            // example, atk 40 and 25 give 10 damage back to the attacker; 0 gives a zero-damage
            // call that Damage ignores.
            int retaliation = 0;
            retaliation += this.GetAtk() * TalentController.RetaliateCorrection(enemy) / 100;

            this.Damage(retaliation, false, 0);
        }
    }

    // スプライトの振動
    public void Hitting () {
        // Offsets the content sprite along hitOrientation according to the phase of hitTimer.
        // Above 0.32 and below 0 the sprite is at its rest offset (4,-4); the branches in between
        // make a short back-and-forth recoil.
        float adjust = 0;
        Transform content = GameObject.Find (path + "/content").transform;
        int dance = -4;
        if (this.hitTimer > 0.32) {
            content.localPosition = new Vector3 (4, -4, 1);
            return;
        } else if (this.hitTimer > 0.25) {
            adjust = (this.hitTimer * 12 - 4.3f) * dance;
        } else if (this.hitTimer > 0.18) {
            adjust = -dance;
        } else if (this.hitTimer > 0.12) {
            adjust = (this.hitTimer * -60 + 9.5f) * dance;
        } else if (this.hitTimer > 0.08) {
            adjust = dance * 2;
        } else if (this.hitTimer > 0) {
            adjust = this.hitTimer * 26 * dance;
        } else {
            content.localPosition = new Vector3 (4, -4, 1);
        }

        // The offset is applied on the axis matching the hit direction, and the sign flips for Up
        // and Right; None always resets to rest.
        switch (hitOrientation) {
            case Orientation.None:
                content.localPosition = new Vector3 (4, -4, 1);
                break;
            case Orientation.Down:
                content.localPosition = new Vector3 (4, adjust, 1);
                break;
            case Orientation.Up:
                content.localPosition = new Vector3 (4, -adjust, 1);
                break;
            case Orientation.Left:
                content.localPosition = new Vector3 (adjust, -4, 1);
                break;
            case Orientation.Right:
                content.localPosition = new Vector3 (-adjust, -4, 1);
                break;
        }
    }

    public void Stun (float time) {
        // Adds stun seconds measured in hit intervals; at 120 frames per hit, a 1 second stun adds
        // 60/120 = 0.5.
        this.hitTimer += time * 60 / GetHitFlame ();
    }

    public void RestoreHealth () {
        // The talent value is a percentage of GetAtk that is healed; for example, 10 with atk 40
        // heals 4, subject to Heal's budget rules.
        float power = TalentController.RestoreHealthCorrection(this);
        power /= 100;
        this.Heal (GetAtk () * power);
    }

    public void Swept () {
        // Deals a flat amount to every opponent; when both talents give 0, Damage returns at once
        // for each target.
        int value = TalentController.ShakeCorrection(this);
        value += TalentController.BossSkill2_1(this);
        if (ally) {
            foreach (Monster enemy in Battle.GetInstance ().monsters) {
                enemy.Damage (value, false, 0);
            }
        } else {
            foreach (Ally enemy in GameData.GetInstance ().allies) {
                enemy.Damage (value, false, 0);
            }
        }
    }

    public void Hot () {
        // Each entry heals when its remaining time is a multiple of per, then loses one tick and
        // is removed at zero. For example, time 6 and per 3 heal at 6 and 3, so twice. The index
        // is stepped back after a removal so the next entry is not skipped.
        for (int i = 0; i < hotList.Count; i++) {
            if (hotList[i].time % hotList[i].per == 0) {
                this.Heal (hotList[i].count);
            }
            hotList[i].time--;
            if (hotList[i].time <= 0) {
                hotList.Remove (hotList[i]);
                i--;
            }
        }
    }
    public void Dot () {
        // Only allies take damage over time; a monster clears its list on every tick.
        if (!ally) {
            dotList.Clear();
            return;
        }
        for (int i = 0; i < dotList.Count; i++) {
            if (dotList[i].time % dotList[i].per == 0) {
                this.TrueDamage (dotList[i].count);
            }
            dotList[i].time--;
            if (dotList[i].time <= 0) {
                dotList.Remove(dotList[i]);
                i--;
            }
        }
    }

    public int RequestSword () {
        return this.monsterDatum.requestsword;
    }

    public int RequestHeart () {
        return this.monsterDatum.requestheart;
    }

    public int RequestFood () {
        return this.monsterDatum.requestfood;
    }

    public int RequestCoin () {
        return this.monsterDatum.requestcoin;
    }

    /// <summary>
    /// Allies share the whole GameData.allies list. A monster with legion -1 stands alone, and
    /// otherwise it groups with every monster of the same legion, itself included.
    /// </summary>
    public List<Creature> GetAllys () {
        List<Creature> alls = new List<Creature> ();
        if (ally) {
            foreach (Ally mon in GameData.GetInstance ().allies) {
                alls.Add (mon);
            }
        } else {
            // Non-ally creatures must be Monster instances; any other subclass makes this cast
            // throw.
            Monster self = (Monster) this;
            if (self.legion == -1) {
                alls.Add (self);
                return alls;
            }
            foreach (Monster mon in MonsterController.GetInstance ().monsterList) {
                if (mon.legion != -1 && mon.legion == self.legion) {
                    alls.Add (mon);
                }
            }
        }

        return alls;
    }

    public List<Creature> GetEnemys () {
        List<Creature> enemies = new List<Creature> ();
        // Outside battle there are no enemies, so effects that loop over GetEnemys do nothing.
        if (Battle.GetInstance ().battle) {
            if (!ally) {
                foreach (Ally mon in GameData.GetInstance ().allies) {
                    enemies.Add (mon);
                }
            } else {
                foreach (Monster mon in Battle.GetInstance ().monsters) {
                    enemies.Add (mon);
                }
            }
        }
        return enemies;
    }

    public List<Creature> GetContactEnemys () {
        List<Creature> enemys = this.GetEnemys ();
        List<Creature> result = new List<Creature> ();
        foreach (Creature enemy in enemys) {
            if (IsContactEnemy (enemy)) {
                result.Add (enemy);
            }
        }
        return result;
    }

    public List<Creature> GetContactAllys () {
        List<Creature> allys = this.GetAllys ();
        List<Creature> result = new List<Creature> ();
        foreach (Creature ally in allys) {
            if (IsContactAlly (ally)) {
                result.Add (ally);
            }
        }
        return result;
    }

    /// <summary>
    /// Two units touch when any pair of their board cells differs by exactly 1 in x or in y
    /// (Manhattan distance 1); units on different sides never count.
    /// </summary>
    public bool IsContactAlly (Creature ally) {
        if (ally.ally != this.ally) {
            return false;
        }
        foreach (Capacity my in this.capacity) {
            Vector2Int myPos = this.position + my.Pos ();
            foreach (Capacity ot in ally.capacity) {
                Vector2Int otPos = ally.position + ot.Pos ();
                if (Mathf.Abs (myPos.x - otPos.x) + Mathf.Abs (myPos.y - otPos.y) == 1) {
                    return true;
                }
            }

        }
        return false;
    }

    /// <summary>
    /// Same cell test as IsContactAlly, but the two units must be on different sides.
    /// </summary>
    public bool IsContactEnemy (Creature enemy) {
        if (enemy.ally == ally) {
            return false;
        }
        foreach (Capacity my in this.capacity) {
            Vector2Int myPos = this.position + my.Pos ();
            foreach (Capacity ot in enemy.capacity) {
                Vector2Int otPos = enemy.position + ot.Pos ();
                if (Mathf.Abs (myPos.x - otPos.x) + Mathf.Abs (myPos.y - otPos.y) == 1) {
                    return true;
                }
            }

        }
        return false;
    }

    /// <summary>
    /// Repeatedly spends experience on levels up to 24, awarding skill points for each level
    /// gained. At the cap, exp is held at the next threshold instead of growing. The level-up icon
    /// is shown unless this is the selected ally.
    /// </summary>
    public void Upgrade () {
        int nextLevel = GetNextLevel ();

        if (exp >= nextLevel) {
            if (level < 24) {
                this.level += 1;
                exp -= nextLevel;
                // Recursion handles experience worth several levels at once; each level's GetSp
                // runs after the deeper calls return.
                this.Upgrade ();
                GetSp ();
                if (GameData.GetInstance ().selectedAlly != this) {
                    GameObject.Find (path + "/levelup").transform.localScale = new Vector3 (1, 1, 1);
                }
            } else {
                this.exp = nextLevel;
            }
        }
    }

    public int GetNextLevel () {
        // Example: with data level 1, level 1 needs 300, level 2 needs 50*2*1+300 = 400, and level
        // 3 needs 600; with data level 3, each threshold is 400 higher.
        return 50 * this.level * (this.level - 1) + ((this.monsterDatum.level - 1) * 200) + 300;
    }

    public void GetSp () {
        // Points per level depend on the data level: 3 for levels 1 to 3, 4 for 4 to 6, 5 for 7 to
        // 9, 6 for 10 to 12, and none for any other value.
        switch (monsterDatum.level) {
            case 1:
                sp += 3;
                break;
            case 2:
                sp += 3;
                break;
            case 3:
                sp += 3;
                break;
            case 4:
                sp += 4;
                break;
            case 5:
                sp += 4;
                break;
            case 6:
                sp += 4;
                break;
            case 7:
                sp += 5;
                break;
            case 8:
                sp += 5;
                break;
            case 9:
                sp += 5;
                break;
            case 10:
                sp += 6;
                break;
            case 11:
                sp += 6;
                break;
            case 12:
                sp += 6;
                break;
        }
    }

    public int ExpAttenuation(float exp)
    {
        // Experience shrinks as the total cell count of all allies grows. Up to 5 cells keep
        // everything; each further band of 5 cells removes another 10%, down to half above 25. For
        // example, 12 cells keep 80%.
        int count = 0;
        float percentage = 1;
        foreach (var a in GameData.GetInstance().allies)
        {
            count += a.capacity.Count;
        }
        if (count <= 5)
        {
            percentage = 1;
        }
        else if (count <= 10)
        {
            percentage = 0.9f;
        }
        else if (count <= 15)
        {
            percentage = 0.8f;
        }
        else if (count <= 20)
        {
            percentage = 0.7f;
        }
        else if (count <= 25)
        {
            percentage = 0.6f;
        }
        else
        {
            percentage = 0.5f;
        }
        return (int)(percentage * exp);
    }

    public void ExpUp (Creature enemy, bool kill) {
        // Example: an enemy with data level 2 at level 3 is worth 20*2*3 + 5*2*3 = 150. With no
        // talent bonus, a kill halves the multiplier to 75, and with 8 allied cells the
        // attenuation gives (int)67.5 = 67.
        float multiplier = 1.0f + TalentController.ExpupCorrection(this);
        if (kill) {
            multiplier *= 0.5f;
        }
        int value = ExpAttenuation(multiplier * (20 * enemy.monsterDatum.level * (2 * enemy.monsterDatum.level - 1) + 5 * enemy.monsterDatum.level * enemy.level));
        this.exp += value;
    }

    public void TalentRecover () {
        // Talent healing applies only in battle; outside it, Heal(0) just refreshes the display.
        int amount = 0;
        if (Battle.GetInstance().battle) {
            amount += TalentController.HealCorrection(this);
        }

        this.Heal (amount);
    }

    /// <summary>
    /// Finds this unit's cells nearest to any attacking cell, keeping every tie. It then puts a
    /// strike effect on one of them chosen at random, rotated to point from the attacker's side.
    /// </summary>
    public void StrikeAnimation (Creature from) {
        if (!Battle.GetInstance ().battle) {
            return;
        }
        int length = 0;
        List<Capacity> capas = new List<Capacity> ();
        List<int> rotations = new List<int> ();
        foreach (Capacity another in from.capacity) {
            Vector2Int anotherPos = from.position + another.Pos ();
            foreach (Capacity my in this.capacity) {
                Vector2Int myselfPos = this.position + my.Pos ();
                // A strictly shorter distance restarts the candidate lists, and an equal distance
                // adds another candidate.
                if (length == 0 || Utils.Distance (anotherPos, myselfPos) < length) {
                    capas.Clear ();
                    rotations.Clear ();
                    capas.Add (my);
                    // The horizontal direction is checked first: the attacker to the right gives
                    // 180, to the left 0, below 90 and above 270.
                    if (myselfPos.x < anotherPos.x) {
                        rotations.Add (180);
                    } else if (myselfPos.x > anotherPos.x) {
                        rotations.Add (0);
                    } else if (myselfPos.y < anotherPos.y) {
                        rotations.Add (90);
                    } else if (myselfPos.y > anotherPos.y) {
                        rotations.Add (270);
                    } else {
                        rotations.Add (0);
                    }
                    length = Utils.Distance (anotherPos, myselfPos);
                } else if (Utils.Distance (anotherPos, myselfPos) == length) {
                    capas.Add (my);
                    if (myselfPos.x < anotherPos.x) {
                        rotations.Add (180);
                    } else if (myselfPos.x > anotherPos.x) {
                        rotations.Add (0);
                    } else if (myselfPos.y < anotherPos.y) {
                        rotations.Add (90);
                    } else if (myselfPos.y > anotherPos.y) {
                        rotations.Add (270);
                    } else {
                        rotations.Add (0);
                    }
                }
            }
        }

        if (capas.Count == 0) {
            return;
        }
        int rnd = Random.Range (0, capas.Count);
        GameObject target = null;
        if (ally) {
            // The cell child is found by its capacity id, which DrawMe set to the cell's index.
            target = GameObject.Find ("Canvas/legion/" + this.id + "/" + capas[rnd].id);
        } else {
            target = GameObject.Find ("Canvas/monsters/" + this.id + "/" + capas[rnd].id);
        }
        if (target == null) {
            return;
        }

        GameObject obj = new GameObject ("effect");
        obj.AddComponent<SpriteRenderer> ();
        obj.AddComponent<StrikeAnimation> ();
        obj.transform.parent = target.transform;
        obj.transform.localPosition = new Vector3 (52, -49, -4);
        obj.transform.localRotation = Quaternion.Euler (0, 0, rotations[rnd]);
    }

    public void DetonateAnimation () {
        // Places an explosion effect over one random cell; it is parented to Canvas/text rather
        // than the cell, so it does not move with the unit.
        List<Capacity> capas = this.capacity;
        int rnd = Random.Range (0, capas.Count);
        GameObject target = null;
        if (ally) {
            target = GameObject.Find ("Canvas/legion/" + this.id + "/" + capas[rnd].id);
        } else {
            target = GameObject.Find ("Canvas/monsters/" + this.id + "/" + capas[rnd].id);
        }
        if (target == null) {
            return;
        }

        GameObject obj = new GameObject ("effect");
        obj.AddComponent<SpriteRenderer> ();
        obj.AddComponent<DetonateAnimation> ();
        obj.transform.parent = GameObject.Find ("Canvas/text").transform;
        obj.transform.position = target.transform.position + new Vector3 (52, -49, -4);
    }

    public void ShakeAnimation () {
        // Places a shake effect at the foot offset from the monster data.
        GameObject target = GameObject.Find (this.path);
        if (target == null) {
            return;
        }

        GameObject obj = new GameObject ("shake");
        obj.AddComponent<SpriteRenderer> ();
        obj.AddComponent<ShakeAnimation> ();
        obj.transform.parent = target.transform;
        obj.transform.position = target.transform.position + new Vector3 (this.monsterDatum.footX, -this.monsterDatum.footY, -4);
    }

    public void StunAnimation (int timer) {
        GameObject target = GameObject.Find (this.path);
        if (target == null) {
            return;
        }

        // Any existing stun icon is destroyed first, so a new stun replaces the old one instead of
        // stacking.
        if (target.transform.Find ("stun") != null) {
            GameObject.Destroy (target.transform.Find ("stun").gameObject);
        }
        GameObject obj = new GameObject ("stun");
        obj.AddComponent<SpriteRenderer> ();
        obj.AddComponent<StunAnimation>();
        obj.GetComponent<StunAnimation> ().timer = timer;
        obj.transform.parent = target.transform;
        obj.transform.position = target.transform.position + new Vector3 (this.monsterDatum.headX, -this.monsterDatum.headY, -4);
    }

    public void EntanglingAnimation (int timer) {
        GameObject target = GameObject.Find (path);
        if (target == null) {
            return;
        }

        // Replaces any existing entangling effect and sets its start value to 15 ticks.
        if (target.transform.Find ("entangling") != null) {
            GameObject.Destroy (target.transform.Find ("entangling").gameObject);
        }
        GameObject obj = new GameObject ("entangling");
        obj.AddComponent<SpriteRenderer> ();
        obj.AddComponent<EntanglingAnimation> ();
        obj.GetComponent<EntanglingAnimation> ().timer = timer;
        obj.GetComponent<EntanglingAnimation> ().start = 15;
        obj.transform.parent = target.transform;
        // Collects the cells with the largest y offset, which is the bottom row since y grows
        // downward; the effect goes on one of them chosen at random.
        List<Capacity> lowestCells = new List<Capacity> ();
        foreach (var c in this.capacity) {
            if (lowestCells.Count == 0 || c.pos.y > lowestCells[0].pos.y) {
                lowestCells.Clear ();
                lowestCells.Add (c);
            } else if (c.pos.y == lowestCells[0].pos.y) {
                lowestCells.Add (c);
            }
        }
        if (lowestCells.Count == 0) {
            return;
        }
        int rnd = Random.Range (0, lowestCells.Count);
        obj.transform.position = target.transform.position + new Vector3 (92 * lowestCells[rnd].pos.x, -86 * lowestCells[rnd].pos.y, -4);
    }

    /// <summary>
    /// Turns every cell background white to mark the unit as selected; ExitSelect restores bgColor.
    /// </summary>
    public void ColorSelect () {
        GameObject myself = GameObject.Find (path);
        for (int i = 0; i < capacity.Count; i++) {
            myself.transform.Find (i.ToString ()).GetComponent<SpriteRenderer> ().color = CooperationSprite.white;
        }
    }

    public void ExitSelect () {
        GameObject myself = GameObject.Find (path);
        for (int i = 0; i < capacity.Count; i++) {
            myself.transform.Find (i.ToString ()).GetComponent<SpriteRenderer> ().color = bgColor;
        }
    }
}

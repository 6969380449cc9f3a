using System.IO;
using UnityEngine;

/// <summary>
/// The three profiles (null where none), read back from persistentDataPath when first used.
/// </summary>
public class SaveController {
	private static SaveController instance;

	public Save[] save = new Save[3];
	private int no = 0;
	private Save blank;

	public static SaveController GetInstance() {
		if (instance == null) {
			instance = new SaveController ();
			for (int i = 0; i < instance.save.Length; i++) {
				if (File.Exists (FileName (i))) {
					instance.save [i] = JsonUtility.FromJson<Save> (File.ReadAllText (FileName (i)));
				}
			}
		}
		return instance;
	}

	public static string FileName(int no) {
		return Application.persistentDataPath + "/save" + no + ".json";
	}

	/// <summary>
	/// A new profile owns the goods priced -1, its portrait the first of them that is a head.
	/// </summary>
	public void SelectSave(int no) {
		this.no = no;
		if (save [no] == null) {
			save [no] = NewSave ();
		}
	}

	private static Save NewSave() {
		Save s = new Save ();
		foreach (Goods g in GoodsController.GetInstance ().GetAllGoods ()) {
			if (g.seed == -1) {
				s.charList.Add (g.id);
				if (s.charHead == null && g.type == Type.Head) {
					s.charHead = g.id;
				}
			}
		}
		return s;
	}

	/// <summary>
	/// The selected profile. While its slot is empty (none chosen yet, or deleted) a new profile
	/// that stays out of the slot until Save(), so the menu's empty slot stays empty.
	/// </summary>
	public Save GetSave() {
		if (save [no] != null) {
			return save [no];
		}
		if (blank == null) {
			blank = NewSave ();
		}
		return blank;
	}

	public void Save() {
		save [no] = GetSave ();
		blank = null;
		File.WriteAllText (FileName (no), JsonUtility.ToJson (save [no]));
	}
}

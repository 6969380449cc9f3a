using System.IO;
using UnityEngine;

/// <summary>
/// The three profiles (null where none), read back from persistentDataPath when first used.
/// </summary>
public class SaveController {
	private static SaveController instance;

	public Save[] save = new Save[3];
	private int no = 0;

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
			Save s = new Save ();
			foreach (Goods g in GoodsController.GetInstance ().GetAllGoods ()) {
				if (g.seed == -1) {
					s.charList.Add (g.id);
					if (s.charHead == null && g.type == Type.Head) {
						s.charHead = g.id;
					}
				}
			}
			save [no] = s;
		}
	}

	/// <summary>
	/// The selected profile, created if it does not exist yet.
	/// </summary>
	public Save GetSave() {
		SelectSave (no);
		return save [no];
	}

	public void Save() {
		File.WriteAllText (FileName (no), JsonUtility.ToJson (save [no]));
	}
}

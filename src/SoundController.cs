/*
 * Holds every sound effect clip in one lazily created instance. The field initializers load each
 * clip from Resources when GetInstance first builds it. Callers pick a clip field, for example
 * audio_resource_select, and pass it to GameData.PlaySound.
 */
using UnityEngine;

/// <summary>
/// The sound effects, each loaded from Resources/sound/&lt;name&gt;.
/// </summary>
public class SoundController {
	private static SoundController instance;

	/// <summary>
	/// Field initializers run in the constructor, so all clips load together on the first
	/// GetInstance call.
	/// </summary>
	public AudioClip audio_button = Load ("button");
	public AudioClip audio_move = Load ("move");
	public AudioClip audio_resource_select = Load ("resource_select");
	public AudioClip audio_sword_use = Load ("sword_use");
	public AudioClip audio_my_hit0 = Load ("my_hit0");
	public AudioClip audio_my_hit1 = Load ("my_hit1");
	public AudioClip audio_my_hit2 = Load ("my_hit2");
	public AudioClip audio_enemy_hit0 = Load ("enemy_hit0");
	public AudioClip audio_enemy_hit1 = Load ("enemy_hit1");
	public AudioClip audio_enemy_hit2 = Load ("enemy_hit2");
	public AudioClip audio_enlist = Load ("enlist");
	public AudioClip audio_join = Load ("join");
	public AudioClip audio_sword = Load ("sword");
	public AudioClip audio_food = Load ("food");
	public AudioClip audio_window = Load ("window");
	public AudioClip audio_talent_select = Load ("talent_select");
	public AudioClip audio_talent_upgrade = Load ("talent_upgrade");

	public static SoundController GetInstance() {
		if (instance == null) {
			instance = new SoundController ();
		}
		return instance;
	}

	/// <summary>
	/// Resources.Load returns null when nothing is at the path, so a missing sound leaves its field
	/// null.
	/// </summary>
	private static AudioClip Load(string name) {
		return Resources.Load ("sound/" + name, typeof(AudioClip)) as AudioClip;
	}
}

// The host's part: the placeholder assets Resources.Load finds (Unity's Resources folder). Art and
// sound are blank: clips have only a name and a length, models only an Animation with their clips.
using System;
using UnityEngine;

public static class Assets
{
	/// <summary>The 8 PlayerData.PLAYER_TYPE names that have models (Players/<type>_t1 and _t2).</summary>
	public static readonly string[] PlayerTypes = {
		"Knight", "Wizard", "Elven", "Barbarian", "Skeleton_knight", "Skeleton_archer", "Skeleton_mage", "Death_knight"
	};

	/// <summary>Music clips SoundManagerActivity loads from Sounds/music/ (long; Win, Lose and Death are jingles).</summary>
	static readonly string[] Music = { "Main", "Woods", "Desert", "Graveyard", "Fortress" };
	static readonly string[] Jingles = { "Lose", "Win", "Death" };

	/// <summary>Effect clips SoundManagerActivity loads from Sounds/fx/.</summary>
	static readonly string[] Fx = {
		"arrow_impact", "Big_attack", "Crowd_bassdrum", "drop_gold", "Fireimpact", "Goal_crowd", "crowd_chants",
		"Iceimpact", "item_special", "match_end", "match_start", "voice_humm", "Spell", "time_out", "unlock",
		"voice_ahh", "voice_attack", "voice_crawling", "voice_haa", "voice_hurt2", "voice_uhm", "voice_yahuu",
		"tackle", "SuperKick", "explosion1", "Box_break", "electric", "no_mana", "change_player", "Rain",
		"BubbleButton", "Button", "ButtonLight", "Close", "remoline", "spin_wheel_start", "spin_wheel_ride",
		"spin_wheel_result", "Spell2", "skeleton1", "skeleton2", "skeleton3", "raise", "ghost", "attack1",
		"kick1", "kick2", "kick3", "pass1", "pass2"
	};

	/// <summary>Registers every asset the game loads by path. Call once, before the first scene.</summary>
	public static void Register()
	{
		foreach (string name in Music)
			Resources.Register("Sounds/music/" + name, Clip(name, 30f));
		foreach (string name in Jingles)
			Resources.Register("Sounds/music/" + name, Clip(name, 4f));
		foreach (string name in Fx)
			Resources.Register("Sounds/fx/" + name, Clip(name, FxLength(name)));

		GameObject[] models = new GameObject[PlayerTypes.Length * 2];
		Engine.Build(() => {
			for (int i = 0; i < PlayerTypes.Length; i++) {
				models[2 * i] = PlayerModel(PlayerTypes[i] + "_t1", PlayerTypes[i] == "Barbarian");
				models[2 * i + 1] = PlayerModel(PlayerTypes[i] + "_t2", PlayerTypes[i] == "Barbarian");
			}
		});
		foreach (GameObject model in models)
			Resources.Register("Players/" + model.name, model);
	}

	static float FxLength(string name)
	{
		switch (name) {
			case "Rain": return 10f;          // looped under the graveyard music
			case "crowd_chants": return 5f;
			case "Goal_crowd": return 3f;
			case "spin_wheel_ride": return 3f;
			default: return 1f;
		}
	}

	public static AudioClip Clip(string name, float length)
	{
		return AudioClip.Create(name, length);
	}

	/// <summary>
	/// A character model: an Animation with the player clips. The Barbarian's has its equipment as child 0
	/// (PlayerController.changeToAttack restarts the model's child 0 on each attack), which holds the
	/// whirlwind hitbox (BarbarianActionController; GO_parent is the model, whose parent is the player).
	/// </summary>
	static GameObject PlayerModel(string name, bool barbarian)
	{
		GameObject model = new GameObject(name, typeof(Animation));
		AddPlayerClips(model.GetComponent<Animation>());
		if (barbarian) {
			GameObject equipment = Build.Obj("Equipment", model.transform);
			GameObject whirlwind = Build.Obj("Whirlwind", equipment.transform, typeof(BoxCollider), typeof(BarbarianActionController));
			whirlwind.GetComponent<BoxCollider>().size = new Vector3(3f, 1f, 3f);
			whirlwind.GetComponent<BarbarianActionController>().GO_parent = model;
		}
		return model;
	}

	/// <summary>Idle, Walk, Run loop; Attack01, Fall, Jump0, Victory, Upset play once.</summary>
	public static void AddPlayerClips(Animation anim)
	{
		anim.AddClip("Idle", 1f, true);
		anim.AddClip("Walk", 1f, true);
		anim.AddClip("Run", 0.8f, true);
		anim.AddClip("Attack01", 0.8f, false);
		anim.AddClip("Fall", 1f, false);
		anim.AddClip("Jump0", 1f, false);
		anim.AddClip("Victory", 1f, false);
		anim.AddClip("Upset", 1f, false);
	}

	/// <summary>A guardian's clips: the player clips and Appear (played once when it is summoned).</summary>
	public static void AddGuardianClips(Animation anim)
	{
		AddPlayerClips(anim);
		anim.AddClip("Appear", 1f, false);
	}
}

/*
 * Plays whole matches through the host's text commands and checks the game's state after each
 * step. MatchTest adds helpers on top of GameTest. Play goes from a save with the tutorial
 * finished, through the menu and the countdown, until the ball is active, and keeps the
 * MatchController in mc. Until polls in 0.1-second waits, while Touch, Active and At build or use
 * host paths. Each fact writes save keys with PlayerPrefs before the match starts, then drives
 * clicks, touches, axes and waits, and asserts on components, texts and saved prefs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using S = PlayerController.State;

/// <summary>Match helpers: the match after its countdown, touches on toggling colliders, waiting for a condition.</summary>
public abstract class MatchTest : GameTest
{
	/// <summary>
	/// The match's controller, looked up after the scene switch; set by Play, or directly by facts
	/// that start the match themselves.
	/// </summary>
	protected MatchController mc;

	/// <summary>Menu, start button, pre-match dialogue and countdown: the ball is in play.</summary>
	protected MatchController Play()
	{
		StartMenu();
		StartMatch();
		mc = Get<MatchController>("/MatchController");
		// The ball turns active only after the pre-match dialogue and the countdown; 40 game
		// seconds is the bound, and Until fails the fact if it is not reached.
		Until(() => mc.ball.gameObject.activeSelf, 40);
		return mc;
	}

	protected void Until(Func<bool> done, float seconds)
	{
		// The condition is checked before each wait, so one that is already true costs no time; 40
		// seconds allows about 400 waits of 0.1.
		for (float t = 0; t < seconds && !done(); t += 0.1f)
			Run("wait 0.1");
		// Checked again after the loop, so a condition that becomes true on the last wait still
		// passes.
		Assert.True(done(), "timed out");
	}

	/// <summary>A touch on a catch collider that is on every other frame.</summary>
	protected void Touch(string a, string b)
	{
		// When the collider is off now, a 0.04 s wait first lets the game reach a frame where it
		// is on, so the touch registers.
		if (!Get<Collider>(a).enabled)
			Run("wait 0.04");
		Run("touch " + a + " " + b);
	}

	/// <summary>The path of the first active root of that name, e.g. a pooled "/Box(Clone)[1]".</summary>
	protected static string Active(string name)
	{
		// n counts the same-named roots passed before the active one, all of them inactive; with
		// two inactive boxes ahead, the result is "/Box(Clone)[2]", and null when none is active.
		int n = 0;
		foreach (GameObject g in Engine.Roots) {
			if (g.name != name) continue;
			if (g.activeSelf) return "/" + name + "[" + n + "]";
			n++;
		}
		return null;
	}

	/// <summary>A component by a host path, which may pick the n-th of same-named siblings.</summary>
	protected static T At<T>(string path) where T : Component { return Host.Find(path).GetComponent<T>(); }

	protected static PlayerController P(string path) { return Get<PlayerController>(path); }

	/// <summary>A stamina bar's width: 1.2 at full stamina.</summary>
	protected static float Bar(string path) { return P(path).stamina_bar.rectTransform.sizeDelta.x; }

	/// <summary>
	/// Writes one id into all four keys PlayerAlign_0 to PlayerAlign_3, so the whole team is that
	/// character.
	/// </summary>
	protected static void Team(int id) { for (int i = 0; i < 4; i++) PlayerPrefs.SetInt("PlayerAlign_" + i, id); }
}

public class MatchTests : MatchTest
{
	[Fact]
	public void Match_DialogueCountdownClockAndAWinPayCrownsAndCoins()
	{
		StartMenu();
		StartMatch();
		mc = Get<MatchController>("/MatchController");
		PlayerController p1 = P("/Players/Player_1");
		// Knights from the seeded save (Attack 1: 30 damage, 110 mana), the fortress and its music.
		Assert.Equal("Knight_t1(Clone)", p1.transform.GetChild(p1.transform.childCount - 1).name);
		Assert.Equal("Knight_t2(Clone)", P("/Oponents/Player_1").transform.GetChild(p1.transform.childCount - 1).name);
		Assert.Equal(30, p1.ATTACK_DAMAGE);
		Assert.Equal(110, p1.current_mana);
		Assert.True(GameObject.FindAny("/ScenarioManager/Fortress").activeSelf);
		Assert.False(GameObject.FindAny("/ScenarioManager/Forest").activeSelf);
		Assert.True(SoundManagerActivity.getInstance().IsPlayingMusic(SoundManagerActivity.music_Fortress));
		// The played_match_1 key is already 1 once the match has loaded.
		Assert.Equal(1, Pref("played_match_1"));
		Assert.False(GameObject.FindAny("/Oponents/Player_4").activeSelf);  // the first fortress match is 3 against 4

		Text dialog = Get<Text>("/Canvas/TutoGUI/Box_dialog/Dialog_text");
		Until(() => dialog.text == Language.Get("match1_1_wizard"), 5);
		Until(() => dialog.text == Language.Get("match1_1_knight"), 10);
		// The match stays paused while the dialogue runs and until the countdown ends.
		Assert.Equal(MatchController.MATCH_STATE.PAUSE, mc.match_state);
		Until(() => Get<MessageGUI>("/Canvas/MessageGUI").is_visible, 10);
		Assert.False(Get<TutoGUI>("/Canvas/TutoGUI").is_visible);
		Assert.False(mc.ball.gameObject.activeSelf);
		Until(() => mc.ball.gameObject.activeSelf, 4);
		Assert.Equal(MatchController.MATCH_STATE.PLAY, mc.match_state);
		// The clock starts at 90 seconds, shown as 1m 30s; ten game seconds later it reads 1m 20s.
		Assert.Equal("1m 30s", mc.match_GUI.time_text.text);
		Run("wait 10");
		Assert.Equal("1m 20s", mc.match_GUI.time_text.text);

		Run("touch /Ball /Field/Goal1");
		Assert.Equal("1", mc.match_GUI.points_player.text);
		// About 80 s remain on the clock after the goal; 85 leaves some spare.
		Until(() => mc.match_state == MatchController.MATCH_STATE.END, 85);
		Assert.Equal("0s", mc.match_GUI.time_text.text);
		Assert.True(mc.Win_GUI.is_visible);
		Assert.Equal("1-0", mc.Win_GUI.result.text);
		Assert.Equal("50", mc.Win_GUI.coins.text);
		// These are read back from the save, so the win is written to PlayerPrefs by the time the
		// end screen shows.
		Assert.Equal(3, Pref("Crown"));
		Assert.Equal(50, Pref("Coin"));
		Assert.Equal(3, Pref("Life"));
		// After the end screen, 3.5 s bring the game back to the menu scene.
		Run("wait 3.5");
		Assert.Equal("Menu", Engine.CurrentScene);
	}

	[Fact]
	public void Playing_StickCarryChargedShotChaseAndGoal()
	{
		PlayerPrefs.SetInt("PlayerAlign_0", 1);  // a wizard (Control 3) charges its shot
		Play();
		PlayerController p1 = P("/Players/Player_1");
		float z = p1.transform.position.z;
		Run("axis Horizontal 1", "wait 1", "axis Horizontal 0");
		// One game second at full Horizontal axis moves the player SPEED_MAX units along world z,
		// checked to 2 decimals.
		Assert.Equal(z + p1.SPEED_MAX, p1.transform.position.z, 2);

		Touch("/Players/Player_1/ball_position", "/Ball");
		Assert.Same(p1, mc.ball.player_owner);
		Run("wait 0.1");
		// After a frame the ball sits exactly at the carrier's ball_position.
		Assert.Equal(p1.ball_position.position, mc.ball.transform.position);
		// The nearest opponent, and only it, runs for the ball.
		PlayerController[] chasers = Array.FindAll(mc.oponents, o => o.player_state == S.OPONENT_TO_BALL);
		Assert.Single(chasers);
		// Inactive opponents are skipped, and ties pass because the check is <=.
		foreach (PlayerController o in mc.oponents)
			if (o.gameObject.activeSelf)
				Assert.True(Vector3.Distance(chasers[0].transform.position, mc.ball.transform.position) <= Vector3.Distance(o.transform.position, mc.ball.transform.position));

		// Pressing Shoot while carrying starts the charge, and the wizard keeps the ball while it
		// lasts.
		Run("press Shoot", "wait 0.1");
		Assert.True(p1.b_pre_shoot);
		Assert.True(Time.timeScale < 0.6f);  // slow motion while charging
		Assert.Same(p1, mc.ball.player_owner);
		// Within 0.04 s of the release the shot is fired: the ball has no owner and time runs at
		// normal speed again.
		Run("release Shoot", "wait 0.04");
		Assert.Null(mc.ball.player_owner);
		Assert.Equal(1f, Time.timeScale);
		Vector3 v = mc.ball.GetComponent<Rigidbody>().velocity;
		Assert.Equal(0f, v.x, 3);
		Assert.True(v.z > 10f);  // straight ahead, the way the stick turned the wizard

		// Touching the ball to Goal1 scores for the player's side.
		Run("touch /Ball /Field/Goal1");
		Assert.Equal("1", mc.match_GUI.points_player.text);
		Assert.Equal("0", mc.match_GUI.points_oponent.text);
		Assert.All(mc.players, p => Assert.Equal(S.VICTORY, p.player_state));
		// Opponents that are not active stay in MOVE_AUTOMATIC instead of DEFEAT.
		Assert.All(mc.oponents, o => Assert.Equal(o.gameObject.activeSelf ? S.DEFEAT : S.MOVE_AUTOMATIC, o.player_state));
		Assert.Equal(MatchController.MATCH_STATE.PAUSE, mc.match_state);
		// Play resumes within 6 s of the goal, with the ball back at its starting position.
		Until(() => mc.match_state == MatchController.MATCH_STATE.PLAY, 6);
		Assert.True(mc.ball.gameObject.activeSelf);
		Assert.Equal(mc.ball.ini_position, mc.ball.transform.position);
	}

	[Fact]
	public void Combat_AttackCostsManaHitsCostStaminaDeathLeavesATombUntilRebirth()
	{
		Team(7);  // death knights: 60 damage for 13 mana
		PlayerPrefs.SetInt("scenario_state_3", 1);  // electrified walls
		Play();
		PlayerController p1 = P("/Players/Player_1"), o2 = P("/Oponents/Player_2");
		Assert.Equal(170, p1.current_mana);
		// Each attack costs 13 mana and deals 49 damage against 130 stamina: 130, then 81, then
		// 32, so the third hit kills.
		for (int hit = 1; hit <= 3; hit++) {
			int mana = p1.current_mana;
			Run("press Shoot");
			Assert.Equal(S.ATTACK, p1.player_state);
			Assert.Equal(mana - 13, p1.current_mana);
			Touch("/Players/Player_1/ball_position", "/Oponents/Player_2");
			// After the first two hits the bar reads 1.2*81/130 ≈ 0.748, then 1.2*32/130 ≈ 0.295.
			if (hit < 3) {
				Assert.Equal(S.HIT, o2.player_state);
				Assert.Equal(1.2f * (130 - hit * 49) / 130, Bar("/Oponents/Player_2"), 4);  // 60 minus the knight's defence 11
				// 2.5 s is enough for the hit state to end.
				Run("wait 2.5");
				Assert.Equal(S.MOVE_AUTOMATIC, o2.player_state);
			}
		}
		Assert.Equal(S.DEATH, o2.player_state);
		Assert.True(o2.tomb.activeSelf);
		Assert.Equal("Tomb1(Clone)", o2.tomb.name);
		Assert.True(o2.death_canvas.activeSelf);
		GameObject tomb = o2.tomb;
		// Rebirth comes between 14.8 and 15.1 s after the fatal hit. It hides the tomb and the
		// death canvas and restores full stamina.
		Run("wait 14.8");
		Assert.Equal(S.DEATH, o2.player_state);
		Run("wait 0.3");
		Assert.Equal(S.MOVE_AUTOMATIC, o2.player_state);
		Assert.False(tomb.activeSelf);
		Assert.False(o2.death_canvas.activeSelf);
		Assert.Equal(1.2f, Bar("/Oponents/Player_2"), 4);

		// An electrified wall knocks a character down and turns it back to the pitch.
		Run("touch /Field/Wall_left /Oponents/Player_3");
		Assert.Equal(S.HIT, P("/Oponents/Player_3").player_state);
		// Facing +x after the left wall means the opponent faces away from it.
		Assert.Equal(1f, P("/Oponents/Player_3").transform.forward.x, 4);
	}

	[Fact]
	public void Items_HelperSlotSpeedPotionDoublesTheTeamsSpeedFor15Seconds()
	{
		StartMenu();
		// One speed potion is put in match item slot 0 before the match starts, so the helper bar
		// shows exactly one slot.
		MainActivity.getInstance().addNumObject("Speed_potion", 1);
		MainActivity.getInstance().setMatchItem((int)MainActivity.item.Speed_potion, 0);
		StartMatch();
		mc = Get<MatchController>("/MatchController");
		Until(() => mc.Helpers_GUI.is_visible, 40);
		Assert.True(GameObject.FindAny("/Canvas/HelpersGUI/Slot0").activeSelf);
		Assert.False(GameObject.FindAny("/Canvas/HelpersGUI/Slot1").activeSelf);
		Assert.Equal("Speed_potion", Get<Image>("/Canvas/HelpersGUI/Slot0/Icon").sprite.name);
		float speed = mc.players[0].SPEED_MAX;
		Assert.Equal(4.7f, speed, 4);

		Run("click /Canvas/HelpersGUI/Slot0");
		// The base speed of 4.7 doubles to 9.4 for every player, including the current speed of
		// the first.
		Assert.All(mc.players, p => Assert.Equal(2 * speed, p.SPEED_MAX, 4));
		Assert.Equal(2 * speed, mc.players[0].current_speed, 4);
		Assert.True(mc.match_GUI.effects_player[0].activeSelf);
		Assert.False(GameObject.FindAny("/Canvas/HelpersGUI/Slot0").activeSelf);
		Assert.Equal(0, Pref("Speed_potion"));
		Assert.Equal(99, Pref("Match_item0"));  // the last one frees the slot
		Assert.Equal(3f, mc.oponents[0].SPEED_MAX, 4);  // the other side keeps its speed

		// The effect ends between 15.0 and 15.1 s after the click: still doubled at 14.9, back to
		// base by 15.1.
		Run("wait 14.9");
		Assert.Equal(2 * speed, mc.players[3].SPEED_MAX, 4);
		Run("wait 0.2");
		Assert.All(mc.players, p => Assert.Equal(speed, p.SPEED_MAX, 4));
		Assert.False(mc.match_GUI.effects_player[0].activeSelf);
	}

	[Fact]
	public void Guardians_TheKickoffGolemKicksTheBallAndABoxSummonsTheOpponents()
	{
		Play();
		// Guardian 8 (the golem) comes in at kickoff while it is still locked.
		ExtraController golem = Get<ExtraController>("/ExtraManager/Golem_1");
		Assert.True(golem.gameObject.activeSelf);
		Assert.Equal(15.6f, golem.transform.position.z);
		Assert.False(GameObject.FindAny("/ExtraManager/Golem_2").activeSelf);

		Touch("/ExtraManager/Golem_1/ball_position", "/Ball");
		Assert.Equal(ExtraController.State.ATTACK, golem.extra_state);
		Run("wait 0.25");
		Vector3 v = mc.ball.GetComponent<Rigidbody>().velocity;
		// The golem's kick is 10 up and 10 along the ground, about 14.1 in all.
		Assert.Equal(10f, v.y);
		Assert.Equal(10f, new Vector2(v.x, v.z).magnitude, 3);
		Assert.False(mc.ball.GetComponent<Collider>().enabled);  // a big shot passes through for 0.3 s
		// The 0.35 s wait is longer than the 0.3 s window, so the collider is back and the golem
		// has returned to walking.
		Run("wait 0.35");
		Assert.True(mc.ball.GetComponent<Collider>().enabled);
		Assert.Equal(ExtraController.State.MOVE_AUTOMATIC, golem.extra_state);

		// A guardian box an opponent picks up brings the field's guardian to their side.
		mc.UseItem("Guardian_invocation", mc.oponents[1]);
		Assert.True(GameObject.FindAny("/ExtraManager/Golem_2").activeSelf);
		Run("wait 2");
		// The opponents' golem enters at the opposite end, mirrored at -15.6.
		Assert.Equal(-15.6f, Get<ExtraController>("/ExtraManager/Golem_2").transform.position.z);
	}

	[Fact]
	public void Tutorial_FirstStartBoxesThenTheSkipButtonRecordsTheEnd()
	{
		// Without tuto_finished, a fresh save starts in the tutorial match; 8 s after the splash
		// it is at step 3, with one player and no opponents.
		StartGame(8);
		Assert.Equal("Match", Engine.CurrentScene);
		mc = Get<MatchController>("/MatchController");
		Assert.True(mc.b_tuto);
		Assert.Equal(3, mc.tuto_step);
		Assert.True(Get<TutoGUI>("/Canvas/TutoGUI").is_visible);
		Assert.Equal("SKIP TUTORIAL", Get<Text>("/Canvas/End_tuto_btn/Text").text);
		Assert.False(mc.players[1].gameObject.activeSelf);
		Assert.False(mc.oponents[0].gameObject.activeSelf);

		Until(() => mc.tuto_step == 5, 40);
		// Each touch picks up the currently active box, so three touches clear all of them and
		// move the tutorial to step 6 with 150 coins.
		for (int i = 0; i < 3; i++)
			Run("touch " + Active("Box(Clone)") + " /Players/Player_1");
		Assert.Null(Active("Box(Clone)"));
		Assert.Equal(6, mc.tuto_step);
		Assert.Equal(150, mc.match_coins);

		// The skip while a line with notify is still on screen: its late notify must not pay twice.
		Text dialog = Get<Text>("/Canvas/TutoGUI/Box_dialog/Dialog_text");
		Until(() => mc.tuto_step == 7 && dialog.text == Language.Get("tuto6"), 20);
		// The skip ends the match as a 1-0 win and records tuto_finished at once.
		Run("click /Canvas/End_tuto_btn");
		Assert.Equal(1, Pref("tuto_finished"));
		Assert.Equal(MatchController.MATCH_STATE.END, mc.match_state);
		Assert.Equal("1-0", mc.Win_GUI.result.text);
		Run("wait 5");
		Assert.Equal("Menu", Engine.CurrentScene);
		Assert.Equal("3", Get<Text>("/Canvas/NavigationGUI/Crowns/Count").text);
		// 200 coins is the 150 from the boxes plus 50 for the win, so the late notify did not pay
		// a second time.
		Assert.Equal("200", Get<Text>("/Canvas/NavigationGUI/Coins/Count").text);
	}
}

/*
 * Drives whole matches through host commands and checks the game's rules: results and sudden
 * death, pass chains, switching and steals, spells and freezing, skeleton revival, items, boxes,
 * guardians and the tutorial's counted steps. Between commands the tests read and set state on the
 * match controller held in mc and on prefs, so each check sees the game right after the commands
 * before it. Random outcomes are pinned either by seeding Unity's generator before the match
 * starts or, for steals, by TakeWithRoll. Stamina is checked through bar widths, where a full bar
 * is 1.2 and a hit takes away its damage minus the target's defence, over the stamina cap.
 */
using UnityEngine;
using Xunit;
using S = PlayerController.State;
using M = MatchController.MATCH_STATE;

public class MatchRulesTests : MatchTest
{
	/// <summary>
	/// Ground speed: only x and z count, so the ball's vertical motion does not change the force
	/// checks.
	/// </summary>
	static float Speed(Vector3 v) { return new Vector2(v.x, v.z).magnitude; }
	/// <summary>
	/// Read fresh on each use, so a check made after a pass or shot sees the velocity that pass or
	/// shot gave.
	/// </summary>
	Vector3 BallVelocity { get { return mc.ball.GetComponent<Rigidbody>().velocity; } }

	/// <summary>A touch of the ball whose steal roll, the next Random.Range(0, 3), gives that value.</summary>
	void TakeWithRoll(string catcher, int roll)
	{
		// A disabled catcher collider would make the touch do nothing, so a short wait comes
		// first; it runs before the seeding, so the seeded draw is still the next one when the
		// touch happens.
		if (!Get<Collider>(catcher).enabled)
			Run("wait 0.04");
		int seed = 0;
		// Tries seeds 1, 2, 3 and so on until the first Random.Range(0, 3) after InitState equals
		// roll; the range is 0 to 2, so one seed in about three matches and the loop ends quickly.
		do UnityEngine.Random.InitState(++seed); while (UnityEngine.Random.Range(0, 3) != roll);
		// Seeding again with the found seed rewinds the generator, so the steal roll made by the
		// touch below is exactly roll.
		UnityEngine.Random.InitState(seed);
		Run("touch " + catcher + " /Ball");
	}

	/// <summary>Player_1 attacks and its catch trigger meets the victim.</summary>
	void Strike(string victim)
	{
		// Shoot puts Player_1 into its attack; the touch right after must land while that attack
		// lasts, or it is only a contact.
		Run("press Shoot");
		Touch("/Players/Player_1/ball_position", victim);
	}

	/// <summary>
	/// Goal1 scores for the user and Goal2 for the opponents: after one of each the score is 1-1,
	/// and the final result reads 1-2.
	/// </summary>
	[Fact]
	public void Result_ATieGoesToSuddenDeathThenALossCostsALifeAndACrown()
	{
		Play();
		PlayerPrefs.SetInt("Crown", 5);
		Run("touch /Ball /Field/Goal1");
		// After a goal the match leaves PLAY for a kickoff pause; the second goal is only counted
		// once play has resumed.
		Until(() => mc.match_state == M.PLAY, 6);
		Run("touch /Ball /Field/Goal2");
		Assert.Equal("1", mc.match_GUI.points_oponent.text);
		Assert.All(mc.players, p => Assert.Equal(S.DEFEAT, p.player_state));
		// With the score tied when the clock reaches 0s, no result panel appears and play goes on,
		// which is sudden death.
		Until(() => mc.match_GUI.time_text.text == "0s", 95);
		Run("wait 5");
		Assert.Equal(M.PLAY, mc.match_state);
		Assert.False(mc.Win_GUI.is_visible || mc.Lose_GUI.is_visible);
		Assert.Equal(3, Pref("Life"));

		// The next goal decides at once: one life and one crown are lost (3 to 2, 5 to 4) and no
		// coins are paid.
		Run("touch /Ball /Field/Goal2", "wait 0.04");
		Assert.Equal(M.END, mc.match_state);
		Assert.True(mc.Lose_GUI.is_visible);
		Assert.Equal("1-2", mc.Lose_GUI.result.text);
		Assert.Equal(2, Pref("Life"));
		Assert.Equal(4, Pref("Crown"));
		Assert.Equal(0, Pref("Coin"));
		Assert.All(mc.players, p => Assert.Equal(S.DEFEAT, p.player_state));
		Assert.Equal(S.VICTORY, mc.oponents[0].player_state);
		// Quitting on the result screen does not count the ended match again.
		Run("quit");
		Assert.Equal(2, Pref("Life"));
		Assert.Equal(4, Pref("Crown"));
	}

	/// <summary>
	/// A quit at 1-1 takes no life, adds no crown and pays no coin.
	/// </summary>
	[Fact]
	public void Result_QuittingOnADrawGivesNothing()
	{
		Play();
		Run("touch /Ball /Field/Goal2");
		Until(() => mc.match_state == M.PLAY, 6);
		Run("touch /Ball /Field/Goal1", "quit");
		Assert.Equal(3, Pref("Life"));
		Assert.Equal(0, Pref("Crown"));
		Assert.Equal(0, Pref("Coin"));
		Assert.False(mc.Win_GUI.is_visible || mc.Lose_GUI.is_visible);
	}

	[Fact]
	public void Playing_ThePassChainMultipliesTheForceAndDecaysEachSecond()
	{
		// With force 10 the speeds below show the chain multiplier as 1 + 0.5 × chain: a chain of
		// 1 gives 15, a chain of 2 gives 20.
		Play();  // knights: Control 0, every pass and shot has force 10
		PlayerController p4 = mc.players[3];
		// A short right turn, so the mate the pass picks is the one ahead, Player_4.
		Run("axis Horizontal 1", "wait 0.04", "axis Horizontal 0");  // turn to face the team
		Touch("/Players/Player_1/ball_position", "/Ball");
		Assert.Equal(1, mc.ball.pass_cnt);
		Run("press Pass", "release Pass");
		Assert.Null(mc.ball.player_owner);
		Assert.Equal(15f, Speed(BallVelocity), 3);  // x1.5 at a chain of 1
		Assert.Same(p4, mc.selected_player);  // the mate straight ahead waits for it
		Assert.Equal(S.CONTROLLING, p4.player_state);

		Touch("/Players/Player_4/ball_position", "/Ball");
		Assert.Same(p4, mc.ball.player_owner);
		Assert.Equal(2, mc.ball.pass_cnt);
		// A full-force shot sets the chain to 3 and the ball's particles to size 3.
		Run("press Shoot");  // at full force at once
		Assert.Null(mc.ball.player_owner);
		Assert.Equal(20f, Speed(BallVelocity), 3);  // x2 at a chain of 2
		Assert.Equal(3, mc.ball.pass_cnt);  // a full shot
		Assert.Equal(3f, mc.ball.particle_intensity.startSize);
		// The chain falls by one a second: 2 after 1.4 s, 1 after 2.4 s, 0 after 3.4 s, and the
		// particles are back to size 1 at 0.
		Run("wait 1.4");
		Assert.Equal(2, mc.ball.pass_cnt);
		Run("wait 1");
		Assert.Equal(1, mc.ball.pass_cnt);
		Run("wait 1");
		Assert.Equal(0, mc.ball.pass_cnt);
		Assert.Equal(1f, mc.ball.particle_intensity.startSize);
	}

	[Fact]
	public void Playing_SwitchGoesToTheNearestAndStealsWorkOneTimeInThree()
	{
		Play();
		PlayerController p1 = mc.players[0], o1 = mc.oponents[0];
		// Two seconds of walking takes Player_1 away from the ball, so the switch must pick
		// another player.
		Run("axis Horizontal 1", "wait 2", "axis Horizontal 0");  // away from the ball
		// The same straight-line distance rule as the switch, worked out here to know who should
		// be chosen.
		PlayerController near = p1;  // the nearest to the ball as the switch sees it
		foreach (PlayerController p in mc.players)
			if (Vector3.Distance(p.transform.position, mc.ball.transform.position) < Vector3.Distance(near.transform.position, mc.ball.transform.position))
				near = p;
		Run("release Pass");
		Assert.NotSame(p1, near);
		Assert.Same(near, mc.selected_player);
		Assert.Equal(S.CONTROLLING, near.player_state);
		Assert.Equal(S.MOVE_AUTOMATIC, p1.player_state);

		string mine = "/Players/" + near.name + "/ball_position";
		Touch(mine, "/Ball");
		Assert.Same(near, mc.ball.player_owner);
		// Only a roll of 0 steals: rolls 1 and 2 leave the ball with its owner, so a steal works
		// one time in three.
		TakeWithRoll("/Oponents/Player_1/ball_position", 1);
		TakeWithRoll("/Oponents/Player_1/ball_position", 2);
		Assert.Same(near, mc.ball.player_owner);
		TakeWithRoll("/Oponents/Player_1/ball_position", 0);
		Assert.Same(o1, mc.ball.player_owner);
		Assert.Equal(S.OPONENT_GET_BALL, o1.player_state);
		// Even a roll of 0 fails within a second of the last steal; after 1.1 s the same roll
		// takes the ball back.
		TakeWithRoll(mine, 0);
		Assert.Same(o1, mc.ball.player_owner);  // no steal back within a second
		Run("wait 1.1");
		TakeWithRoll(mine, 0);
		Assert.Same(near, mc.ball.player_owner);
	}

	[Fact]
	public void Combat_IceFreezesForFiveSecondsAndAnAttackWithoutManaIsRefused()
	{
		// Mana goes 100 to 60 after one spell; an opponent hit loses 12 - 11 = 1 of its 130
		// stamina, hence 129/130 of the bar.
		PlayerPrefs.SetInt("PlayerAlign_0", 1);  // a wizard: 40 mana a spell, 12 damage
		Play();
		PlayerController p1 = mc.players[0], o2 = P("/Oponents/Player_2");
		Assert.Equal(100, p1.current_mana);
		Run("press Shoot", "wait 0.4");
		Assert.Equal(60, p1.current_mana);
		string ice = Active("IceBall(Clone)");
		Assert.True(At<IceBallController>(ice).b_player);
		// An ice ball thrown by the user's side goes through the user's own players and stays in
		// play.
		Run("touch " + ice + " /Players/Player_2");  // it passes its own side
		Assert.NotNull(Active("IceBall(Clone)"));
		Run("touch " + ice + " /Oponents/Player_2");
		Assert.Null(Active("IceBall(Clone)"));
		Assert.True(o2.isPlayerLocked());
		Assert.NotNull(Active("IceBlock(Clone)"));
		Assert.Equal(1.2f * 129 / 130, Bar("/Oponents/Player_2"), 4);
		// Still frozen at 4.8 s, free at 5.1 s: the freeze lasts about five seconds, and the ice
		// block goes with it.
		Run("wait 4.8");
		Assert.True(o2.isPlayerLocked());
		Run("wait 0.3");
		Assert.False(o2.isPlayerLocked());
		Assert.Null(Active("IceBlock(Clone)"));

		// Half a second after a second spell, mana is still below the 40 a spell costs, so the
		// next press changes neither state nor mana.
		Run("press Shoot", "wait 0.5");
		int mana = p1.current_mana;
		Assert.True(mana < 40);
		Run("press Shoot");
		Assert.Equal(S.CONTROLLING, p1.player_state);
		Assert.Equal(mana, p1.current_mana);

		// Walls are electrified only once the desert is unlocked.
		Run("touch /Field/Wall_left /Oponents/Player_3");
		Assert.NotEqual(S.HIT, P("/Oponents/Player_3").player_state);
	}

	void Kill(string victim)
	{
		// Four hits are needed: three give 135, below 150. Each hit waits until the victim is not
		// locked and Player_1 can attack again.
		for (int hit = 0; hit < 4; hit++) {  // 45 a hit against 150 stamina
			Until(() => !P(victim).isPlayerLocked() && mc.players[0].player_state == S.CONTROLLING, 3);
			Strike(victim);
		}
		Assert.Equal(S.DEATH, P(victim).player_state);
	}

	[Fact]
	public void Combat_SkeletonsRiseAfterTenSecondsStrongerAndALifeLeafRevivesAtOnce()
	{
		// Four attacking hits of 45 fell the skeleton; it stays dead through 9.8 s and is up at
		// 10.1 s.
		Team(7);
		StartMenu();
		MainActivity.getInstance().setScenario(3);  // the desert: skeleton knights in the first matches
		StartMatch();
		mc = Get<MatchController>("/MatchController");
		Until(() => mc.ball.gameObject.activeSelf, 40);
		PlayerController o2 = P("/Oponents/Player_2"), o3 = P("/Oponents/Player_3");
		Assert.Equal(40, o2.ATTACK_DAMAGE);
		Assert.Equal(15, o2.DEFEND_DAMAGE);
		Kill("/Oponents/Player_2");
		Run("wait 9.8");
		Assert.Equal(S.DEATH, o2.player_state);
		Run("wait 0.3");
		// Each rise adds one to attack (40 to 41) and defence (15 to 16), and one to the stamina
		// cap, as the last bar check shows.
		Assert.Equal(S.MOVE_AUTOMATIC, o2.player_state);
		Assert.Equal(41, o2.ATTACK_DAMAGE);
		Assert.Equal(16, o2.DEFEND_DAMAGE);

		Kill("/Oponents/Player_3");
		// A life leaf revives the dead skeleton at once with no tomb, at the raised attack of 41.
		mc.UseItem("Life_leaf", mc.oponents[0]);  // as a box an opponent picks up
		Assert.Equal(S.MOVE_AUTOMATIC, o3.player_state);
		Assert.Null(o3.tomb);
		Assert.Equal(41, o3.ATTACK_DAMAGE);
		Assert.Equal(41, o2.ATTACK_DAMAGE);  // the living are left as they are
		Until(() => !o2.isPlayerLocked() && mc.players[0].player_state == S.CONTROLLING, 3);
		Strike("/Oponents/Player_2");
		// The hit now does 44 instead of 45, since defence rose by one; the cap is 151, so 107/151
		// of the bar is left.
		Assert.Equal(1.2f * (151 - 44) / 151, Bar("/Oponents/Player_2"), 4);  // stamina cap 151, defence 16
	}

	[Fact]
	public void Items_VigorHymnsStackAndUnwindHourglassStopsTheClockSmokeHidesTheBall()
	{
		Play();
		// Hymn and smoke start at 0 s, the second hymn at 5 s; each hymn doubles attack (30, 60,
		// 120) and each is undone on its own, first at 15.2 s, then at 20.2 s.
		mc.UseItem("Vigor_hymn", mc.players[0]);
		mc.UseItem("Smoke", mc.players[0]);
		// The hourglass, used by an opponent, holds the clock: unchanged after 9.5 s, icon gone by
		// 10.3 s, and the clock moves by 15.2 s.
		mc.UseItem("Hourglass", mc.oponents[0]);
		string clock = mc.match_GUI.time_text.text;
		Assert.True(mc.match_GUI.hourGlass_icon.activeSelf);
		// Smoke lands on the other side only; the user's players are left as they were.
		Assert.All(mc.oponents, o => Assert.True(o.b_smoke));
		Assert.False(mc.players[0].b_smoke);
		Run("touch /Oponents/Player_1/ball_position /Ball");
		Assert.Null(mc.ball.player_owner);  // a smoked player cannot take the ball
		Run("wait 5");
		mc.UseItem("Vigor_hymn", mc.players[2]);
		Assert.All(mc.players, p => Assert.Equal(120, p.ATTACK_DAMAGE));
		// Hymns act only on the side that used them: an opponent stays at 30.
		Assert.Equal(30, mc.oponents[0].ATTACK_DAMAGE);
		Assert.True(mc.match_GUI.effects_player[2].activeSelf);
		Run("wait 4.5");
		Assert.Equal(clock, mc.match_GUI.time_text.text);
		Run("wait 0.8");
		Assert.False(mc.match_GUI.hourGlass_icon.activeSelf);
		Run("wait 4.9");  // 15.2 s
		Assert.All(mc.players, p => Assert.Equal(60, p.ATTACK_DAMAGE));
		Assert.All(mc.oponents, o => Assert.False(o.b_smoke));
		Assert.NotEqual(clock, mc.match_GUI.time_text.text);
		// With the smoke gone the same touch now gives the opponent the ball.
		Run("touch /Oponents/Player_1/ball_position /Ball");
		Assert.Same(mc.oponents[0], mc.ball.player_owner);
		Run("wait 5");
		Assert.All(mc.players, p => Assert.Equal(30, p.ATTACK_DAMAGE));
		Assert.False(mc.match_GUI.effects_player[2].activeSelf);
	}

	[Fact]
	public void Items_DynamiteBalloonsAndPotionsActOnTheRightSide()
	{
		Play();
		PlayerController p1 = mc.players[0];
		mc.UseItem("Dynamite", p1);
		// Dynamite used by a user's player lands on the opponents, none on the user's side.
		Assert.Null(GameObject.FindAny("/Players/Player_1/Dynamite(Clone)"));
		Run("touch /Oponents/Player_2/Dynamite(Clone) /Oponents/Player_2");
		Assert.Equal(S.HIT, P("/Oponents/Player_2").player_state);
		// A touched stick blows up its carrier: 50 damage minus defence 11 takes 39 from 130.
		// Another stick whose fuse runs out after 3.1 s leaves its carrier's bar full.
		Assert.Equal(1.2f * (130 - 39) / 130, Bar("/Oponents/Player_2"), 4);  // 50 against defence 11
		Assert.False(GameObject.FindAny("/Oponents/Player_2/Dynamite(Clone)").activeSelf);
		Assert.True(GameObject.FindAny("/Oponents/Player_3/Dynamite(Clone)").activeSelf);
		Run("wait 3.1");
		Assert.False(GameObject.FindAny("/Oponents/Player_3/Dynamite(Clone)").activeSelf);  // the fuse ran out
		Assert.Equal(1.2f, Bar("/Oponents/Player_3"), 4);

		// A super health potion used by an opponent brings the blown-up Player_2 back to a full
		// bar.
		mc.UseItem("Super_Health_potion", mc.oponents[0]);
		Assert.Equal(1.2f, Bar("/Oponents/Player_2"), 4);
		Run("press Shoot", "wait 0.5");
		Assert.Equal(91, p1.current_mana);
		// Used with players[2], yet Player_1's mana rises from 91 to 110, so it went to the
		// controlled player.
		mc.UseItem("Mana_potion", mc.players[2]);  // the user's potions go to the controlled player
		Assert.Equal(110, p1.current_mana);

		Touch("/Players/Player_1/ball_position", "/Ball");
		// Balloons from an opponent lift every user's player and free the ball. After 8.1 s
		// Player_1 is controlled again and its balloon gone, and it is back on the ground 0.1 s
		// later.
		mc.UseItem("Balloons", mc.oponents[0]);
		Assert.All(mc.players, p => Assert.Equal(S.BALLOON, p.player_state));
		Assert.Null(mc.ball.player_owner);
		Assert.NotNull(GameObject.Find("/Players/Player_1/Balloon(Clone)"));
		Run("wait 1");
		Assert.True(p1.transform.position.y > 2f);
		Run("wait 7.1");
		Assert.Equal(S.CONTROLLING, p1.player_state);
		Assert.Equal(S.MOVE_AUTOMATIC, mc.players[1].player_state);
		Assert.Null(GameObject.FindAny("/Players/Player_1/Balloon(Clone)"));
		Run("wait 0.1");
		Assert.Equal(0f, p1.transform.position.y);
	}

	[Fact]
	public void Items_BoxesPayCoinsToTheUserOnlyOrGiveTheirItemToWhoeverTakesIt()
	{
		// Seed 5 gives a coin box and then a potion box, so the loop below ends after two boxes.
		UnityEngine.Random.InitState(5);  // a coin box, then a potion box
		Play();
		bool coin = false, item = false;
		while (!(coin && item)) {
			// A box can only be broken once its collider is on, so the wait covers both its spawn
			// and that.
			Until(() => Active("Box(Clone)") != null && At<Collider>(Active("Box(Clone)")).enabled, 95);
			string box = Active("Box(Clone)");
			BoxController b = At<BoxController>(box);
			int coins = mc.match_coins;
			if (b.icon.sprite.name == "Coin") {
				// An opponent touching a coin box does nothing: the box stays and no coins are
				// paid.
				Run("touch " + box + " /Oponents/Player_2");
				Assert.True(b.gameObject.activeSelf);
				Assert.Equal(coins, mc.match_coins);
				Run("touch " + box + " /Players/Player_3");
				// The 50 here is 25 + 25 × 1.
				Assert.Equal(coins + 50, mc.match_coins);  // 25 + 25 x Random.Range(1, crowns / 4)
				coin = true;
			} else {
				// Only the two potions are unlocked: either restores the opponent who breaks the box.
				Assert.Contains(b.icon.sprite.name, new[] { "Health_potion", "Mana_potion" });
				PlayerController o2 = P("/Oponents/Player_2");
				// First Player_2 is hurt, so a restore is visible; the dust appears only once it
				// breaks the box.
				Strike("/Oponents/Player_2");
				Assert.True(Bar("/Oponents/Player_2") < 1.2f);
				Assert.False(o2.dust.gameObject.activeSelf);
				Run("touch " + box + " /Oponents/Player_2");
				Assert.True(o2.dust.gameObject.activeSelf);
				if (b.icon.sprite.name == "Health_potion")
					Assert.Equal(1.2f, Bar("/Oponents/Player_2"), 4);
				Assert.Equal(coins, mc.match_coins);
				item = true;
			}
			Assert.False(b.gameObject.activeSelf);
		}
	}

	[Fact]
	public void Guardians_AnUnlockedCactusChasesAndHitsTheCarrierFallsAndDecays()
	{
		// Seeded so the guardian's random spot is the same on every run.
		UnityEngine.Random.InitState(1);  // guardians appear at random spots
		PlayerPrefs.SetInt("guardian_state_8", 1);
		PlayerPrefs.SetInt("scenario_state_3", 1);
		StartMenu();
		MainActivity.getInstance().setGuardian(10);
		StartMatch();
		mc = Get<MatchController>("/MatchController");
		Until(() => mc.ball.gameObject.activeSelf, 40);
		// With the cactus unlocked there is no kickoff guardian; it comes only with the invocation
		// item.
		Assert.False(GameObject.FindAny("/ExtraManager/Cactus_1").activeSelf);  // no kickoff guardian once unlocked
		mc.UseItem("Guardian_invocation", mc.players[1]);
		ExtraController cactus = Get<ExtraController>("/ExtraManager/Cactus_1");
		Assert.True(cactus.gameObject.activeSelf);
		Vector3 at = cactus.transform.position;
		Run("wait 2.05");
		Assert.Equal(at, cactus.transform.position);  // idle while the ball is free
		// The stamina falls 5 a second: after 2.05 s, 10 of 200 are gone, 190/200 of a 1.2 bar.
		Assert.Equal(1.2f * 190 / 200, cactus.stamina_bar.rectTransform.sizeDelta.x, 4);  // -5 a second

		Run("touch /Oponents/Player_1/ball_position /Ball");
		PlayerController carrier = mc.oponents[0];
		float far = Vector3.Distance(at, carrier.transform.position);
		Run("wait 0.5");
		Assert.True(Vector3.Distance(cactus.transform.position, carrier.transform.position) < far);
		// The first contact starts the cactus's attack; the second lands it, knocking the carrier
		// down and freeing the ball.
		Touch("/ExtraManager/Cactus_1/ball_position", "/Oponents/Player_1");
		Assert.Equal(ExtraController.State.ATTACK, cactus.extra_state);
		Touch("/ExtraManager/Cactus_1/ball_position", "/Oponents/Player_1");
		Assert.Equal(S.HIT, carrier.player_state);
		Assert.Null(mc.ball.player_owner);
		// 25 damage minus defence 11 takes 14 from 130.
		Assert.Equal(1.2f * (130 - 14) / 130, Bar("/Oponents/Player_1"), 4);  // 25 against defence 11

		float bar = cactus.stamina_bar.rectTransform.sizeDelta.x;
		// A wall knocks the cactus down and costs it 5 of 200 stamina; its falling stamina removes
		// it within 40 s.
		Run("touch /Field/Wall_left /ExtraManager/Cactus_1");
		Assert.Equal(ExtraController.State.HIT, cactus.extra_state);
		Assert.Equal(bar - 1.2f * 5 / 200, cactus.stamina_bar.rectTransform.sizeDelta.x, 4);
		Until(() => GameObject.FindAny("/ExtraManager/Cactus_1") == null, 40);
	}

	[Fact]
	public void Guardians_AGhostFollowsItsOwnCarrierAPlantStaysByTheBallNeitherFallsIceFreezes()
	{
		UnityEngine.Random.InitState(1);
		PlayerPrefs.SetInt("scenario_state_3", 1);
		PlayerPrefs.SetInt("PlayerAlign_0", 1);  // a wizard, whose ice ball freezes the plant
		StartMenu();
		MainActivity.getInstance().setGuardian(11);
		MainActivity.getInstance().setScenario(2);  // the forest: the opponents' guardian is the plant
		StartMatch();
		mc = Get<MatchController>("/MatchController");
		Until(() => mc.ball.gameObject.activeSelf, 40);
		mc.UseItem("Guardian_invocation", mc.oponents[1]);
		ExtraController ghost = Get<ExtraController>("/ExtraManager/Ghost_1"), plant = Get<ExtraController>("/ExtraManager/Plant_2");
		Assert.True(ghost.gameObject.activeSelf);
		Vector3 at = ghost.transform.position, rooted = plant.transform.position;
		// The plant appears within 1.5 of the centre, where the ball is at kickoff.
		Assert.True(Vector3.Distance(new Vector3(0, 0, 0), rooted) <= 1.5f);  // next to the ball at the centre
		Run("wait 1.1");
		Assert.Equal(5, plant.ATTACK_DAMAGE);
		Run("touch /Oponents/Player_1/ball_position /Ball", "wait 1");
		Assert.Equal(at, ghost.transform.position);  // the ghost waits while the other side has the ball
		// Neither guardian is knocked down by a wall: both stay in MOVE_AUTOMATIC, unlike the
		// cactus.
		Run("touch /Field/Wall_left /ExtraManager/Ghost_1", "touch /Field/Wall_left /ExtraManager/Plant_2");
		Assert.Equal(ExtraController.State.MOVE_AUTOMATIC, ghost.extra_state);
		Assert.Equal(ExtraController.State.MOVE_AUTOMATIC, plant.extra_state);

		float bar = plant.stamina_bar.rectTransform.sizeDelta.x;
		Run("press Shoot", "wait 0.4");
		Run("touch " + Active("IceBall(Clone)") + " /ExtraManager/Plant_2");
		Assert.NotNull(Active("IceBlock(Clone)"));
		// The ice ball freezes the plant and takes 12 - 5 = 7 of its 200 stamina.
		Assert.Equal(bar - 1.2f * (12 - 5) / 200, plant.stamina_bar.rectTransform.sizeDelta.x, 4);

		Run("wait 1");
		TakeWithRoll("/Players/Player_1/ball_position", 0);
		Assert.Same(mc.players[0], mc.ball.player_owner);
		float far = Vector3.Distance(at, mc.players[0].transform.position);
		Run("wait 0.5");
		// Once the user's side has the ball the ghost moves toward the carrier while the plant
		// keeps its spot.
		Assert.True(Vector3.Distance(ghost.transform.position, mc.players[0].transform.position) < far);
		Assert.Equal(rooted, plant.transform.position);
	}

	[Fact]
	public void Tutorial_StepsCountTheBoxesBatsAndGoalsToTheEnd()
	{
		// Eight seconds from the splash of a fresh save, the tutorial match is running.
		StartGame(8);
		mc = Get<MatchController>("/MatchController");
		Until(() => mc.tuto_step == 5, 40);
		for (int i = 1; i <= 3; i++) {
			Assert.Equal(5, mc.tuto_step);
			// Step 5 moves on after exactly three boxes.
			Run("touch " + Active("Box(Clone)") + " /Players/Player_1");
		}
		Assert.Equal(6, mc.tuto_step);

		Until(() => mc.tuto_step == 8, 40);
		string bat = Active("BAT(Clone)");
		// A bat touched while Player_1 is not attacking stays; only three attacking touches end
		// step 8.
		Run("touch " + bat + " /Players/Player_1");  // not attacking: nothing
		Assert.True(Host.Find(bat).activeSelf);
		for (int i = 1; i <= 3; i++) {
			Assert.Equal(8, mc.tuto_step);
			Run("press Shoot", "touch " + Active("BAT(Clone)") + " /Players/Player_1", "wait 0.5");
		}
		Assert.Equal(9, mc.tuto_step);

		Until(() => mc.tuto_step == 13, 60);
		Assert.True(mc.players[1].gameObject.activeSelf);
		Assert.True(mc.tuto_wall.activeSelf);
		for (int i = 1; i <= 4; i++) {
			Assert.Equal(13, mc.tuto_step);
			// i % 2 + 1 gives Player_2, Player_1, Player_2, Player_1, so the boxes count whichever
			// player breaks them.
			Run("touch " + Active("Box(Clone)") + " /Players/Player_" + (i % 2 + 1));
		}
		Assert.Equal(14, mc.tuto_step);
		Assert.Equal(350, mc.match_coins);
		for (int i = 1; i <= 4; i++) {
			Assert.Equal(14, mc.tuto_step);
			Run("press Shoot", "touch " + Active("BAT(Clone)") + " /Players/Player_1", "wait 0.5");
		}
		// After four bats the step stays at 14 until the fifth count, made by the tutorial's own
		// notice, moves it to 15.
		Until(() => mc.tuto_step == 15, 20);  // the fifth count is the message's own notice

		Until(() => mc.tuto_step == 17, 40);
		Assert.True(mc.ball.gameObject.activeSelf);
		Assert.False(mc.players[1].gameObject.activeSelf);
		Run("touch /Ball /Field/Goal1");
		Assert.Equal(18, mc.tuto_step);
		Until(() => mc.tuto_step == 19 && mc.ball.gameObject.activeSelf, 40);
		Assert.True(mc.players[1].gameObject.activeSelf);
		Run("touch /Ball /Field/Goal1");
		Assert.Equal(20, mc.tuto_step);
		// The save marks the tutorial finished only when the match ends, not at the last goal.
		Assert.Equal(0, Pref("tuto_finished"));
		Until(() => mc.match_state == M.END, 20);
		Assert.Equal(1, Pref("tuto_finished"));
		Assert.Equal("2-0", mc.Win_GUI.result.text);
		Assert.Equal(3, Pref("Crown"));
		Assert.Equal(450, Pref("Coin"));
	}
}

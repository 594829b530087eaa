/*
 * Tests for the menu's rules, run by seeding a returning player's save in PlayerPrefs, starting
 * the menu, driving it with scripted commands and reading back prefs and UI state. Each test
 * writes its extra keys before StartMenu, because the start reads them: time away, daily spins,
 * unlock steps and the rate counter all change on it. Run takes commands such as click, call,
 * pointer and wait. Tests that fix UnityEngine.Random's seed reseed it from Environment.TickCount
 * afterwards so later tests do not inherit the fixed draws.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths under the menu's features.</summary>
public class MenuRulesTests : MenuTest
{
	[Fact]
	public void Lives_StopAt3AndAdsCapAt4()
	{
		Returning(life: 3);
		PlayerPrefs.SetInt("life_cnt_seconds", 590);
		StartMenu();
		// Twenty seconds would carry the counter from 590 past 600, so the unchanged life count
		// and counter show the timer is idle at 3 lives.
		Run("wait 20");
		Assert.Equal(3, Pref("Life"));
		Assert.Equal(590, Pref("life_cnt_seconds"));
		Run("click " + Menu + "Hearts/AddLifeBtn");
		Assert.Equal(4, Pref("Life"));
		Assert.False(Active(Menu + "Hearts/AddLifeBtn"));
		Assert.False(Active(Menu + "Hearts/IncompleteHeart"));
		// A direct call to AddLife at 4 lives checks the cap inside the method, not just the
		// hidden button.
		Run("call /Canvas/MainMenuGUI MainMenuGUI.AddLife", "wait 0.1");
		Assert.Equal(4, Pref("Life"));
	}

	/// <summary>
	/// The rows fit one life per 600 s with the rest carried over: 200 + 1300 = 1500 = 2 × 600 +
	/// 300, so 0 lives become 2 and the counter holds 300; 3000 s from 3 lives would pass 4 but
	/// stops there.
	/// </summary>
	[Theory]
	[InlineData(0, 1300, 200, 2, 300)]	// two lives, 300 s carried into the counter
	[InlineData(3, 3000, 0, 4, 0)]	// catch-up stops at the cap of 4
	[InlineData(1, -1, 500, 1, 500)]	// never quit: no time away
	public void Lives_TimeAwayCountsOnTheNextStart(int life, int away, int counter, int lives, int left)
	{
		Returning(life: life);
		PlayerPrefs.SetInt("life_cnt_seconds", counter);
		// The value -1 leaves last_ini_time unset, so the start has no quit time to measure from
		// and the counter keeps its 500.
		if (away >= 0)
			PlayerPrefs.SetInt("last_ini_time", Now() - away);
		StartMenu();
		Assert.Equal(lives, Pref("Life"));
		// A clock second may pass between the save and the start.
		Assert.InRange(MainActivity.getInstance().cnt_seconds, left, left + 2);
	}

	[Fact]
	public void Lives_NoneLocksTheStart()
	{
		Returning(life: 0);
		StartMenu();
		Assert.True(Active(Menu + "LockStart"));
		Assert.Equal("heart_gray", Sprite(Menu + "Hearts/Heart0"));
		Run("click " + Menu + "StartBtn", "wait 6");
		// played_match_1 is the counter that other tests show rising by one on each start, so 0
		// means no match began.
		Assert.Equal(0, Pref("played_match_1"));
		Assert.Equal("Menu", Engine.CurrentScene);
	}

	[Theory]
	[InlineData(0, 0)]	// today: already given
	[InlineData(-30, 1)]	// a month away still gives one spin only
	public void DailySpin_OncePerDay(int daysAgo, int spins)
	{
		Returning();
		// Going back 30 days can cross a month or a year, which is why year, month and day are
		// each saved.
		DateTime last = DateTime.Today.AddDays(daysAgo);
		PlayerPrefs.SetInt("year_", last.Year);
		PlayerPrefs.SetInt("month_", last.Month);
		PlayerPrefs.SetInt("day_", last.Day);
		StartMenu();
		Assert.Equal(spins, Pref("spin_wheel"));
		Assert.Equal(spins == 1, Active(Menu + "SpinWheelBtn"));
		// Comparing two booleans checks both directions: the daily message shows exactly when a
		// spin is given.
		Assert.Equal(spins == 1, Text(Note + "Msg") == Language.Get("daily_reward"));
		Assert.Equal(DateTime.Today.Day, Pref("day_"));
	}

	[Fact]
	public void SpinWheel_PaysThePrizeOfEachSector()
	{
		Returning();
		PlayerPrefs.SetInt("spin_wheel", 9);
		StartMenu();
		// The same seed gives the same spin: measure its turn from 0, then start each spin so it
		// rests in the middle of sector k.
		float turn = Spin(0);
		for (int k = 0; k < 8; k++) {
			int before = Pref(PrizeKeys[k]);
			// For k = 2 the start is 112.5 - turn, so the same turn leaves the wheel at 112.5°,
			// the middle of the sector from 90° to 135°.
			float rest = Spin(45 * k + 22.5f - turn);
			// A band of 2.5° on each side of the middle keeps the rest well inside the 45° sector.
			Assert.InRange(rest, 45 * k + 20, 45 * k + 25);
			Assert.Equal(before + PrizeNums[k], Pref(PrizeKeys[k]));
		}
		// Nine spins were granted: one to measure and eight for the sectors, so all are used.
		Assert.Equal(0, Pref("spin_wheel"));
		Assert.False(Active(Menu + "SpinWheelBtn"));
		UnityEngine.Random.InitState(Environment.TickCount);
	}

	/// <summary>One spin from the menu's wheel button with the wheel set at a start angle; its resting angle.</summary>
	float Spin(float start)
	{
		Run("click " + Menu + "SpinWheelBtn");
		// C#'s % keeps the dividend's sign, so 720 is added first: a start of -300 gives 420 % 360
		// = 60.
		Host.Find("/Canvas/SpinWheelGUI/Wheel").transform.localEulerAngles = new Vector3(0, 0, (start + 720) % 360);
		// Reseeding just before the spin button makes each spin draw the same values, so only the
		// start angle differs.
		UnityEngine.Random.InitState(5);
		Run("click /Canvas/SpinWheelGUI/SpinBtn", "wait 8");
		Assert.False(Visible("SpinWheelGUI"));
		return WheelAngle;
	}

	[Theory]
	[InlineData(1000, "1,000")]
	[InlineData(1050, "1,050")]
	[InlineData(999, "999")]
	public void Coins_ShowAThousandsComma(int coins, string text)
	{
		Returning(coins: coins);
		StartMenu();
		// Grouping starts at 1000, so 999 has no comma.
		Assert.Equal(text, Text(Nav + "Coins/Count"));
	}

	[Theory]
	[InlineData(1, 2, 1, 2)]	// field 1, 3rd match: all 1
	[InlineData(1, 5, 0, 2)]	// field 1, 4th-9th: 0 or 1
	[InlineData(2, 0, 2, 3)]	// field 2 first matches: all 2
	[InlineData(2, 3, 3, 4)]	// field 2, 5th: all 3
	[InlineData(2, 6, 2, 4)]	// field 2, 6th-9th: 2 or 3
	[InlineData(3, 0, 4, 5)]	// field 3: all 4, the 5th all 5, then 4 or 5
	[InlineData(3, 3, 5, 6)]
	[InlineData(3, 6, 4, 6)]
	[InlineData(4, 0, 6, 7)]	// field 4, first two: all 6
	[InlineData(2, 9, 0, 4)]	// from the 10th match: any of the unlocked fields' (1-2: 0-3)
	public void Opponents_ByFieldAndMatchesPlayed(int field, int played, int min, int max)
	{
		Returning();
		// Fields 2 up to the chosen one are opened; field 1 needs no state key.
		for (int i = 2; i <= field; i++)
			PlayerPrefs.SetInt("scenario_state_" + i, 1);
		PlayerPrefs.SetInt("Id_scenario", field);
		PlayerPrefs.SetInt("played_match_" + field, played);
		StartMenu();
		Run("click " + Menu + "StartBtn", "wait 0.2");
		Assert.Equal(played + 1, Pref("played_match_" + field));
		// The rows give max as exclusive, so each id must lie from min to max - 1.
		Assert.All(MainActivity.getInstance().oponents_align, id => Assert.InRange(id, min, max - 1));
		// Fields are numbered from 1 but the loading sprite and tip names from 0: field 3 shows
		// loading_field2 and Tip2.
		Assert.Equal("loading_field" + (field - 1), Sprite("/Canvas/LoadingGUI/Field"));
		Assert.True(Active("/Canvas/LoadingGUI/Tips/Tip" + (field - 1)));
	}

	[Theory]
	[InlineData(2, 6)]	// 3rd to 5th match: three drawn from 4-6, the fourth stays 6
	[InlineData(5, 7)]	// 6th to 10th: the fourth is 7
	public void Opponents_Field4KeepsItsFourth(int played, int fourth)
	{
		Returning();
		for (int i = 2; i <= 4; i++)
			PlayerPrefs.SetInt("scenario_state_" + i, 1);
		PlayerPrefs.SetInt("Id_scenario", 4);
		PlayerPrefs.SetInt("played_match_4", played);
		StartMenu();
		Run("click " + Menu + "StartBtn", "wait 0.2");
		int[] ids = MainActivity.getInstance().oponents_align;
		// Index 3 is the fourth opponent, fixed for the row while the first three are drawn from 4
		// to 6.
		Assert.Equal(fourth, ids[3]);
		Assert.All(ids.Take(3), id => Assert.InRange(id, 4, 6));
	}

	[Fact]
	public void Progression_FieldMilestoneOpensTheFieldAndItsItems()
	{
		Returning(crowns: 30);
		PlayerPrefs.SetInt("unlock_step", 2);
		StartMenu();
		// Thirty crowns at step 2 advance exactly one step, not several.
		Assert.Equal(3, Pref("unlock_step"));
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Pref("scenario_state_2"), Pref("item_state_2"), Pref("item_state_3"), Pref("item_state_5") });
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Pref("Super_Health_potion"), Pref("Super_Mana_potion"), Pref("Speed_potion") });
		Assert.Equal("A new field is open!", Text(Note + "Msg"));
		Assert.Equal("Woods", Sprite(Note + "Scenario"));
		Assert.Equal(2, Pref("Id_scenario"));
		// Field buttons count from 0, so field 2 is Field1.
		Assert.True(Active(Menu + "FieldButtons/Field1"));
	}

	[Fact]
	public void Progression_TooFewCrownsUnlockNothing()
	{
		Returning(crowns: 19);
		PlayerPrefs.SetInt("unlock_step", 1);
		StartMenu();
		Assert.Equal(1, Pref("unlock_step"));
		// The guardian keys checked stay 0 when 19 crowns leave the step at 1.
		Assert.Equal(0, Pref("guardian_state_8"));
		Assert.Equal(0, Pref("Guardian_invocation"));
	}

	[Fact]
	public void Progression_FreeSpinAdOfferGivesASpin()
	{
		Returning(crowns: 999);
		PlayerPrefs.SetInt("unlock_step", 14);
		// A seed whose first draw for the offer (1 in 15) is 0.
		UnityEngine.Random.InitState(14);
		StartMenu();
		// Reseeding right after the start limits seed 14 to the start's own draws.
		UnityEngine.Random.InitState(Environment.TickCount);
		Assert.Equal("Watch a video and get a free spin of the wheel?", Text(Note + "Msg"));
		Assert.True(Active(Note + "CancelBtn"));
		Run("click " + Note + "AcceptBtn");
		Assert.Equal(1, Pref("spin_wheel"));
		Assert.True(Active(Menu + "SpinWheelBtn"));
		// Accepting the offer grants a spin without moving the unlock step.
		Assert.Equal(14, Pref("unlock_step"));
	}

	[Theory]
	[InlineData(49, true, 50)]	// the 50th start asks
	[InlineData(50, false, -1)]	// after the 50th: never again
	[InlineData(-1, false, -1)]	// rated or turned off
	public void RatePrompt_OnlyOnItsStarts(int inits, bool asks, int after)
	{
		Returning();
		PlayerPrefs.SetInt("Num_inits", inits);
		StartMenu();
		// Num_inits counts starts: 49 becomes 50 and asks, then -1 marks it done, and -1 stays -1.
		Assert.Equal(after, Pref("Num_inits"));
		// Other notes can show on a start, so a prompt counts only with this exact message.
		Assert.Equal(asks, Visible("NotificationGUI") && Text(Note + "Msg") == "Do you like the game? Please rate it!");
	}

	[Fact]
	public void Reset_WipesTheSaveAndTheNextStartIsAFirstOne()
	{
		Returning(coins: 500, crowns: 40);
		PlayerPrefs.SetInt("unlock_step", 4);
		StartMenu();
		Run("call /Activities/MainActivity MainActivity.ResetData");
		Assert.True(Engine.Quit);
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { Pref("Coin"), Pref("Crown"), Pref("unlock_step"), Pref("tuto_finished"), Pref("players_state_0") });
		Restart();
		// After the wipe the next start rebuilds first-run values: the first player owned (2) and
		// 3 lives.
		Assert.Equal(2, Pref("players_state_0"));
		Assert.Equal(3, Pref("Life"));
		Assert.True(Visible("LoadingGUI"));
	}

	[Fact]
	public void Shop_HidesFullItemsAndCancelBuysNothing()
	{
		Returning(coins: 300);
		PlayerPrefs.SetInt("Health_potion", 20);
		StartMenu();
		Run("click " + Nav + "ShopBtn");
		// Item0 is hidden with 20 Health potions, the full amount for the shop.
		Assert.False(Active("/Canvas/ShopGUI/Items/Item0"));
		Assert.True(Active("/Canvas/ShopGUI/Items/Item1"));
		Run("click /Canvas/ShopGUI/Items/Item1", "click " + Note + "CancelBtn");
		Assert.False(Visible("NotificationGUI"));
		Assert.Equal(0, Pref("Mana_potion"));
		Assert.Equal(300, Pref("Coin"));
	}

	[Theory]
	[InlineData("coins_pack1", 0, 500)]
	[InlineData("coins_pack2", 0, 1000)]
	[InlineData("coins_pack4", 95000, 99999)]	// capped
	public void Store_EachPackPaysItsCoins(string pack, int coins, int after)
	{
		Returning(coins: coins);
		StartMenu();
		Soomla.Store.StoreInventory.CompletePurchaseForTest(pack);
		// The fourth pack would pass 99999 from 95000, so the coins stop at 99999.
		Assert.Equal(after, Pref("Coin"));
	}

	[Fact]
	public void Team_SlotStatesLockedGuardiansAndDropsThatMiss()
	{
		Returning();
		// Slot state 2 shows normal, 1 shows buy, and unset slot 2 shows lock.
		PlayerPrefs.SetInt("players_state_1", 2);
		PlayerPrefs.SetInt("players_state_2", 1);
		PlayerPrefs.SetInt("guardian_state_8", 1);
		StartMenu();
		Run("click " + Nav + "RightBtn");
		string slot = "/Canvas/TeamGUI/Grid/Slot(Clone)";
		Assert.Equal(new[] { false, false, true }, new[] { Active(slot + "[0]/lock"), Active(slot + "[0]/buy"), Active(slot + "[0]/normal") });
		Assert.Equal(new[] { false, true, false }, new[] { Active(slot + "[1]/lock"), Active(slot + "[1]/buy"), Active(slot + "[1]/normal") });
		Assert.Equal(new[] { true, false, false }, new[] { Active(slot + "[2]/lock"), Active(slot + "[2]/buy"), Active(slot + "[2]/normal") });
		Assert.Equal("Elven", Sprite(slot + "[1]/Avatar"));
		// The elven (not owned) onto position 1; the wizard (owned) 100 px away from it: neither counts.
		Run("pointer 640 110", "call " + slot + "[1] PlayerSlotController.OnDown", "pointer 440 460", "wait 0.1",
			"call " + slot + "[1] PlayerSlotController.OnUp", "up");
		Run("pointer 640 110", "call " + slot + "[0] PlayerSlotController.OnDown", "pointer 540 460", "wait 0.1",
			"call " + slot + "[0] PlayerSlotController.OnUp", "up");
		// Neither drop landed, so every match position keeps its 0.
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Pref("PlayerAlign_0"), Pref("PlayerAlign_1"), Pref("PlayerAlign_2"), Pref("PlayerAlign_3") });
		Run("click /Canvas/TeamGUI/Guardian");
		// Guardian id 8 appears as Guardian3, known by state but shown as "???" with a crown.
		Assert.Equal("???", Text("/Canvas/GuardiansGUI/Guardian3/Name"));
		Assert.True(Active("/Canvas/GuardiansGUI/Guardian3/Crown"));
		Assert.Equal("GOLEM", Text("/Canvas/GuardiansGUI/Guardian0/Name"));
		Run("click /Canvas/GuardiansGUI/Guardian3");
		Assert.Equal(8, Pref("Id_guardian"));
		// Choosing a guardian stores its id but leaves the guardian screen open.
		Assert.True(Visible("GuardiansGUI"));
	}

	[Fact]
	public void Inventory_AnItemTakesOneSlotAndHelpStaysHidden()
	{
		Returning();
		PlayerPrefs.SetInt("Health_potion", 2);
		PlayerPrefs.SetInt("items_help", 1);
		StartMenu();
		Run("click " + Nav + "LeftBtn");
		// items_help set to 1 keeps the help panel hidden.
		Assert.False(Active("/Canvas/ItemsGUI/Help"));
		Assert.Equal("2", Text("/Canvas/ItemsGUI/Inventory/Grid/Item0/Counter/Count"));
		string item = "/Canvas/ItemsGUI/Inventory/Grid/Item0";
		// Into the first match slot, then into the third: the first is freed.
		Run("pointer 290 460", "call " + item + " ItemSlot.OnDown", "wait 0.3", "pointer 990 480", "wait 0.1", "call " + item + " ItemSlot.OnUp", "up");
		Run("pointer 290 460", "call " + item + " ItemSlot.OnDown", "wait 0.3", "pointer 990 240", "wait 0.1", "call " + item + " ItemSlot.OnUp", "up");
		// Here 99 marks an empty match slot and 0 is the Health potion, as the icon check shows.
		Assert.Equal(new[] { 99, 99, 0 }, new[] { Pref("Match_item0"), Pref("Match_item1"), Pref("Match_item2") });
		Assert.Equal("empty_slot", Sprite("/Canvas/ItemsGUI/MatchItems/Position0/Icon"));
		// Onto the slot that already holds it: the slot keeps the item and its icon.
		Run("pointer 290 460", "call " + item + " ItemSlot.OnDown", "wait 0.3", "pointer 990 240", "wait 0.1", "call " + item + " ItemSlot.OnUp", "up");
		Assert.Equal(0, Pref("Match_item2"));
		Assert.Equal("Health_potion", Sprite("/Canvas/ItemsGUI/MatchItems/Position2/Icon"));
		// Dropped away from the slots: nothing changes.
		Run("pointer 290 460", "call " + item + " ItemSlot.OnDown", "wait 0.3", "pointer 800 300", "wait 0.1", "call " + item + " ItemSlot.OnUp", "up");
		Assert.Equal(new[] { 99, 99, 0 }, new[] { Pref("Match_item0"), Pref("Match_item1"), Pref("Match_item2") });
	}

}

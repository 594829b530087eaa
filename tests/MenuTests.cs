/*
 * Drives the menu scene of a real start through the host and checks what each screen shows and
 * what it writes to the save. MenuTest gives the shared panel paths, the Returning save, which
 * skips the tutorial, the daily spin and the kickoff of a first start, and helpers that read
 * texts, sprites and visibility through Host.Find. Each test sets prefs before StartMenu, since
 * the menu reads them on entry; Restart runs a later start on the prefs the test left. The wheel
 * tables map the wheel's stopped angle to the prize it pays.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu's paths and save states, shared by the menu tests.</summary>
public abstract class MenuTest : GameTest
{
	/// <summary>
	/// Path prefixes joined with child names; each ends in a slash.
	/// </summary>
	protected const string Menu = "/Canvas/MainMenuGUI/", Nav = "/Canvas/NavigationGUI/", Note = "/Canvas/NotificationGUI/Box/";

	/// <summary>A returning player's save: seeded, tutorial done, today's spin already given.</summary>
	protected static void Returning(int life = 3, int coins = 0, int crowns = 0)
	{
		// State 2 for character 0 means owned, as a bought character goes from 1 to 2.
		PlayerPrefs.SetInt("players_state_0", 2);
		PlayerPrefs.SetInt("tuto_finished", 1);
		PlayerPrefs.SetInt("Life", life);
		PlayerPrefs.SetInt("Coin", coins);
		PlayerPrefs.SetInt("Crown", crowns);
		PlayerPrefs.SetInt("item_state_0", 1);
		PlayerPrefs.SetInt("item_state_1", 1);
		PlayerPrefs.SetInt("scenario_state_1", 1);
		// 99 marks an empty match item slot, as the inventory test shows by freeing a slot.
		for (int i = 0; i < 3; i++)
			PlayerPrefs.SetInt("Match_item" + i, 99);
		// Today's date as the last daily reward, so no spin notice covers the menu.
		PlayerPrefs.SetInt("year_", DateTime.Today.Year);
		PlayerPrefs.SetInt("month_", DateTime.Today.Month);
		PlayerPrefs.SetInt("day_", DateTime.Today.Day);
	}

	protected static bool Visible(string panel) { return Get<Gui>("/Canvas/" + panel).is_visible; }
	protected static T At<T>(string path) where T : Component { return Host.Find(path).GetComponent<T>(); }
	protected static bool Active(string path) { return Host.Find(path).activeSelf; }
	protected static string Text(string path) { return At<Text>(path).text; }
	protected static string Sprite(string path) { return At<Image>(path).sprite.name; }

	/// <summary>What the commands print to the console (opened addresses), besides running them.</summary>
	protected string Printed(params string[] lines)
	{
		// Console.Out is swapped for a buffer to capture what the game prints, and the finally
		// puts it back even when Run's asserts throw.
		System.IO.TextWriter console = Console.Out;
		System.IO.StringWriter output = new System.IO.StringWriter();
		Console.SetOut(output);
		try { Run(lines); } finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>
	/// Whole seconds since 1970-01-01 in UTC, to compare with the game's saved time.
	/// </summary>
	protected static int Now() { return (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds; }

	/// <summary>The wheel's 45-degree sectors from 0: the prize each pays.</summary>
	protected static readonly string[] PrizeKeys = { "Coin", "Super_Health_potion", "Hourglass", "Coin", "Vigor_hymn", "Speed_potion", "Mana_potion", "Health_potion" };
	/// <summary>
	/// Counts paid by the sector at the same index in PrizeKeys.
	/// </summary>
	protected static readonly int[] PrizeNums = { 1500, 2, 1, 200, 1, 1, 4, 4 };
	/// <summary>
	/// The sector is angle / 45 cut down to a whole number: an angle of 100 gives sector 2, one
	/// Hourglass.
	/// </summary>
	protected static float WheelAngle { get { return Host.Find("/Canvas/SpinWheelGUI/Wheel").transform.localEulerAngles.z; } }

	/// <summary>The next start of the program on the same save.</summary>
	protected void Restart()
	{
		// Scenes are registered again after the reset, as in the constructor, before the splash
		// runs.
		Engine.Reset();
		Scenes.Register();
		StartGame();
	}
}

/// <summary>The menu: starts, lives, daily spin, pages, team, fields, inventory, shop, store, progression, notices, match start.</summary>
public class MenuTests : MenuTest
{
	[Fact]
	public void Start_FirstStartSeedsTheSaveAndGoesToTheTutorial()
	{
		StartGame();
		// A fresh save gets seeded character stats, lives, starting potions and field, and empty
		// match slots.
		Assert.Equal(new[] { 2, 0, 1, 1 }, new[] { Pref("player0_stamina"), Pref("player0_control"), Pref("player0_attack"), Pref("player0_speed") });
		Assert.Equal(new[] { 5, 4, 6, 4 }, new[] { Pref("player7_stamina"), Pref("player7_control"), Pref("player7_attack"), Pref("player7_speed") });
		Assert.Equal(new[] { 3, 1, 1, 1, 8, 2, 0 }, new[] { Pref("Life"), Pref("Health_potion"), Pref("Mana_potion"), Pref("Id_scenario"), Pref("Id_guardian"), Pref("players_state_0"), Pref("players_state_1") });
		Assert.Equal(new[] { 99, 99, 99 }, new[] { Pref("Match_item0"), Pref("Match_item1"), Pref("Match_item2") });
		Assert.True(Visible("LoadingGUI"));
		Run("wait 6");
		Assert.Equal("Match", Engine.CurrentScene);
		// The first start goes through loading into the match with scenario 0, the tutorial.
		Assert.Equal(0, MainActivity.getInstance().id_scenario);
		// A later start, past the tutorial: the menu with its music, the save not seeded again.
		PlayerPrefs.SetInt("tuto_finished", 1);
		PlayerPrefs.SetInt("Life", 2);
		// The second start must find this save, not seed it again: Life stays 2 and the health
		// potion count stays 1.
		PlayerPrefs.Save();
		Restart();
		Run("wait 1");
		Assert.Equal("Menu", Engine.CurrentScene);
		Assert.True(Visible("MainMenuGUI"));
		Assert.False(Visible("LoadingGUI"));
		Assert.True(SoundManagerActivity.getInstance().IsPlayingMusic(SoundManagerActivity.main_theme));
		Assert.Equal(2, Pref("Life"));
		Assert.Equal(1, Pref("Health_potion"));
	}

	[Fact]
	public void Lives_LivesRegrowEvery600SecondsAndAnAdAddsOne()
	{
		Returning(life: 1);
		// 450 of 600 seconds gone leaves 150 s, shown as 2m 30s, and the half heart filled to
		// 0.75.
		PlayerPrefs.SetInt("life_cnt_seconds", 450);
		StartMenu();
		Assert.Equal("2m 30s", Text(Menu + "Hearts/TimeCounter"));
		Assert.Equal(0.75f, Get<Image>(Menu + "Hearts/IncompleteHeart").fillAmount, 3);
		Assert.Equal("heart_gray", Sprite(Menu + "Hearts/Heart1"));
		Run("wait 150");
		Assert.Equal(2, Pref("Life"));
		Assert.Equal("heart_pink", Sprite(Menu + "Hearts/Heart1"));
		// A regrown life restarts the countdown at the full 10 minutes.
		Assert.Equal("10m 0s", Text(Menu + "Hearts/TimeCounter"));
		Run("click " + Menu + "Hearts/AddLifeBtn");
		Assert.Equal(3, Pref("Life"));
		Assert.Equal("heart_pink", Sprite(Menu + "Hearts/Heart2"));
		Assert.Equal("heart_gray", Sprite(Menu + "Hearts/Heart3"));
	}

	[Fact]
	public void Spin_ANewDayGrantsASpinAndTheWheelPaysItsSector()
	{
		StartMenu();
		Assert.Equal("Daily reward: a free spin of the wheel!", Text(Note + "Msg"));
		Assert.Equal(1, Pref("spin_wheel"));
		Assert.Equal(new[] { DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day }, new[] { Pref("year_"), Pref("month_"), Pref("day_") });
		Run("click " + Note + "AcceptBtn", "click " + Menu + "SpinWheelBtn");
		Assert.Equal(0, Pref("spin_wheel"));
		Assert.False(Active(Menu + "SpinWheelBtn"));
		Assert.True(Visible("SpinWheelGUI"));
		Assert.Equal("1500", Text("/Canvas/SpinWheelGUI/Wheel/Label7"));
		Run("click /Canvas/SpinWheelGUI/SpinBtn", "wait 7");
		Assert.False(Visible("SpinWheelGUI"));
		int sector = (int)(WheelAngle / 45);
		// A fresh save already holds one health and one mana potion, so for those sectors the
		// count starts at 1.
		int before = PrizeKeys[sector] == "Health_potion" || PrizeKeys[sector] == "Mana_potion" ? 1 : 0;
		Assert.Equal(before + PrizeNums[sector], Pref(PrizeKeys[sector]));
	}

	[Fact]
	public void Pages_PagesTurnAndCountersShowCoinsAndCrowns()
	{
		Returning(coins: 12345, crowns: 42);
		PlayerPrefs.SetInt("unlock_step", 4);
		StartMenu();
		// Coins are shown with a thousands separator.
		Assert.Equal("12,345", Text(Nav + "Coins/Count"));
		Assert.Equal("42", Text(Nav + "Crowns/Count"));
		Run("click " + Nav + "LeftBtn");
		Assert.True(Visible("ItemsGUI"));
		Assert.False(Visible("MainMenuGUI"));
		// Items is the leftmost page and Team the rightmost; each edge hides the button leading
		// past it.
		Assert.False(Active(Nav + "LeftBtn"));
		Run("click " + Nav + "RightBtn", "click " + Nav + "RightBtn");
		Assert.True(Visible("TeamGUI"));
		Assert.False(Visible("MainMenuGUI") || Visible("ItemsGUI"));
		Assert.False(Active(Nav + "RightBtn"));
		Assert.True(Active(Nav + "LeftBtn"));
	}

	[Fact]
	public void Team_TeamFormationBuyDragAndGuardian()
	{
		Returning(coins: 1500);
		PlayerPrefs.SetInt("players_state_1", 1);
		PlayerPrefs.SetInt("guardian_state_8", 1);
		PlayerPrefs.SetInt("guardian_state_9", 1);
		StartMenu();
		Run("click " + Nav + "RightBtn", "click /Canvas/TeamGUI/AlignButtons/Align2");
		Assert.Equal(2, Pref("align"));
		// Formation 2 puts position 2 at this anchored point.
		Assert.Equal(new Vector2(-200, -105), Get<RectTransform>("/Canvas/TeamGUI/Positions/Position2").anchoredPosition);
		string wizard = "/Canvas/TeamGUI/Grid/Slot(Clone)[0]";
		Assert.True(Active(wizard + "/buy"));
		Run("click " + wizard + "/buy");
		Assert.Equal("Do you want to buy this character?", Text(Note + "Msg"));
		Run("click " + Note + "AcceptBtn");
		// Buying takes 1000 coins, 1500 to 500, and marks character 1 as owned.
		Assert.Equal(500, Pref("Coin"));
		Assert.Equal(2, Pref("players_state_1"));
		Assert.True(Active(wizard + "/normal"));
		// Drag the wizard from the grid onto position 2 where formation 2 puts it (world point: 440, 355).
		Run("pointer 640 110", "call " + wizard + " PlayerSlotController.OnDown", "pointer 440 355", "wait 0.1",
			"call " + wizard + " PlayerSlotController.OnUp", "up");
		// Position 1 now holds character 1, the wizard, and position 0 keeps character 0.
		Assert.Equal(1, Pref("PlayerAlign_1"));
		Assert.Equal("Wizard", Sprite("/Canvas/TeamGUI/Positions/Position2/Icon"));
		Assert.Equal(0, Pref("PlayerAlign_0"));
		Run("click /Canvas/TeamGUI/Guardian", "click /Canvas/GuardiansGUI/Guardian1");
		// The second guardian button sets guardian 9, shown as the plant.
		Assert.Equal(9, Pref("Id_guardian"));
		Assert.Equal("Plant", Sprite("/Canvas/TeamGUI/Guardian/Icon"));
		Assert.False(Visible("GuardiansGUI"));
	}

	[Fact]
	public void Fields_LockedFieldsShowCrownsAndAnUnlockedOneIsChosen()
	{
		Returning();
		PlayerPrefs.SetInt("scenario_state_2", 1);
		StartMenu();
		Run("click " + Menu + "FieldButtons/Field0");
		string sel = "/Canvas/FieldSelectorGUI/";
		Assert.True(Visible("FieldSelectorGUI"));
		Assert.Equal("The Woods", Text(sel + "Field1/Title"));
		Assert.False(Active(sel + "Field1/Crowns"));
		Assert.True(Active(sel + "Field2/Crowns"));
		// A locked field shows the crowns that unlock it and cannot be clicked: Id_scenario stays
		// 1.
		Assert.Equal("+70", Text(sel + "Field2/Crowns/Count"));
		Assert.False(Get<Button>(sel + "Field2").interactable);
		Run("click " + sel + "Field2");
		Assert.Equal(1, Pref("Id_scenario"));
		// Field1 maps to scenario 2, one more than its index.
		Run("click " + sel + "Field1");
		Assert.Equal(2, Pref("Id_scenario"));
		Assert.False(Visible("FieldSelectorGUI"));
		Assert.True(Active(Menu + "FieldButtons/Field1"));
		Assert.False(Active(Menu + "FieldButtons/Field0"));
		Assert.Equal("The Woods", Text(Menu + "FieldButtons/Field1/Text"));
	}

	[Fact]
	public void Inventory_InventoryCountsHelpTapDragAndFree()
	{
		StartMenu();
		Run("click " + Note + "AcceptBtn", "click " + Nav + "LeftBtn");
		string inv = "/Canvas/ItemsGUI/Inventory/Grid/";
		// Item0 shows one health potion from the fresh save; Item2 is hidden as not unlocked.
		Assert.Equal("1", Text(inv + "Item0/Counter/Count"));
		Assert.True(Active(inv + "Item1"));
		Assert.False(Active(inv + "Item2"));
		Assert.Equal("Drag an item onto a slot to take it into the match.", Text("/Canvas/ItemsGUI/Help/Box/Frame/Text"));
		Run("click /Canvas/ItemsGUI/Help/OkBtn");
		Assert.Equal(1, Pref("items_help"));
		Assert.False(Active("/Canvas/ItemsGUI/Help"));
		// Down and up in one place is a tap: it opens the description rather than dragging.
		Run("pointer 290 460", "call " + inv + "Item0 ItemSlot.OnDown", "call " + inv + "Item0 ItemSlot.OnUp");
		Assert.True(Visible("ItemDescriptionGUI"));
		Assert.Equal("HEALTH POTION", Text("/Canvas/ItemDescriptionGUI/Box/Title"));
		Assert.Equal("Restores the stamina of your player.", Text("/Canvas/ItemDescriptionGUI/Box/Descrip"));
		Run("click /Canvas/ItemDescriptionGUI/CloseBtn");
		// Drag the mana potion onto the second match slot (its world point: 990, 360).
		Run("call " + inv + "Item1 ItemSlot.OnDown", "wait 0.3", "pointer 990 360", "wait 0.1", "call " + inv + "Item1 ItemSlot.OnUp", "up");
		Assert.Equal(1, Pref("Match_item1"));
		Assert.Equal("Mana_potion", Sprite("/Canvas/ItemsGUI/MatchItems/Position1/Icon"));
		Assert.False(Visible("ItemDescriptionGUI"));
		// A click frees the slot: 99 again, with the empty sprite.
		Run("click /Canvas/ItemsGUI/MatchItems/Position1");
		Assert.Equal(99, Pref("Match_item1"));
		Assert.Equal("empty_slot", Sprite("/Canvas/ItemsGUI/MatchItems/Position1/Icon"));
	}

	[Fact]
	public void Shop_ShopSellsAffordableItemsForCoins()
	{
		Returning(coins: 120);
		PlayerPrefs.SetInt("item_state_2", 1);
		StartMenu();
		Run("click " + Nav + "ShopBtn");
		string shop = "/Canvas/ShopGUI/Items/";
		Assert.True(Visible("ShopGUI"));
		// 120 coins buy one 50-coin item; two buys leave 20, and the button is then off.
		Assert.Equal("50", Text(shop + "Item0/PriceTag/Price"));
		Assert.True(Get<Button>(shop + "Item0").interactable);
		Assert.False(Get<Button>(shop + "Item2").interactable);
		// An item too dear shows its price in red; Item3 is not unlocked and is hidden.
		Assert.Equal(new Color32(255, 0, 0, 255), (Color32)Get<Text>(shop + "Item2/PriceTag/Price").color);
		Assert.False(Active(shop + "Item3"));
		Run("click " + shop + "Item0");
		Assert.Equal("Do you want to buy this item?", Text(Note + "Msg"));
		Assert.Equal("Health_potion", Sprite(Note + "Object/Icon"));
		Run("click " + Note + "AcceptBtn");
		Assert.Equal(1, Pref("Health_potion"));
		Assert.Equal(70, Pref("Coin"));
		Assert.Equal("70", Text(Nav + "Coins/Count"));
		Run("click " + shop + "Item0", "click " + Note + "AcceptBtn");
		Assert.Equal(20, Pref("Coin"));
		Assert.False(Get<Button>(shop + "Item0").interactable);
	}

	[Fact]
	public void Store_CoinPacksThroughTheStore()
	{
		Returning(coins: 100);
		StartMenu();
		Run("click " + Nav + "ShopBtn");
		Assert.Equal(new[] { "$0.99", "$1.99", "$2.99", "$4.99" }, new[] { 0, 1, 2, 3 }.Select(i => Text("/Canvas/ShopGUI/Packs/Pack" + i + "/PriceTag/Price")));
		Run("click /Canvas/ShopGUI/Packs/Pack2");
		Assert.False(Visible("ShopGUI"));
		// Choosing a pack closes the shop and pays nothing until the store completes the purchase.
		Assert.Equal(100, Pref("Coin"));
		// The host reaches only what a button could: a private pack payout is refused.
		System.IO.StringWriter refused = new System.IO.StringWriter();
		Host.Execute("call /Canvas/ShopGUI ShopGUI.buyCoinTreasure 3", refused);
		// The refusal leaves the coins unchanged; only the completed purchase pays 3000.
		Assert.Contains("error: no public handler", refused.ToString());
		Assert.Equal(100, Pref("Coin"));
		Run("click " + Nav + "ShopBtn");
		Soomla.Store.StoreInventory.CompletePurchaseForTest("coins_pack3");
		Assert.Equal(3100, Pref("Coin"));
		Assert.Equal("3,100", Text(Nav + "Coins/Count"));
		Assert.False(Visible("ShopGUI"));
	}

	[Fact]
	public void Progression_CrownsUnlockOneMilestonePerStart()
	{
		Returning(crowns: 35);
		StartMenu();
		// One start unlocks only one milestone: the wizard now, guardian 8 and one invocation item
		// on the next start, and field 2 not yet.
		Assert.Equal(1, Pref("unlock_step"));
		Assert.Equal(1, Pref("players_state_1"));
		Assert.Equal("A new character has joined your team!", Text(Note + "Msg"));
		Assert.Equal("Wizard", Sprite(Note + "Character/Icon"));
		Assert.False(Active(Note + "CancelBtn"));
		Assert.Equal(0, Pref("guardian_state_8"));
		Restart();
		Assert.Equal(2, Pref("unlock_step"));
		Assert.Equal(1, Pref("guardian_state_8"));
		Assert.Equal(1, Pref("item_state_4"));
		Assert.Equal(1, Pref("Guardian_invocation"));
		Assert.Equal(0, Pref("scenario_state_2"));
	}

	[Fact]
	public void Notices_RatePromptLinksQuitNotice()
	{
		Returning();
		PlayerPrefs.SetInt("Num_inits", 9);
		StartMenu();
		// The start count goes from 9 to 10, and that start shows the rate prompt; rating sets it
		// to -1.
		Assert.Equal(10, Pref("Num_inits"));
		Assert.Equal("Do you like the game? Please rate it!", Text(Note + "Msg"));
		Assert.Contains("OpenURL: market://details?id=", Printed("click " + Note + "Rate/RateBtn"));
		Assert.Equal(-1, Pref("Num_inits"));
		Assert.False(Visible("NotificationGUI"));
		Assert.Contains("OpenURL: http://facebook.com/examplestudio/", Printed("click " + Menu + "FacebookBtn"));
		Assert.Contains("OpenURL: https://play.google.com/store/apps/dev?id=DEVELOPER_ID", Printed("click " + Menu + "MoreGamesBtn"));
		Run("key Escape");
		Assert.Equal("Do you really want to leave the game?", Text(Note + "Msg"));
		Run("click " + Note + "CancelBtn");
		Assert.False(Visible("NotificationGUI"));
		Assert.False(Engine.Quit);
		// Cancel keeps the game running; Accept quits and stores the quit time, checked to within
		// 5 s of now.
		Run("key Escape", "click " + Note + "AcceptBtn");
		Assert.True(Engine.Quit);
		Assert.InRange(Pref("last_ini_time"), Now() - 5, Now());
	}

	[Fact]
	public void MatchStart_StartCountsTheMatchPicksOpponentsAndLoadsAfter5Seconds()
	{
		Returning();
		PlayerPrefs.SetInt("played_match_1", 1);
		StartMenu();
		Run("click " + Menu + "StartBtn", "wait 0.2");
		// The start counts one more played match, and the opponents are all character 0.
		Assert.Equal(2, Pref("played_match_1"));
		Assert.Equal(new[] { 0, 0, 0, 0 }, MainActivity.getInstance().oponents_align);
		Assert.True(Visible("LoadingGUI"));
		Assert.False(Visible("MainMenuGUI"));
		Assert.False(Active("/Canvas/NavigationGUI"));
		Assert.Equal("loading_field0", Sprite("/Canvas/LoadingGUI/Field"));
		Assert.True(Active("/Canvas/LoadingGUI/Tips/Tip0"));
		Assert.False(Active("/Canvas/LoadingGUI/Tips/Tip1"));
		// The tip is one of advice1 to advice36.
		Assert.Contains(Text("/Canvas/LoadingGUI/Tips/Tip0/Text"), Enumerable.Range(1, 36).Select(i => Language.Get("advice" + i)));
		// Still in the menu at 4.7 s and in the match by 5.7 s, so loading takes about five
		// seconds.
		Run("wait 4.5");
		Assert.Equal("Menu", Engine.CurrentScene);
		Run("wait 1");
		Assert.Equal("Match", Engine.CurrentScene);
	}
}

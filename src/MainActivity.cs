/*
 * Keeps the game's persistent controller: it loads and stores player progress through
 * AppPlayerPrefs, hands out unlocks as crowns accumulate, picks opponent lineups, counts
 * regenerating lives and shows rewarded ads. Awake does the loading in a fixed order. On a first
 * run, marked by players_state_0 reading "0", it seeds defaults, then starts the LiveGeneration
 * coroutine. Counters such as Life, Coin, Crown and item stocks live only in AppPlayerPrefs and go
 * through getNumObject, addNumObject and removeNumObject. The public fields mirror stored values
 * for quick reads, and the setters write field and store together so both agree after a restart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Advertisements;
using Soomla.Store;
using Soomla.Store.Asset;

public class MainActivity : Activity {
	/// <summary>
	/// Set by Awake as well as by getInstance, so the last MainActivity to wake becomes the
	/// instance.
	/// </summary>
	protected static MainActivity _instance;
	public IconsResources icons;

	/// <summary>
	/// Seconds between the last saved time and this start; stays 0 when last_ini_time reads "0".
	/// Used once by LiveGeneration's catch-up.
	/// </summary>
	public int last_ini_seconds;
	/// <summary>
	/// Seconds counted toward the next life, restored from life_cnt_seconds and written back on
	/// every tick.
	/// </summary>
	public int cnt_seconds;

	public delegate void OnAddLife();
	/// <summary>
	/// Raised at the end of the frame after a rewarded ad grants a life; static, so listeners
	/// subscribe without holding an instance.
	/// </summary>
	public static event OnAddLife OnAddLifeAction;

	/// <summary>
	/// Index of the next rung in checkUnlocks' reward ladder, persisted as unlock_step.
	/// </summary>
	private int unlock_step;
	/// <summary>
	/// Remembers which reward the pending ad pays, because the ad callback receives only the
	/// result.
	/// </summary>
	private int reward_type;

	/// <summary>
	/// Three equipped match-item slots, mirrored in Match_item0 to Match_item2.
	/// </summary>
	public int[] match_items = new int[3];

	public enum item : int {Health_potion, Mana_potion, Super_Health_potion, Super_Mana_potion, Guardian_invocation, Speed_potion, Life_leaf, Vigor_hymn, Dynamite, Balloons, Smoke, Hourglass, Coins_treasure, Extra_Coins_treasure};
	/// <summary>
	/// Filled in Awake with enum values 0 to 11, so an index equals (int)item; the two coin
	/// treasures are left out.
	/// </summary>
	public List<item> items_keys = new List<item>();
	/// <summary>
	/// Items that may appear in the match box, rebuilt by UpdateBoxItems.
	/// </summary>
	public List<MainActivity.item> match_box_items = new List<MainActivity.item>();

	/// <summary>
	/// Player id per slot, persisted under PlayerAlign_&lt;slot&gt;.
	/// </summary>
	public int[] players_align = new int[4];
	/// <summary>
	/// Opponent id per slot, chosen by setOponents; Awake gives them 2, 3, 2, 3 but they are never
	/// stored.
	/// </summary>
	public int[] oponents_align = new int[4];

	/// <summary>
	/// These defaults are replaced in Awake by the stored values.
	/// </summary>
	public int id_scenario = 1;
	public int id_guardian = 9;

	public List<PlayerData> players_data = new List<PlayerData>();

	/// <summary>
	/// Created lazily on first access. Awake runs inside AddComponent and sets _instance itself,
	/// so a getInstance reached from Awake (the first-run UpdateField) makes no second instance.
	/// </summary>
	public static MainActivity getInstance() {
		if (_instance == null) {
			_instance = new GameObject ("MainActivity").AddComponent<MainActivity> ();
			ActivityManager.getInstance ().register (_instance);
			moveToActivitiesGroup (_instance);
			ActivityManager.getInstance ().addActivityToExceptionList (_instance);
		}
		return _instance;
	}

	public override bool init() {
		// Opening an activity that is already open or opening changes nothing and still reports
		// success.
		if (_state == State.OPENED || _state == State.OPENING) {
			return true;
		}
		setState = State.OPENED;
		return true;
	}
        
	public override bool finish() {
		// Closing an activity that is already closed or closing changes nothing and still reports
		// success.
		if (_state == State.CLOSED || _state == State.CLOSING) {
			return true;
		}
		setState = State.CLOSED;
		return true;
	}
    
	void Awake () {
		_instance = this;
		items_keys.Add (item.Health_potion);
		items_keys.Add (item.Mana_potion);
		items_keys.Add (item.Super_Health_potion);
		items_keys.Add (item.Super_Mana_potion);
		items_keys.Add (item.Guardian_invocation);
		items_keys.Add (item.Speed_potion);
		items_keys.Add (item.Life_leaf);
		items_keys.Add (item.Vigor_hymn);
		items_keys.Add (item.Dynamite);
		items_keys.Add (item.Balloons);
		items_keys.Add (item.Smoke);
		items_keys.Add (item.Hourglass);

		// Built from item_state flags already in storage, before anything else reads
		// match_box_items.
		UpdateBoxItems ();

		unlock_step = int.Parse (AppPlayerPrefs.getValue ("unlock_step", AppPlayerPrefs.PARAM_TYPE.INT));

		// When no Icons object exists, the Resources prefab is instantiated and renamed so that
		// the /Resources/Icons path resolves, since icons is read from that child.
		if (GameObject.Find ("/Resources/Icons")) {
			icons = GameObject.Find ("/Resources/Icons").GetComponent<IconsResources> ();
		} else {
			GameObject resources = GameObject.Instantiate (Resources.Load ("Resources") as GameObject);
			resources.name = "Resources";
			icons = GameObject.Find ("/Resources/Icons").GetComponent<IconsResources> ();
		}

		// One PlayerData per player id, loaded from storage; the first-run block below indexes
		// entries 0 to 7.
		for(int i=0;i<Params.NUM_MAX_PLAYERS;i++){
			PlayerData p_data = new PlayerData(i);
			p_data.loadPlayerData ();
			players_data.Add (p_data);
		}
		players_align [0] = int.Parse (AppPlayerPrefs.getValue ("PlayerAlign_0", AppPlayerPrefs.PARAM_TYPE.INT));
		players_align [1] = int.Parse (AppPlayerPrefs.getValue ("PlayerAlign_1", AppPlayerPrefs.PARAM_TYPE.INT));
		players_align [2] = int.Parse (AppPlayerPrefs.getValue ("PlayerAlign_2", AppPlayerPrefs.PARAM_TYPE.INT));
		players_align [3] = int.Parse (AppPlayerPrefs.getValue ("PlayerAlign_3", AppPlayerPrefs.PARAM_TYPE.INT));
		id_scenario = int.Parse(AppPlayerPrefs.getValue ("Id_scenario", AppPlayerPrefs.PARAM_TYPE.INT));
		id_guardian = int.Parse(AppPlayerPrefs.getValue ("Id_guardian", AppPlayerPrefs.PARAM_TYPE.INT));

		// A stored 0 means nothing was chosen, so a default scenario and guardian are written
		// back.
		if (id_scenario == 0) {
			setScenario (1);
		}
		if (id_guardian == 0) {
			setGuardian (8);
		}

		oponents_align [0] = 2;
		oponents_align [1] = 3;
		oponents_align [2] = 2;
		oponents_align [3] = 3;

		// First-run check: unLockCharacter(0) stores "2" for character 0, so this block runs only
		// while that key still reads "0". It seeds player stats, unlocks the two basic potions and
		// scenario 1, gives three lives and one of each basic potion, and sets crowns to 0.
		if (AppPlayerPrefs.getValue ("players_state_0", AppPlayerPrefs.PARAM_TYPE.INT) == "0") {
			unLockCharacter (0);
			players_data [0].setPlayerData (2, 0, 1, 1);
			players_data [1].setPlayerData (0, 2, 0, 1);
			players_data [2].setPlayerData (1, 2, 1, 3);
			players_data [3].setPlayerData (2, 1, 3, 1);
			players_data [4].setPlayerData (4, 2, 3, 2);
			players_data [5].setPlayerData (2, 3, 4, 2);
			players_data [6].setPlayerData (3, 5, 3, 4);
			players_data [7].setPlayerData (5, 4, 6, 4);
			unLockItem ((int)item.Health_potion);
			unLockItem ((int)item.Mana_potion);
			unLockScenario (1);
			setMatchItem (99, 0);
			setMatchItem (99, 1);
			setMatchItem (99, 2);

			addNumObject ("Life", 3, true);
			addNumObject (item.Health_potion.ToString(), 1, true);
			addNumObject (item.Mana_potion.ToString(), 1, true);

			setNumObject ("Crown", 0);

			setGuardian (8);
		}

		// Read after the first-run block so the slot values it just wrote are picked up.
		for (int i = 0; i < match_items.Length; i++) {
			match_items [i] = int.Parse (AppPlayerPrefs.getValue ("Match_item" + i.ToString (), AppPlayerPrefs.PARAM_TYPE.INT));
		}

		// Turns the stored Unix time into seconds away; for example, now 1,000,500 minus a stored
		// 1,000,000 gives 500.
		if (AppPlayerPrefs.getValue ("last_ini_time", AppPlayerPrefs.PARAM_TYPE.INT) != "0") {
			last_ini_seconds = (int)System.DateTime.UtcNow.Subtract (new System.DateTime (1970, 1, 1)).TotalSeconds - int.Parse (AppPlayerPrefs.getValue ("last_ini_time", AppPlayerPrefs.PARAM_TYPE.INT));
		}
		// Started last, once last_ini_seconds is known, because the coroutine's catch-up reads it
		// immediately.
		StartCoroutine (LiveGeneration ());
	}

	void Start(){
		// Store setup runs once per process; a later MainActivity skips it.
		if (!SoomlaStore.Initialized) {
			IStoreAssets assets = new AssetStore();
			SoomlaStore.Initialize(assets);

			StoreEventHandler events = new StoreEventHandler();
		}
	}

	/// <summary>
	/// Health and Mana potions are always in the box. Other items join only when
	/// item_state_&lt;enum value&gt; is "1", and only values 2, 3, 4, 5, 7 and 11 are checked, so
	/// Life_leaf, Dynamite, Balloons and Smoke stay out even once unlocked.
	/// </summary>
	void UpdateBoxItems(){
		match_box_items.Clear ();

		match_box_items.Add (item.Health_potion);
		match_box_items.Add (item.Mana_potion);

		if (AppPlayerPrefs.getValue ("item_state_2", AppPlayerPrefs.PARAM_TYPE.INT) == "1") {
			match_box_items.Add (item.Super_Health_potion);
		}
		if (AppPlayerPrefs.getValue ("item_state_3", AppPlayerPrefs.PARAM_TYPE.INT) == "1") {
			match_box_items.Add (item.Super_Mana_potion);
		}
		if (AppPlayerPrefs.getValue ("item_state_4", AppPlayerPrefs.PARAM_TYPE.INT) == "1") {
			match_box_items.Add (item.Guardian_invocation);
		}
		if (AppPlayerPrefs.getValue ("item_state_5", AppPlayerPrefs.PARAM_TYPE.INT) == "1") {
			match_box_items.Add (item.Speed_potion);
		}
		if (AppPlayerPrefs.getValue ("item_state_7", AppPlayerPrefs.PARAM_TYPE.INT) == "1") {
			match_box_items.Add (item.Vigor_hymn);
		}
		if (AppPlayerPrefs.getValue ("item_state_11", AppPlayerPrefs.PARAM_TYPE.INT) == "1") {
			match_box_items.Add (item.Hourglass);
		}
	}

	/// <summary>
	/// Linear search by sprite name; returns the first match, or null when no sprite has that name.
	/// </summary>
	public Sprite getIcon(string key){
		for (int i = 0; i < icons.icon_sprites.Length; i++) {
			if (icons.icon_sprites [i].name == key) {
				return icons.icon_sprites [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Character 0 gets state "2" silently, which also ends Awake's first-run check. Every other id
	/// gets "1" and a notification that needs /Canvas/NotificationGUI in the scene.
	/// </summary>
	public void unLockCharacter(int id_character){
		if (id_character == 0) {
			AppPlayerPrefs.recordValue ("players_state_" + id_character, "2", AppPlayerPrefs.PARAM_TYPE.INT);
		} else {
			AppPlayerPrefs.recordValue ("players_state_" + id_character, "1", AppPlayerPrefs.PARAM_TYPE.INT);
			GameObject.Find ("/Canvas/NotificationGUI").GetComponent<NotificationGUI> ().ShowNotify("new_character", NotificationGUI.type.UNLOCK_CHARACTER, true, id_character.ToString(), 0);
		}
	}

	/// <summary>
	/// Marks guardian_state_&lt;id&gt; as "1" and announces it with the same notification type used
	/// for characters.
	/// </summary>
	public void unLockGuardian(int id_guardian){
		AppPlayerPrefs.recordValue ("guardian_state_" + id_guardian, "1", AppPlayerPrefs.PARAM_TYPE.INT);
		GameObject.Find ("/Canvas/NotificationGUI").GetComponent<NotificationGUI> ().ShowNotify ("new_guardian", NotificationGUI.type.UNLOCK_CHARACTER, true, id_guardian.ToString (), 0);
	}

	/// <summary>
	/// Unlocking also selects the scenario and refreshes the main menu, so /Canvas/MainMenuGUI must
	/// exist. Scenario 1 is unlocked without a notification.
	/// </summary>
	public void unLockScenario(int id_scenario){
		AppPlayerPrefs.recordValue ("scenario_state_" + id_scenario, "1", AppPlayerPrefs.PARAM_TYPE.INT);
		if (id_scenario != 1) {
			GameObject.Find ("/Canvas/NotificationGUI").GetComponent<NotificationGUI> ().ShowNotify ("new_scenario", NotificationGUI.type.UNLOCK_SCENARIO, true, id_scenario.ToString (), 0);
		}
		setScenario (id_scenario);
		GameObject.Find ("/Canvas/MainMenuGUI").GetComponent<MainMenuGUI> ().UpdateField ();
	}

	/// <summary>
	/// Rebuilds the box list at once so the newly unlocked item can show up in the next match box.
	/// </summary>
	public void unLockItem(int id_item){
		AppPlayerPrefs.recordValue ("item_state_" + id_item, "1", AppPlayerPrefs.PARAM_TYPE.INT);
		UpdateBoxItems ();
	}

	/// <summary>
	/// The bound for free random picks grows with the highest unlocked scenario: 2 by default, then
	/// 4, 6 or 8 once scenario 2, 3 or 4 is unlocked. Random.Range with ints excludes its maximum,
	/// so a bound of 4 yields ids 0 to 3.
	/// </summary>
	public void setOponents(){
		
		int max_oponents = 2;
		if (AppPlayerPrefs.getValue ("scenario_state_4", AppPlayerPrefs.PARAM_TYPE.INT) == "1") {
			max_oponents = 8;
		} else if (AppPlayerPrefs.getValue ("scenario_state_3", AppPlayerPrefs.PARAM_TYPE.INT) == "1") {
			max_oponents = 6;
		} else if (AppPlayerPrefs.getValue ("scenario_state_2", AppPlayerPrefs.PARAM_TYPE.INT) == "1") {
			max_oponents = 4;
		}

		// Each scenario eases in by its played_match_<n> count: fixed ids first, then a random mix
		// of that scenario's pair, then any id below max_oponents from the tenth match on. In
		// scenario 1, counts 0 to 2 give all 0, exactly 3 gives all 1, and 4 to 9 mix 0 and 1.
		if (this.id_scenario == 1) {
			int num_matches = getNumObject ("played_match_1");
			if (num_matches < 3) {
				this.oponents_align [0] = 0;
				this.oponents_align [1] = 0;
				this.oponents_align [2] = 0;
				this.oponents_align [3] = 0;
			} else if (num_matches == 3) {
				this.oponents_align [0] = 1;
				this.oponents_align [1] = 1;
				this.oponents_align [2] = 1;
				this.oponents_align [3] = 1;
			} else if (num_matches < 10) {
				this.oponents_align [0] = UnityEngine.Random.Range (0, 2);
				this.oponents_align [1] = UnityEngine.Random.Range (0, 2);
				this.oponents_align [2] = UnityEngine.Random.Range (0, 2);
				this.oponents_align [3] = UnityEngine.Random.Range (0, 2);
			} else {
				this.oponents_align [0] = UnityEngine.Random.Range (0, max_oponents);
				this.oponents_align [1] = UnityEngine.Random.Range (0, max_oponents);
				this.oponents_align [2] = UnityEngine.Random.Range (0, max_oponents);
				this.oponents_align [3] = UnityEngine.Random.Range (0, max_oponents);
			}
		} 
		else if (this.id_scenario == 2) {
			int num_matches = getNumObject ("played_match_2");
			if (num_matches < 4) {
				this.oponents_align [0] = 2;
				this.oponents_align [1] = 2;
				this.oponents_align [2] = 2;
				this.oponents_align [3] = 2;
			} else if (num_matches == 4) {
				this.oponents_align [0] = 3;
				this.oponents_align [1] = 3;
				this.oponents_align [2] = 3;
				this.oponents_align [3] = 3;
			} else if (num_matches < 10) {
				this.oponents_align [0] = UnityEngine.Random.Range (2, 4);
				this.oponents_align [1] = UnityEngine.Random.Range (2, 4);
				this.oponents_align [2] = UnityEngine.Random.Range (2, 4);
				this.oponents_align [3] = UnityEngine.Random.Range (2, 4);
			} else {
				this.oponents_align [0] = UnityEngine.Random.Range (0, max_oponents);
				this.oponents_align [1] = UnityEngine.Random.Range (0, max_oponents);
				this.oponents_align [2] = UnityEngine.Random.Range (0, max_oponents);
				this.oponents_align [3] = UnityEngine.Random.Range (0, max_oponents);
			}
		} 
		else if (this.id_scenario == 3) {
			int num_matches = getNumObject ("played_match_3");
			if (num_matches < 4) {
				this.oponents_align [0] = 4;
				this.oponents_align [1] = 4;
				this.oponents_align [2] = 4;
				this.oponents_align [3] = 4;
			} else if (num_matches == 4) {
				this.oponents_align [0] = 5;
				this.oponents_align [1] = 5;
				this.oponents_align [2] = 5;
				this.oponents_align [3] = 5;
			} else if (num_matches < 10) {
				this.oponents_align [0] = UnityEngine.Random.Range (4, 6);
				this.oponents_align [1] = UnityEngine.Random.Range (4, 6);
				this.oponents_align [2] = UnityEngine.Random.Range (4, 6);
				this.oponents_align [3] = UnityEngine.Random.Range (4, 6);
			} else {
				this.oponents_align [0] = UnityEngine.Random.Range (0, max_oponents);
				this.oponents_align [1] = UnityEngine.Random.Range (0, max_oponents);
				this.oponents_align [2] = UnityEngine.Random.Range (0, max_oponents);
				this.oponents_align [3] = UnityEngine.Random.Range (0, max_oponents);
			}
		} 
		else if (this.id_scenario == 4) {
			int num_matches = getNumObject ("played_match_4");
			if (num_matches < 2) {
				this.oponents_align [0] = 6;
				this.oponents_align [1] = 6;
				this.oponents_align [2] = 6;
				this.oponents_align [3] = 6;
			} else if (num_matches < 5) {
				this.oponents_align [0] = UnityEngine.Random.Range (4, 7);
				this.oponents_align [1] = UnityEngine.Random.Range (4, 7);
				this.oponents_align [2] = UnityEngine.Random.Range (4, 7);
				this.oponents_align [3] = 6;
			} else if (num_matches < 10) {
				this.oponents_align [0] = UnityEngine.Random.Range (4, 7);
				this.oponents_align [1] = UnityEngine.Random.Range (4, 7);
				this.oponents_align [2] = UnityEngine.Random.Range (4, 7);
				this.oponents_align [3] = 7;
			} else {
				this.oponents_align [0] = UnityEngine.Random.Range (0, max_oponents);
				this.oponents_align [1] = UnityEngine.Random.Range (0, max_oponents);
				this.oponents_align [2] = UnityEngine.Random.Range (0, max_oponents);
				this.oponents_align [3] = UnityEngine.Random.Range (0, max_oponents);
			}
		}
	}

	public void setGuardian(int id_guardian_selected){
		AppPlayerPrefs.recordValue ("Id_guardian", id_guardian_selected.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
		id_guardian = id_guardian_selected;
	}

	/// <summary>
	/// Stores the player id under its slot; id_align must be 0 to 3 to fit players_align.
	/// </summary>
	public void setPlayerAlign(int id_player, int id_align){
		AppPlayerPrefs.recordValue ("PlayerAlign_" + id_align.ToString(), id_player.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
		players_align [id_align] = id_player;
	}

	public void setScenario(int _id_scenario){
		id_scenario = _id_scenario;
		AppPlayerPrefs.recordValue ("Id_scenario", id_scenario.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
	}
	
	/// <summary>
	/// id_slot must be 0 to 2 to fit match_items; the value is stored before the array write.
	/// </summary>
	public void setMatchItem(int id_icon, int id_slot) {
		AppPlayerPrefs.recordValue ("Match_item" + id_slot.ToString(), id_icon.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
		match_items[id_slot] = id_icon;
	}

	/// <summary>
	/// Every counter goes through int.Parse, so the stored text must be numeric.
	/// </summary>
	public int getNumObject(string key) {
		return int.Parse (AppPlayerPrefs.getValue (key, AppPlayerPrefs.PARAM_TYPE.INT));
	}

	public void setNumObject(string key, int num) {
		AppPlayerPrefs.recordValue (key, num.ToString (), AppPlayerPrefs.PARAM_TYPE.INT);
	}

	/// <summary>
	/// Clamps the new total per key: Crown to 999, Coin to 99999, Life to 4, and any other key to
	/// Params.MAX_NUMBER_UNIQUE_OBJECT. A negative num lowers the total but never below 0. For
	/// example, 3 lives plus 2 stores 4. The stored total is returned.
	/// </summary>
	public int addNumObject(string key, int num = 1, bool b_show_counter = true) {
		int value;
		if (key == "Crown") {
			value = Mathf.Clamp(getNumObject (key) + num, 0, 999);
		}else if (key == "Coin") {
			value = Mathf.Clamp(getNumObject (key) + num, 0, 99999);
		}else if (key == "Life") {
			value = Mathf.Clamp(getNumObject (key) + num, 0, 4);
		}else {
			value = Mathf.Clamp(getNumObject (key) + num, 0, Params.MAX_NUMBER_UNIQUE_OBJECT);
		}
		AppPlayerPrefs.recordValue (key, value.ToString (), AppPlayerPrefs.PARAM_TYPE.INT);
		return value;
	}

	/// <summary>
	/// One cap applies to every key, and the floor is 0: removing 5 from 3 stores 0.
	/// </summary>
	public int removeNumObject(string key, int num = 1, bool b_show_counter = true) {
		int value = Mathf.Clamp(getNumObject (key) - num, 0, 99999);
		AppPlayerPrefs.recordValue (key, value.ToString (), AppPlayerPrefs.PARAM_TYPE.INT);
		return value;
	}

	/// <summary>
	/// Does nothing when no ad is ready. Type 0 pays a life and type 1 a wheel spin; the type is
	/// kept in reward_type for HandleShowResult.
	/// </summary>
	public void ShowRewardedAd (int type = 0) {
		if (Advertisement.IsReady ()) {
			reward_type = type;
			ShowOptions options = new ShowOptions
			{
				resultCallback = HandleShowResult
			};
			UnityEngine.Advertisements.Advertisement.Show ("rewardedVideo", options);
		}
	}

	void HandleShowResult (ShowResult result) {
		switch (result)
		{
		// Only a finished view pays out; other reward_type values, skipped views and failed views
		// just log.
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			if (reward_type == 0) {
				addNumObject ("Life");
				// The life is stored first, and listeners hear of it after the frame ends through
				// waitForAddLife.
				StartCoroutine (waitForAddLife ());
			} else if (reward_type == 1) {
				addNumObject ("spin_wheel");
				// The spin_wheel counter is stored either way, but the wheel opens only when the
				// main menu is present.
				if (GameObject.Find ("/Canvas/MainMenuGUI")) {
					GameObject.Find ("/Canvas/MainMenuGUI").GetComponent<MainMenuGUI>().spin_wheel.SetActive(true);
				}
			}
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			break;
		}
	}

	/// <summary>
	/// Defers OnAddLifeAction to the end of the current frame; with no subscribers nothing is
	/// raised.
	/// </summary>
	IEnumerator waitForAddLife(){
		yield return new WaitForEndOfFrame ();
		if (OnAddLifeAction != null) {
			OnAddLifeAction ();
		}
	}

	/// <summary>
	/// Grants at most one reward per call: step n needs at least 10·(n+1) crowns, so step 2 needs
	/// 30. Each reward calls updateStep, so a player at step 0 with 50 crowns climbs one step per
	/// call. When the current step's threshold isn't met, or after step 13, there is a 1 in 15
	/// chance of offering a free spin, shown only when an ad is ready.
	/// </summary>
	public void checkUnlocks() {
		if (unlock_step == 0 && getNumObject ("Crown") >= 10) {
			this.unLockCharacter (1);
			updateStep ();
		} else if (unlock_step == 1 && getNumObject ("Crown") >= 20) {
			this.unLockGuardian (8);
			this.unLockItem ((int)item.Guardian_invocation);
			addNumObject ("Guardian_invocation");
			updateStep ();
		} else if (unlock_step == 2 && getNumObject ("Crown") >= 30) {
			// Scenario rewards also unlock three items and add one of each to stock.
			this.unLockScenario (2);
			this.unLockItem ((int)item.Super_Health_potion);
			addNumObject ("Super_Health_potion");
			this.unLockItem ((int)item.Super_Mana_potion);
			addNumObject ("Super_Mana_potion");
			this.unLockItem ((int)item.Speed_potion);
			addNumObject ("Speed_potion");
			updateStep ();
		} else if (unlock_step == 3 && getNumObject ("Crown") >= 40) {
			this.unLockCharacter (2);
			updateStep ();
		} else if (unlock_step == 4 && getNumObject ("Crown") >= 50) {
			this.unLockGuardian (9);
			updateStep ();
		} else if (unlock_step == 5 && getNumObject ("Crown") >= 60) {
			this.unLockCharacter (3);
			updateStep ();
		} else if (unlock_step == 6 && getNumObject ("Crown") >= 70) {
			this.unLockScenario (3);
			this.unLockItem ((int)item.Vigor_hymn);
			addNumObject ("Vigor_hymn");
			this.unLockItem ((int)item.Balloons);
			addNumObject ("Balloons");
			this.unLockItem ((int)item.Hourglass);
			addNumObject ("Hourglass");
			updateStep ();
		} else if (unlock_step == 7 && getNumObject ("Crown") >= 80) {
			this.unLockCharacter (4);
			updateStep ();
		} else if (unlock_step == 8 && getNumObject ("Crown") >= 90) {
			this.unLockGuardian (10);
			updateStep ();
		} else if (unlock_step == 9 && getNumObject ("Crown") >= 100) {
			this.unLockCharacter (5);
			updateStep ();
		} else if (unlock_step == 10 && getNumObject ("Crown") >= 110) {
			this.unLockScenario (4);
			this.unLockItem ((int)item.Life_leaf);
			addNumObject ("Life_leaf");
			this.unLockItem ((int)item.Dynamite);
			addNumObject ("Dynamite");
			this.unLockItem ((int)item.Smoke);
			addNumObject ("Smoke");
			updateStep ();
		} else if (unlock_step == 11 && getNumObject ("Crown") >= 120) {
			this.unLockCharacter (6);
			updateStep ();
		} else if (unlock_step == 12 && getNumObject ("Crown") >= 130) {
			this.unLockGuardian (11);
			updateStep ();
		} else if (unlock_step == 13 && getNumObject ("Crown") >= 140) {
			this.unLockCharacter (7);
			updateStep ();
		} else if (UnityEngine.Random.Range(0, 15) == 0) {
			if (UnityEngine.Advertisements.Advertisement.IsReady ()) {
				GameObject.Find ("/Canvas/NotificationGUI").GetComponent<NotificationGUI> ().ShowNotify ("spin_free", NotificationGUI.type.SPIN_AD, false, string.Empty, 0);
			}
		}
	}

	/// <summary>
	/// Persisting the step lets checkUnlocks resume at the same rung after a restart, because Awake
	/// reads unlock_step back.
	/// </summary>
	void updateStep() {
		unlock_step++;
		AppPlayerPrefs.recordValue ("unlock_step", unlock_step.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
	}

	/// <summary>
	/// Wipes every PlayerPrefs key, then asks the application to quit.
	/// </summary>
	public void ResetData () {
		PlayerPrefs.DeleteAll ();
		Application.Quit ();
	}
	
	/// <summary>
	/// Stores the exit time so the next Awake can count the time away.
	/// </summary>
	void OnApplicationQuit() {
		saveTime ();
	}

	/// <summary>
	/// Whole seconds since the Unix epoch in UTC, truncated to int.
	/// </summary>
	public void saveTime() {
		int time = (int)System.DateTime.UtcNow.Subtract (new System.DateTime (1970, 1, 1)).TotalSeconds;
		AppPlayerPrefs.recordValue ("last_ini_time", time.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
	}

	/// <summary>
	/// First credits lives earned while away. With a generation time of 600, 1,000 seconds away
	/// plus 200 saved seconds is 1,200, which adds 2 lives and leaves 0 toward the next. This
	/// catch-up skips the below-3 rule of the loop, but addNumObject still caps the total at 4.
	/// </summary>
	IEnumerator LiveGeneration(){
		cnt_seconds = int.Parse(AppPlayerPrefs.getValue ("life_cnt_seconds", AppPlayerPrefs.PARAM_TYPE.INT));

		int last_ini_seconds_plus = last_ini_seconds + cnt_seconds;
		int new_lifes = last_ini_seconds_plus / Params.LIFE_GENERATION_TIME;
		for(int i=0;i<new_lifes;i++){
			addNumObject ("Life");
		}
		cnt_seconds = last_ini_seconds_plus % Params.LIFE_GENERATION_TIME;

		// Ticks once a second, counting only while lives are below 3, and adds a life when the
		// counter reaches the generation time.
		while(true){
			yield return new WaitForSeconds (1);
			if (getNumObject ("Life") < 3) {
				cnt_seconds += 1;
			}

		    if (cnt_seconds >= Params.LIFE_GENERATION_TIME) {
				addNumObject ("Life");
				cnt_seconds = 0;
				// The main menu's life display is refreshed only when that menu exists in the
				// scene.
				if (GameObject.Find ("/Canvas/MainMenuGUI")) {
					GameObject.Find ("/Canvas/MainMenuGUI").GetComponent<MainMenuGUI> ().UpdateLife ();
				}
			}

			// Saved every second, with the time, so progress toward the next life survives a kill
			// and the next start counts only the time away. LiveGeneration reads it back then.
			AppPlayerPrefs.recordValue ("life_cnt_seconds", cnt_seconds.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
			saveTime ();
		}
	}

}

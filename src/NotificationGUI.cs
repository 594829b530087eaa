/*
 * A single modal dialog reused for purchases, unlocks, quit confirmation, rating prompts, daily
 * rewards and ad-backed spins. ShowNotify stores the type, item key and price, sets the localized
 * message, shows the panel, resets every content block and the Cancel button, then enables what
 * that type needs. AcceptClick later acts on those stored values, so an accept always applies to
 * the most recent ShowNotify. Start counts launches in "Num_inits" to decide when to prompt for a
 * rating, and Escape opens a quit confirmation.
 */
using UnityEngine;
using UnityEngine.UI;



public class NotificationGUI : Gui
{
	/// <summary>
	/// UNLOCK_GUARDIAN and UNLOCK_FIELD have no branch in ShowNotify or AcceptClick, so they show
	/// only the message, Cancel stays on, and accepting just closes the dialog.
	/// </summary>
	public enum type {BUY, QUIT, UNLOCK_CHARACTER, UNLOCK_GUARDIAN, UNLOCK_FIELD, BUY_CHARACTER, UNLOCK_SCENARIO, RATE_APP, DAILY_REWARD, SPIN_AD};
	private type notify_type;
	private int object_price = 0;
	
	public Image icon;
	public Image character_icon;
	
	public NavigationGUI Navigation_GUI;
	public ItemsGUI Items_GUI;
	public TeamGUI Team_GUI;
	public GameObject objectGO;
	public GameObject characterGO;
	public GameObject scenarioGO;
	public GameObject rateGO;
	
	public GameObject AcceptBtn;
	public GameObject CancelBtn;
	
	public Text msg;

	public Sprite wheel;
	
	public ShopGUI Shop_GUI;	
	private string object_key = string.Empty;
	
	public void show()
	{
		base.show();
		
		
	}

	public void hide()
	{
		base.hide();		
	}
    
    // Use this for initialization
    void Awake ()
    {
        base.hide();
    }

	void Start() {
		// A stored -1 stops the counting. Stored 9 becomes 10 and prompts, as do 20 and 50. Stored
		// 50 becomes 51, which is saved as -1, so there are no further prompts.
		int num_inits = int.Parse(AppPlayerPrefs.getValue("Num_inits", AppPlayerPrefs.PARAM_TYPE.INT));

		if (num_inits != -1) {
            num_inits++;
			if (num_inits == 10 || num_inits == 20 || num_inits == 50) {
				ShowNotify("rate_app", NotificationGUI.type.RATE_APP);
			}
			
			if (num_inits > 50) {
				num_inits = -1;
			}
			AppPlayerPrefs.recordValue("Num_inits", num_inits.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
		}
	}
    
    // Update is called once per frame
    void Update ()
    {
		// Each Escape press calls ShowNotify again, even while the dialog is already open.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			ShowNotify("quit_confirm", NotificationGUI.type.QUIT);	
		}
    }	
	
	public void ShowNotify(string key_msg, NotificationGUI.type _notify_type, bool b_icon = false, string key_icon = "", int _object_price = 0)
	{
		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.ButtonLight);
		
		notify_type 		= _notify_type;
		object_key 			= key_icon;
		object_price 		= _object_price;

		msg.text			= Language.Get(key_msg);		
		
		show();
		
		// Reset before branching so that content from the previous notice does not stay visible.
		characterGO.SetActive(false);
		objectGO.SetActive(false);
		scenarioGO.SetActive(false);
		rateGO.SetActive(false);
		CancelBtn.SetActive(true);
		
		if (notify_type == type.UNLOCK_CHARACTER) {
			// For character types key_icon is parsed as a 0-based index into icon_characters. A
			// non-numeric key makes int.Parse throw.
			Analytics.GetInstance().SendEvent("Unlock character", MainActivity.getInstance().icons.icon_characters[int.Parse(key_icon)].name);
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.unlock, 0f, false, 0.8f);
			character_icon.sprite = MainActivity.getInstance().icons.icon_characters[int.Parse(key_icon)];
			characterGO.SetActive(true);
			// Unlock notices remove Cancel, so the accept button is the only way to close them.
			CancelBtn.SetActive(false);
		} else if (notify_type == type.UNLOCK_SCENARIO) {
			// Scenario ids are 1-based, so key "2" selects icon_scenarios[1].
			Analytics.GetInstance().SendEvent("Unlock scenario", MainActivity.getInstance().icons.icon_scenarios[int.Parse(key_icon)-1].name);
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.unlock, 0f, false, 0.8f);
			scenarioGO.SetActive(true);
			scenarioGO.GetComponent<Image>().sprite = MainActivity.getInstance().icons.icon_scenarios[int.Parse(key_icon)-1];
			CancelBtn.SetActive(false);
		} else if (notify_type == type.BUY_CHARACTER) {
			Analytics.GetInstance().SendEvent("Buy character", MainActivity.getInstance().icons.icon_characters[int.Parse(key_icon)].name);
			character_icon.sprite = MainActivity.getInstance().icons.icon_characters[int.Parse(key_icon)];
			characterGO.SetActive(true);
		} else if (notify_type == type.RATE_APP) {
			rateGO.SetActive(true);
		} else if (notify_type == type.DAILY_REWARD) {
			CancelBtn.SetActive(false);
			icon.sprite = wheel;
			objectGO.SetActive(true);
		} else if (notify_type == type.SPIN_AD) {
			icon.sprite = wheel;
			objectGO.SetActive(true);
		}
		
		// For BUY, key_icon is an item key passed to getIcon, not a numeric index.
		if (notify_type == type.BUY) {
			icon.sprite = MainActivity.getInstance().getIcon(key_icon);
			objectGO.SetActive(true);
		}
	}	
	
	public void AcceptClick()
	{
		// Adds one of the stored item and subtracts the price stored at ShowNotify time. Open item
		// or shop panels are then re-shown so their counts refresh.
		if (notify_type == type.BUY) {
			Analytics.GetInstance().SendEvent("Buy item", object_key);
			
			MainActivity.getInstance().addNumObject(object_key, 1);
			MainActivity.getInstance().removeNumObject("Coin", object_price);
			
			Navigation_GUI.UpdateCoin();
			if (Items_GUI.is_visible) {
				Items_GUI.show();
			}
			
			if (Shop_GUI.is_visible) {
				Shop_GUI.show();
			}
			
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.drop_gold, 0f, false, 0.7f);
		} else if (notify_type == type.BUY_CHARACTER) {
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.unlock, 0f, false, 0.8f);
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.drop_gold, 0f, false, 0.7f);
			
			MainActivity.getInstance().removeNumObject("Coin", object_price);
			
			// Records the state "2" for this character key, and TeamGUI is then re-shown to
			// reflect it.
			AppPlayerPrefs.recordValue("players_state_" + object_key, "2", AppPlayerPrefs.PARAM_TYPE.INT);

			Team_GUI.show();
			
			Navigation_GUI.UpdateCoin();
		} else if (notify_type == type.QUIT) {
			Application.Quit();
		} else if (notify_type == type.RATE_APP) {
			Analytics.GetInstance().SendScreen("Rate");
			Rate();
		} else if (notify_type == type.SPIN_AD) {
			// Passes 1 to ShowRewardedAd, as opposed to the 0 used by the main menu's add-life
			// button.
			MainActivity.getInstance().ShowRewardedAd(1);
		}
		
		// Every accept path ends by hiding the dialog, including after Application.Quit, which
		// does nothing inside the editor.
		hide();
	}	
	
	public void CancelClick()
	{
		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Close);
		hide();
	}	
	
	public void Rate() {
		Application.OpenURL("market://details?id=com.Gallezo.WIF");
		// Setting -1 makes Start stop counting launches, so no further rating prompts appear.
		AppPlayerPrefs.recordValue("Num_inits", "-1", AppPlayerPrefs.PARAM_TYPE.INT);
		hide();
	}
}

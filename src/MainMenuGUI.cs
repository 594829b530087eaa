/*
 * Drives the main menu from MainActivity counters: the selected field, the life hearts with a
 * refill countdown, the start button lock and the spin-wheel button. Start first runs evaluateDay,
 * which grants one spin-wheel use and a daily-reward notice when the stored date is older than
 * today, and then shows the menu. Update redraws the partial heart and the countdown every frame
 * from MainActivity.cnt_seconds. While enabled, the menu listens to OnAddLifeAction to refresh the
 * hearts. clickStart counts a match for the current scenario and hands control to Main's loading.
 */
using System;
using UnityEngine;
using UnityEngine.UI;



public class MainMenuGUI : Gui
{
	public FieldSelectorGUI FieldSelector_GUI;
	
	public GameObject[] fields_buttons;
	public Text[] fields_texts;
	public Image field_image;
	
	public Image incomplete_heart;
	public Sprite heart_pink;
	public Sprite heart_gray; 
	
	public Image[] hearts;
	public GameObject AddLifeButton;
	
	public GameObject lockIniButton;		
	public AnimatedButton iniButton;
	
	public Text time_counter_text;
	
	public GameObject spin_wheel; 
	public SpinWheelGUI SpinWheel_GUI;

	public NotificationGUI Notification_GUI;
	
	private int count_day = 0;
	
	public void show()
	{
		base.show();
		UpdateField();
		UpdateLife();
		
		// The spin-wheel button stays visible only while at least one stored use remains.
		if (MainActivity.getInstance().getNumObject("spin_wheel") > 0) {
			spin_wheel.SetActive(true);
		} else {
			spin_wheel.SetActive(false);
		}
	}
	
	public void hide()
	{
		base.hide();
	}	
	
	void Awake ()
	{
		// Hidden on Awake so nothing is visible before Start has evaluated the day and called
		// show.
		base.hide();
	}
	
	// Use this for initialization
	void Start ()
	{
		evaluateDay();
		
		show();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Example: with cnt_seconds at 150 of 600, the partial heart is a quarter full and the
		// countdown shows the remaining 450 seconds as "7m 30s".
		incomplete_heart.fillAmount = (float)MainActivity.getInstance().cnt_seconds / (float)Params.LIFE_GENERATION_TIME;
		
		time_counter_text.text = Params.getTime(Params.LIFE_GENERATION_TIME - MainActivity.getInstance().cnt_seconds);
	}	
	
	void OnEnable() {
		MainActivity.OnAddLifeAction += AddLifeResult;
	}
	
	void OnDisable() {
		MainActivity.OnAddLifeAction -= AddLifeResult;
	}
	
	/// <summary>
	/// Does the same unsubscribe as OnDisable, for callers that need to detach without disabling
	/// the object.
	/// </summary>
	public void disableEvent()
	{
			MainActivity.OnAddLifeAction -= AddLifeResult;
	}	
	
	public void clickStart()
	{
		MainActivity.getInstance().addNumObject("played_match_" + MainActivity.getInstance().id_scenario, 1);
		
		MainActivity.getInstance().setOponents();
		GameObject.Find("/Main").GetComponent<Main>().StartLoading();
		
		hide();
	}
	
	public void showFieldSelector()
	{
		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Button);
		FieldSelector_GUI.show();
	}
	
	public void UpdateField()
	{
		// Handles exactly four field buttons. id_scenario is 1-based, so id_scenario 2 turns on
		// button index 1 with the text for key "Field1" and hides the other three.
		for (int i = 0; i < 4; i++) {
			if (i == MainActivity.getInstance().id_scenario - 1) {
				
				fields_buttons[i].SetActive(true);
				fields_texts[i].text = Language.Get("Field" + i);
			} else {
				
				fields_buttons[i].SetActive(false);
			}
		}
	}
	
	public void UpdateLife()
	{
		// Heart i is pink when i is below the Life count. With 5 hearts and 3 lives, indices 0 to
		// 2 are pink and 3 to 4 are gray.
		for(int i = 0; i < hearts.Length; i++) {
			if(i < MainActivity.getInstance().getNumObject("Life")) {
				hearts[i].sprite = heart_pink;
			} else {
				hearts[i].sprite = heart_gray;
			}
		}
		
		// At full lives the add button and partial heart are hidden. Otherwise the partial heart
		// is moved onto the first gray slot, index Life, which needs Life to be at least zero.
		if (MainActivity.getInstance().getNumObject("Life") >= hearts.Length) {
			AddLifeButton.SetActive(false);
			incomplete_heart.gameObject.SetActive(false);
		} else {
			AddLifeButton.SetActive(true);
			incomplete_heart.GetComponent<RectTransform>().anchoredPosition = hearts[MainActivity.getInstance().getNumObject("Life")].GetComponent<RectTransform>().anchoredPosition;
			incomplete_heart.gameObject.SetActive(true);
		}
		
		// With zero lives the start button is locked and its animation stops.
		if (MainActivity.getInstance().getNumObject("Life") > 0) {
			lockIniButton.SetActive(false);
			iniButton.interactable = true;
			iniButton.GetComponent<Animator>().enabled = true;
		} else {
			lockIniButton.SetActive(true);
			iniButton.interactable = false;
			iniButton.GetComponent<Animator>().enabled = false;
		}
	}
	
	public void AddLife() {		
        // Passes 0 to ShowRewardedAd. The hearts are redrawn only when OnAddLifeAction fires and
        // reaches AddLifeResult.
        MainActivity.getInstance().ShowRewardedAd(0);
	}
	
	void AddLifeResult()
	{
		UpdateLife();
	}

	public void ShowSpinWheel() {
		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Button);
		// One use is spent before the wheel opens, and the button hides once the count reaches
		// zero.
		MainActivity.getInstance().removeNumObject("spin_wheel", 1);
		if (MainActivity.getInstance().getNumObject("spin_wheel") == 0) {
			spin_wheel.SetActive(false);
		}
		
		SpinWheel_GUI.show();
	}
	
	public void evaluateDay()
	{
		// The stored date is read back. A year of 0 is taken to mean no date was ever recorded,
		// and a fixed past fallback date is used instead, so a first launch normally counts as a
		// new day.
		int year 	=	int.Parse(AppPlayerPrefs.getValue("year_", AppPlayerPrefs.PARAM_TYPE.INT));
		int month	=	int.Parse(AppPlayerPrefs.getValue("month_", AppPlayerPrefs.PARAM_TYPE.INT));
		int day 	=	int.Parse(AppPlayerPrefs.getValue("day_", AppPlayerPrefs.PARAM_TYPE.INT));
		
		if (year == 0) {
			year 	= 2015;
			month 	= 10;
			day 	= 19;
		}
		
		DateTime lastDate = new DateTime(year, month, day);
		
		// Both dates sit at midnight, so Days counts calendar days. Stored yesterday gives 1 and a
		// reward, the same day gives 0, and a stored date later than today gives a negative value
		// and no reward.
		DateTime present = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
		int days = present.Subtract(lastDate).Days;
		
		if (days > 0) {
			Notification_GUI.ShowNotify("daily_reward", NotificationGUI.type.DAILY_REWARD);
			MainActivity.getInstance().addNumObject("spin_wheel", 1);
		}
		
		// Today is written on every call, so a second launch on the same day yields no further
		// reward.
		AppPlayerPrefs.recordValue("year_", DateTime.Today.Year.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
		AppPlayerPrefs.recordValue("month_", DateTime.Today.Month.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
		AppPlayerPrefs.recordValue("day_", DateTime.Today.Day.ToString(), AppPlayerPrefs.PARAM_TYPE.INT);
	}	
}

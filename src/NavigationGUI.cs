/*
 * Pages the menu across three panels: page 1 shows items, page 2 the main menu and page 3 the
 * team, starting on page 2. The arrow handlers step the page, hide the arrow at the end they reach
 * and call updatePage, which shows the current panel and hides the other two. Showing the bar also
 * writes the coin and crown counts into its header.
 */
using UnityEngine;
using UnityEngine.UI;

public class NavigationGUI : Gui
{
	private int current_page = 2;
	private int maxPages = 3;

	public MainMenuGUI MainMenu_GUI;
	public TeamGUI Team_GUI;
	public ItemsGUI Items_GUI;
	public GameObject left_Button;
	public GameObject right_Button;
	public Text page_title;
	public Text page_title_shadow;

	public Text coins_number;
	public Text crown_number;

	public new void show()
	{
		base.show();
		UpdateCoin ();
		crown_number.text = MainActivity.getInstance().getNumObject("Crown") + "";
	}

	public new void hide()
	{
		base.hide();
	}

	void Awake(){
		base.hide();
	}

	// Use this for initialization
	void Start ()
	{
		show ();
		updatePage ();
	}

	public void onLeft(){
		current_page--;
		// Hiding the left arrow at page 1 is what keeps current_page from going below 1; onRight
		// does the same at maxPages.
		if(current_page == 1){
			left_Button.SetActive(false);
		}
		right_Button.SetActive(true);
		updatePage();
		SoundManagerActivity.getInstance().PlaySound (SoundManagerActivity.Button, 0, false, 0.4f);
	}

	public void onRight(){
		current_page++;
		if(current_page == maxPages){
			right_Button.SetActive(false);
		}
		left_Button.SetActive(true);
		updatePage();		
		SoundManagerActivity.getInstance().PlaySound (SoundManagerActivity.Button, 0, false, 0.4f);
	}

	void updatePage(){
		if(current_page == 2){
			MainMenu_GUI.show();
		}
		else{
			MainMenu_GUI.hide();
		}
		
		if(current_page == 3){
			Team_GUI.show();
		}
		else{
			Team_GUI.hide();
		}
		
		if(current_page == 1){
			Items_GUI.show ();
		}
		else{
			Items_GUI.hide();
		}

	}

	public void UpdateCoin(){
		if (MainActivity.getInstance ().getNumObject ("Coin") >= 1000) {
			int thousands = MainActivity.getInstance ().getNumObject ("Coin") / 1000;
			int remainder = MainActivity.getInstance ().getNumObject ("Coin") % 1000;
			// Pads the remainder to three digits, so 12045 coins gives thousands 12 and remainder
			// 45 and is shown as "12,045".
			if(remainder > 99)
				coins_number.text = thousands + "," + remainder;	
			else if(remainder > 9)
				coins_number.text = thousands + ",0" + remainder;	
			else
				coins_number.text = thousands + ",00" + remainder;	

		} else {			
			coins_number.text = MainActivity.getInstance ().getNumObject ("Coin") + "";
		}
	}
}

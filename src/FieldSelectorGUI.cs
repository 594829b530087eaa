/*
 * Field selection panel listing four fields, each unlocked when its saved "scenario_state_N" value
 * is "1"; picking one stores the scenario, refreshes the main menu and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class FieldSelectorGUI : Gui {

	public Text[] titles;
	public Text[] crown_cnt;
	public Button[] fields_buttons;

	/// <summary>
	/// Crown counts shown on locked fields, by field index.
	/// </summary>
	int[] crown_requirements=new int[4]{0,30,70,110};

	public MainMenuGUI MainMenu_GUI;

	public void show(){
		base.show();

		updateTexts();
	}
	
	public void hide(){
		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Close,0,false,0.4f);
		base.hide();
	}
	
	// Use this for initialization
	void Awake () {
		// Hides without the close sound; Start then calls hide, which plays it.
		base.hide();
	}

	void Start(){
		hide();
	}

	void updateTexts(){
		for(int i=0;i<4;i++){


			titles[i].text=Language.Get("Field"+i);
			crown_cnt[i].text="+"+crown_requirements[i].ToString();

			// Saved keys count from 1, so field 0 reads scenario_state_1.
			if(AppPlayerPrefs.getValue("scenario_state_"+(i+1).ToString(),AppPlayerPrefs.PARAM_TYPE.INT)=="1"){
				fields_buttons[i].interactable=true;
				crown_cnt[i].transform.parent.gameObject.SetActive(false);
				titles[i].transform.gameObject.SetActive(true);
			}else{
				fields_buttons[i].interactable=false;
				crown_cnt[i].transform.parent.gameObject.SetActive(true);
				titles[i].transform.gameObject.SetActive(false);					
			}
		}
	}

	public void selectField(int id_field){

		MainActivity.getInstance().setScenario(id_field);
		MainMenu_GUI.UpdateField();
		hide();

	}
	
}

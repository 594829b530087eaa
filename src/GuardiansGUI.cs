/*
 * Guardian selection panel with four slots; the first is always available and the other three
 * unlock from the saved "guardian_state_9" to "guardian_state_11" values. Showing it localizes
 * names first and then applies lock state, so a locked slot's "???" replaces its translated name.
 * Selecting a guardian stores it, updates the team panel and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuardiansGUI : Gui {

	public Text[] guardians_names;
	public Image[] guardians_icons;
	public Button[] guardians_buttons;
	public Text select_guardian_text;

	public TeamGUI Team_GUI;

	/// <summary>
	/// Lock markers for slots 1 to 3, offset by one from the slot index.
	/// </summary>
	public GameObject[] crowns;

	public void show(){
		base.show();

		LocalizateText();
		UpdateGuardians();
	}
	
	public void hide(){
		base.hide();
		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Close,0,false,0.4f);
	}
	
	// Use this for initialization
	void Awake () {
		// Hides silently on load; the public hide plays the close sound.
		base.hide();
	}

	void LocalizateText(){
		guardians_names[0].text=Language.Get("Golem").ToUpper();
		guardians_names[1].text=Language.Get("Plant").ToUpper();
		guardians_names[2].text=Language.Get("Cactus").ToUpper();
		guardians_names[3].text=Language.Get("Ghost").ToUpper();
		select_guardian_text.text=Language.Get("Select_guardian").ToUpper();
	}

	public void SelectGuardian(int id_selected_guardian){
		MainActivity.getInstance().setGuardian(id_selected_guardian);
		Team_GUI.UpdateGuardian();
		hide();
	}
	

	void UpdateGuardians(){
		// A saved "0" means locked: a translucent black icon, a disabled button, a "???" name and
		// a visible crown marker.
		if(AppPlayerPrefs.getValue("guardian_state_9",AppPlayerPrefs.PARAM_TYPE.INT)=="0"){

			guardians_icons[1].color=new Color32(0,0,0,120);
			guardians_buttons[1].interactable=false;
			guardians_names[1].text="???";
			crowns[0].SetActive(true);
		}else{
			// Unlocked restores a full white tint, so the icon shows its normal colors and the
			// localized name stays.
			guardians_icons[1].color=new Color(1f,1f,1f,1f);
			guardians_buttons[1].interactable=true;
			crowns[0].SetActive(false);
		}

		if(AppPlayerPrefs.getValue("guardian_state_10",AppPlayerPrefs.PARAM_TYPE.INT)=="0"){
			
			guardians_icons[2].color=new Color32(0,0,0,120);
			guardians_buttons[2].interactable=false;
			guardians_names[2].text="???";
			crowns[1].SetActive(true);
		}else{
			guardians_icons[2].color=new Color(1f,1f,1f,1f);
			guardians_buttons[2].interactable=true;
			crowns[1].SetActive(false);
		}

		if(AppPlayerPrefs.getValue("guardian_state_11",AppPlayerPrefs.PARAM_TYPE.INT)=="0"){
			
			guardians_icons[3].color=new Color32(0,0,0,120);
			guardians_buttons[3].interactable=false;
			guardians_names[3].text="???";
			crowns[2].SetActive(true);
		}else{
			guardians_icons[3].color=new Color(1f,1f,1f,1f);
			guardians_buttons[3].interactable=true;
			crowns[2].SetActive(false);
		}
	}
}

/*
 * In-match helper bar with one slot per match item, where 99 marks an empty slot. Each filled slot
 * shows its item icon; using one applies it to the selected player, logs an analytics event,
 * spends one from the inventory and hides the slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpersGUI : Gui {
	public GameObject[] helpers_slots;
	public Image[] helpers_icons;
	public Text[] helpers_counters;
	public MatchController match_controller;

	public void show(){
		base.show();

		for(int helper=0;helper<MainActivity.getInstance().match_items.Length;helper++){
			if(MainActivity.getInstance().match_items[helper]!=99){
				helpers_slots[helper].SetActive(true);
				// The stored value indexes items_keys to get the item key used for the icon
				// lookup.
				string key=MainActivity.getInstance().items_keys[MainActivity.getInstance().match_items[helper]].ToString();
				helpers_icons[helper].sprite=MainActivity.getInstance().getIcon(key);
				helpers_counters[helper].transform.parent.gameObject.SetActive(false);
			}else{
				helpers_slots[helper].SetActive(false);
			}
		}
	}

	public void hide(){
		base.hide();
	}
	
	// Use this for initialization
	void Awake () {
		base.hide();
	}
	
	public void useItem(int id_position){



		string key=MainActivity.getInstance().items_keys[MainActivity.getInstance().match_items[id_position]].ToString();
		Debug.Log("Usamos "+key);
		match_controller.UseItem(key,match_controller.selected_player);
		Analytics.GetInstance().SendEvent("use_item",key);
		MainActivity.getInstance().removeNumObject(key,1,true);

		helpers_slots[id_position].SetActive(false);

		// When the last one is spent the slot is set to 99, so the next show leaves it hidden.
		if(MainActivity.getInstance().getNumObject(key)==0){			
			MainActivity.getInstance().setMatchItem(99,id_position);
		}
	}
}

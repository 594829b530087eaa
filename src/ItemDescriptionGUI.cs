/*
 * Fills a panel with an item's uppercase localized title, localized description and icon, all
 * derived from the key at items_keys[id], then shows it; sounds play on open and close.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDescriptionGUI : Gui {

	public Text title;
	public Text descrip;
	public Image icon;

	public void show(){
		base.show();
	}

	public void hide(){
		base.hide();
		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Close,0.0f,false,0.4f);
	}
		
	void Awake () {
		// Hiding in Awake starts the panel hidden, but because hide() plays the close sound, that
		// sound also plays on load.
		hide();
	}

	public void showItem(int id){
		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Button,0.0f,false,0.4f);
		title.text = Language.Get(MainActivity.getInstance().items_keys[id].ToString()).ToUpper();
		descrip.text = Language.Get(MainActivity.getInstance().items_keys[id].ToString() +"_descrip");
		icon.sprite = MainActivity.getInstance().getIcon(MainActivity.getInstance().items_keys[id].ToString());
		show();
	}
}

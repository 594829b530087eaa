/*
 * Drives the inventory screen and its three match slots. show fills twelve item slots from
 * MainActivity's counts, sets localized labels and the help hint, and draws each match slot, where
 * 99 marks an empty one shown with empty_sprite. On release an ItemSlot calls checkDrop, which
 * places the icon into the match position the pointer is near, first clearing the icon from the
 * first slot that already held it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemsGUI : Gui
{
	public GameObject [] items_slots;
	public Text [] items_count;
	public Text no_objects;

	public Text inventory_title;
	public Text shop_title;
	public Text shop_shadow;

	public Text item_help;

	public GameObject position1;
	public GameObject position2;
	public GameObject position3;
	public Image[] match_objects_icons;
	public Sprite empty_sprite;


	public void show()
	{
		base.show ();

		Analytics.GetInstance().SendScreen("Inventory");

		bool has_items = false;

		// Fixed at 12, so items_slots, items_count and items_keys need at least 12 entries; a zero
		// count hides the slot, and any nonzero count sets has_items, which hides the no_objects
		// label.
		for (int i = 0; i < 12; i++) {
			if (MainActivity.getInstance().getNumObject (MainActivity.getInstance().items_keys[i].ToString ()) == 0) {
				items_slots [i].SetActive (false);
			} else {
				has_items = true;
				items_slots [i].SetActive (true);
				items_count [i].text = MainActivity.getInstance().getNumObject(MainActivity.getInstance().items_keys[i].ToString()).ToString ();
			}
		}

		// The hint shows until HideHelp stores "1" under items_help; after that it stays hidden by
		// deactivating the panel three levels above the text.
		if (AppPlayerPrefs.getValue ("items_help", AppPlayerPrefs.PARAM_TYPE.INT) == "0") {

			item_help.text = Language.Get ("items_help");

		}else {
			item_help.transform.parent.parent.parent.gameObject.SetActive (false);
		}


		no_objects.gameObject.SetActive (!has_items);
		no_objects.text = Language.Get ("no_objects");
		inventory_title.text = Language.Get ("inventory");
		shop_title.text = Language.Get ("shop").ToUpper();
		shop_shadow.text = Language.Get ("shop").ToUpper();

		for(int i = 0;i < MainActivity.getInstance().match_items.Length;i++)
		{
			if(MainActivity.getInstance().match_items[i]!=99)
			{
				match_objects_icons[i].sprite = MainActivity.getInstance().icons.icon_sprites [MainActivity.getInstance ().match_items [i]];
			}else
			{
				match_objects_icons[i].sprite = empty_sprite;
			}
		}

	}

	public void HideHelp()
	{
		AppPlayerPrefs.recordValue ("items_help", "1", AppPlayerPrefs.PARAM_TYPE.INT);
		item_help.transform.parent.parent.parent.gameObject.SetActive (false);
	}

	public void hide()
	{
		base.hide ();
	}

	void Awake()
	{
		hide ();
	}

	void Start()
	{

	}

	public void checkDrop (int id_icon)
	{

		Vector3 pos = Input.mousePosition;

		// A drop counts when the pointer is within 50 units of a target; e.g. at 30 units from
		// position1 the icon goes into match slot 0.
		if (Vector3.Distance (pos, position1.transform.position) < 50) {
			
			checkUsedIcon (id_icon);
			match_objects_icons[0].sprite = MainActivity.getInstance().icons.icon_sprites [id_icon];

			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.BubbleButton,0,false,0.4f);
			MainActivity.getInstance().setMatchItem (id_icon,0);
		}

		if (Vector3.Distance (pos, position2.transform.position) < 50) {
			
			checkUsedIcon (id_icon);
			match_objects_icons[1].sprite = MainActivity.getInstance().icons.icon_sprites [id_icon];
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.BubbleButton,0,false,0.4f);
			MainActivity.getInstance().setMatchItem (id_icon,1);

		}
		if (Vector3.Distance (pos, position3.transform.position) < 50) {
			
			checkUsedIcon (id_icon);
			match_objects_icons[2].sprite = MainActivity.getInstance().icons.icon_sprites [id_icon];
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.BubbleButton,0,false,0.4f);
			MainActivity.getInstance().setMatchItem (id_icon,2);

		}
	}

	void checkUsedIcon(int id_icon)
	{
		for(int i = 0;i < MainActivity.getInstance().match_items.Length;i++)
		{
			if(MainActivity.getInstance().match_items[i] == id_icon)
			{
				MainActivity.getInstance().setMatchItem(99,i);
				match_objects_icons[i].sprite = empty_sprite;
				// Setting i to the length ends the loop, so only the first slot holding the icon
				// is cleared.
				i = MainActivity.getInstance().match_items.Length;

			}
		}

	}

	public void freeIcon(int id_position)
	{
		MainActivity.getInstance().setMatchItem(99,id_position);
		match_objects_icons[id_position].sprite = empty_sprite;
	}

}

/*
 * Runs the team screen: four formation positions laid out by one of three alignments, a grid of
 * player slots and the guardian icon. Start reads the saved alignment, clones the player_slot
 * template until there are NUM_MAX_PLAYERS controllers, and loads the icons in each position; show
 * then refreshes the guardian and slot states from stored preferences. Dropped characters reach
 * checkDrop, which assigns them to the position near the pointer, and changeAlign stores each
 * chosen alignment under align.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TeamGUI : Gui
{

	int align;
	public RectTransform position1;
	public RectTransform position2;
	public RectTransform position3;
	public RectTransform position4;

	public RectTransform align1_btn_pos;
	public RectTransform align2_btn_pos;
	public RectTransform align3_btn_pos;
	public RectTransform align_btn_background;

	public Transform grid_parent;
	public GameObject player_slot;
	/// <summary>
	/// Element 0 is the template slot itself; the clones follow with ids 1 upward.
	/// </summary>
	List<PlayerSlotController> players_controllers = new List<PlayerSlotController>();

	public Image[] align_icons;

	public Image guardian_icon;

	public void show()
	{

		Analytics.GetInstance ().SendScreen ("Team");

		base.show ();

		UpdateGuardian ();

		SetSlotsStates ();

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
		
		// align is set before changeAlign, so the equality check there skips the Pressed
		// animations on startup.
		align = int.Parse (AppPlayerPrefs.getValue ("align", AppPlayerPrefs.PARAM_TYPE.INT));
		changeAlign (align);

		players_controllers.Add (player_slot.GetComponent<PlayerSlotController> ());

		for (int i = 1; i < Params.NUM_MAX_PLAYERS; i++) {
			GameObject go = Instantiate (player_slot);
			go.transform.SetParent (grid_parent);
			// SetParent keeps world scale by default, so local scale is reset to 1 under the grid.
			go.transform.localScale = new Vector3 (1, 1, 1);
			PlayerSlotController psc = go.GetComponent<PlayerSlotController> ();
			psc.id = i;
			players_controllers.Add (psc);
		}

		for (int i = 0; i < 4; i++) {
			align_icons [i].sprite = MainActivity.getInstance ().icons.icon_characters[MainActivity.getInstance ().players_align[i]];
		}

		hide ();
	}

	/// <summary>
	/// Update players icons and states
	/// </summary>
	void SetSlotsStates()
	{

		for(int i = 0; i < Params.NUM_MAX_PLAYERS; i++)
		{
			PlayerSlotController psc = players_controllers [i];
			// Slots beyond the number of character icons keep their current avatar sprite.
			if (i < MainActivity.getInstance ().icons.icon_characters.Length) {
				psc.avatar_icon.sprite = MainActivity.getInstance ().icons.icon_characters [i];
			}

			// State is read by the slot's id: 0 locks it, 1 offers it for purchase, 2 makes it
			// normal; any other value leaves the slot as it was.
			int state_slot = int.Parse (AppPlayerPrefs.getValue ("players_state_" + psc.id,AppPlayerPrefs.PARAM_TYPE.INT));


			if(state_slot==0)
			{
				psc.changeTo ("lock");
			}
			if(state_slot==1)
			{
				psc.changeTo ("buy");
			}

			if(state_slot==2)
			{
				psc.changeTo ("normal");
			}

		}

	}

	public void changeAlign(int id_align)
	{
		if (align != id_align) {
			position1.GetComponent<Animator> ().SetTrigger ("Pressed");
			position2.GetComponent<Animator> ().SetTrigger ("Pressed");
			position3.GetComponent<Animator> ().SetTrigger ("Pressed");
			position4.GetComponent<Animator> ().SetTrigger ("Pressed");
		}
		align = id_align;

		// Alignment 2, for example, stacks positions 1 and 2 at x -200 (y 105 and -105), centers
		// position 3 and puts position 4 at x 190; the highlight sits 10 units above the chosen
		// button.
		if(id_align==1)
		{
			position1.anchoredPosition = new Vector2 (-200, 0);
			position2.anchoredPosition = new Vector2 (0, 105);
			position3.anchoredPosition = new Vector2 (0, -105);
			position4.anchoredPosition = new Vector2 (170, 0);	

			align_btn_background.anchoredPosition = align1_btn_pos.anchoredPosition + new Vector2(0,10);
		}
		if(id_align==2)
		{
			position1.anchoredPosition = new Vector2 (-200, 105);
			position2.anchoredPosition = new Vector2 (-200, -105);
			position3.anchoredPosition = new Vector2 (0, 0);
			position4.anchoredPosition = new Vector2 (190, 0);	

			align_btn_background.anchoredPosition = align2_btn_pos.anchoredPosition + new Vector2(0,10);
		}
		if(id_align==3)
		{
			position1.anchoredPosition = new Vector2 (-200, 0);
			position2.anchoredPosition = new Vector2 (0, 0);
			position3.anchoredPosition = new Vector2 (170, 105);
			position4.anchoredPosition = new Vector2 (170, -105);	

			align_btn_background.anchoredPosition = align3_btn_pos.anchoredPosition + new Vector2(0,10);

		}
		SoundManagerActivity.getInstance ().PlaySound (SoundManagerActivity.ButtonLight, 0, false,0.4f);

		// Any id is stored, even one outside 1 to 3 that left the layout unchanged.
		AppPlayerPrefs.recordValue ("align", id_align.ToString (), AppPlayerPrefs.PARAM_TYPE.INT);

	}


	public void checkDrop(int id_player)
	{
		Vector3 pos = Input.mousePosition;
		// Each of the four targets is tested separately with a 50-unit radius, and a hit updates
		// the icon and the stored alignment slot and plays a sound.
		if (Vector3.Distance (pos, position1.transform.position) < 50) {
			Debug.Log ("Drop 1");
			align_icons[0].sprite = MainActivity.getInstance ().icons.icon_characters[id_player];
			MainActivity.getInstance ().setPlayerAlign (id_player,0);
			SoundManagerActivity.getInstance ().PlaySound (SoundManagerActivity.ButtonLight, 0, false,0.4f);

		}

		if (Vector3.Distance (pos, position2.transform.position) < 50) {
			Debug.Log ("Drop 2");
			align_icons[1].sprite = MainActivity.getInstance ().icons.icon_characters[id_player];
			MainActivity.getInstance ().setPlayerAlign (id_player,1);
			SoundManagerActivity.getInstance ().PlaySound (SoundManagerActivity.ButtonLight, 0, false,0.4f);
		}
		if (Vector3.Distance (pos, position3.transform.position) < 50) {
			Debug.Log ("Drop 3");
			align_icons[2].sprite = MainActivity.getInstance ().icons.icon_characters[id_player];
			MainActivity.getInstance ().setPlayerAlign (id_player,2);
			SoundManagerActivity.getInstance ().PlaySound (SoundManagerActivity.ButtonLight, 0, false,0.4f);
		}

		if (Vector3.Distance (pos, position4.transform.position) < 50) {
			Debug.Log ("Drop 4");
			align_icons[3].sprite = MainActivity.getInstance ().icons.icon_characters[id_player];
			MainActivity.getInstance ().setPlayerAlign (id_player,3);
			SoundManagerActivity.getInstance ().PlaySound (SoundManagerActivity.ButtonLight, 0, false,0.4f);

		}
	}

	public void UpdateGuardian()
	{
		// A stored "0" under guardian_state_8 hides the guardian frame, the icon's parent;
		// otherwise it shows the icon for id_guardian.
		if (AppPlayerPrefs.getValue ("guardian_state_" + 8, AppPlayerPrefs.PARAM_TYPE.INT) == "0") {
			guardian_icon.transform.parent.gameObject.SetActive (false);
		} else {
			guardian_icon.transform.parent.gameObject.SetActive (true);
			guardian_icon.sprite = MainActivity.getInstance ().icons.icon_characters [MainActivity.getInstance ().id_guardian];
		}
	}
}

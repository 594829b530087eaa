/*
 * Handles touches on an inventory item slot: a release within 0.2 seconds of the press opens the
 * item description, while holding longer and moving spawns an enlarged copy that follows the
 * pointer and is destroyed on release. Every release also asks ItemsGUI to check for a drop.
 */
using UnityEngine;

public class ItemSlot : MonoBehaviour
{
	bool b_pressed;
	float pressed_time;
	Vector3 pressed_ini_pos;

	public GameObject counter;
	public GameObject background;

	public int id = 1;
	public ItemsGUI Items_GUI;
	public ItemDescriptionGUI ItemDescription_GUI;

	public bool b_drag;

	void Awake()
	{
		// Awake also runs on the copies made in Update, so their counter and background are set
		// before Update hides them.
		counter = this.transform.GetChild (2).gameObject;
		background = this.transform.GetChild (0).gameObject;	
	}


	public void OnDown()
	{
		b_pressed = true;
		pressed_time = Time.time;
		pressed_ini_pos = Input.mousePosition;

	}

	public void OnUp()
	{
		Debug.Log ("HOLAA");

		if (b_pressed && (Time.time-pressed_time)<0.2f) {
			ItemDescription_GUI.showItem (id);
		}

		Items_GUI.checkDrop (id);

		b_pressed = false;

	}

	void Update()
	{
		if (b_pressed && (Time.time-pressed_time)>0.2f && Vector3.Distance(Input.mousePosition,pressed_ini_pos)>2) {
			GameObject go = Instantiate (this.gameObject);
			go.transform.SetParent (this.transform.parent.parent.parent);
			go.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
			go.GetComponent<ItemSlot> ().b_drag = true;
			go.GetComponent<ItemSlot> ().counter.SetActive (false);
			go.GetComponent<ItemSlot> ().background.SetActive (false);
			b_pressed = false;

		}
		if (b_drag) {
			transform.position = Input.mousePosition;

			if(Input.GetMouseButtonUp(0))
			{
				Destroy (this.gameObject);
			}
		}
	}
}

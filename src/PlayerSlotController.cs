using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A character slot of the team screen. Its children "lock", "buy" and "normal" show its state. An
/// owned ("normal") slot can be dragged: the copy follows the pointer and the release drops the
/// character on the team position under it.
/// </summary>
public class PlayerSlotController : MonoBehaviour
{
	bool b_pressed;
	bool b_owned;
	Vector3 pressed_ini_pos;

	public int id;
	public Image avatar_icon;
	public TeamGUI Team_GUI;

	public bool b_drag;

	public void changeTo(string state)
	{
		b_owned = state == "normal";
		transform.FindChildByName("lock").gameObject.SetActive(state == "lock");
		transform.FindChildByName("buy").gameObject.SetActive(state == "buy");
		// The buy button on each slot buys that slot's character.
		transform.FindChildByName("buy").GetComponent<BuyCharacterBtn>().id_character = id;
		transform.FindChildByName("normal").gameObject.SetActive(b_owned);
	}

	public void OnDown()
	{
		b_pressed = b_owned;
		pressed_ini_pos = Input.mousePosition;
	}

	public void OnUp()
	{
		if (b_owned) {
			Team_GUI.checkDrop (id);
		}
		b_pressed = false;
	}

	void Update()
	{
		// Moving more than 2 pixels while pressed spawns one drag copy of the slot.
		if (b_pressed && Vector3.Distance(Input.mousePosition, pressed_ini_pos) > 2) {
			GameObject go = Instantiate (this.gameObject);
			go.transform.SetParent (this.transform.parent.parent);
			go.GetComponent<PlayerSlotController> ().b_drag = true;
			b_pressed = false;
		}
		if (b_drag) {
			transform.position = Input.mousePosition;

			if (Input.GetMouseButtonUp(0)) {
				Destroy (this.gameObject);
			}
		}
	}
}

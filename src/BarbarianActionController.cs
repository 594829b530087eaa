/*
 * Hurt box for an attack: while the owning character is in ATTACK, a character of the other side
 * entering the trigger is put into its hit state with the owner's attack damage.
 */
using UnityEngine;

public class BarbarianActionController : MonoBehaviour {

	public GameObject GO_parent;
	PlayerController player_controller;
	void Start () {
	
	}

	void OnTriggerEnter(Collider col )
	{
		// The owner is looked up once, on the first contact, from the parent of GO_parent.
		if (player_controller == null)
		{
			player_controller =GO_parent.transform.parent.GetComponent<PlayerController>();
		}


		if (player_controller.player_state == PlayerController.State.ATTACK)
		{
			if ((col.gameObject.tag == "Player" && !player_controller.b_player) || (col.gameObject.tag == "Oponents" && player_controller.b_player))
			{ 
				if (col.gameObject.GetComponent<PlayerController>())
					col.gameObject.GetComponent<PlayerController>().changeStateTo(PlayerController.State.HIT, player_controller.ATTACK_DAMAGE);
				
				if (col.gameObject.GetComponent<ExtraController>())
					col.gameObject.GetComponent<ExtraController>().changeStateTo(ExtraController.State.HIT, player_controller.ATTACK_DAMAGE);
	
			}

		}
	}
}

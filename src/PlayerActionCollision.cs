/*
 * Trigger volume on a child of a player object that works through the parent's PlayerController.
 * Touching the ball hands it to that player. Touching a player of the other side either lands a
 * hit while attacking or, when the player is not being controlled, may start an attack.
 */
using UnityEngine;

public class PlayerActionCollision : MonoBehaviour {
    
    PlayerController player_controller;

    // Use this for initialization
    void Start () {
        // Start caches the parent's PlayerController for Update and for every trigger call.
        player_controller = transform.parent.GetComponent<PlayerController>();        
    }
	
	// Update is called once per frame
	void Update () {
        // While controlling a player who does not hold the ball, the collider flips every frame,
        // so it is active only on alternate frames; in every other case it stays on.
        if (player_controller.player_state == PlayerController.State.CONTROLLING && player_controller.ball.player_owner != player_controller)
            GetComponent<Collider>().enabled = !GetComponent<Collider>().enabled;
        else
            GetComponent<Collider>().enabled = true;
    }

    void OnTriggerEnter(Collider other){
        if (other.gameObject.name == "Ball") {            
            other.GetComponent<BallController>().takeBall(player_controller);
        } else if (player_controller.player_state == PlayerController.State.ATTACK && other.GetComponent<PlayerController>() != null) {
            if (other.GetComponent<PlayerController>().b_player != player_controller.b_player
                && !other.GetComponent<PlayerController>().isPlayerLocked()
                && !MainActivity.getInstance().players_data[player_controller.id_player].isStaticAttack()
                ) {              

                // The struck player is turned to the attacker's facing direction before entering
                // the HIT state with ATTACK_DAMAGE.
                other.transform.forward = transform.parent.forward;

                other.GetComponent<PlayerController>().changeStateTo(PlayerController.State.HIT, player_controller.ATTACK_DAMAGE);
                SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.attack1, 0, false, 0.3f);
            }

        } else if (player_controller.player_state != PlayerController.State.CONTROLLING && other.GetComponent<PlayerController>() != null) {
            if (other.GetComponent<PlayerController>().b_player != player_controller.b_player
                && !other.GetComponent<PlayerController>().isPlayerLocked()
                && !player_controller.isPlayerLocked()
                && player_controller.current_mana >= player_controller.ATTACK_MANA 
                && Random.Range(0, 3) == 0){ //1 in 3 chance of attack

                player_controller.changeStateTo(PlayerController.State.ATTACK, 0);

            }
        }        
    }
}

/*
 * Trigger zone for a guardian's attack, reading its state from the ExtraController on the parent.
 * While attacking, it damages opposing players and guardians that enter; otherwise an opposing
 * player entering starts an attack. A golem also strikes a ball that enters and fires it forward
 * after a short delay.
 */
using UnityEngine;
using System.Collections;

public class ExtraActionCollision : MonoBehaviour {

	ExtraController extra_controller;

	/// <summary>
	/// Set while a golem shot is pending, so every trigger is ignored for those 0.2 s.
	/// </summary>
	bool b_shooting=false;

	void Start(){
		extra_controller=transform.parent.GetComponent<ExtraController>();
	}

	void OnTriggerEnter(Collider other){


		if(b_shooting){
			return;
		}

		if(extra_controller.extra_state==ExtraController.State.ATTACK){
			if(other.gameObject.tag=="Player" || other.gameObject.tag=="Oponents"){

				// Opponents are found by comparing b_player flags; locked players are skipped, and
				// the victim is turned along the guardian's forward before entering HIT.
				if(other.GetComponent<PlayerController>()!=null && other.GetComponent<PlayerController>().b_player!=extra_controller.b_player){
					if(other.GetComponent<PlayerController>() && !other.GetComponent<PlayerController>().isPlayerLocked()){
						other.transform.forward=transform.parent.forward;
						other.GetComponent<PlayerController>().changeStateTo(PlayerController.State.HIT,extra_controller.ATTACK_DAMAGE);
					}
				}

				if(other.GetComponent<ExtraController>()!=null && other.GetComponent<ExtraController>().b_player!=extra_controller.b_player){
					other.transform.forward=transform.parent.forward;
					other.GetComponent<ExtraController>().changeStateTo(ExtraController.State.HIT,extra_controller.ATTACK_DAMAGE);
				}
			}
		}else if(other.GetComponent<PlayerController>()!=null && other.GetComponent<PlayerController>().b_player!=extra_controller.b_player){
			if(extra_controller.extra_state!=ExtraController.State.ATTACK && !other.GetComponent<PlayerController>().isPlayerLocked()){
				extra_controller.changeStateTo(ExtraController.State.ATTACK,0);
				// A plant turns toward the player, then keeps only its yaw so it stays upright.
				if(extra_controller.extra_type==ExtraController.type.PLANT){
					extra_controller.transform.LookAt(other.transform.position);
					extra_controller.transform.localEulerAngles=new Vector3(0,extra_controller.transform.localEulerAngles.y,0);
				}
			}
		}
		//shoot



		if(extra_controller.extra_type==ExtraController.type.GOLEM){
			if(other.name=="Ball"){				
				extra_controller.changeStateTo(ExtraController.State.ATTACK,0);
				b_shooting=true;
				StartCoroutine(waitForShoot(other.gameObject));
			}
		}
	}

	IEnumerator waitForShoot(GameObject other){
		yield return new WaitForSeconds(0.2f);
		
		b_shooting=false;
		// The ball is freed before being shot, then given a shot of 10 and 10 plus the big-shot
		// effect.
		other.GetComponent<BallController>().freeBall();
		if(extra_controller.extra_type==ExtraController.type.GOLEM){
			other.GetComponent<BallController>().shootBall(transform.forward,10,10,false);
			other.GetComponent<BallController>().bigShoot();
		}
	}
}

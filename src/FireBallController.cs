/*
 * Projectile that flies forward for up to 3 seconds, damaging the first opposing player or
 * guardian it touches, then returns to the pool and leaves a hit effect.
 */
using UnityEngine;

public class FireBallController : MonoBehaviour {

	float ini_time;
	float LifeTime=3;

	public bool b_player;

	public int damage;



	void OnEnable(){
		// Reset on every enable, because pooled instances are reused.
		ini_time=Time.time;
	}
	

	// Update is called once per frame
	void Update () {
		if(Time.time-ini_time>LifeTime){
			destroyBall();
		}
		// Moves about 5 units per second along its forward axis.
		transform.position=Vector3.MoveTowards(transform.position,transform.position + transform.forward*10,Time.smoothDeltaTime*5);
	}

	void OnTriggerEnter(Collider col){

		// A player's ball (b_player true) reacts only to "Oponents" tags, an opponent's ball only
		// to "Player" tags.
		if((col.gameObject.tag=="Player" && !b_player) || (col.gameObject.tag=="Oponents" && b_player)){
			if(col.gameObject.GetComponent<PlayerController>()){
				col.gameObject.GetComponent<PlayerController>().changeStateTo(PlayerController.State.HIT,damage);
			}
			if(col.gameObject.GetComponent<ExtraController>()){
				col.gameObject.GetComponent<ExtraController>().changeStateTo(ExtraController.State.HIT,damage);
			}
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Fireimpact,0,false,0.3f);
			destroyBall();

		}
	}


	void destroyBall(){
		PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("FireHit"),transform.position,new Quaternion(),2,true,-1);
		PoolManager.Despawn(gameObject);
	}


}

using UnityEngine;

public class IceBallController : MonoBehaviour {
	
	float ini_time;
	float LifeTime=3;
	
	public bool b_player;
	public int damage;
	
	
	
	/// <summary>
	/// Pooled, so the lifetime clock restarts on each spawn.
	/// </summary>
	void OnEnable(){
		ini_time=Time.time;
	}
	
	
	// Update is called once per frame
	void Update () {
		if(Time.time-ini_time>LifeTime){
			destroyBall();
		}
		transform.position=Vector3.MoveTowards(transform.position,transform.position + transform.forward*10,Time.smoothDeltaTime*5);
	}
	
	void OnTriggerEnter(Collider col){
		
		// Only the other side's tags count: players and guardians get frozen, and the ball is
		// spent on any matching tag.
		if((col.gameObject.tag=="Player" && !b_player) || (col.gameObject.tag=="Oponents" && b_player)){
			if(col.gameObject.GetComponent<PlayerController>()){
				col.gameObject.GetComponent<PlayerController>().Frozen(damage);
			}else if(col.gameObject.GetComponent<ExtraController>()){
				col.gameObject.GetComponent<ExtraController>().Frozen(damage);
			}
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Iceimpact,0,false,0.3f);
			destroyBall();

		}
	}
	
	
	void destroyBall(){
		PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("IceHit"),transform.position,new Quaternion(),2,true,-1);
		PoolManager.Despawn(gameObject);
	}
	
	
}

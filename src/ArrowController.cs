/*
 * Moves a pooled projectile straight ahead and returns it to the pool after three seconds, or when
 * it touches a character of the other side, which it puts into the hit state with its damage.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour {

	float LifeTime = 3f;
	float ini_time;
	public bool b_player;
	public int damage;


	void OnEnable () {
	
		// Timing from OnEnable restarts the lifetime each time the pool reuses the arrow.
		ini_time = Time.time;
	}
	



	void Update () 
	{
		if(Time.time - ini_time > LifeTime)
		{
			destroyProjectile();
		}

		transform.position = Vector3.MoveTowards(transform.position, transform.position + transform.forward*10f, Time.smoothDeltaTime*15f);
	}


	void OnTriggerEnter(Collider col )
	{

		if ((col.gameObject.tag == "Player" && !b_player) || (col.gameObject.tag == "Oponents" && b_player))
		{
			if (col.gameObject.GetComponent<PlayerController>())
				col.gameObject.GetComponent<PlayerController>().changeStateTo(PlayerController.State.HIT, damage);
			
			if (col.gameObject.GetComponent<ExtraController>())
				col.gameObject.GetComponent<ExtraController>().changeStateTo(ExtraController.State.HIT,damage);

			destroyProjectile();
		}
	}
		

	void destroyProjectile()
	{
		PoolManager.Despawn(gameObject);
		
	}
}

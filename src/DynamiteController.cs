/*
 * Pooled projectile that explodes after three seconds, or on touching a target of the chosen side,
 * then plays a sound, spawns an explosion effect and returns itself to the pool.
 */
using UnityEngine;

public class DynamiteController : MonoBehaviour 
{
    private float ini_time;
    public bool b_player;
    public int damage;
    private float LifeTime = 3.0f;

	void OnEnable()
	{
		// The timer restarts on every enable because pooled objects are reused rather than
		// recreated.
		ini_time = Time.time;
	}

	void Update ()
    {
		if (Time.time - ini_time > LifeTime)
			destroyDynamite ();
	}

	void OnTriggerEnter (Collider col)
	{
		// b_player picks the target tag: true hits "Player", false hits "Oponents", and every
		// other collider is ignored.
		if ((col.gameObject.tag == "Player" && b_player) || (col.gameObject.tag == "Oponents" && !b_player))
        {
			if (col.gameObject.GetComponent<PlayerController> ())
            {
				col.gameObject.GetComponent<PlayerController> ().changeStateTo (PlayerController.State.HIT, 50);
				// Turns the hit target to a random yaw between 0 and 360 degrees.
				col.transform.Rotate(new Vector3(0.0f , Random.Range(0,360), 0.0f));
			}
			destroyDynamite ();
		}
	}

    private void destroyDynamite()
    {
        SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.explosion1, 0.0f, false, 0.3f);
        PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Goal_explosion"), transform.position, default(Quaternion), 2, true, -1);
        // Despawning gives this object back to the pool, so the next OnEnable starts a fresh
        // timer.
        PoolManager.Despawn(gameObject);
    }
}

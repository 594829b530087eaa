/*
 * Keeps the ball either held, following its owner's ball_position with kinematic physics, or free
 * under physics, and tracks a pass counter from 0 to 4 that grows while one side keeps the ball.
 * takeBall decides whether a touching player may take it and updates the counter, and shootBall
 * frees it and launches it harder as the counter rises. Update decays the counter, shows it
 * through particle size and the extra tail, and keeps the ball inside the field.
 */
using UnityEngine;
using System.Collections;

public class BallController : MonoBehaviour {

	Rigidbody my_rigidbody;
	Collider my_collider;
	public PlayerController player_owner;
	public Vector3 ini_position;
	public GameObject shadow;

	public GameObject extra_tail;

	public int pass_cnt = 0;

	bool b_passing = false;
	float time_last_pass;
	bool b_take_ball = false;

	public ParticleSystem particle_intensity;

	bool last_ball_player = true;


	void Start () 
	{
		ini_position = transform.position;
	
		my_rigidbody = GetComponent<Rigidbody>();

		my_collider = GetComponent<Collider>();

		extra_tail.SetActive(false);
	}


	void OnEnable()
	{	
		shadow.SetActive(true);
		
		// OnDisable shrinks the ball to 0.1, so each enable grows it back to 2.14 over half a
		// second.
		LeanTween.scale(gameObject, new Vector3(2.14f, 2.14f, 2.14f), 0.5f).setEase(LeanTweenType.easeOutElastic);
	} 

	void OnDisable()
	{
		if (shadow != null)
			shadow.SetActive(false);

		transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
	} 

	public void takeBall(PlayerController player_controller)
	{ 
		// Set for one second after a change of owner, so the ball can't switch hands again at
		// once.
		if (b_take_ball)
			return;
		
		if (player_controller.isPlayerLocked() && player_controller.player_state != PlayerController.State.ATTACK)
			return;

		if (player_controller.b_smoke)
			return;

		if (player_owner != null)
		{
			if (player_controller.b_player != player_owner.b_player)
			{
				// Integer Random.Range excludes the upper bound, so 1 or 2 out of 0..2 refuses,
				// and a steal from the other side succeeds one time in three.
				if ( Random.Range(0, 3) > 0)
				{
					return;
				}
			}
		}

		if (b_passing && player_controller.player_state != PlayerController.State.CONTROLLING)
			return;

		if (player_owner != null)
			if (player_owner.b_pre_pass || player_owner.b_pre_shoot)
				return;

		if (Time.time - time_last_pass > 1.5f)
			pass_cnt = 0;

		time_last_pass = Time.time;

		// A free ball or a taker on the opponents' side goes here; a player-side taker of an owned
		// ball goes to the else branch and takes it in the air.
		if (player_owner == null || player_controller.b_player == false)
		{
			


			if (player_owner != null)
			{
				// Refuses while the counter is 3 or more and the holder's side differs from the
				// side of the last recorded take.
				if (player_owner.b_player != last_ball_player && pass_cnt >= 3)
				{
					return;
				}
			}
			
			if (player_owner != null)
			{
				StartCoroutine(takeBallWait());
			}
				

			
			my_rigidbody.isKinematic = true;

			player_owner = player_controller;

			if (player_controller.b_player == false)
				player_controller.changeStateTo(PlayerController.State.OPONENT_GET_BALL);


			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.tackle, 0f, false, 0.2f);

			// The counter rises when the same side takes the ball again and falls when the side
			// changes, then is clamped to 0..4; three player-side takes in a row from 0 give 1, 2,
			// 3.
			if (player_owner.b_player)
			{
				if (last_ball_player)
				{
					pass_cnt++;
				}
				else
				{
					pass_cnt--;
				}
			}
			else
			{
				if (!last_ball_player)
				{
					pass_cnt++;
				}
				else
				{
					pass_cnt--;
				}
			}

			last_ball_player = player_owner.b_player;

			pass_cnt = Mathf.Clamp(pass_cnt, 0, 4);

		}
		//Control the ball in the air
		else
		{
			// The previous holder goes back to automatic movement while the new one controls the
			// ball.
			player_owner.changeStateTo(PlayerController.State.MOVE_AUTOMATIC);
			player_controller.changeStateTo(PlayerController.State.CONTROLLING);

			player_owner = player_controller;

			StartCoroutine(takeBallWait());

			if (player_owner.b_player)
			{
				if (last_ball_player)
				{
					pass_cnt++;
				}
				else
				{
					pass_cnt--;
				}
			}
			else
			{
				if (!last_ball_player)
				{
					pass_cnt++;
				}
				else
				{
					pass_cnt--;
				}
			}

			last_ball_player = player_owner.b_player;

			pass_cnt = Mathf.Clamp(pass_cnt, 0, 4);
		}



	}

	IEnumerator takeBallWait()
	{ 
		b_take_ball = true;

		yield return new WaitForSeconds(1f);

		b_take_ball = false;
	}

	public void freeBall()
	{ 
		my_rigidbody.isKinematic = false;
		player_owner = null;
		// Clearing the lock here lets the next take happen right after a shot.
		b_take_ball = false;

	}

	public void shootBall(Vector3 shoot_direction, float force, float y_desviation, bool _b_passing = false)
	{

		int sound_rand = Random.Range(0,5);

		if (sound_rand == 0)
		{
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.pass1, 0f, false, 0.3f);
		}
		else if (sound_rand == 1)
		{
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.pass2, 0f, false, 0.3f);
		}
		else if (sound_rand == 2)
		{
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.kick1, 0f, false, 0.3f);
		}
		else if (sound_rand == 3)
		{
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.kick2, 0f, false, 0.3f);
		}
		else
		{
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.kick3, 0f, false, 0.3f);
		}


		freeBall();

		// A counter of 0 keeps the force, 2 doubles it and 4 triples it.
		force = force*(pass_cnt/2f + 1f);

		if (pass_cnt >= 3)
		{
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.SuperKick, 0f, false, 0.3f);
		}

		b_passing = _b_passing;


		if (_b_passing)
		{
			// While b_passing is set, takeBall only lets a CONTROLLING player take the ball; it
			// clears after one second.
			StartCoroutine(DisablePassing());
		}


		// y_desviation is used directly as vertical speed and is not scaled by force.
		my_rigidbody.velocity = new Vector3(shoot_direction.x*force, y_desviation, shoot_direction.z*force);
		my_rigidbody.AddTorque(new Vector3(Random.Range(-1000.0f, 1000f), Random.Range(-1000.0f, 1000f), Random.Range(-1000.0f, 1000f)));
	}

	IEnumerator DisablePassing()
	{
		yield return new WaitForSeconds(1f);

		b_passing = false;
	}

	void Update()
	{

		if (transform.position.y < 0)
		{
			transform.position = new Vector3(transform.position.x, 1, transform.position.z);
		}

		if (player_owner !=  null)
		{
			transform.position = player_owner.ball_position.position;

			my_rigidbody.isKinematic = true;
		}
		else
		{
			my_rigidbody.isKinematic = false;
		}


		if (player_owner != null)
		{
			transform.Rotate(new Vector3(1f,0f,0f) );
		}

		// Each second without a take lowers the counter by one, so a full counter of 4 fades to 0
		// in about four seconds.
		if (Time.time - time_last_pass > 1f)
		{
			time_last_pass = Time.time;
			pass_cnt--;

			pass_cnt = Mathf.Clamp(pass_cnt, 0, 4);
		}

		// Counter 0 gives size 1, 1 gives 2, and 2 or more gives 3.
		particle_intensity.startSize = Mathf.Clamp(pass_cnt+1, 0, 3);

		if (pass_cnt > 3)
			extra_tail.SetActive(true);
		else
			extra_tail.SetActive(false);

		float x = Mathf.Clamp(transform.position.x, -12, 12);

		float z = Mathf.Clamp(transform.position.z, -18, 18);

		transform.position = new Vector3(x, transform.position.y , z);
	}


	public void ResetPosition()
	{
		transform.position = ini_position;
	}

	public void bigShoot()
	{ 
		// With the collider off for 0.3 seconds, nothing touches the ball right after this shot.
		my_collider.enabled = false;

		StartCoroutine(enableCollider());
	}

	IEnumerator enableCollider()
	{ 
		yield return new WaitForSeconds(0.3f);
		my_collider.enabled = true;
	}
}

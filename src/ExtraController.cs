/*
 * Drives a summoned creature of one of four kinds: it appears with an animation at a place chosen
 * by its kind, then each LateUpdate it chases the ball or its holder, attacks, falls when hit, or
 * waits while frozen. Golems, ghosts and plants ignore hits. Damage lowers stamina, which sets the
 * bar width and the run speed and destroys the creature at zero; with a saved setting on,
 * AutoDeath drains stamina over time as well.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ExtraController : MonoBehaviour {

	public enum State {MOVE_AUTOMATIC,OPONENT_GET_BALL,OPONENT_TO_BALL,ATTACK,HIT,DEATH};

	public State extra_state;

	public float SPEED_MAX = 6f;
	float SPEED_MIN = 3f;
	private Vector3 moveDirection = Vector3.zero;

	/// <summary>
	/// NonSerialized keeps these out of the Inspector, so the code defaults apply; Start lowers
	/// plant attack damage to 5.
	/// </summary>
	[System.NonSerialized]
	public int ATTACK_DAMAGE = 25; 
	[System.NonSerialized]
	public int DEFEND_DAMAGE = 5;

	int STAMINA_MAX = 200;  

	public Image stamina_bar;
	public Image stamina_background;
	public Color32 color1, color2;

	CharacterController character_controller;
	public Transform ball_position;
	public BallController ball;
	public Animation anim;
	public GameObject shadow;

	int current_stamina;

	bool b_start_sequence = true;


	public bool b_player = true;
	public float current_speed;

	float FROZEN_TIME = 5f;

	float frozen_ini;



	public enum type {GOLEM,PLANT,CACTUS,GHOST};
	public type extra_type;

	MatchController match_controller;

	float time_sequence;

	Vector3 ini_position;
	Quaternion ini_rotation;
	float x_random;
	float y_random;


	float x_peso = 1f;

	Vector3 ini_position_random_offset = Vector3.zero;

	GameObject ice_block;
	bool b_frozen =  false;



	void Start () 
	{
		stamina_bar.color = color1;

		stamina_background.color = color2;

		shadow.SetActive(true);

		RestoreStamina();

		current_speed = SPEED_MAX;

		character_controller = GetComponent<CharacterController>(); 


		// The leading slash finds root objects with these names in the scene.
		ball = GameObject.Find("/Ball").GetComponent<BallController>();
		match_controller = GameObject.Find("/MatchController").GetComponent<MatchController>();



		if (extra_type == type.PLANT)
		{ 
			ATTACK_DAMAGE = 5;
		}

	}

	void OnEnable()
	{

		if (extra_type == type.CACTUS || extra_type == type.GHOST)
		{
			// Integer Random.Range excludes the maximum, so x falls in -6..5.
			if (b_player)
	            transform.position = new Vector3(Random.Range(-6,6), 0f, Random.Range(0, 15));
			else
				transform.position = new Vector3(Random.Range(-6,6), 0f, Random.Range(0, -15));
		}
		else if (extra_type == type.PLANT)
		{
			// Integer Random.Range(-1,1) gives -1 or 0, so the plant appears up to one unit off
			// the ball and is then kept inside x -6..6 and z -15..15.
			transform.position = new Vector3(ball.transform.position.x + Random.Range(-1,1), 0f, ball.transform.position.z + Random.Range(-1,1));
			
			transform.position = new Vector3(Mathf.Clamp(transform.position.x, -6, 6), 0f, Mathf.Clamp(transform.position.z, -15, 15));
		}


		PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Box_explosion"), transform.position, Quaternion.Euler(-90f,0f,0f), 2 ,true);

		anim.Play("Appear");

		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Spell2, 0f, false, 0.5f);

		// The drain starts only when the stored value is not the string 0.
		if (AppPlayerPrefs.getValue("guardian_state_8", AppPlayerPrefs.PARAM_TYPE.INT) != "0")
			StartCoroutine(AutoDeath());
	}

	void LateUpdate () {


		if (anim.IsPlaying("Appear"))
		{
			return;
		}

		if (b_frozen)
		{ 

			// A freeze lasts FROZEN_TIME seconds from Frozen; afterwards the idle animation runs
			// again and the ice block goes back to the pool.
			if (Time.time - frozen_ini < FROZEN_TIME)
			{
				return;
			}

			b_frozen = false;
			anim["Idle"].speed = 1f;
			PoolManager.Despawn(ice_block);
			ice_block = null;
		}

		if (extra_state == State.ATTACK)
        {
			if (extra_type == type.CACTUS)
			{
				// The lunge slows as the animation plays: at normalizedTime 0.75 it moves at a
				// quarter of current_speed.
				character_controller.Move(transform.forward*Time.deltaTime*current_speed*(1 - anim["Attack01"].normalizedTime));
			}

			if (!anim.IsPlaying("Attack01"))
			{
				changeStateTo(State.MOVE_AUTOMATIC);
			}
        }
		else if(extra_state == State.HIT)
        { 

			if (anim.IsPlaying("Fall"))
			{
				character_controller.Move(transform.forward*Time.deltaTime*current_speed*(1 - anim["Fall"].normalizedTime));
			}
			else
			{
				StartCoroutine(WakeUpFromHit());
			}
        }
        else if (extra_state == State.MOVE_AUTOMATIC)
        {
			if (!ball.gameObject.activeSelf)
			{
				anim.CrossFade("Idle");
				return;
			}
			
			// A cactus moves only while the other side holds the ball, and a ghost only while its
			// own side does; these checks also make sure ball.player_owner is set before the
			// destination below uses it.
			if (extra_type == type.CACTUS)
			{
				if (ball.player_owner == null || (b_player && ball.player_owner.b_player || !b_player && !ball.player_owner.b_player))
	            {
	                anim.CrossFade("Idle");
	                return;
	            }
			}

			if (extra_type == type.GHOST)
			{
				if (ball.player_owner == null || (b_player && !ball.player_owner.b_player || !b_player && ball.player_owner.b_player))
	            {
	                anim.CrossFade("Idle");
	                return;
	            }	
			}


			// Every three seconds, or after any state change, new x_random and y_random values are
			// drawn.
			if (b_start_sequence)
			{
				b_start_sequence = false;

				time_sequence = Time.time;
				y_random = Random.Range(-5,5)/10f;

				x_random = x_peso*Random.Range(1,10)/20f;
			}

			if (Time.time - time_sequence > 3)
			{
				b_start_sequence = true;
			}

			Vector3 destination;

			if (extra_type==type.GOLEM || extra_type == type.PLANT)
			{
				destination = ball.transform.position;
			}
			else if (extra_type == type.GHOST ) 
			{
				destination = ball.player_owner.transform.position;
			}
			else
			{
				destination = ball.player_owner.transform.position;
			}


			// Only z is clamped, to the span between the match's two area markers.
			destination = new Vector3(destination.x,destination.y, Mathf.Clamp(destination.z, match_controller.area1.position.z, match_controller.area2.position.z));

			Vector3 direction = destination - transform.position;

			// Normalizing before y is dropped leaves a flat vector of length up to 1, shorter when
			// the target is well above or below, and that length picks Run, Walk or Idle below.
			direction = direction.normalized;

			direction = new Vector3(direction.x, 0f, direction.z);


			if (extra_type == type.GOLEM)
			{ 
				direction = new Vector3(Mathf.Clamp(direction.x, -2.5f, 2.5f),0f,0f);
			}

			Quaternion last_direction = transform.rotation;

			transform.LookAt(destination);
			// Keeps only the yaw of the look rotation, so the creature stays upright.
			transform.localEulerAngles =  new Vector3(0f,transform.localEulerAngles.y,0f);



			if (extra_type != type.PLANT)
			{
				// Blends from last frame's rotation for a smooth turn; a plant skips this, so it
				// faces the target at once but never moves.
				transform.rotation = Quaternion.Lerp(last_direction,transform.rotation,10*Time.deltaTime);



				if (direction.magnitude > 0.1f)
					anim.CrossFade("Run");
				else if (direction.magnitude > 0.05f)
					anim.CrossFade("Walk");
				else
					anim.CrossFade("Idle");


				character_controller.Move(direction*Time.deltaTime*current_speed);
			}
			else
			{
				anim.CrossFade("Idle");
			}

        }

		transform.localPosition = transform.localPosition - new Vector3(0f,transform.localPosition.y,0f);

		if (extra_type == type.GOLEM)
		{
			if (b_player)
				transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, -2.5f, 2.5f), transform.localPosition.y, 15.6f);
			else
				transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, -2.5f, 2.5f), transform.localPosition.y, -15.6f);
		}

		// Flips the collider each frame, so it is enabled on every other frame.
		ball_position.GetComponent<Collider>().enabled = !ball_position.GetComponent<Collider>().enabled;

	}

	IEnumerator WakeUpFromHit()
	{
		// Ends early if the state leaves HIT, so the copies started on later frames end with it.
		float ini_time = Time.time;
		while (Time.time - ini_time < 1.5f && extra_state == State.HIT)
		{
			yield return new WaitForEndOfFrame();
		}

		shadow.SetActive(true);

		if (extra_state == State.HIT)
		{
			changeStateTo(State.MOVE_AUTOMATIC);
		}
	}

	public void changeStateTo(State _state, int damage = 0)
	{ 

		// DEATH is final, and no further change is accepted.
		if (extra_state == ExtraController.State.DEATH)
		{
			return;
		}

		if (extra_type == type.GOLEM || extra_type == type.GHOST || extra_type == type.PLANT)
		{
			if (_state == State.HIT)
			{
				return;
			}
		}

		State last_state = extra_state;


		extra_state = _state;

        if (_state == State.ATTACK)
        {
			changeToAttack();
        }
		else if (_state == State.HIT)
		{
			changeToHit(damage);
		}
		else if (_state == State.DEATH)
		{
			changeToDeath();
		}


		b_start_sequence = true;
	}


    void changeToAttack()
    {
		if (extra_type == type.GHOST)
		{
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.ghost, 0f, false, 0.4f);
		}
		else
		{
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.attack1, 0f, false, 0.4f);
		}

        anim.Stop();
        anim.Play("Attack01");
		// Double speed halves the attack's length, and LateUpdate leaves ATTACK once the animation
		// stops.
		anim["Attack01"].speed = 2f;
    }
	void changeToHit(int damage)
    {
		if (ball.player_owner == this)
		{
			ball.player_owner = null;
		}
		
		shadow.SetActive(false);
        // The ball holder point stays inactive for one second through enableCollision.
        ball_position.gameObject.SetActive(false);

		anim.Stop();
        anim.Play("Fall");
		anim["Fall"].speed = 2f;

		StartCoroutine(enableCollision());

		// DEFEND_DAMAGE is taken off each hit: a 25 damage hit costs 20 stamina, so 200 drops to
		// 180.
		RestStamina(damage - DEFEND_DAMAGE);
    }

	void changeToDeath()
    {
		PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Death_explosion"), transform.position, Quaternion.Euler(90f,0f,0f), 2 ,true);

		Destroy(gameObject);
    }

	IEnumerator enableCollision()
    {
        yield return new WaitForSeconds(1f);
        ball_position.gameObject.SetActive(true);

    }

	public void RestoreStamina()
	{
		current_stamina = STAMINA_MAX;

		UpdateStamina();
	}

	public void RestStamina(int stamina_pt)
	{
		current_stamina -= stamina_pt;

		current_stamina = Mathf.Clamp(current_stamina, 0, STAMINA_MAX);

		UpdateStamina();

		if (current_stamina == 0)
		{
			changeStateTo(State.DEATH);
		}
	}

	public void UpdateStamina()
	{
		stamina_bar.GetComponent<RectTransform>().sizeDelta = new Vector2(1.2f*getStaminaVal(),0.2f);
		// With the defaults, half stamina (0.5) gives a bar 0.6 wide and a speed of 3 + 3*0.5 =
		// 4.5.
		current_speed = SPEED_MIN + (SPEED_MAX - SPEED_MIN)*getStaminaVal();
	}

	float getStaminaVal()
	{ 
		// The float cast avoids integer division, which would give 0 for anything below full.
		return current_stamina/(float)STAMINA_MAX;
	}

	public bool isPlayerLocked()
	{
		if (extra_state == State.HIT)
			return true;

		if (extra_state == State.DEATH)
		{
				return true;
		}

		if (b_frozen)
		{
			return true;

		}

		return false;
	}
	public void Frozen(int damage)
	{
		// Only one freeze at a time: calling this while the ice block exists does nothing, and
		// deals no damage.
		if (ice_block == null)
		{
			frozen_ini = Time.time;

			b_frozen = true;

			ice_block = PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("IceBlock"), transform.position, new Quaternion(), 2 ,true);

			anim.Play("Idle");
			anim["Idle"].speed = 0f;

			if (ball.player_owner == this)
			{
				ball.player_owner = null;
			}

			RestStamina(damage- DEFEND_DAMAGE);
		}
	}

	IEnumerator AutoDeath()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);

			// Five stamina per second empties a full 200 in 40 seconds; changeToDeath then
			// destroys the object, which ends this loop.
			current_stamina = Mathf.Clamp(current_stamina - 5, 0, STAMINA_MAX);

			UpdateStamina();

			if (current_stamina == 0)
			{
				changeToDeath();
			}

		}
	}
}

/*
 * Drives one footballer of either team. setModel loads its model and turns the roster stats in
 * MainActivity's player data into speed, shot, mana, stamina and placement values. LateUpdate then
 * runs a per-frame state machine: it reads cross-platform input for the selected human player,
 * chases or carries the ball for the others, and plays idle, celebration, return-to-origin and
 * balloon phases. State changes go through changeStateTo, which charges mana for attacks, applies
 * hit damage and resets the shot-charging flags; DEATH and BALLOON block it and are left only
 * through Rebirth or the balloon coroutine. Coroutines time projectile spawns, wake-up, pass
 * catching, time-scale restore and mana regeneration, while goal and match-end events from
 * MatchController push players into VICTORY or DEFEAT.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;

public class PlayerController : MonoBehaviour {
    //////////////////////////////////////////////
    public enum State {RESTING=0, GO_ORIGIN, CONTROLLING, MOVE_AUTOMATIC, CELEBRATION, SAD, OPONENT_GET_BALL, OPONENT_TO_BALL,
    ATTACK, HIT, VICTORY, DEFEAT, DEATH, BALLOON} // For states visualization in inspector only
    /// <summary>
    /// Current behaviour state read each frame by LateUpdate. It is changed through changeStateTo,
    /// except in Rebirth and BallonCoroutine, which assign it directly because changeStateTo
    /// ignores calls while in DEATH or BALLOON.
    /// </summary>
    public State player_state;
    /// <summary>
    /// Inspector-set starting state captured in Start; GO_ORIGIN uses it to decide whether the
    /// player returns to MOVE_AUTOMATIC or CONTROLLING after reaching its spot.
    /// </summary>
    private State player_ini_state;

    public enum type {DEFENSE, MIDDLE, FORWARD} // For states visualization in inspector only
    /////////////////////////////////////////////
    private Vector3 moveDirection = Vector3.zero;
    /// <summary>
    /// Kept out of serialization so an inspector value cannot replace the default of 10. setModel
    /// uses that default as the top of its speed formula before overwriting it with the player's
    /// real maximum.
    /// </summary>
    [System.NonSerialized]
    public float SPEED_MAX = 10.0f;
    /// <summary>
    /// Floor for current_speed: UpdateStamina interpolates from here to SPEED_MAX by stamina
    /// fraction, and setModel never lets the AI maximum drop below it.
    /// </summary>
    private float SPEED_MIN = 3.0f;
    private float MIN_SHOOT_FORCE = 10.0f;
    /// <summary>
    /// Starts as the upper reference for the Control formula in setModel and then holds the
    /// player's real maximum; a charged shot that reaches it fires on its own.
    /// </summary>
    private float MAX_SHOOT_FORCE = 15.0f;
    /// <summary>
    /// Random spread around the goal aim on a shot, shrinking from 3 at Control 0 to 0 at Control
    /// 10.
    /// </summary>
    private float SHOOT_GOAL_DESV = 2.0f;
    /// <summary>
    /// A shot is aimed at the goal only when the goal is within this many degrees of the facing
    /// direction and within SHOOT_GOAL_DISTANCE; otherwise it goes straight ahead.
    /// </summary>
    private float SHOOT_GOAL_ANGLE = 30.0f;
    private float SHOOT_GOAL_DISTANCE = 8.0f;
    /// <summary>
    /// Base damage of 25 is raised by the Attack stat in setModel; projectiles receive the final
    /// value in WaitForProjectile.
    /// </summary>
    [System.NonSerialized]
    public int ATTACK_DAMAGE = 25;
    /// <summary>
    /// Mana charged per attack; changeStateTo refuses the attack when current_mana is below it.
    /// </summary>
    [System.NonSerialized]
    public int ATTACK_MANA = 20;
    private int MANA_MAX = 100;
    /// <summary>
    /// Subtracted from every incoming hit or freeze damage before stamina is reduced, so hits
    /// weaker than this do not hurt.
    /// </summary>
    [System.NonSerialized]
    public int DEFEND_DAMAGE = 5;
    private int STAMINA_MAX = 100;
    /// <summary>
    /// Seconds spent in DEATH before Rebirth; setModel lowers it to 10 for skeleton-type models.
    /// </summary>
    private float DEATH_TIME = 15.0f;
    /// <summary>
    /// Seconds LateUpdate stays frozen after Frozen is called.
    /// </summary>
    private float FROZEN_TIME = 5.0f;

    public Image stamina_bar;
    public Image stamina_background;
    public Image skull;
    public Image mana_bar;
    public GameObject death_canvas;
    public Color32 color1;
    public Color32 color2;

    /// <summary>
    /// Role set in the inspector or by setModel's alignment rules; it selects ball_offset and
    /// x_peso.
    /// </summary>
    public type player_type;
    private CharacterController character_controller;

    /// <summary>
    /// Child transform used as the ball-catch zone. Its BoxCollider is widened while waiting for a
    /// pass, its object is hidden for a second after each kick, and projectiles spawn from its
    /// position.
    /// </summary>
    public Transform ball_position;
    public BallController ball;
    public Animation anim;
    public GameObject shadow;
    public GameObject sand_particles;

    public ParticleSystem dust;
    public ParticleSystem smoke;
    public GameObject speed_particle;
    public bool b_smoke = false;

    /// <summary>
    /// Control stat copied from player data for other classes to read; this class only sets it.
    /// </summary>
    public int player_control;
    private int current_stamina;
    /// <summary>
    /// Mana pool capped at MANA_MAX, spent by attacks and refilled by AutoMana.
    /// </summary>
    public int current_mana;
    /// <summary>
    /// Speed used by the stamina-dependent Move calls; UpdateStamina lowers it as stamina drops.
    /// </summary>
    public float current_speed;

    /// <summary>
    /// Time.time when DEATH began, compared with DEATH_TIME in LateUpdate.
    /// </summary>
    private float death_ini = 0.0f;
    private float frozen_ini = 0.0f;

    /// <summary>
    /// True while the human holds Shoot on the ball; force builds up and time slows until the shot
    /// is released or reaches full force.
    /// </summary>
    public bool b_pre_shoot = false;
    public bool b_pre_pass = false;
    /// <summary>
    /// Charge level between MIN_SHOOT_FORCE and MAX_SHOOT_FORCE. It starts at 1, is clamped up to
    /// the minimum on the first charging frame, and is reset to the minimum by each kick and each
    /// changeStateTo.
    /// </summary>
    private float shoot_force = 1.0f;
    /// <summary>
    /// Width of the pass cone in degrees; a teammate is a pass target only within half of it, 55
    /// degrees, of the facing direction.
    /// </summary>
    private float player_FOV = 110.0f;

    private MatchController match_controller;
    /// <summary>
    /// Start time of the current timed phase in LateUpdate (drift roll, AI decision, celebration);
    /// b_start_sequence asks for it to be restamped.
    /// </summary>
    private float time_sequence = 0.0f;
    private float y_random = 0.0f;
    /// <summary>
    /// Sideways share of automatic movement, re-rolled every three seconds as x_peso times a value
    /// from 0.05 to 0.45.
    /// </summary>
    private float x_random = 0.0f;
    /// <summary>
    /// True for one second after a pass is aimed at this player. Attacks are ignored meanwhile, and
    /// a started shot jumps to full force for a quick first-time shot.
    /// </summary>
    private bool b_waiting_ball = false;
    /// <summary>
    /// When true, the next LateUpdate frame of a timed state stamps time_sequence and rolls its
    /// random values; changeStateTo sets it on each transition.
    /// </summary>
    private bool b_start_sequence = true;
    /// <summary>
    /// Team flag: true for the human side, false for the AI side. It decides input handling, tomb
    /// and model suffix, and goal reactions.
    /// </summary>
    public bool b_player = true;
    /// <summary>
    /// Kickoff spot stored at the end of setModel; GO_ORIGIN runs back to it.
    /// </summary>
    private Vector3 ini_position;
    private Quaternion ini_rotation;
    public GameObject tomb;
    /// <summary>
    /// Pooled ice block shown while frozen; while it is set, Frozen ignores further calls.
    /// </summary>
    private GameObject ice_block;
    public int id_player;
    private bool b_frozen = false;
    private bool b_skeleton = false;

    /// <summary>
    /// Original size of the catch box read in Start, restored after waitBallCoroutine doubles it.
    /// </summary>
    private Vector3 ini_Size_ball_collider = Vector3.zero;
    /// <summary>
    /// Added to the ball position to give the chase target in MOVE_AUTOMATIC. Forwards aim ten
    /// units toward one end along z and defenders toward the other, mirrored between teams.
    /// </summary>
    private Vector3 ball_offset = Vector3.zero;
    /// <summary>
    /// Weight on sideways chase movement: 1 normally, 0.3 for forwards in alignment 2 and defenders
    /// in alignment 3, and 0 for middles, which then chase only along z.
    /// </summary>
    private float x_peso = 1.0f;

    /// <summary>
    /// Extra 0 or 1 unit on x and z, rolled on each GO_ORIGIN so returning players do not all stop
    /// on the same point.
    /// </summary>
    private Vector3 ini_position_random_offset = Vector3.zero;
    public GameObject ref_pos;
    private Vector3 last_position;

    private GameObject balloon = null;
    /// <summary>
    /// State to return to when the balloon ends.
    /// </summary>
    private State prev_ballon_state;
    //////////////////////////////////////////////
    private void OnEnable()
    {
        // Static events; they are unsubscribed in OnDisable so a disabled or destroyed player is
        // not called on a goal or match end.
        MatchController.onGoalAction += GoalReaction;
        MatchController.OnEndMatchAction += EndMatchReaction;
    }
    //////////////////////////////////////////////
    private void OnDisable()
    {
        MatchController.onGoalAction -= GoalReaction;
        MatchController.OnEndMatchAction -= EndMatchReaction;
    }
    //////////////////////////////////////////////
    public void setModel(int id_player_data, int align_id)
    {
        // The model's type name picks the prefab under Resources/Players, with a team suffix added
        // below.
        string name_type = MainActivity.getInstance().players_data[id_player_data].player_type.ToString();
        
        if (name_type == "Skeleton_knight" || name_type == "Skeleton_archer" || name_type == "Skeleton_mage" || name_type == "Death_knight")
        {
            // Skeleton types come back sooner and, in Rebirth, grow slightly stronger each time.
            DEATH_TIME = 10;
            b_skeleton = true;
        }

        if (b_player)
            name_type = name_type + "_t1";
        else
            name_type = name_type + "_t2";

        // The loaded prefab is parented to this object at zero local offset and rotation, so it
        // follows the controller.
        GameObject model = (GameObject)Instantiate(Resources.Load("Players/" + name_type));
        model.transform.SetParent(transform);
        model.transform.localPosition = Vector3.zero;
        model.transform.localEulerAngles = Vector3.zero;

        anim = model.GetComponent<Animation>();
        this.id_player = id_player_data; // pl.ID

        // Temporary role bonus: one stat point is added for players with these ids, and all
        // derived values below use the raised stat. The same point is removed after the stamina
        // block, so the stored data ends unchanged.
        if (this.id_player == 0 || this.id_player == 4) // Defense -> Stamina
            MainActivity.getInstance().players_data[id_player_data].Stamina++; // BOOST PRIZE 
        else if (this.id_player == 2 || this.id_player == 5) // Middle -> Speed
            MainActivity.getInstance().players_data[id_player_data].Speed++;// BOOST PRIZE 
        else if (this.id_player == 1 || this.id_player == 6) // Forward -> Control
            MainActivity.getInstance().players_data[id_player_data].Control++;// BOOST PRIZE 
        else if (this.id_player == 3 || this.id_player == 7) // Goalkeeper -> Attack
            MainActivity.getInstance().players_data[id_player_data].Attack++;// BOOST PRIZE 
        
        // Ini movement speed
        this.SPEED_MAX = this.SPEED_MIN + (MainActivity.getInstance().players_data[id_player_data].Speed / 10.0f) * (this.SPEED_MAX - this.SPEED_MIN);
        // Example for Speed 5: 3 + 0.5 * (10 - 3) = 6.5, then 7.5 for the human team. On the AI
        // side with fewer than 60 crowns it becomes 5.5, never below 3.
        if (b_player) // Human velocity
            this.SPEED_MAX += 1.0f;
        else
        {
            if (MainActivity.getInstance().getNumObject("Crown") < 60) // IA velocity dependent of Crown model and victories
            {
                this.SPEED_MAX -= 1.0f ;
                if (this.SPEED_MAX < this.SPEED_MIN)
                    this.SPEED_MAX = this.SPEED_MIN;
            }
        }
        // current_speed starts at full speed; UpdateStamina later scales it by stamina.
        this.current_speed = this.SPEED_MAX;

        // Ini shoot force
        this.MAX_SHOOT_FORCE = this.MIN_SHOOT_FORCE + (MainActivity.getInstance().players_data[id_player_data].Control / 10.0f) * (this.MAX_SHOOT_FORCE - this.MIN_SHOOT_FORCE);
        // With Control 4, the lines above and below give MAX_SHOOT_FORCE 10 + 0.4 * 5 = 12,
        // deviation 3 - 1.2 = 1.8, aim angle 20 + 16 = 36 degrees and aim distance 4 + 2.4 = 6.4.
        this.SHOOT_GOAL_DESV = 3 - 3 * ( MainActivity.getInstance().players_data[id_player_data].Control / 10.0f);
        this.SHOOT_GOAL_ANGLE = 20.0f + 40.0f * ( MainActivity.getInstance().players_data[id_player_data].Control / 10.0f);
        this.SHOOT_GOAL_DISTANCE = 4.0f + 6.0f * ( MainActivity.getInstance().players_data[id_player_data].Control / 10.0f);
        this.player_control = MainActivity.getInstance().players_data[id_player_data].Control;

        // Ini damage attack
        this.ATTACK_DAMAGE = this.ATTACK_DAMAGE + (int) (2*this.ATTACK_DAMAGE*(MainActivity.getInstance().players_data[id_player_data].Attack / 10.0f));

        // Ranged types hold the ball further forward, which also moves the projectile spawn point,
        // and pay double mana for half damage. Example with Attack 3: damage 25 + 15 = 40 halves
        // to 20, mana 20 doubles to 40, and the cost line below takes 40 - 6 = 34.
        if (MainActivity.getInstance().players_data[id_player_data].player_type == PlayerData.PLAYER_TYPE.Wizard || MainActivity.getInstance().players_data[id_player_data].player_type == PlayerData.PLAYER_TYPE.Elven 
            || MainActivity.getInstance().players_data[id_player_data].player_type == PlayerData.PLAYER_TYPE.Skeleton_mage || MainActivity.getInstance().players_data[id_player_data].player_type == PlayerData.PLAYER_TYPE.Skeleton_archer)
        {
            this.ball_position.localPosition = new Vector3(0.0f,0.25f,1.2f);
            this.ATTACK_MANA *= 2; // Ataques magicos consumen más mana
            this.ATTACK_DAMAGE /= 2;
        }

        // Ini nama cost attack
        this.ATTACK_MANA -= (int)((this.ATTACK_MANA * 0.5f) * (MainActivity.getInstance().players_data[id_player_data].Attack / 10.0f));
        // Attack also raises the mana pool: Attack 3 gives 100 + 30 = 130, and the player starts
        // full.
        this.MANA_MAX += (int) (MANA_MAX * (MainActivity.getInstance().players_data[id_player_data].Attack / 10.0f));
        this.current_mana = MANA_MAX;

        // Ini defend
        this.DEFEND_DAMAGE = 5 + (int)(2.0f * MainActivity.getInstance().players_data[id_player_data].Stamina);
        // Example for Stamina 4: DEFEND_DAMAGE is 5 + 8 = 13 and STAMINA_MAX is 100 + 40 = 140.
        this.STAMINA_MAX = this.STAMINA_MAX + (int) (STAMINA_MAX * (MainActivity.getInstance().players_data[id_player_data].Stamina / 10.0f));

        if (this.id_player == 0 || this.id_player == 4) // Defense -> Stamina
            MainActivity.getInstance().players_data[id_player_data].Stamina--; // BOOST PRIZE 
        else if (this.id_player == 2 || this.id_player == 5) // Middle -> Speed
            MainActivity.getInstance().players_data[id_player_data].Speed--;// BOOST PRIZE 
        else if (this.id_player == 1 || this.id_player == 6) // Forward -> Control
            MainActivity.getInstance().players_data[id_player_data].Control--;// BOOST PRIZE 
        else if (this.id_player == 3 || this.id_player == 7) // Goalkeeper -> Attack
            MainActivity.getInstance().players_data[id_player_data].Attack--;// BOOST PRIZE 

        // Refresh position
        if (this.name =="Player_2")
        {
            // A
            if (align_id == 2)
            {
                // Alignment 2 makes Player_2 a forward; the spot for the AI team is the human spot
                // mirrored through the centre.
                this.player_type = type.FORWARD;

                if (this.b_player)
                    this.transform.position = new Vector3(-7.0f, 0.0f, 5.0f);
                else
                    this.transform.position = new Vector3(7.0f, 0.0f, -5.0f);
            }
            // B
            else if (align_id == 3)
            {
                if (this.b_player)
                    this.transform.position = new Vector3(-2.0f, 0.0f, 8.0f);
                else
                    this.transform.position = new Vector3(2.0f, 0.0f, -8.0f);
            }
        }

        // Player_3 is moved by alignment 2 and moved and made a defender by alignment 3; Player_4
        // is only moved for alignment 3. Other names or alignments keep their scene positions.
        if (this.name == "Player_3")
        {
            // C
            if (align_id == 2)
            {
                if (this.b_player)
                    this.transform.position = new Vector3(2.0f, 0.0f, 8.0f);
                else
                    this.transform.position = new Vector3(-2.0f, 0.0f, -8.0f);
            }
            // D
            else if (align_id == 3)
            {
                this.player_type = type.DEFENSE;

                if (this.b_player)
                    this.transform.position = new Vector3(5.0f, 0.0f, 13.0f);
                else

                    this.transform.position = new Vector3(-5.0f, 0.0f, -13.0f);
            }

        }

        if (this.name == "Player_4")
        {
            // D
            if (align_id == 3)
            {
                if (this.b_player)
                    this.transform.position = new Vector3(-5.0f, 0.0f, 13.0f);
                else
                    this.transform.position = new Vector3(5.0f, 0.0f, -13.0f);
            }
        }
        // Half of LA LIGA - Forwards
        if (this.player_type == type.FORWARD)
        {
            // Forwards aim ten units beyond the ball along z toward one end and defenders ten
            // units toward the other, with the signs swapped between the teams.
            if (this.b_player)
                this.ball_offset = new Vector3(0.0f, 0.0f, -10.0f);
            else
                this.ball_offset = new Vector3(0.0f, 0.0f, 10.0f);

            if (align_id != 2)
                this.x_peso = 1.0f;
            else
                this.x_peso = 0.3f;
        }

        // Half of LA LIGA - Defenses
        if (this.player_type == type.DEFENSE)
        {
            if (this.b_player)
                this.ball_offset = new Vector3(0.0f, 0.0f, 10.0f);
            else
                this.ball_offset = new Vector3(0.0f, 0.0f, -10.0f);

            if (align_id != 3)
                this.x_peso = 1.0f;
            else
                this.x_peso = 0.3f;
        }

        // Half of LA LIGA - Middles
        if (this.player_type == type.MIDDLE)
            this.x_peso = 0.0f;

        // Integer Random.Range excludes its maximum, so this shifts z by -1 or 0.
        this.transform.position = this.transform.position + new Vector3(0.0f, 0.0f, Random.Range(-1,1));

        // Stored after the shift so GO_ORIGIN returns to this exact spot.
        this.ini_position = this.transform.position;
        this.anim.Play("Idle");
    }
    //////////////////////////////////////////////
    void Start () {
        // Start captures rotation and initial state, resets bars and effects, then finds
        // MatchController by scene path.
        this.ini_rotation = this.transform.rotation;
        this.player_ini_state = this.player_state;
        this.stamina_bar.color = color1;
        this.stamina_background.color = color2;
        this.shadow.SetActive(true);
        this.death_canvas.SetActive(false);
        RestoreStamina();
        RestoreMana();
        this.dust.gameObject.SetActive(false);
        this.smoke.gameObject.SetActive(false);
        this.speed_particle.SetActive(false);
        this.sand_particles.SetActive(false);
        this.current_speed = this.SPEED_MAX;
        // AutoMana waits a second before touching match_controller, so the controller found below
        // is already assigned when it first reads it.
        StartCoroutine(AutoMana()); // Auto recover mana ^_^

        // Read before waitBallCoroutine can double the size, so it holds the true original.
        this.ini_Size_ball_collider = this.ball_position.GetComponent<BoxCollider>().size;

        this.character_controller = GetComponent<CharacterController>();
        this.match_controller = GameObject.Find("/MatchController").GetComponent<MatchController>();

        // A player that starts in CONTROLLING becomes the match's selected player.
        if (this.player_state == State.CONTROLLING) // Up high fights
        {
            this.match_controller.selected_player = this;
        }
    }
    //////////////////////////////////////////////
    void LateUpdate () {

        // Frozen
        if (this.b_frozen == true)
        {
            // While frozen, the whole update is skipped, including the final height reset, until
            // FROZEN_TIME has passed.
            if (Time.time - frozen_ini<FROZEN_TIME)
                return;

            this.b_frozen = false;
            // Undoes the zero animation speed set in Frozen.
            this.anim["Idle"].speed = 1.0f;
            PoolManager.Despawn(this.ice_block);
            this.ice_block = null;

        }

        // Death
        if (player_state == State.DEATH)
        {
            // DEATH returns early until DEATH_TIME passes; Rebirth then puts the player straight
            // into MOVE_AUTOMATIC.
            if (Time.time - death_ini < DEATH_TIME)
                return;

            Rebirth();
        }
        // Player controlled
        else if (player_state == State.CONTROLLING)
        {
            // Outside PLAY and TUTORIAL, the human player only idles and ignores input.
            if (this.match_controller.match_state != MatchController.MATCH_STATE.PLAY && this.match_controller.match_state != MatchController.MATCH_STATE.TUTORIAL) // Pause
            {
                this.anim.CrossFade("Idle");
                return;
            }


            // A selection change elsewhere demotes this player to automatic play; the rest of this
            // frame still runs the input code.
            if (this.match_controller.selected_player != this)
                changeStateTo(State.MOVE_AUTOMATIC);

            // Player Pass
            if (this.ball.player_owner == this && CrossPlatformInputManager.GetButtonDown("Pass") && !b_pre_shoot) // Pass for Player Owner (only on player controlling)
            {
                // Holding Pass charges force like a shot; the two charges exclude each other
                // through b_pre_shoot and b_pre_pass.
                this.b_pre_pass = true;

                this.anim.Stop();
                this.anim.Play("Jump0");
                // Restores Time.timeScale to 1 once neither charge flag is set.
                StartCoroutine(ResetTimeScale());
            }

            if (b_pre_pass)
            {
                // Force rises by (MAX - MIN) * 2 per second of scaled time, so from the minimum it
                // reaches full charge after about half a scaled second.
                shoot_force += (MAX_SHOOT_FORCE - MIN_SHOOT_FORCE) * Time.deltaTime * 2.0f;
                shoot_force = Mathf.Clamp(shoot_force, MIN_SHOOT_FORCE, MAX_SHOOT_FORCE);

                // Slow motion while charging: at force 10 of 15 the scale is 1 - 0.667 / 2, about
                // 0.67, and at full force it is 0.5.
                Time.timeScale = 1.0f - (this.shoot_force / MAX_SHOOT_FORCE) / 2;
            }

            if (this.ball.player_owner == this && CrossPlatformInputManager.GetButtonUp("Pass"))
            {
                // Hiding the catch zone stops the ball from being grabbed back at once;
                // enableCollision shows it again after one second.
                this.ball_position.gameObject.SetActive(false);

                // Lift of the pass, random between 2 and half the force; a pass to a teammate adds
                // a tenth of the distance to it.
                float height_force = Random.Range(2, (this.shoot_force / 2));

                float min_angle = 360.0f;
                int min_id = -1;
                Vector3 final_vect = Vector3.zero;
                // Picks the other active player whose direction makes the smallest angle with this
                // player's facing.
                for (int i = 0; i<this.match_controller.players.Length; i++)
                {
                    if (this.match_controller.players[i] != this && this.match_controller.players[i].gameObject.activeSelf)
                    {
                        Vector3 candidate = this.match_controller.players[i].transform.position - this.transform.position;
                        float angle = Mathf.Abs(Vector3.Angle(candidate, this.transform.forward));
                        if (angle < min_angle)
                        {
                            min_angle = angle;
                            min_id = i;
                            final_vect = candidate;
                        }
                    }
                }

                // Only a teammate within 55 degrees of the facing direction gets a directed pass;
                // it is told to expect the ball and turned toward the passer. Otherwise the ball
                // is kicked straight ahead at force 10.
                if (min_angle < this.player_FOV / 2)
                {
                    height_force += final_vect.magnitude/10.0f;
                    this.ball.shootBall(final_vect.normalized, this.shoot_force, height_force, true);
                    // After the pass, the passer drops to automatic play; waitBall on the receiver
                    // can then make it CONTROLLING if it is on the human side.
                    changeStateTo(State.MOVE_AUTOMATIC);
                    this.match_controller.players[min_id].GetComponent<PlayerController>().waitBall(); 
                    this.match_controller.players[min_id].transform.forward = -final_vect; // Look at ball
                    this.transform.forward = final_vect; // Look at player
                }
                else
                {
                    this.ball.shootBall(this.transform.forward, 10.0f, height_force, false);
                }
                StartCoroutine(enableCollision());

                // Reset pass force
                this.shoot_force = MIN_SHOOT_FORCE;
                this.b_pre_pass = false;

            }

            // Player Shoot
            if (this.ball.player_owner == this && CrossPlatformInputManager.GetButtonDown("Shoot") && !b_pre_pass) // Shot for Player Owner (only on player controlling)
            {
                // Pressing Shoot while owning the ball starts a charge; without the ball the same
                // button is an attack, handled below.
                b_pre_shoot = true;
                this.anim.Stop();
                this.anim.Play("Jump0");
                StartCoroutine(ResetTimeScale());
            }

            // Player attack (not player)
            if (this.ball.player_owner != this && CrossPlatformInputManager.GetButtonDown("Shoot"))
            {
                // Attack input only counts during play or tutorial and not while a pass is
                // incoming; changeStateTo can still refuse it for lack of mana.
                if (this.match_controller.match_state == MatchController.MATCH_STATE.PLAY || this.match_controller.match_state == MatchController.MATCH_STATE.TUTORIAL)
                if (!b_waiting_ball)
                    changeStateTo(State.ATTACK);
            }

            if (b_pre_shoot)
            {
                shoot_force += (MAX_SHOOT_FORCE - MIN_SHOOT_FORCE) * Time.deltaTime * 2.0f;
                shoot_force = Mathf.Clamp(shoot_force, MIN_SHOOT_FORCE, MAX_SHOOT_FORCE);

                Time.timeScale = 1.0f - (this.shoot_force / MAX_SHOOT_FORCE) / 2;

                // A receiver with a pass incoming skips the charge: force jumps to the maximum,
                // which fires the shot below in the same frame.
                if (this.b_waiting_ball)
                {
                    this.shoot_force = MAX_SHOOT_FORCE;
                }
            }

            if (this.ball.player_owner == this) // Kick for Player Owner (only on player controlling)
            {
                // A shot fires on release of Shoot or as soon as the charge is full, but only if a
                // charge was started.
                if (CrossPlatformInputManager.GetButtonUp("Shoot") || shoot_force == MAX_SHOOT_FORCE)
                {
                    if (b_pre_shoot)
                    { 
                        this.ball_position.gameObject.SetActive(false);

                        float height_force = Random.Range(2, (this.shoot_force / 2));
                        if (this.b_waiting_ball) // Fast shot
                        {
                            // A first-time shot gets a random lift of 2 to 8 instead of one tied
                            // to force.
                            height_force = Random.Range(2.0f, 8.0f);
                        }

                        // When goal1 is within SHOOT_GOAL_DISTANCE and SHOOT_GOAL_ANGLE, the shot
                        // aims at it with a random offset of up to half SHOOT_GOAL_DESV sideways
                        // and up to SHOOT_GOAL_DESV upward; otherwise it goes straight ahead.
                        Vector3 target =  this.match_controller.goal1.position - this.transform.position; // Vector target
                        float angle = Mathf.Abs(Vector3.Angle(target, this.transform.forward));
                        if (target.magnitude < this.SHOOT_GOAL_DISTANCE && angle<this.SHOOT_GOAL_ANGLE)
                            this.ball.shootBall(target + new Vector3(Random.Range(-this.SHOOT_GOAL_DESV / 2, this.SHOOT_GOAL_DESV / 2),
                                                               Random.Range(0, this.SHOOT_GOAL_DESV), 0.0f).normalized, this.shoot_force, height_force, false);
                        else
                            this.ball.shootBall(this.transform.forward, this.shoot_force, height_force, false);

                        // A full-force shot sets the ball's pass_cnt to 3.
                        if (this.shoot_force == MAX_SHOOT_FORCE) // Full shoot -> Quadruple player block cnt
                            this.ball.pass_cnt = 3;

                        StartCoroutine(enableCollision());

                        // Reset shoot force
                        this.shoot_force = MIN_SHOOT_FORCE;
                        this.b_pre_shoot = false;
                    }
                }
            }

            // Player rotation and controller
            Vector3 move_vect = new Vector3(-CrossPlatformInputManager.GetAxisRaw("Vertical"), 0.0f, CrossPlatformInputManager.GetAxisRaw("Horizontal"));
            // Input axes map vertical to negative x and horizontal to z, and the player turns to
            // face the resulting direction.
            if (move_vect != Vector3.zero) // Player rotation
                this.transform.rotation = Quaternion.LookRotation(move_vect);

            // Movement and run/idle blending pause while charging or while the attack animation
            // plays.
            if (!this.b_pre_shoot && !this.b_pre_pass && !this.anim.IsPlaying("Attack01")) // Animation triggers
            {
                if (move_vect != Vector3.zero) // Player movement
                    this.anim.CrossFade("Run");
                else
                    this.anim.CrossFade("Idle");

                this.character_controller.Move(move_vect * Time.deltaTime * this.current_speed);
            }
        }
        else if (player_state == State.ATTACK)
        {
            // Melee types lunge forward during the attack. Speed falls from three times
            // current_speed to zero as the animation's normalized time goes from 0 to 1.
            if (!MainActivity.getInstance().players_data[this.id_player].isStaticAttack())
                this.character_controller.Move(this.transform.forward * Time.deltaTime * this.current_speed * (1.0f - this.anim["Attack01"].normalizedTime) * 3.0f);

            // changeToAttack disabled this collider at the start of the attack; it is turned back
            // on from the next frame.
            this.ball_position.GetComponent<Collider>().enabled = true;
            if (!this.anim.IsPlaying("Attack01"))
            {
                // When the attack animation ends, the selected human player regains control and
                // everyone else returns to automatic play.
                if (this.b_player && this.match_controller.selected_player == this)
                    changeStateTo(State.CONTROLLING);
                else
                    changeStateTo(State.MOVE_AUTOMATIC);
            }
        }
        else if (player_state == State.HIT)
        {
            // The player slides along its facing direction while the fall plays, slowing to zero
            // at its end; once the fall stops, WakeUpFromHit finishes the recovery.
            if (this.anim.IsPlaying("Fall"))
                this.character_controller.Move(this.transform.forward * Time.deltaTime * this.current_speed * (1.0f - this.anim["Fall"].normalizedTime) * 2.0f);
            else
            {
                StartCoroutine(WakeUpFromHit());
            }
        }
        else if (player_state == State.MOVE_AUTOMATIC) // Move to ball and check points
        {

            // Gaining the ball sends an AI player into carrying mode and a human-side player into
            // manual control.
            if (!this.b_player && ball.player_owner == this) // Oponent get ball
            {
                changeStateTo(State.OPONENT_GET_BALL);
                return;
            }


            if (this.b_player && ball.player_owner == this) // Player controlling
            {
                changeStateTo(State.CONTROLLING);
                return;
            }

            if (this.match_controller.selected_player == this)
            {
                changeStateTo(State.CONTROLLING);
            }

            // While the ball is inactive, the player idles and skips movement.
            if (!this.ball.gameObject.activeSelf) // Game controller is cutting ball
            {
                this.anim.CrossFade("Idle");
                return;
            }
            

            // Refresh random position
            if (b_start_sequence)
            {
                b_start_sequence = false;
                time_sequence = Time.time;
                y_random = Random.Range(-5, 5) / 10.0f;
                // For x_peso 1 this gives 0.05 to 0.45 and for 0.3 it gives 0.015 to 0.135; for
                // middles it is always 0.
                x_random = this.x_peso * Random.Range(1, 10) / 20.0f; 
            }
            // The random values are re-rolled every three seconds.
            if (Time.time - time_sequence > 3.0f)
                b_start_sequence = true;

           
            // Vector correction
            Vector3 target = this.ball.transform.position + this.ball_offset;
            // The target's z is clamped between area1 and area2, so players never chase past those
            // marks.
            target = new Vector3(target.x, target.y, Mathf.Clamp(target.z, this.match_controller.area1.position.z, this.match_controller.area2.position.z));

            Vector3 move_vect = target - this.transform.position;
            move_vect = move_vect.normalized;
            // x is damped by x_random while z keeps its full normalized value, so players mostly
            // track the ball along the pitch length. Example: direction (0.6, 0, 0.8) with
            // x_random 0.2 moves as (0.12, 0, 0.8).
            move_vect = new Vector3(move_vect.x * x_random, 0.0f, move_vect.z); // No axis y

            // Look at ball
            Quaternion rot_ini = this.transform.rotation;
            // LookAt finds the full rotation toward the ball, pitch and roll are dropped, then
            // Lerp turns only part of the way each frame for a smooth turn.
            this.transform.LookAt(this.ball.transform.position);
            this.transform.localEulerAngles = new Vector3(0, this.transform.localEulerAngles.y, 0);
            this.transform.rotation = Quaternion.Lerp(rot_ini, this.transform.rotation, 5.0f * Time.deltaTime);

            //  Animation
            if (move_vect.magnitude > 0.1f)
                this.anim.CrossFade("Run");
            else if (move_vect.magnitude > 0.05f)
                this.anim.CrossFade("Walk");
            else
                this.anim.CrossFade("Idle");

            // Move character
            this.character_controller.Move(move_vect * Time.deltaTime * this.current_speed);
        }
        else if (player_state == State.VICTORY)
        {
            // The victory animation plays for three seconds from entering the state, then the
            // player runs back to its kickoff spot.
            this.anim.CrossFade("Victory");

            // Stop sequence
            if (b_start_sequence)
            {
                b_start_sequence = false;
                time_sequence = Time.time;
            }

            if (Time.time - time_sequence > 3.0f)
                changeStateTo(State.GO_ORIGIN);
        }
        else if (player_state == State.DEFEAT)
        {
            this.anim.CrossFade("Upset");

            // Stop sequence
            if (b_start_sequence)
            {
                b_start_sequence = false;
                time_sequence = Time.time;
            }

            if (Time.time - time_sequence > 3.0f)
                changeStateTo(State.GO_ORIGIN);
        }
        else if (player_state == State.OPONENT_GET_BALL) // Move to ball and check points
        {

            // Losing the ball hands the player back to MOVE_AUTOMATIC, but the dribble below still
            // runs this frame, without a kick or a shot.
            if (this.ball.player_owner != this)
            {
                changeStateTo(State.MOVE_AUTOMATIC);
            }

            // Stop sequence
            if (b_start_sequence)
            {
                b_start_sequence = false;
                time_sequence = Time.time;
                y_random = Random.Range(-5, 5) / 10.0f;
                x_random = this.x_peso * Random.Range(1, 10) / 20.0f;
            }

            // After each 1.5 seconds of carrying, a coin flip decides whether the AI releases the
            // ball; on 0 it passes or kicks, otherwise it keeps running and waits another 1.5
            // seconds.
            if (Time.time - time_sequence > 1.5f && this.ball.player_owner == this)
            {
                b_start_sequence = true;
                // Check if kick or pass ball
                if (Random.Range(0, 2) == 0) // Kick
                {
                    this.ball_position.gameObject.SetActive(false);
                    float height_force = Random.Range(2, (this.shoot_force / 2));

                    // Get nearest player
                    float min_angle = 360.0f;
                    int min_id = -1;
                    Vector3 final_vect = Vector3.zero;
                    // Same nearest-angle search as the human pass, over the AI team's list.
                    for (int i = 0; i < this.match_controller.oponents.Length; i++)
                    {
                        if (this.match_controller.oponents[i] != this) // Exclude own
                        {
                            Vector3 candidate = this.match_controller.oponents[i].transform.position - this.transform.position;
                            float angle = Mathf.Abs(Vector3.Angle(candidate, this.transform.forward));
                            if (angle < min_angle)
                            {
                                min_angle = angle;
                                min_id = i;
                                final_vect = candidate;
                            }
                        }
                    }

                    // A teammate within 55 degrees gets a pass at force 10 to 15 and becomes the
                    // receiver. Otherwise the ball is kicked forward with force between
                    // MIN_SHOOT_FORCE and MAX_SHOOT_FORCE - 5.
                    if (min_angle < this.player_FOV / 2)
                    {     
                            Debug.Log("Pasamos a " + this.match_controller.oponents[min_id].name);
                            this.ball.shootBall(final_vect.normalized, Random.Range(MIN_SHOOT_FORCE, MIN_SHOOT_FORCE + 5.0f), height_force, false);
                            changeStateTo(State.MOVE_AUTOMATIC);
                            this.match_controller.oponents[min_id].GetComponent<PlayerController>().waitBall(); // Select possible player
                            this.match_controller.oponents[min_id].transform.forward = -final_vect; // Look at ball
                            this.transform.forward = final_vect; // Look at player            
                    }
                    else
                    {
                        this.ball.shootBall(this.transform.forward, Random.Range(MIN_SHOOT_FORCE, MAX_SHOOT_FORCE - 5.0f), height_force, false);
                    }
                    StartCoroutine(enableCollision());
                }
            }

            Vector3 target_goal; // Target goal
            // With z more than two units past area2, the carrier heads for area2's position;
            // otherwise it runs toward goal2. The facing below always turns toward goal2.
            if (this.transform.position.z > this.match_controller.area2.transform.position.z + 2)
                target_goal = this.match_controller.area2.transform.position;
            else
                target_goal = this.match_controller.goal2.transform.position;

            Vector3 target = target_goal - this.transform.position;

            // Within 4 units of that target the carrier, if it still holds the ball, shoots ahead
            // at a random force.
            if (target.magnitude < 4 && this.ball.player_owner == this)  // Auto fast shot 
            {
                shoot_force = Random.Range(MIN_SHOOT_FORCE, MAX_SHOOT_FORCE);
                this.ball_position.gameObject.SetActive(false);
                float height_force = Random.Range(2, (this.shoot_force / 2));
                this.ball.shootBall(this.transform.forward, shoot_force, height_force, false);
                changeStateTo(State.MOVE_AUTOMATIC);
                StartCoroutine(enableCollision());
            }

            target = target.normalized;
            target = new Vector3(target.x, 0.0f, target.z); // No axis y

            // Look at goal
            Quaternion rot_ini = this.transform.rotation;
            this.transform.LookAt(this.match_controller.goal2.transform.position);
            this.transform.localEulerAngles = new Vector3(0, this.transform.localEulerAngles.y, 0);
            this.transform.rotation = Quaternion.Lerp(rot_ini, this.transform.rotation, 5.0f * Time.deltaTime);

            // Trigger animation
            this.anim.CrossFade("Run");

            // Move to goal
            this.character_controller.Move(target * Time.deltaTime * this.current_speed);
        }
        else if (player_state == State.OPONENT_TO_BALL) // Move to ball and check points
        {
            // Enable collisions of ball alwasy
            this.ball_position.GetComponent<BoxCollider>().enabled = false;
            this.ball_position.GetComponent<BoxCollider>().enabled = true;

            ///////////////////////////////////////////////////////////////


            // Vector correction
            Vector3 target = this.ball.transform.position;
            // Chases straight at the ball, with no offset or sideways damping.
            Vector3 move_vect = target - this.transform.position;
            move_vect = move_vect.normalized;
            move_vect = new Vector3(move_vect.x, 0.0f, move_vect.z); // No axis y

            // Look at ball
            Quaternion rot_ini = this.transform.rotation;
            this.transform.LookAt(this.ball.transform.position);
            this.transform.localEulerAngles = new Vector3(0, this.transform.localEulerAngles.y, 0);
            this.transform.rotation = Quaternion.Lerp(rot_ini, this.transform.rotation, 5.0f * Time.deltaTime);

            //  Animation
            this.anim.CrossFade("Run");

            // Move character
            this.character_controller.Move(move_vect * Time.deltaTime * this.current_speed);

        }
        else if (this.player_state == State.RESTING)
        {
            this.anim.CrossFade("Idle");
        }
        else if (player_state == State.BALLOON)
        {
            this.anim.CrossFade("Idle");
            // Rises at 5 units per second until 3 units up. The height reset at the end of
            // LateUpdate skips this state, so the player stays aloft until the balloon ends.
            if (this.transform.localPosition.y < 3.0f)
                this.character_controller.Move(new Vector3(0.0f,1.0f,0.0f) * Time.deltaTime * 5.0f);
        }
        else if (player_state == State.GO_ORIGIN)
        {
            // Zero radius lets returning players run through each other; enableRadius restores 0.5
            // once the match is not paused.
            this.GetComponent<CharacterController>().radius = 0.0f;
            this.anim.CrossFade("Run");

            // Runs back at a fixed 12 units per second, independent of stamina.
            Vector3 target = this.ini_position + this.ini_position_random_offset - this.transform.position;
            target = target.normalized; // Vector correction
            target = new Vector3(target.x, 0.0f, target.z); // No axis y

            // Look at origin
            this.transform.LookAt(this.ini_position+this.ini_position_random_offset);
            this.transform.localEulerAngles = new Vector3(0, this.transform.localEulerAngles.y, 0);

            // Move to origin
            this.character_controller.Move(target * Time.deltaTime * 6.0f * 2);

            // Within one unit of the spot, the rotation snaps back, the arrival is counted and the
            // player returns to its starting mode.
            if (Vector3.Distance(this.transform.position, this.ini_position + this.ini_position_random_offset) < 1.0f)
            {
                // Full radius (exclude walls activation)
                StartCoroutine(enableRadius());

                this.transform.rotation = this.ini_rotation;
                this.match_controller.player_in_positions_cnt++;
                // Players that started automatic go back to MOVE_AUTOMATIC; the others ask for
                // CONTROLLING, which only the human side keeps.
                if (player_ini_state == State.MOVE_AUTOMATIC)
                    changeStateTo(State.MOVE_AUTOMATIC);
                else if (this.player_state != State.DEATH)
                    changeStateTo(State.CONTROLLING);
                else
                    StartCoroutine(waitChangeSelectedPlayer());
            }
        }

        /////////////////////////////////////////////////////////////////////////////
        // Run-Sand Particles animation
        if (anim.IsPlaying("Run"))
            this.sand_particles.SetActive(true);
        else
            this.sand_particles.SetActive(false);
        /////////////////////////////////////////////////////////////////////////////
        // Restore y pos
        if(this.player_state!=State.BALLOON)
            this.transform.localPosition -= new Vector3(0.0f, this.transform.localPosition.y, 0.0f);
    }
    /////////////////////////////////////////////////////////////////////////////
    IEnumerator enableRadius()
    {
        // Waits out a PAUSE, so the radius stays zero until the match state changes.
        while (this.match_controller.match_state == MatchController.MATCH_STATE.PAUSE) // Pause match (before ending)
            yield return new WaitForEndOfFrame();
        this.GetComponent<CharacterController>().radius = 0.5f;
    }
    /////////////////////////////////////////////////////////////////////////////
    IEnumerator WakeUpFromHit()
    {
        float ini_time = Time.time;
        // Waits up to 1.5 seconds, ending early if another state took over.
        while (Time.time - ini_time < 1.5f && this.player_state == State.HIT)
        {
            yield return new WaitForEndOfFrame();
        }
        this.shadow.SetActive(true);
        // Only a player still in HIT is sent back to control or automatic play, so a death or
        // other change during the wait is not overridden.
        if (this.player_state == State.HIT)
        {
            if (this.match_controller.selected_player == this)
                changeStateTo(State.CONTROLLING);
            else
                changeStateTo(State.MOVE_AUTOMATIC);
        }
    }
    /////////////////////////////////////////////////////////////////////////////
    public void EnableSmoke(bool _b_smoke)
    {
        this.b_smoke = _b_smoke;
        if (b_smoke)
            this.smoke.gameObject.SetActive(true);
        else
            this.smoke.gameObject.SetActive(false);
    }
    /////////////////////////////////////////////////////////////////////////////
    public void waitBall()
    {
        // Called on the receiver by the passer.
        StartCoroutine(waitBallCoroutine());
    }
    /// <summary>
    /// Started with each charge; each running copy sets the time scale back to 1 only after both
    /// charge flags are cleared.
    /// </summary>
    private IEnumerator ResetTimeScale()
    {
        while (b_pre_shoot || b_pre_pass)
        {
            yield return new WaitForEndOfFrame();
        }
        Time.timeScale = 1.0f;
    }
    private IEnumerator waitBallCoroutine()
    {
        this.b_waiting_ball = true;
        // Doubling the catch box for one second makes the incoming pass easier to take.
        Vector3 new_size = this.ini_Size_ball_collider * 2;
        this.ball_position.GetComponent<BoxCollider>().size = new_size;

        // A human-side receiver takes control unless a human-side player still owns the ball. An
        // AI receiver gets CONTROLLING stored without being selected, and the next line moves it
        // to MOVE_AUTOMATIC when it does not own the ball.
        if (this.ball.player_owner == null || !this.ball.player_owner.b_player)
            changeStateTo(State.CONTROLLING);
              
        if (this.b_player == false && this.ball.player_owner != this)
            changeStateTo(State.MOVE_AUTOMATIC);


        yield return new WaitForSeconds(1.0f);

        this.b_waiting_ball = false;
        this.ball_position.GetComponent<BoxCollider>().size = this.ini_Size_ball_collider;
    }
    /////////////////////////////////////////////////////////////////////////////
    public void changeStateTo(State _state, int damage = 0)
    {
        // DEATH and BALLOON cannot be left through this method; Rebirth and BallonCoroutine assign
        // the state directly.
        if (this.player_state == State.DEATH || player_state == State.BALLOON)
            return;

        // Kept so a refused attack can restore the previous state.
        State ini_state = this.player_state;
        this.player_state = _state;

        if (_state == State.ATTACK) // Mana rest
        {
            // Example: with 30 mana and an attack cost of 34, the attack is refused and the human
            // side hears the no-mana sound. The state and charge flags stay as they were.
            if (this.current_mana >= ATTACK_MANA)
            {
                changeToAttack();
                RestMana(ATTACK_MANA); // Return cant
            }
            else
            {
            
                if (this.b_player)
                    SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.no_mana);
                this.player_state = ini_state;
                return;
            }
        }
        else if (_state == State.HIT)
        {
            // changeToHit may call RestStamina, which can call this method again with DEATH; that
            // inner call wins because the state is already HIT when it runs.
            changeToHit(damage); // Stamina rest
        }
        
        else if (_state == State.CONTROLLING) // Controlling force
        {
            // AI players return here with the state already set to CONTROLLING and without the
            // flag resets below. The CONTROLLING branch of LateUpdate then sends them to
            // MOVE_AUTOMATIC because they are not selected.
            if (this.b_player == false)
                return;
            else
                this.match_controller.selected_player = this;
        }

        else if (_state == State.GO_ORIGIN) // Random position
        {
            // Integer Random.Range(0, 2) yields 0 or 1 per axis.
            this.ini_position_random_offset = new Vector3(Random.Range(0,2), 0.0f, Random.Range(0, 2));
        }
        else if (_state == State.DEATH)
            changeToDeath();


        // Each completed transition cancels any charging pass or shot and asks timed states to
        // restart their clock.
        this.shoot_force = MIN_SHOOT_FORCE;
        this.b_pre_pass = false;
        this.b_pre_shoot = false;
        this.b_start_sequence = true;
    }
    /////////////////////////////////////////////////////////////////////////////
    private void changeToAttack()
    {

        // The catch-zone collider is off at the start of the attack; the ATTACK branch of
        // LateUpdate re-enables it on the next frame.
        this.ball_position.GetComponent<Collider>().enabled = false;
        anim.Stop();
        anim.Play("Attack01");
        // Double speed for the attack animation, which the ATTACK state waits on before returning
        // to play.
        anim["Attack01"].speed = 2.0f;

        // The model type decides which projectile is fired after a delay and which sound plays;
        // the remaining types only animate and play a sound.
        if (MainActivity.getInstance().players_data[this.id_player].player_type == PlayerData.PLAYER_TYPE.Wizard) // Shot dependent player characteristics
        {
            SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Spell, 0.0f, false, 0.2f);
            StartCoroutine(WaitForProjectile("IceBall"));
        }
        else if (MainActivity.getInstance().players_data[this.id_player].player_type == PlayerData.PLAYER_TYPE.Skeleton_mage)
        {
            SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Spell, 0.0f, false, 0.2f);
            StartCoroutine(WaitForProjectile("FireBall"));
        }
        else if (MainActivity.getInstance().players_data[this.id_player].player_type == PlayerData.PLAYER_TYPE.Elven || MainActivity.getInstance().players_data[this.id_player].player_type == PlayerData.PLAYER_TYPE.Skeleton_archer)
        {
            StartCoroutine(WaitForProjectile("Arrow"));
            SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.arrow_impact,0.0f,false,0.3f);
        }
        else if (MainActivity.getInstance().players_data[this.id_player].player_type == PlayerData.PLAYER_TYPE.Barbarian)
        {
            // The last child is expected to hold equipment as its first child; switching that
            // object off and on again re-enables it.
            if (this.transform.GetChild(this.transform.childCount - 1) && this.transform.GetChild(this.transform.childCount - 1).GetChild(0)) // Get last child (always equipment)
            {
                this.transform.GetChild(this.transform.childCount - 1).GetChild(0).gameObject.SetActive(false);
                this.transform.GetChild(this.transform.childCount - 1).GetChild(0).gameObject.SetActive(true);
            }

            // Plays extra shootings
            this.anim["Attack01"].speed = 1.0f;
            // Barbarians play the attack a second time at normal speed after the first.
            this.anim.PlayQueued("Attack01");

            SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.remoline, 0.0f, false, 0.3f);

        }
        else if (MainActivity.getInstance().players_data[this.id_player].player_type == PlayerData.PLAYER_TYPE.Zombie)
        {
            SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.voice_crawling);
        }
        else if (MainActivity.getInstance().players_data[this.id_player].player_type == PlayerData.PLAYER_TYPE.Skeleton_knight)
        {
            SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.skeleton1,0.0f,false,0.15f);
        }
        else if (MainActivity.getInstance().players_data[this.id_player].player_type == PlayerData.PLAYER_TYPE.Death_knight)
        {
            SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.skeleton3, 0.0f, false, 0.15f);
        }
    }
    /////////////////////////////////////////////////////////////////////////////
    IEnumerator WaitForProjectile(string projectile_key) // Frame dependent of attack animation
    {
        // Delays line the spawn up with the animation: 0.3 seconds for spells and 0.15 seconds for
        // arrows.
        if (projectile_key == "IceBall" || projectile_key == "FireBall")
            yield return new WaitForSeconds(0.3f); // 0.73 Origin of shoot
        else if (projectile_key == "Arrow")
            yield return new WaitForSeconds(0.15f);
        // Spawned from the pool at the catch-zone position, then pointed along the player's
        // facing.
        GameObject new_projectile = PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName(projectile_key),
                            this.ball_position.position, default(Quaternion), 2, true, -1);
        new_projectile.transform.forward = this.transform.forward;
        // Each projectile type gets the shooter's team flag and final ATTACK_DAMAGE.
        if (projectile_key == "IceBall") // Cast ice ball
        {
            new_projectile.GetComponent<IceBallController>().b_player = this.b_player;
            new_projectile.GetComponent<IceBallController>().damage = this.ATTACK_DAMAGE;

        }
        else if (projectile_key == "FireBall") // Cast fire ball
        {
            new_projectile.GetComponent<FireBallController>().b_player = this.b_player;
            new_projectile.GetComponent<FireBallController>().damage = this.ATTACK_DAMAGE;
        }
        else if (projectile_key == "Arrow") // Cast arrow
        {
            new_projectile.GetComponent<ArrowController>().b_player = this.b_player;
            new_projectile.GetComponent<ArrowController>().damage = this.ATTACK_DAMAGE;
        }
    }
    /////////////////////////////////////////////////////////////////////////////
    private void changeToHit(int damage)
    {
        // A hit player loses the ball.
        if (this.ball.player_owner == this)
            this.ball.player_owner = null;

        this.shadow.SetActive(false);
        this.ball_position.gameObject.SetActive(false);
        anim.Stop();
        anim.Play("Fall");
        anim["Fall"].speed = 2.0f;

        StartCoroutine(enableCollision());
        // Example: a hit of 40 against DEFEND_DAMAGE 13 removes 27 stamina. A hit below the
        // defence gives a negative amount, which adds stamina up to the maximum.
        RestStamina(damage - this.DEFEND_DAMAGE);
    }
    /////////////////////////////////////////////////////////////////////////////
    private void changeToDeath()
    {
        string tomb_number;
        // Human-side players get tomb 2, AI players tomb 1.
        if (b_player)
            tomb_number = "2";
        else
            tomb_number = "1";

        this.tomb = PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Tomb" + tomb_number),
                            this.transform.position, Quaternion.Euler(-90, -90, 0),
                            2, true, -1);
        PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Death_explosion"),
                          this.transform.position, Quaternion.Euler(90, 0, 0), 2, true, -1);

        // The tomb starts at zero scale and springs to its prefab scale over half a second.
        Vector3 scale_ini = this.tomb.transform.localScale;
        this.tomb.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        this.tomb.GetComponent<MeshRenderer>().enabled = true;
        LeanTween.scale(this.tomb, scale_ini, 0.5f).setEase(LeanTweenType.easeSpring);

        // Hiding the model and disabling the catch collider take the player out of play; death_ini
        // starts the DEATH_TIME countdown in LateUpdate.
        this.anim.gameObject.SetActive(false);
        this.ball_position.GetComponent<Collider>().enabled = false;
        this.death_ini = Time.time;
        this.stamina_bar.transform.parent.gameObject.SetActive(false);
        this.shadow.SetActive(true);
        this.death_canvas.SetActive(true);
        sand_particles.SetActive(false);

        // A dead selected player passes selection to another through MatchController.
        if (this.match_controller.selected_player == this) // Auto change player
            this.match_controller.changePlayerSelected();
    }
    /////////////////////////////////////////////////////////////////////////////
    public void Rebirth()
    {
        // Each rebirth makes a skeleton type one point stronger in attack, defence and stamina
        // maximum.
        if (b_skeleton)
        {
            this.ATTACK_DAMAGE += 1;
            this.DEFEND_DAMAGE += 1;
            this.STAMINA_MAX += 1;
        }
        SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.raise,0.0f,false,0.4f);
        RestoreStamina();

        if (this.tomb != null)
        {
            PoolManager.Despawn(this.tomb);
            this.tomb = null;
        }
        this.anim.gameObject.SetActive(true);
        this.ball_position.GetComponent<Collider>().enabled = true;
        // Set directly, since changeStateTo ignores calls while in DEATH.
        this.player_state = State.MOVE_AUTOMATIC;
        this.stamina_bar.transform.parent.gameObject.SetActive(true);
        this.death_canvas.SetActive(false);
        this.sand_particles.SetActive(true);
        RestoreStamina();
    }
    /////////////////////////////////////////////////////////////////////////////
    public void DynamiteAttack()
    {
        // Spawned five units above the player as its child, so it follows the player; its team
        // flag comes from this player.
        GameObject dynamite = PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Dynamite"),
                            this.transform.position, Quaternion.Euler(90, 0, 0), 2, true, -1);
        dynamite.GetComponent<DynamiteController>().b_player = this.b_player;
        dynamite.transform.SetParent(this.transform);
        dynamite.transform.localPosition = new Vector3(0.0f,5.0f,0.0f);
    }
    /////////////////////////////////////////////////////////////////////////////
    public void BalloonAttack()
    {
        // Remembers the state before changeStateTo moves to BALLOON, which then blocks further
        // changes until BallonCoroutine ends it.
        this.prev_ballon_state = this.player_state;
        changeStateTo(State.BALLOON);
        this.shadow.SetActive(false);
        this.balloon = PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Balloon"),
                            this.transform.position, Quaternion.Euler(90, 0, 0), 2, true, -1);
        this.balloon.transform.SetParent(this.transform);
        this.balloon.transform.localPosition = new Vector3(0.0f, 2.73f, 0.0f);
        this.balloon.transform.localEulerAngles = new Vector3(0, 180.0f, 180.0f);

        // The lifted player drops the ball.
        if (this.ball.player_owner == this) // Free ball
            this.ball.freeBall();

        StartCoroutine(BallonCoroutine());
    }
    /////////////////////////////////////////////////////////////////////////////
    IEnumerator BallonCoroutine()
    {
        // The balloon lasts eight seconds. Then an explosion is placed at the balloon and the
        // player is set back.
        yield return new WaitForSeconds(8.0f);
        GameObject explosion = PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Box_explosion"),
                                                this.transform.position, Quaternion.Euler(90, 0, 0), 2, true, -1);
        explosion.transform.position = this.balloon.transform.position;
        if (this.balloon != null)
            Destroy(this.balloon);
        this.shadow.SetActive(true);
        // The direct assignment leaves BALLOON, so changeStateTo, which refuses to leave BALLOON,
        // can then rerun the previous state's entry work.
        this.player_state = this.prev_ballon_state;
        changeStateTo(this.prev_ballon_state);
    }
    /////////////////////////////////////////////////////////////////////////////
    IEnumerator enableCollision()
    {
        // One second without a catch zone keeps the kicker or hit player from grabbing the ball
        // again at once.
        yield return new WaitForSeconds(1.0f);
        this.ball_position.gameObject.SetActive(true);
    }
    /////////////////////////////////////////////////////////////////////////////
    public void RestoreStamina()
    {
        // Filling stamina also resets current_speed to SPEED_MAX through UpdateStamina; a dust
        // puff shows for 1.5 seconds.
        this.current_stamina = STAMINA_MAX;
        UpdateStamina();
        this.dust.gameObject.SetActive(true);
        StartCoroutine(StopEmission());
    }
    /////////////////////////////////////////////////////////////////////////////
    public void RestoreMana()
    {
        // Refills mana to MANA_MAX and shows the same dust puff as RestoreStamina.
        this.current_mana = MANA_MAX;
        UpdateMana();
        this.dust.gameObject.SetActive(true);
        StartCoroutine(StopEmission());
    }
    /////////////////////////////////////////////////////////////////////////////
    IEnumerator StopEmission()
    {
        yield return new WaitForSeconds(1.5f);
        this.dust.gameObject.SetActive(false);
    }
    /////////////////////////////////////////////////////////////////////////////
    public  void RestStamina(int stamina_pt)
    {
        this.current_stamina -= stamina_pt;
        // Clamped to 0 through STAMINA_MAX, so negative amounts heal but never above the maximum;
        // reaching exactly 0 kills the player.
        this.current_stamina = Mathf.Clamp(this.current_stamina, 0, STAMINA_MAX);
        UpdateStamina();

        if (this.current_stamina == 0)
            changeStateTo(State.DEATH);
    }
    /////////////////////////////////////////////////////////////////////////////
    public void RestMana(int mana_pt)
    {
        this.current_mana -= mana_pt;
        // Clamped so mana never drops below 0 or exceeds MANA_MAX.
        this.current_mana = Mathf.Clamp(this.current_mana, 0, MANA_MAX);
        UpdateMana();
    }
    /////////////////////////////////////////////////////////////////////////////
    public void UpdateStamina()
    {
        // Bar width is 1.2 times the stamina fraction, and speed falls linearly with it. Example:
        // 70 of 140 stamina with SPEED_MAX 7.5 gives 3 + 4.5 * 0.5 = 5.25.
        this.stamina_bar.GetComponent<RectTransform>().sizeDelta = new Vector2(1.2f * getStaminaVal(), 0.2f);
        this.current_speed = this.SPEED_MIN + (this.SPEED_MAX - this.SPEED_MIN) * getStaminaVal();
    }
    /////////////////////////////////////////////////////////////////////////////
    public void UpdateMana()
    {
        // Mana bar width is 1.2 times the mana fraction.
        this.mana_bar.GetComponent<RectTransform>().sizeDelta = new Vector2(1.2f * getManaVal(), 0.1f);
    }
    /////////////////////////////////////////////////////////////////////////////
    private float getStaminaVal()
    {
        // Float division, so the fraction lies between 0 and 1.
        return (float)this.current_stamina / (float)STAMINA_MAX;
    }
    /////////////////////////////////////////////////////////////////////////////
    private float getManaVal()
    {
        return (float)this.current_mana / (float)MANA_MAX;
    }
    /////////////////////////////////////////////////////////////////////////////
    public void GoalReaction()
	{
        // In the tutorial every player celebrates.
        if(this.match_controller.match_state == MatchController.MATCH_STATE.TUTORIAL)
        {
            changeStateTo(State.VICTORY);
            return;
        }

        // When last_goal_player is true the human side celebrates and the AI side shows defeat;
        // when it is false the roles swap.
        if (this.match_controller.last_goal_player && this.b_player)
            changeStateTo(State.VICTORY);
        else if (this.match_controller.last_goal_player && !this.b_player)
            changeStateTo(State.DEFEAT);
        else if (!this.match_controller.last_goal_player && !this.b_player)
            changeStateTo(State.VICTORY);
        else if (!this.match_controller.last_goal_player && this.b_player)
            changeStateTo(State.DEFEAT);
    }
    /////////////////////////////////////////////////////////////////////////////
    private void EndMatchReaction()
    {
        // winner 1 is the human side and 2 the AI side; any other value makes every player show
        // defeat.
        if (this.match_controller.winner == 1 && this.b_player)
            changeStateTo(State.VICTORY);
        else if (this.match_controller.winner == 2 && !this.b_player)
            changeStateTo(State.VICTORY);
        else
            changeStateTo(State.DEFEAT);
    }
    /////////////////////////////////////////////////////////////////////////////
    public bool isPlayerLocked() // If player is moving, cant move
    {
        // Locked while hit, lifted, dead, attacking, returning to position or frozen.
        if (this.player_state == State.HIT)
            return true;
        if (this.player_state == State.BALLOON)
            return true;
        if (this.player_state == State.DEATH)
            return true;
        if (this.player_state == State.ATTACK)
            return true;
        if (this.player_state == State.GO_ORIGIN)
            return true;
        if (this.b_frozen)
            return true;

        return false;
    }
    /////////////////////////////////////////////////////////////////////////////
    public void Frozen(int damage)
    {
        // A player already in an ice block ignores further freezes.
        if (this.ice_block == null)
        {
            // Cancels any charge, which lets ResetTimeScale restore normal speed.
            this.b_pre_pass = false;
            this.b_pre_shoot = false;

            this.frozen_ini = Time.time;
            this.b_frozen = true;
            ice_block = PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("IceBlock"),
                                this.transform.position, this.transform.rotation, 2, true, -1);

            // Idle at speed 0 holds the pose; LateUpdate restores speed 1 when the freeze ends.
            this.anim.Play("Idle");
            this.anim["Idle"].speed = 0.0f;

            if (this.match_controller.selected_player == this) // Auto change player
                this.match_controller.changePlayerSelected();

            if (this.ball.player_owner == this) // Oponent free ball
                this.ball.freeBall();

            // Damage is reduced by DEFEND_DAMAGE, as for a hit.
            RestStamina(damage - DEFEND_DAMAGE);
        }
    }
    /////////////////////////////////////////////////////////////////////////////
    IEnumerator waitChangeSelectedPlayer()
    {
        // Waits one frame before MatchController is asked to change the selected player.
        yield return new WaitForEndOfFrame();

        this.match_controller.changePlayerSelected();
    }
    /////////////////////////////////////////////////////////////////////////////
    public IEnumerator AutoMana()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            
            // Mana regenerates 1 per second during play and 5 per second in the tutorial, clamped
            // to MANA_MAX; in other match states it does not regenerate.
            if (this.match_controller.match_state == MatchController.MATCH_STATE.PLAY) // Recover mana every second
            {
                this.current_mana = Mathf.Clamp(this.current_mana + 1, 0, MANA_MAX);
                UpdateMana();
            }
            else if (this.match_controller.match_state == MatchController.MATCH_STATE.TUTORIAL) // Recover mana every second
            {
                this.current_mana = Mathf.Clamp(this.current_mana + 5, 0, MANA_MAX);
                UpdateMana();
            }
        }
    }
    /////////////////////////////////////////////////////////////////////////////
}

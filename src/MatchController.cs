/*
 * Runs one match scene from kickoff to the return to the menu. Start chooses music by scenario,
 * fills players and oponents from the children of the root objects "/Players" and "/Oponents",
 * loads the scenario and then hands over to the tutorial script, the network start or the timed
 * TimeMatch coroutine. Each frame, Update moves the selector and reassigns which local player is
 * controlled and which opponent chases the ball. Goal pauses play and scores, resetBallWait brings
 * the ball back, and EndMatch evaluates the result and loads Menu. match_state is the shared state
 * all of these read and write, and UseItem applies power-ups whose timed coroutines undo their own
 * changes.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;
using System;
using SimpleJSON;


/*  MATCH CONTROLLER  */
/*  Controlador del partido.
 * Gestiona el comienzo del partido, las pausas para organizar jugadas y asignar posiciones, goles, y el final del partido.
 * Tambien gestiona la activacion de power-ups y trampas 
*/


public class MatchController : MonoBehaviour {

	/// <summary>
	/// Raised by EndMatch after EvaluateMatch and before the menu load starts. The event is static,
	/// so handlers stay attached until they remove themselves.
	/// </summary>
	public delegate void OnEndMatch();
	public static event OnEndMatch OnEndMatchAction;

	/// <summary>
	/// Raised by Goal after the ball has been stopped and its owner cleared, but before the score
	/// is updated.
	/// </summary>
	public delegate void OnGoal();
	public static event OnGoal onGoalAction;


	/// <summary>
	/// PLAY is the only state in which Update's control logic runs outside the tutorial. END is
	/// also checked by resetBallWait, TutorialNotify and OnApplicationQuit to avoid acting on a
	/// finished match.
	/// </summary>
	public enum MATCH_STATE {

		START,
		PLAY,
		PAUSE,
		END,
		TUTORIAL

	};

	public GameObject player_selector;

	public GameObject stick_controller;
      
     /// <summary>
     /// Read every frame by Update to place the selector, so it must be set before the first frame.
     /// In this class it is only assigned in tutorial step 15.
     /// </summary>
     public PlayerController selected_player;

	public ExtraManager extra_controller;

	public BallController ball;

	public ScenarioManager scenario_manager;

	public HelpersGUI Helpers_GUI;

	public LoseGUI Lose_GUI;

	public WinGUI Win_GUI;

	public MyCamera cam;

	public StickManager stick_manager;

	public MessageGUI message_GUI;

	public GameObject end_tuto_btn;

	/// <summary>
	/// SetTuto sets this to 3, and TutorialNotify runs the branch matching its value. Steps 3 to 20
	/// form the tutorial script.
	/// </summary>
	public int tuto_step = 1;

	/// <summary>
	/// EvaluateMatch adds this to the win reward together with 50 coins per local goal. For
	/// example, 120 with a 3-1 win pays 120 + 150 = 270.
	/// </summary>
	public int match_coins;

    public Transform area1, area2;

	public Transform center;

    public Transform goal1 , goal2;

    public PlayerController[] players;

    public PlayerController[] oponents;

	/// <summary>
	/// While true, TimeMatch stops decrementing the clock. Only HourGlassEffect sets and clears it.
	/// </summary>
	private bool b_hourglass;

	/// <summary>
	/// Set by EvaluateMatch to 1 for a local win and 2 for a loss. A draw leaves it unchanged.
	/// </summary>
	public int winner;

	int player_pt;

	int oponent_pt;

	/// <summary>
	/// Reset to 0 by Goal. resetBallWait waits until it reaches players.Length + oponents.Length,
	/// or until 5 seconds have passed.
	/// </summary>
	public int player_in_positions_cnt;

	/// <summary>
	/// True when the local team scored the last goal; Goal uses it to decide which score to raise.
	/// </summary>
	public bool last_goal_player;

	public MatchInfoGUI match_GUI;

	public bool b_tuto;

	/// <summary>
	/// Start checks this after b_tuto to choose SetNet over the timed match.
	/// </summary>
	private bool b_net;

	public GameObject tuto_wall;

	public MATCH_STATE match_state;

	/// <summary>
	/// TimeMatch holds the countdown while this is true. Outside the tutorial, TutorialNotify
	/// clears it.
	/// </summary>
	private bool b_waiting_dialog;

	private AsyncOperation async = null; // When assigned, load is in progress.

	/// <summary>
	/// Counts box notifications in tutorial steps 5 and 13. It is reset to 0 whenever its target is
	/// reached.
	/// </summary>
	private int box_count;

	/// <summary>
	/// Counts bat notifications in tutorial steps 8 and 14. It is reset to 0 whenever its target is
	/// reached.
	/// </summary>
	private int bats_count;


	//iniciamos el partido
	void Start () {

		// Scenario 0 is the tutorial. b_tuto decides which of SetTuto, SetNet or TimeMatch runs at
		// the end of Start.
		if (MainActivity.getInstance().id_scenario == 0)
		{
			b_tuto = true;
		}

		// Each scenario id from 0 to 4 gets its own music, and any other id plays none.
		if(MainActivity.getInstance().id_scenario == 0 ){
			SoundManagerActivity.getInstance().PlayMusic(SoundManagerActivity.main_theme,0,true,0.5f);
		}
		else if(MainActivity.getInstance().id_scenario == 1 ){
			SoundManagerActivity.getInstance().PlayMusic(SoundManagerActivity.music_Fortress,0,true,0.5f);
		}
		else if(MainActivity.getInstance().id_scenario == 2 ){
			SoundManagerActivity.getInstance().PlayMusic(SoundManagerActivity.music_Woods,0,true,0.5f);
		}
		else if(MainActivity.getInstance().id_scenario == 3 ){
			SoundManagerActivity.getInstance().PlayMusic(SoundManagerActivity.music_Desert,0,true,0.5f);
		}
		else if(MainActivity.getInstance().id_scenario == 4 ){
			SoundManagerActivity.getInstance().PlayMusic(SoundManagerActivity.music_Graveyard,0,true,0.5f);
		}			
		// Scenario 4 also starts the rain sound, which EndMatch stops.
		if(MainActivity.getInstance().id_scenario == 4 ){
			SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Rain,0,true,0.5f);
		}		

		// Each activity is initialised only if it is not already open, before its data is used for
		// the rosters below.
		if (MainActivity.getInstance().state != Activity.State.OPENED)
			MainActivity.getInstance().init ();

		if (TemplatesActivity.getInstance().state != Activity.State.OPENED)
			TemplatesActivity.getInstance().init ();

		// The leading slash limits Find to root objects. Array order follows child order, so
		// players[0] is the first child of /Players.
		Transform list_p = GameObject.Find ("/Players").transform;

		Transform list_o = GameObject.Find ("/Oponents").transform;

		//iniciamos los jugadores locales y animaciones
		players = new PlayerController[list_p.childCount];

		oponents = new PlayerController[list_o.childCount];

		// The preference is stored as a string and parsed here; int.Parse throws if it is not
		// numeric.
		int align = int.Parse(AppPlayerPrefs.getValue ( "align", AppPlayerPrefs.PARAM_TYPE.INT));

		// The loop is bounded by the local child count but also fills oponents, so /Oponents needs
		// at least as many children as /Players.
		for (int i = 0 ; i < list_p.childCount ; i ++) {

			//configuramos la info de cada jugador local
			players[i] = list_p.GetChild (i).GetComponent<PlayerController>();

			oponents[i] = list_o.GetChild (i).GetComponent<PlayerController>();

			players[i].setModel(MainActivity.getInstance().players_align[i] , align );

			// The integer overload of Random.Range excludes its upper bound, so each opponent gets
			// 1, 2 or 3.
			oponents[i].setModel(MainActivity.getInstance().oponents_align[i],UnityEngine.Random.Range(1,4));
		}

		scenario_manager.loadScenario(MainActivity.getInstance().id_scenario);

		// Both scores start at zero. Goal is the only place they change, apart from tutorial step
		// 20.
		player_pt = 0;

		oponent_pt = 0;

		//segun si es modo tutorial, online u offline el comienzo del partido es distinto
		if (b_tuto) {

			SetTuto ();

		} else if (b_net) {

			SetNet ();

		} else {

			StartCoroutine (TimeMatch());
		}

	}


	//configuramos las acciones segun estado del juego y si el jugador esta mas cerca o lejos
	void Update () {

		//mueve el selector del jugador
		player_selector.transform.position = selected_player.transform.position;

		// The Rotate is applied on top of the rotation copied this frame, so it does not add up
		// from one frame to the next.
		player_selector.transform.rotation = selected_player.transform.rotation;

		player_selector.transform.Rotate(new Vector3(90 , 0,180));

		//si el partido esta en juego cambiamos los agentes del jugador y los oponentes segun su posicion de distancia
		if( match_state == MATCH_STATE.PLAY || b_tuto)
        {
						
			// Control can only be switched while no local player holds the ball, that is, when it
			// is free or an opponent has it.
			if (ball.player_owner == null || !ball.player_owner.b_player) {

				//si soltamos el boton de pass centramos la camara en el nuevo jugador controlado
				if (CrossPlatformInputManager.GetButtonUp ("Pass")) {

					//segun si es tutorial o no
					if (b_tuto) {

						// In the tutorial, control swaps between the two objects named Player_1
						// and Player_2, and the camera follows the new one. Any other name changes
						// nothing.
						if (selected_player.name == "Player_1") {

							players [0].changeStateTo (PlayerController.State.MOVE_AUTOMATIC);

							players [1].changeStateTo (PlayerController.State.CONTROLLING);

							cam.Ball = players [1].gameObject;


						} else if (selected_player.name == "Player_2") {

							players [1].changeStateTo (PlayerController.State.MOVE_AUTOMATIC);

							players [0].changeStateTo (PlayerController.State.CONTROLLING);

							cam.Ball = players [0].gameObject;

						}

					} else {

						// Players 100 units or more from the ball are never chosen. If no unlocked player
						// is nearer, the controlled player does not change.
						float distance = 100;
						// pos stays -1 when no unlocked player is within range. For example,
						// unlocked distances of 40, 120 and 25 give pos = 2.
						int pos = -1;

						for (int i = 0; i < players.Length; i++) {

							if(!players [i].isPlayerLocked()){
								float ball_distance = Vector3.Distance (players[i].transform.position, ball.transform.position);

							if (ball_distance < distance) {		
								distance = ball_distance;
								pos = i;
							}

							}

						}

						if (pos != -1) {

							SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.change_player,0,false,0.2f);

							// The current player is released before the nearest one takes control.
							// If the nearest is the current player, it ends up CONTROLLING again.
							selected_player.changeStateTo (PlayerController.State.MOVE_AUTOMATIC);

							players [pos].changeStateTo (PlayerController.State.CONTROLLING);
						}
					}
				}
			}

			//si el balon esta libre(algun jugador tiene el balon o es null) el oponente mas cercano a el sera el que vaya a por el
			if(ball.player_owner == null || ball.player_owner.b_player)
			{	
				// Chasing starts only when no opponent holds the ball. Locked opponents and those
				// in ATTACK are skipped.
				float distance=100;

				int pos = -1;

				for(int i = 0 ; i < oponents.Length ; i++) {

					if(!oponents[i].isPlayerLocked() && oponents[i].player_state != PlayerController.State.ATTACK){

						float ball_distance = Vector3.Distance(oponents[i].transform.position , ball.transform.position);

						if(ball_distance < distance){		
							distance = ball_distance;
							pos = i;
						}
						
						// Any eligible opponent already chasing is set back to automatic, so after
						// the loop only the nearest eligible one has OPONENT_TO_BALL.
						if(oponents[i].player_state == PlayerController.State.OPONENT_TO_BALL){
							oponents[i].changeStateTo(PlayerController.State.MOVE_AUTOMATIC);
						}
					}

				}

				if(pos != -1){
					oponents[pos].changeStateTo(PlayerController.State.OPONENT_TO_BALL);
				}

			}
		}
	}

    

	void OnEnable()
	{
		// Handlers are added on enable and removed on disable, so a disabled controller gets no
		// tutorial notifications.
		TutorialActivity.OnNotifyAction += TutorialNotify;
	}


	void OnDisable()
	{
		TutorialActivity.OnNotifyAction -= TutorialNotify;
	}
    
    /// <summary>
    /// Gives control to the first unlocked player in array order, not the nearest one. The
    /// previously controlled player's state is left as it is.
    /// </summary>
    public void changePlayerSelected(){
        
        for(int i = 0 ; i < players.Length ; i++) {
            
            if(!players[i].isPlayerLocked()){
								
                players[i].changeStateTo(PlayerController.State.CONTROLLING);
                return;
            }
            
        }
        
    }

    //al recibir gol , la camara cambia, el balon se desactiva y se relaiza la animacion de goleada,
	//el marcador del equipo que ha marcado aumenta , y los personajes se reposicionan 
	public void Goal(bool _last_goal_player){

		last_goal_player = _last_goal_player;

		// The camera offset set here is restored to (80,15,0) by resetBallWait.
		cam.targetOffsetPos = new Vector3(20,8, 0);

		// Making the ball kinematic and switching off its collider and BallController freezes it,
		// so it cannot score or be touched during the celebration.
		ball.GetComponent<Rigidbody> ().isKinematic = true;

		ball.player_owner = null;

		player_in_positions_cnt = 0;

		if (onGoalAction != null) {
			onGoalAction();
		}

		ball.GetComponent<Collider> ().enabled = false;

		ball.GetComponent<BallController> ().enabled = false;

		ball.transform.GetChild(0).gameObject.SetActive(false);


		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.explosion1,0,false,0.5f);

		// The stick controls stay visible in the tutorial, where the tutorial steps decide their
		// visibility.
		if (!b_tuto)
			stick_manager.hideAll ();


		// The coroutine runs at once up to its first yield. Since the count was just zeroed it
		// yields, and match_state is set below before it resumes.
		StartCoroutine(resetBallWait());
		


		// The TUTORIAL state is kept so that the tutorial flow is not turned into a normal pause.
		if (match_state != MATCH_STATE.TUTORIAL)
			match_state = MATCH_STATE.PAUSE;


		PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Goal_explosion"),ball.transform.position, Quaternion.Euler(-90,0,0),2,true ,-1);

		SoundManagerActivity.getInstance ().PlaySound (SoundManagerActivity.Goal_crowd,0,false,0.5f);

		// In the tutorial every goal counts for the local side and advances the script by one
		// notification.
		if (b_tuto) {
			player_pt++;

			TutorialNotify ();
		}
		else if (last_goal_player)
			player_pt++;
		else
			oponent_pt++;
		
		match_GUI.setPoints (player_pt, oponent_pt);
	}

	//frena el balon y espera a que el resto de jugadores esten en posicion, hasta que no lleven mas de 5', luego activa el balon
	IEnumerator resetBallWait(){
		// The ball is reset and hidden only once more than 2 seconds have passed; if everyone is
		// in position within 2 seconds, it is released where it stopped. After 5 seconds it is
		// released regardless of positions.
		float ini_time = Time.time;

		while (player_in_positions_cnt < (players.Length + oponents.Length) && (Time.time - ini_time) < 5) {

			if((Time.time - ini_time) > 2){
				ball.ResetPosition();
				ball.gameObject.SetActive(false);
			}

			yield return new WaitForEndOfFrame ();
		}
		// If the match ended while waiting, for example after a sudden-death goal, the ball stays
		// disabled and the state stays END.
		if (match_state != MATCH_STATE.END) {
			if (!b_tuto)
				stick_manager.showAll ();

			cam.targetOffsetPos = new Vector3(80,15, 0);
			ball.gameObject.SetActive(true);
			ball.GetComponent<Collider> ().enabled = true;
			ball.GetComponent<BallController> ().enabled = true;
			ball.transform.GetChild(0).gameObject.SetActive(true);
			ball.GetComponent<Rigidbody> ().isKinematic = false;
			match_state = MATCH_STATE.PLAY;
		}
	}



	//aqui comienza el partido: se pausa el juego para mostrar los dialogos del escenario, despues se inicia el contador y las acciones de los jugadores
	//cada vez que el tiempo baja en multiplo de 10 puede aparecer una caja de trampas
	//al llegar a 0, si hay empate se sigue jugando hasta que alguien marque
	IEnumerator TimeMatch(){

		// The match starts paused with the ball hidden, so Update does no control work while the
		// dialogs play.
		cam.targetOffsetPos = new Vector3(30,6, 0);

		stick_manager.hideAll ();

		match_state = MATCH_STATE.PAUSE;
		
		ball.gameObject.SetActive(false);


		TutorialActivity.getInstance().init ();

		TutorialActivity.getInstance().setTutoGUI ();

		// Dialogs depend on the scenario and on its "played_match_N" count, and only the listed
		// counts show one. Each one sets b_waiting_dialog, which TutorialNotify clears later.
		if(MainActivity.getInstance().id_scenario == 1){
			if(MainActivity.getInstance().getNumObject("played_match_1") == 1){
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match1_1_wizard"), 0, "right", true, false);
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match1_1_knight"), 1, "left", true, true);
				b_waiting_dialog = true;
				// On the first scenario 1 match, the fourth opponent is taken off the field.
				oponents[3].gameObject.SetActive(false);
			}else if (MainActivity.getInstance().getNumObject("played_match_1") == 3){
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match1_2_wizard"), 0, "right", true, true);
				b_waiting_dialog = true;
			}
		}
		else if(MainActivity.getInstance().id_scenario == 2){
			if(MainActivity.getInstance().getNumObject("played_match_2") == 1){
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match2_1_elven"), 2, "left", true, false);
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match2_1_wizard"), 0, "right", true, true);
				b_waiting_dialog = true;
			}else if (MainActivity.getInstance().getNumObject("played_match_2") == 4){
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match2_2_barbarian"), 3, "left", true, false);
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match2_2_wizard"), 0, "right", true, true);
				b_waiting_dialog = true;
			}
			
		}
		else if(MainActivity.getInstance().id_scenario == 3){
			if(MainActivity.getInstance().getNumObject("played_match_3") == 1){
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match3_1_skeleton_knight"), 4, "left", true, false);
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match3_1_wizard"), 0, "right", true, true);
				b_waiting_dialog = true;
			}else if (MainActivity.getInstance().getNumObject("played_match_3") == 4){
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match3_2_skeleton_archer"), 5, "left", true, false);
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match3_2_wizard"), 0, "right", true, true);
				b_waiting_dialog = true;
			}
		}
		else if(MainActivity.getInstance().id_scenario == 4){
			if(MainActivity.getInstance().getNumObject("played_match_4") == 1){
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match4_1_skeleton_mage"), 6, "left", true, false);
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match4_1_wizard"), 0, "right", true, true);
				b_waiting_dialog = true;
			}else if (MainActivity.getInstance().getNumObject("played_match_4") == 5){
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match4_2_death_knight"), 7, "left", true, false);
				TutorialActivity.getInstance ().TypeTextMessage (Language.Get ("match4_2_wizard"), 0, "right", true, true);
				b_waiting_dialog = true;
			}
		}

		// Skipped at once when no dialog was started above.
		while (b_waiting_dialog) {
			yield return new WaitForEndOfFrame();
		}

		TutorialActivity.getInstance().Tuto_GUI.hide ();

		message_GUI.show ();

		// The match message stays up for 3 seconds before play starts.
		yield return new WaitForSeconds (3);

		match_state = MATCH_STATE.PLAY;

		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.match_start,0,false,1);
		cam.targetOffsetPos = new Vector3(80,15, 0);
		yield return new WaitForSeconds(0.5f);
		ball.gameObject.SetActive (true);

		stick_manager.showAll ();

		match_GUI.StartMatch ();

		Helpers_GUI.show ();

		// The preference comes back as a string and is compared with "0". The item targets
		// selected_player, so that player's b_player chooses which side the guardian joins.
		if(AppPlayerPrefs.getValue("guardian_state_8", AppPlayerPrefs.PARAM_TYPE.INT) == "0")
		{
			UseItem("Guardian_invocation",selected_player);
		}
		
		// The clock shows values from MATCH_TIME down to 0 and ends when it drops to -1. With
		// MATCH_TIME = 60, that is 61 one-second waits, plus any seconds frozen by the hourglass,
		// during which the same value is shown again.
		int current_time = Params.MATCH_TIME;
		
		while (current_time >= 0) {

			match_GUI.setTime(current_time);

			yield return new WaitForSeconds (1);
		
			if(!b_hourglass)
			{
				current_time--;
				if(current_time == 10)
				{
					// This sound is stopped in EndMatch.
					SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.time_out,0,true,0.1f);
				}
				// Whenever the clock reaches a multiple of 10, including 0, a box spawns with a 1
				// in 3 chance. Its integer position is x from -10 to 9 and z from -15 to 14.
				if ((current_time % 10) == 0 && UnityEngine.Random.Range (0, 3) == 0) {
				
					PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Box"), new Vector3(UnityEngine.Random.Range(-10,10), 0, UnityEngine.Random.Range(-15,15)),new Quaternion(0,0,0,0 ),2,true ,-1);
				}
			}
		}

		if (player_pt == oponent_pt) {
			Debug.Log ("MUERTE SUBITA");
		}

		// Sudden death: Goal runs on its own, and this loop only ends once a goal makes the scores
		// differ.
		while (player_pt == oponent_pt) {

			yield return new WaitForEndOfFrame ();

		}

		EndMatch ();

	}


	//cuando acaba el partido se asigna el estado como end, se para la musica y los sonidos,
	//se evalua el resultado y se vuelve a cargar el menu
	public void EndMatch () {

		// The state is set to END first so that resetBallWait, TutorialNotify and
		// OnApplicationQuit see the match as finished.
		match_state = MATCH_STATE.END;

		SoundManagerActivity.getInstance ().PlaySound (SoundManagerActivity.match_end,0,false,0.5f);

		SoundManagerActivity.getInstance().StopAllMusic();

		SoundManagerActivity.getInstance().StopSound(SoundManagerActivity.time_out,true);
		SoundManagerActivity.getInstance().StopSound(SoundManagerActivity.Rain,true);

		EvaluateMatch ();

		// The event string puts the opponent score first, while the result screens put the player
		// score first.
		Analytics.GetInstance().SendEvent("end_match", "result: " + oponent_pt + "-" + player_pt);

		if (OnEndMatchAction != null) {
			OnEndMatchAction();
		}

		// The scene load starts last, after the result and the end event have been handled.
		StartCoroutine(Load());
				
	}

    //evaluacion del partido
    public void EvaluateMatch() {
        
        // TimeMatch and tutorial step 20 only reach EndMatch with unequal scores. A draw changes
        // no rewards and leaves winner as it was.
        if (player_pt > oponent_pt) {
            
            winner = 1;

			// A win adds 3 crowns plus the coins, and the same coin total is shown on the win
			// screen.
			MainActivity.getInstance().addNumObject("Crown" ,3,true);
            
            MainActivity.getInstance().addNumObject("Coin" ,match_coins + (player_pt*50),true);
            
            Win_GUI.ShowResult(player_pt + "-" + oponent_pt,(match_coins + (player_pt*50))); 
            
            SoundManagerActivity.getInstance().PlayMusic(SoundManagerActivity.win,0.5f , false ,0.4f); 
            
        } else if (player_pt < oponent_pt) {
            
            winner = 2;
			
			// A loss takes away one life and one crown.
			MainActivity.getInstance().removeNumObject("Life" ,1,true);
            
            MainActivity.getInstance().removeNumObject("Crown" ,1,true); 
            
            Lose_GUI.ShowResult(player_pt + "-" + oponent_pt); 
            
            SoundManagerActivity.getInstance ().PlayMusic (SoundManagerActivity.lose , 0.5f , false , 0.4f);
            
        }
    }
    
	//al cerrar la aplicacion , comprobacion para que se guarden los datos de la interfaz en la bbdd
	private void OnApplicationQuit(){
		// Applies rewards or penalties for the score at quit time to a match still in progress;
		// an ended match was already evaluated by EndMatch.
		if (match_state != MATCH_STATE.END)
			EvaluateMatch ();
	}

	//metodo que carga la escena de nuevo
	IEnumerator Load(){
		
		// The 3-second delay keeps the result screen visible before the Menu scene loads.
		yield return new WaitForSeconds(3);
		
		async = Application.LoadLevelAsync ("Menu");
		
		while (!async.isDone) {
			yield return async;
		}
		
	}



	//ACCIONES DE LOS POWER UPS (ITEMS)
    
	//aqui efectuamos la accion segun el objeto recibido por parametros
	public void UseItem(string key, PlayerController target){


		// The click sound plays for every key, including ones that match no branch and do nothing
		// else.
		SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.BubbleButton,0,false,0.4f);

		//restaura el mana del jugador
		if(key == "Mana_potion"){


			// An opponent target restores its own mana. A local target is replaced by
			// selected_player.
			if(!target.b_player)
            {
				target.RestoreMana();
            }
			else
				selected_player.RestoreMana();

		}
		//restaura la stamina del jugador
		else if(key == "Health_potion"){

			if(!target.b_player)
            {
				target.RestoreStamina();   
            } 
			else
				selected_player.RestoreStamina();
            
        
        //aqui se repite el efecto en todos los jugadores
        }else if(key == "Super_Health_potion"){
            
            // The super potions affect every member of the target's own team.
            if(target.b_player)
            {
                
                for(int i=0;i<players.Length;i++)
                {
                    players[i].RestoreStamina();
                }
                
                
            }else{
                
                for(int i=0;i<oponents.Length;i++)
                {
                    oponents[i].RestoreStamina();
                }
                
            }
            
            //aqui se repite el efecto en todos los jugadores
        }else if(key == "Super_Mana_potion"){

			if(target.b_player)
			{
				
				for(int i=0;i<players.Length;i++){
					players[i].RestoreMana();
				}
				
				
			}else{
				
				for(int i=0;i<oponents.Length;i++){
					oponents[i].RestoreMana();
				}
				
			}

            
        //practicamente idnenticos , uno para jugadores y otro para oponentes
        }else if(key == "Guardian_invocation"){

            // The guardian joins the target's side.
            if(target.b_player){
				extra_controller.SpawnGuardian(true);
            }else{    
				extra_controller.SpawnGuardian(false);
            }
            
        //aumenta temporalmente la velocidad del equipo
        }else if(key == "Speed_potion"){

			StartCoroutine(SpeedPotionEffect(target));

		//revive los jugadores eliminados durante el partido   
		}else if(key == "Life_leaf"){

            // Only players in the DEATH state on the target's team are revived.
            if(target.b_player){
            for(int i =0;i<players.Length;i++){
                    if(players[i].player_state == PlayerController.State.DEATH){
                        players[i].Rebirth();
                    }
                
                }
                
            }else{
            
                for(int i =0;i<oponents.Length;i++){
                    if(oponents[i].player_state == PlayerController.State.DEATH){
                        oponents[i].Rebirth();
                    }
                }
                
            }
        }else if(key == "Vigor_hymn"){
			
			StartCoroutine(VigorHymnEffect(target));
			
			// The bass drum starts only if it is not already playing, so repeated items do not
			// stack it.
			if(!SoundManagerActivity.getInstance().IsPlayingSound(SoundManagerActivity.Crowd_bassdrum))
			{
				SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Crowd_bassdrum,0,false,0.8f);
			}
			
		}
		//ataque con dinamita sobre el equipo contrario
		else if(key == "Dynamite"){

			// Dynamite and Balloons hit the team opposite the target. An opponent target hits all
			// local players.
			if(!target.b_player)
			{
				for(int i=0;i<players.Length;i++){
					players[i].DynamiteAttack();
				}

			}else{

				for(int i=0;i<oponents.Length;i++){
					oponents[i].DynamiteAttack();
				}

			}

		//ataque con globos sobre el equipo contrario
		}else if(key == "Balloons"){

			if(!target.b_player)
			{
				for(int i=0;i<players.Length;i++){
					players[i].BalloonAttack();
				}

			}else{

				for(int i=0;i<oponents.Length;i++){
					oponents[i].BalloonAttack();
				}

			}

        //activa temporalmente el humo sobre el equipo contrario
        }else if(key == "Smoke"){
            
			// Smoke is likewise applied to the team opposite the target.
			StartCoroutine(SmokeEffect(target));
			
			if(!SoundManagerActivity.getInstance().IsPlayingSound(SoundManagerActivity.Crowd_bassdrum))
				{
					SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Crowd_bassdrum,0,false,0.8f);
				}

        }else if(key == "Hourglass"){
            
			StartCoroutine (HourGlassEffect ());
			
			if(!SoundManagerActivity.getInstance().IsPlayingSound(SoundManagerActivity.Crowd_bassdrum))
			{
				SoundManagerActivity.getInstance().PlaySound(SoundManagerActivity.Crowd_bassdrum,0,false,0.8f);
			}
		}
	}


	
	
	//corrutinas con los efectos temporales generados por los powerups
	//son corrutinas que generan un efecto temporal en los targets y luego debuelven el efecto a su origen
	IEnumerator SpeedPotionEffect(PlayerController target)
	{
		// The speed is doubled and later halved, so stacked potions undo each other in turn. For
		// example, 5 becomes 10, then 20, then back to 10 and 5. Slot 0 of the effect icons marks
		// this effect.
		if(target.b_player)
		{	
			
			match_GUI.effects_player[0].SetActive(true);
			
			for(int i = 0 ; i < players.Length ; i++)
			{
				players[i].SPEED_MAX = players[i].SPEED_MAX + players[i].SPEED_MAX;
				
				// Stamina is refreshed after each change to SPEED_MAX, both when the effect starts
				// and when it ends.
				players[i].UpdateStamina();
				
				players[i].speed_particle.SetActive(true);
			}
			
			yield return new WaitForSeconds(Params.POTIONS_EFFECT_TIME);
			
			for(int i = 0 ; i < players.Length ; i++)
			{
				players[i].SPEED_MAX = players[i].SPEED_MAX / 2;
				
				players[i].UpdateStamina();
				
				players[i].speed_particle.SetActive(false);
			}
			
			match_GUI.effects_player[0].SetActive(false);
			
		}else{
			
			
			match_GUI.effects_oponent[0].SetActive(true);
			
			
			for(int i = 0 ; i < oponents.Length ; i++)
			{
				oponents[i].SPEED_MAX = oponents[i].SPEED_MAX + oponents[i].SPEED_MAX;
				
				oponents[i].UpdateStamina();
				
				oponents[i].speed_particle.SetActive(true);
			}
			
			yield return new WaitForSeconds(Params.POTIONS_EFFECT_TIME);
			
			for(int i = 0 ; i < oponents.Length ; i++)
			{ 
				oponents[i].SPEED_MAX = oponents[i].SPEED_MAX / 2;
				
				oponents[i].UpdateStamina();
				
				oponents[i].speed_particle.SetActive(false);
			}
			
			match_GUI.effects_oponent[0].SetActive(false);
			
		}
	}

	/// <summary>
	/// Attack damage doubles for POTIONS_EFFECT_TIME and is then halved again. Slot 2 of the effect
	/// icons marks this effect.
	/// </summary>
	IEnumerator VigorHymnEffect(PlayerController target)
	{
		if(target.b_player)
		{	
			
			match_GUI.effects_player[2].SetActive(true);
			
			
			for(int i = 0 ; i < players.Length ; i++)
			{
				players[i].ATTACK_DAMAGE = players[i].ATTACK_DAMAGE + players[i].ATTACK_DAMAGE;
			}
			
			yield return new WaitForSeconds(Params.POTIONS_EFFECT_TIME);
			
			for(int i = 0 ; i < players.Length ; i++)
			{
				players[i].ATTACK_DAMAGE = players[i].ATTACK_DAMAGE / 2;
			}
			
			match_GUI.effects_player[2].SetActive(false);
			
			
		}else{
			
			match_GUI.effects_oponent[2].SetActive(true);
			

			for(int i = 0 ; i < oponents.Length ; i++)
			{
				oponents[i].ATTACK_DAMAGE = oponents[i].ATTACK_DAMAGE + oponents[i].ATTACK_DAMAGE;
			}
			
			yield return new WaitForSeconds(Params.POTIONS_EFFECT_TIME);
			
			for(int i = 0 ; i < oponents.Length ; i++)
			{ 
				oponents[i].ATTACK_DAMAGE = oponents[i].ATTACK_DAMAGE / 2;
			}

			match_GUI.effects_oponent[2].SetActive(false);
			
			
		}
	}

	/// <summary>
	/// A local target puts smoke on the opponents, and an opponent target puts it on the local
	/// players. It is removed after POTIONS_EFFECT_TIME.
	/// </summary>
	IEnumerator SmokeEffect(PlayerController target)
	{
		if(!target.b_player)
		{	
			
			for(int i = 0 ; i < players.Length ; i++)
			{
				players[i].EnableSmoke(true);
			}
			
			yield return new WaitForSeconds(Params.POTIONS_EFFECT_TIME);
			
			for(int i = 0 ; i < players.Length ; i++)
			{
				players[i].EnableSmoke(false);
			}
			
		}else{
			
			for(int i = 0 ; i < oponents.Length ; i++)
			{
				oponents[i].EnableSmoke(true);
			}
			
			yield return new WaitForSeconds(Params.POTIONS_EFFECT_TIME);
			
			for(int i = 0 ; i < oponents.Length ; i++)
			{ 
				oponents[i].EnableSmoke(false);
			}
			
		}
	}

	/// <summary>
	/// Freezes the TimeMatch clock for HOURGLASS_TIME seconds and shows the hourglass icon
	/// meanwhile.
	/// </summary>
	IEnumerator HourGlassEffect()
	{
		b_hourglass = true;
		
		match_GUI.hourGlass_icon.SetActive(true);

		yield return new WaitForSeconds (Params.HOURGLASS_TIME);
		
		b_hourglass = false;
		match_GUI.hourGlass_icon.SetActive(false);
	}




	//configuracion del tutorial: solo se muestra el primer jugador, se ocultan el resto y el balon
	//y se muestran los primeros mensajes
	void SetTuto(){

		// The TUTORIAL state keeps Goal from pausing play. Update's control logic still runs
		// because b_tuto is set.
		match_state = MATCH_STATE.TUTORIAL;

		stick_manager.hideAll ();

		cam.gameObject.transform.localPosition = new Vector3 (10.5f, 6, 2);

		cam.targetOffsetPos = new Vector3 (15, 6, 0);

		// The camera follows the first player until step 15 moves it to the ball.
		cam.Ball = players [0].gameObject;

		tuto_wall.SetActive (false);

		ball.gameObject.SetActive(false);

		player_selector.gameObject.SetActive (false);

		players [0].transform.localEulerAngles = new Vector3(0,90,0);

		// A fixed count of 4 is used, so each team needs at least four members. Only players[0]
		// stays active.
		for (int i = 0; i < 4; i++) {

			if(i != 0)
				players [i].gameObject.SetActive (false);

			oponents [i].gameObject.SetActive (false);
		}

		TutorialActivity.getInstance().init ();

		TutorialActivity.getInstance().Tuto_GUI.show ();

		TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto1"),0,"left",false,false);

		TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto2"),0,"left",true,false);

		TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto3"),0,"right",false,true);

		// The next notification runs step 3.
		tuto_step = 3;
	}




	/// <summary>
	/// Each call runs the branch for the current tuto_step and usually moves to the next step.
	/// Steps 5, 8, 13 and 14 are counting steps that advance after 3, 3, 4 and 5 calls.
	/// </summary>
	public void TutorialNotify(){	

		// A notify still pending when the match has ended (e.g. after a skip) must not end it again.
		if (match_state == MATCH_STATE.END)
			return;

		// Outside the tutorial, any notification ends TimeMatch's dialog wait.
		if(!b_tuto)
			b_waiting_dialog = false;

		//aqui mostramos los agentes del jugador y le ensenamos a moverse y a ponernos automatico
		if (tuto_step == 3) {

			player_selector.gameObject.SetActive (true);
			stick_manager.showAll ();
			stick_manager.hideButton_A();
			stick_manager.hideButton_B();
			cam.targetOffsetPos = new Vector3 (80,15, 0);
			// The coroutine advances to step 4 by itself after 5 seconds.
			StartCoroutine(WaitForNotify(5f));
			tuto_step = 4;
		} else if (tuto_step == 4) {

			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto4"),0,"right",true,false);
			for(int i=0;i<3;i++)
			{	
				// Pooled boxes have their collider enabled here, so the three boxes can be
				// collected in step 5.
				GameObject aux_box = PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Box"), new Vector3(UnityEngine.Random.Range(-10,10), 0, UnityEngine.Random.Range(-15,15)),new Quaternion(0,0,0,0 ),2,true ,-1);
				
				aux_box.GetComponent<BoxCollider>().enabled = true;

			}
			tuto_step = 5;
			
		}else if (tuto_step == 5) {

			box_count ++;

			if(box_count >= 3){
				box_count = 0;
				tuto_step = 6;
				stick_manager.hideAll ();
				TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto5"),0,"left",false,true);
			}

			
		}else if (tuto_step == 6) {
			tuto_step = 7;
			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto6"),0,"left",true,true);
			for(int i=0;i<3;i++)
			{	
				// These bats are counted in step 8.
				PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("BAT"), new Vector3(UnityEngine.Random.Range(-10,10), 0, UnityEngine.Random.Range(-15,15)),Quaternion.Euler(0,90,0),2,true ,-1);

			}
		}else if (tuto_step == 7) {
			stick_manager.showAll ();
			stick_manager.hideButton_B();
			tuto_step = 8;
			
		}else if (tuto_step == 8) {
			
			bats_count ++;
			
			if(bats_count >= 3){
				bats_count = 0;
				TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto7"),0,"left",false,true);
				cam.targetOffsetPos = new Vector3 (15,6, 0);
				tuto_step = 9;
				stick_manager.hideAll ();
			}
			
		}else if (tuto_step == 9) {
			tuto_step = 10;

			// The second player comes in for the passing part, and AutoMana runs as a coroutine on
			// it.
			players [1].gameObject.SetActive (true);
			StartCoroutine (players [1].AutoMana ());
			players [0].transform.localPosition = new Vector3(0,0,5);
			players [1].transform.localPosition = new Vector3(0,0,-5);
			players [0].transform.localEulerAngles = new Vector3 (0, 90, 0);
			players [1].transform.localEulerAngles = new Vector3 (0, 90, 0);
			tuto_wall.SetActive (true);
			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto8"),0,"left",false,false);
			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto9"),0,"left",true,true);
			cam.targetOffsetPos = new Vector3 (80,15, 0);
			
		}else if (tuto_step == 10) {

			tuto_step = 11;
			stick_manager.showAll ();
			// Step 11 follows automatically after 8 seconds.
			StartCoroutine(WaitForNotify(8));

		}else if (tuto_step == 11) {
			tuto_step = 12;
			stick_manager.hideAll ();
			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto10"),0,"left",true,true);

		}else if (tuto_step == 12) {
			stick_manager.showAll ();
			tuto_step = 13;
			// Two boxes spawn on each side, with z from 2 to 14 and from -15 to -3, making the
			// four that step 13 counts.
			for(int i=0;i<2;i++)
			{	
				GameObject aux_box = PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Box"), new Vector3(UnityEngine.Random.Range(-10,10), 0, UnityEngine.Random.Range(2,15)),new Quaternion(0,0,0,0 ),2,true ,-1);
				aux_box.GetComponent<BoxCollider>().enabled = true;
				
				aux_box = PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("Box"), new Vector3(UnityEngine.Random.Range(-10,10), 0, UnityEngine.Random.Range(-15,-2)),new Quaternion(0,0,0,0 ),2,true ,-1);
				aux_box.GetComponent<BoxCollider>().enabled = true;
				
			}

		}else if (tuto_step == 13) {
			box_count ++;
			
			if(box_count >= 4){
				box_count = 0;
				tuto_step = 14;
				stick_manager.hideAll ();
				TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto11"),0,"right",true,true);
				for(int i=0;i<2;i++)
				{	
					// The bats are split between both halves in the same way, with two on each
					// side.
					PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("BAT"), new Vector3(UnityEngine.Random.Range(-10,10), 0, UnityEngine.Random.Range(2,15)),Quaternion.Euler(0,90,0),2,true ,-1);
					PoolManager.Spawn(TemplatesActivity.getInstance().getTemplateGObyName("BAT"), new Vector3(UnityEngine.Random.Range(-10,10), 0, UnityEngine.Random.Range(-15,-2)),Quaternion.Euler(0,90,0),2,true ,-1);
				}

			}

		}else if (tuto_step == 14) {
			stick_manager.showAll ();
			bats_count ++;
			
			if(bats_count >= 5){
				bats_count = 0;
				stick_manager.hideAll ();
				TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto12"),0,"right",false,true);
				tuto_step = 15;
			}
		}
		//una vez reagrupados los jugadores eliminamos el segundo jugador y centramos la camara sobre el balon 
		else if (tuto_step == 15) {
			
			// The wall is removed, the second player is hidden, and control and camera move to
			// players[0] and the ball.
			tuto_wall.SetActive (false);
			players [0].transform.localPosition = new Vector3(0,0,5);
			players [0].transform.localEulerAngles = new Vector3(0,-180,0);
			players [1].gameObject.SetActive (false);			
			players [0].changeStateTo (PlayerController.State.CONTROLLING);
			selected_player = players [0];
			tuto_step = 16;
			cam.Ball = ball.gameObject;
			ball.gameObject.SetActive(true);
			cam.targetOffsetPos = new Vector3 (15,6, 0);
			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto13"),0,"left",false,false);
			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto14"),0,"left",false,false);
			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto15"),0,"left",true,true);			
		} 
		else if(tuto_step == 16){
			tuto_step = 17;
			cam.targetOffsetPos = new Vector3 (80,15, 0);
			stick_manager.showAll ();
		}
		else if(tuto_step == 17){
			tuto_step = 18;
			stick_manager.hideAll ();
			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto16"),0,"left",false,false);
			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto17"),0,"left",false,false);
			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto18"),0,"left",true,true);			
		}
		else if(tuto_step == 18){
			tuto_step = 19;
			// The second player returns at its step 9 position for the next drill.
			players [1].gameObject.SetActive (true);	
			players [1].transform.localPosition = new Vector3(0,0,-5);
			players [1].transform.localEulerAngles = new Vector3(0,0,0);
			stick_manager.showAll ();
		}
		else if (tuto_step == 19) {
			tuto_step = 20;
			cam.Ball = players [0].gameObject;
			cam.targetOffsetPos = new Vector3 (15,6, 0);
			stick_manager.hideAll ();
			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto19"),0,"left",false,false);
			TutorialActivity.getInstance().TypeTextMessage(Language.Get ("tuto20"),0,"left",true,true);			
		}
		else if (tuto_step == 20) {
			// Ensures at least one local goal. Opponents never score in the tutorial, so
			// EvaluateMatch counts this as a win.
			if(player_pt == 0)
				player_pt ++;
			
			end_tuto_btn.SetActive(false);
			AppPlayerPrefs.recordValue("tuto_finished", "1", AppPlayerPrefs.PARAM_TYPE.INT);
			
			// The scenario is set to 1 before EndMatch, and the tutorial is recorded as finished.
			MainActivity.getInstance().id_scenario = 1;
			EndMatch();
		}
	}
	
	/// <summary>
	/// Calls TutorialNotify after the given delay, as if a notification had arrived.
	/// </summary>
	IEnumerator WaitForNotify(float time)
	{
		yield return new WaitForSeconds (time);
		TutorialNotify ();
	}

	/// <summary>
	/// Only sets the state to PLAY. No TimeMatch countdown runs, so this class calls EndMatch only
	/// if a tutorial step reaches it.
	/// </summary>
	public void SetNet(){

		match_state = MATCH_STATE.PLAY;
	}
	
	
}

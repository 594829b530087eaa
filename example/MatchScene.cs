// The host's part: the "Match" scene, put together in code as Unity's scene file would have it.
// Field axes: the user's team stands on +z and attacks Goal1 at -z; the opponents attack Goal2 at +z.
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using B = Build;

public static class MatchScene
{
	/// <summary>Half sizes of the pitch (BallController keeps the ball within x ±12, z ±18).</summary>
	const float HalfWidth = 13f, HalfLength = 19f, GoalZ = 17f;

	public static void Build()
	{
		// Roots, in the order Unity would list them.
		MatchController mc = B.Obj("MatchController", null, typeof(MatchController)).GetComponent<MatchController>();

		GameObject camGO = B.Obj("Camera", null, typeof(Camera), typeof(MyCamera));
		camGO.transform.position = new Vector3(30f, 10f, 0f);
		camGO.transform.LookAt(Vector3.zero);
		MyCamera cam = camGO.GetComponent<MyCamera>();
		cam.targetOffsetPos = new Vector3(80f, 15f, 0f);

		// The pitch: reference points, goals, electrified walls and the tutorial's middle wall.
		Transform field = B.Obj("Field", null).transform;
		Transform center = Point("Center", field, 0f);
		Transform area1 = Point("Area1", field, -12f);
		Transform area2 = Point("Area2", field, 12f);
		GameObject goal1 = Goal("Goal1", field, -GoalZ, false);  // the opponents' goal: the user scores here
		GameObject goal2 = Goal("Goal2", field, GoalZ, true);    // the user's goal
		Wall("Wall_left", field, new Vector3(-HalfWidth, 1f, 0f), 90f, new Vector3(2f * HalfLength, 3f, 1f));
		Wall("Wall_right", field, new Vector3(HalfWidth, 1f, 0f), -90f, new Vector3(2f * HalfLength, 3f, 1f));
		Wall("Wall_end1", field, new Vector3(0f, 1f, -HalfLength), 0f, new Vector3(2f * HalfWidth, 3f, 1f));
		Wall("Wall_end2", field, new Vector3(0f, 1f, HalfLength), 180f, new Vector3(2f * HalfWidth, 3f, 1f));
		GameObject tuto_wall = B.Obj("Tuto_wall", field, typeof(BoxCollider));
		tuto_wall.GetComponent<BoxCollider>().size = new Vector3(2f * HalfWidth, 3f, 0.5f);
		tuto_wall.SetActive(false);

		// Arena looks, switched by ScenarioManager.loadScenario.
		ScenarioManager scenario = B.Obj("ScenarioManager", null, typeof(ScenarioManager)).GetComponent<ScenarioManager>();
		scenario.cam = camGO.GetComponent<Camera>();
		scenario.Fortress = B.Obj("Fortress", scenario.transform, typeof(MeshRenderer));
		scenario.Forest = B.Obj("Forest", scenario.transform, typeof(MeshRenderer));
		scenario.Dessert = B.Obj("Dessert", scenario.transform, typeof(MeshRenderer));
		scenario.Cementery = B.Obj("Cementery", scenario.transform, typeof(MeshRenderer));
		scenario.Tutorial = B.Obj("Tutorial", scenario.transform, typeof(MeshRenderer));
		scenario.field_lines = B.Obj("Field_lines", scenario.transform, typeof(MeshRenderer));
		scenario.goal_player = goal2;
		scenario.color1 = new Color(0.55f, 0.75f, 0.95f, 1f);  // tutorial and fortress sky
		scenario.color2 = new Color(0.45f, 0.65f, 0.45f, 1f);  // forest
		scenario.color3 = new Color(0.95f, 0.80f, 0.55f, 1f);  // desert
		scenario.color4 = new Color(0.25f, 0.25f, 0.35f, 1f);  // graveyard

		GameObject selector = B.Obj("Player_selector", null, typeof(MeshRenderer));

		// The ball and its ground shadow.
		BallController ball = MakeBall();
		cam.Ball = ball.gameObject;

		// The teams. Both use the names Player_1..Player_4: setModel places Player_2..4 by name.
		Transform players = B.Obj("Players", null).transform;
		Transform oponents = B.Obj("Oponents", null).transform;
		PlayerController.type[] roles = {
			PlayerController.type.FORWARD, PlayerController.type.MIDDLE, PlayerController.type.MIDDLE, PlayerController.type.DEFENSE
		};
		Vector3[] spots = { new Vector3(0f, 0f, 3f), new Vector3(-5f, 0f, 8f), new Vector3(5f, 0f, 8f), new Vector3(0f, 0f, 13f) };
		PlayerController player_1 = null;
		for (int i = 0; i < 4; i++) {
			PlayerController p = MakePlayer("Player_" + (i + 1), players, true, roles[i], spots[i], ball);
			if (i == 0) {
				p.player_state = PlayerController.State.CONTROLLING;
				player_1 = p;
			}
			MakePlayer("Player_" + (i + 1), oponents, false, roles[i], -spots[i], ball);
		}

		// Guardians: extras_1 for the user (slot = id_guardian - 8), extras_2 for the opponents
		// (slot = id_scenario - 1); order Golem, Plant, Cactus, Ghost as in IconsResources.icon_characters.
		ExtraManager extras = B.Obj("ExtraManager", null, typeof(ExtraManager)).GetComponent<ExtraManager>();
		ExtraController.type[] kinds = { ExtraController.type.GOLEM, ExtraController.type.PLANT, ExtraController.type.CACTUS, ExtraController.type.GHOST };
		extras.extras_1 = new GameObject[4];
		extras.extras_2 = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			extras.extras_1[i] = MakeGuardian(kinds[i], extras.transform, true, ball);
			extras.extras_2[i] = MakeGuardian(kinds[i], extras.transform, false, ball);
		}

		// Pooled effects and projectiles; TemplatesActivity takes this root over.
		MakeTemplates(mc);

		// The user interface.
		Transform canvas = B.Ui("Canvas", null, typeof(Canvas));

		MatchInfoGUI info = B.Panel<MatchInfoGUI>("MatchInfoGUI", canvas);
		info.points_player = B.Text("Points_player", info.transform, "0");
		info.points_oponent = B.Text("Points_oponent", info.transform, "0");
		info.time_text = B.Text("Time", info.transform);
		info.hourGlass_icon = B.Image("HourGlass_icon", info.transform).gameObject;
		info.effects_player = Effects("Effects_player", info.transform);
		info.effects_oponent = Effects("Effects_oponent", info.transform);
		info.player_name = B.Text("Player_name", info.transform);
		info.enemy_name = B.Text("Enemy_name", info.transform);

		MessageGUI message = B.Panel<MessageGUI>("MessageGUI", canvas);
		message.three = B.Image("Three", message.transform, B.Sprite("three"));
		message.two = B.Image("Two", message.transform, B.Sprite("two"));
		message.one = B.Image("One", message.transform, B.Sprite("one"));
		message.start = B.Image("Start", message.transform, B.Sprite("start"));

		HelpersGUI helpers = B.Panel<HelpersGUI>("HelpersGUI", canvas);
		helpers.match_controller = mc;
		helpers.helpers_slots = new GameObject[3];
		helpers.helpers_icons = new Image[3];
		helpers.helpers_counters = new Text[3];
		for (int i = 0; i < 3; i++) {
			int slot = i;
			Button b = B.Button("Slot" + i, helpers.transform, () => helpers.useItem(slot));
			helpers.helpers_slots[i] = b.gameObject;
			helpers.helpers_icons[i] = B.Image("Icon", b.transform);
			RectTransform counter_bg = B.Image("Counter_bg", b.transform).rectTransform;
			helpers.helpers_counters[i] = B.Text("Counter", counter_bg, "1");
		}

		WinGUI win = B.Panel<WinGUI>("WinGUI", canvas);
		win.result = B.Text("Result", win.transform);
		win.msg = B.Text("Msg", win.transform);
		win.coins = B.Text("Coins", win.transform);

		LoseGUI lose = B.Panel<LoseGUI>("LoseGUI", canvas);
		lose.result = B.Text("Result", lose.transform);
		lose.msg = B.Text("Msg", lose.transform);

		// The touch stick and the two buttons (A shoots or attacks, B passes or switches player).
		StickManager sticks = B.Ui("StickManager", canvas, typeof(StickManager)).GetComponent<StickManager>();
		sticks.stick_background = B.Image("Stick_background", sticks.transform).rectTransform;
		sticks.stick = B.Ui("Stick", sticks.stick_background, typeof(Image), typeof(Joystick));
		sticks.joystick = sticks.stick.GetComponent<Joystick>();
		sticks.button_A = B.Image("Button_A", sticks.transform, B.Sprite("shoot")).rectTransform;
		sticks.button_B = B.Image("Button_B", sticks.transform, B.Sprite("pass")).rectTransform;

		TutoGUI tuto = B.Panel<TutoGUI>("TutoGUI", canvas);
		RectTransform box_dialog = B.Ui("Box_dialog", tuto.transform, typeof(CanvasGroup), typeof(Image));
		tuto.box_dialog = box_dialog.GetComponent<CanvasGroup>();
		tuto.Dialog_text = B.Text("Dialog_text", box_dialog);
		tuto.Character_dialog = B.Ui("Character_dialog", tuto.transform).gameObject;
		tuto.character_icon_dialog = B.Image("Character_icon", tuto.Character_dialog.transform).gameObject;
		tuto.hand = B.Image("Hand", tuto.transform, B.Sprite("hand")).gameObject;
		// The speakers of TypeTextMessage's character index: the wizard narrates (0), then the knight and
		// the arenas' hosts in field order.
		tuto.characters = B.Sprites("Wizard", "Knight", "Elven", "Barbarian", "Skeleton_knight", "Skeleton_archer", "Skeleton_mage", "Death_knight");
		tuto.match_controller = mc;
		tuto.Character_dialog.SetActive(false);
		tuto.hand.SetActive(false);

		// The skip button of the tutorial: TutoGUI.show turns it on only in the tutorial.
		Button end_tuto = B.Button("End_tuto_btn", canvas, () => tuto.EndTutorial());
		tuto.end_tuto_btn = end_tuto.gameObject;
		tuto.end_tuto_text = B.Text("Text", end_tuto.transform);
		end_tuto.gameObject.SetActive(false);

		// Everything MatchController reads.
		mc.player_selector = selector;
		mc.stick_controller = sticks.gameObject;
		mc.selected_player = player_1;
		mc.extra_controller = extras;
		mc.ball = ball;
		mc.scenario_manager = scenario;
		mc.Helpers_GUI = helpers;
		mc.Lose_GUI = lose;
		mc.Win_GUI = win;
		mc.cam = cam;
		mc.stick_manager = sticks;
		mc.message_GUI = message;
		mc.end_tuto_btn = end_tuto.gameObject;
		mc.area1 = area1;
		mc.area2 = area2;
		mc.center = center;
		mc.goal1 = goal1.transform;
		mc.goal2 = goal2.transform;
		mc.match_GUI = info;
		mc.tuto_wall = tuto_wall;
	}

	static Transform Point(string name, Transform parent, float z)
	{
		Transform t = B.Obj(name, parent).transform;
		t.position = new Vector3(0f, 0f, z);
		return t;
	}

	static GameObject Goal(string name, Transform parent, float z, bool b_goal_player)
	{
		GameObject goal = B.Obj(name, parent, typeof(BoxCollider), typeof(GoalCollider));
		goal.transform.position = new Vector3(0f, 1f, z);
		goal.GetComponent<BoxCollider>().size = new Vector3(6f, 3f, 1f);
		goal.GetComponent<GoalCollider>().b_goal_player = b_goal_player;
		B.Obj("Net", goal.transform, typeof(MeshRenderer));
		return goal;
	}

	/// <summary>A wall whose forward points into the pitch (a character it hits is turned that way).</summary>
	static void Wall(string name, Transform parent, Vector3 position, float yaw, Vector3 size)
	{
		GameObject wall = B.Obj(name, parent, typeof(BoxCollider), typeof(SceneryLimitCollider));
		wall.transform.position = position;
		wall.transform.eulerAngles = new Vector3(0f, yaw, 0f);
		wall.GetComponent<BoxCollider>().size = size;
	}

	static BallController MakeBall()
	{
		GameObject go = B.Obj("Ball", null, typeof(Rigidbody), typeof(SphereCollider), typeof(BallController));
		go.transform.position = new Vector3(0f, 1f, 0f);
		go.GetComponent<SphereCollider>().radius = 0.25f;
		BallController ball = go.GetComponent<BallController>();
		B.Obj("Trail", go.transform, typeof(ParticleSystem));                    // child 0: MatchController hides it on a goal
		ball.extra_tail = B.Obj("Extra_tail", go.transform, typeof(ParticleSystem));
		ball.particle_intensity = B.Add<ParticleSystem>("Particles", go.transform);
		GameObject shadow = B.Obj("Ball_shadow", null, typeof(MeshRenderer), typeof(Shadow));
		shadow.GetComponent<Shadow>().ball = go.transform;
		ball.shadow = shadow;
		return ball;
	}

	static PlayerController MakePlayer(string name, Transform team, bool b_player, PlayerController.type role, Vector3 spot, BallController ball)
	{
		// Player_NetworkSetup as on a networked player prefab: nothing here is networked, so nothing calls it.
		GameObject go = B.Obj(name, team, typeof(CharacterController), typeof(PlayerController), typeof(Player_NetworkSetup));
		go.tag = b_player ? "Player" : "Oponents";
		go.transform.position = spot;
		go.transform.eulerAngles = new Vector3(0f, b_player ? 180f : 0f, 0f);  // facing the goal it attacks
		PlayerController p = go.GetComponent<PlayerController>();
		p.b_player = b_player;
		p.player_state = PlayerController.State.MOVE_AUTOMATIC;
		p.player_type = role;
		p.ball = ball;
		p.color1 = b_player ? new Color32(40, 140, 255, 255) : new Color32(230, 50, 40, 255);
		p.color2 = new Color32(30, 30, 30, 200);

		GameObject catcher = B.Obj("ball_position", go.transform, typeof(BoxCollider), typeof(PlayerActionCollision));
		catcher.transform.localPosition = new Vector3(0f, 0.25f, 0.8f);
		catcher.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		p.ball_position = catcher.transform;

		RectTransform bars = B.Ui("Bars", go.transform);
		bars.localPosition = new Vector3(0f, 2.5f, 0f);
		p.stamina_background = B.Image("Stamina_background", bars);
		p.stamina_bar = B.Image("Stamina_bar", bars);
		p.mana_bar = B.Image("Mana_bar", bars);
		p.death_canvas = B.Ui("Death_canvas", go.transform).gameObject;
		p.skull = B.Image("Skull", p.death_canvas.transform, B.Sprite("skull"));
		p.shadow = B.Obj("Shadow", go.transform, typeof(MeshRenderer));
		p.sand_particles = B.Obj("Sand_particles", go.transform, typeof(ParticleSystem));
		p.dust = B.Add<ParticleSystem>("Dust", go.transform);
		p.smoke = B.Add<ParticleSystem>("Smoke", go.transform);
		p.speed_particle = B.Obj("Speed_particle", go.transform, typeof(ParticleSystem));
		// setModel adds the model from Resources as the last child.
		return p;
	}

	static GameObject MakeGuardian(ExtraController.type kind, Transform parent, bool b_player, BallController ball)
	{
		string name = kind.ToString().Substring(0, 1) + kind.ToString().Substring(1).ToLowerInvariant() + (b_player ? "_1" : "_2");
		GameObject go = B.Obj(name, parent, typeof(CharacterController), typeof(Animation), typeof(ExtraController));
		go.tag = b_player ? "Player" : "Oponents";
		float z = b_player ? 15.6f : -15.6f;
		go.transform.position = new Vector3(0f, 0f, kind == ExtraController.type.GOLEM ? z : z / 2f);
		go.transform.eulerAngles = new Vector3(0f, b_player ? 180f : 0f, 0f);
		Assets.AddGuardianClips(go.GetComponent<Animation>());

		ExtraController e = go.GetComponent<ExtraController>();
		e.extra_type = kind;
		e.b_player = b_player;
		e.ball = ball;
		e.anim = go.GetComponent<Animation>();
		e.color1 = b_player ? new Color32(40, 140, 255, 255) : new Color32(230, 50, 40, 255);
		e.color2 = new Color32(30, 30, 30, 200);

		// The action trigger: ExtraActionCollision reads the ExtraController on its parent; ExtraController
		// flips its collider every frame and hides it for a second after a hit.
		GameObject catcher = B.Obj("ball_position", go.transform, typeof(BoxCollider), typeof(ExtraActionCollision));
		catcher.transform.localPosition = new Vector3(0f, 0.5f, 1f);
		catcher.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1.5f);
		e.ball_position = catcher.transform;

		RectTransform bars = B.Ui("Bars", go.transform);
		bars.localPosition = new Vector3(0f, 3f, 0f);
		e.stamina_background = B.Image("Stamina_background", bars);
		e.stamina_bar = B.Image("Stamina_bar", bars);
		e.shadow = B.Obj("Shadow", go.transform, typeof(MeshRenderer));
		go.SetActive(false);
		return go;
	}

	static GameObject[] Effects(string name, Transform parent)
	{
		Transform row = B.Ui(name, parent);
		return new GameObject[] {
			B.Image("Speed", row, B.Sprite("Speed_potion")).gameObject,
			B.Image("Guardian", row, B.Sprite("Guardian_invocation")).gameObject,
			B.Image("Vigor", row, B.Sprite("Vigor_hymn")).gameObject,
		};
	}

	/// <summary>
	/// /Templates: an active root of inactive templates that PoolManager clones. Template names are unique
	/// in the subtree (TemplatesActivity finds them depth first by name).
	/// </summary>
	static void MakeTemplates(MatchController mc)
	{
		Transform root = B.Obj("Templates", null).transform;

		Template("Goal_explosion", root, typeof(ParticleSystem));

		GameObject box = Template("Box", root, typeof(BoxCollider), typeof(BoxController));
		box.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1.5f);
		BoxController bc = box.GetComponent<BoxController>();
		bc.icon = B.Image("icon", box.transform);
		bc.icon.transform.localPosition = new Vector3(0f, 2f, 0f);
		bc.coin_sprite = B.Sprite("Coin");
		bc.boxGO = B.Obj("box", box.transform, typeof(MeshRenderer));
		bc.chestGO = B.Obj("chest", box.transform, typeof(MeshRenderer));
		bc.match_controller = mc;

		GameObject bat = Template("BAT", root, typeof(BoxCollider), typeof(Animation), typeof(BatController));
		bat.GetComponent<BatController>().match_controller = mc;
		bat.GetComponent<Animation>().AddClip("Fly", 1f, true);

		Template("Tomb1", root, typeof(MeshRenderer));
		Template("Tomb2", root, typeof(MeshRenderer));
		Template("Death_explosion", root, typeof(ParticleSystem));
		Template("IceBall", root, typeof(BoxCollider), typeof(ParticleSystem), typeof(IceBallController));
		Template("FireBall", root, typeof(BoxCollider), typeof(ParticleSystem), typeof(FireBallController));
		Template("Arrow", root, typeof(BoxCollider), typeof(MeshRenderer), typeof(ArrowController));

		// Dynamite and Balloon are parented to a player while they act, so they become its last child;
		// each has a child of its own, as PlayerController.changeToAttack reads the last child's child 0.
		GameObject dynamite = Template("Dynamite", root, typeof(BoxCollider), typeof(MeshRenderer), typeof(DynamiteController));
		dynamite.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
		B.Obj("Fuse", dynamite.transform, typeof(ParticleSystem));
		GameObject balloon = Template("Balloon", root, typeof(MeshRenderer));
		B.Obj("Basket", balloon.transform, typeof(MeshRenderer));

		Template("Box_explosion", root, typeof(ParticleSystem));
		Template("IceBlock", root, typeof(MeshRenderer));
		Template("FireHit", root, typeof(ParticleSystem));
		Template("IceHit", root, typeof(ParticleSystem));
		Template("Electric_wall", root, typeof(ParticleSystem));
	}

	static GameObject Template(string name, Transform root, params Type[] types)
	{
		GameObject go = B.Obj(name, root, types);
		go.SetActive(false);
		return go;
	}
}

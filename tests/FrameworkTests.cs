/*
 * Exercises the game's framework layer: the sound manager's channel pool, crossfades and muting,
 * the activity and observer lifecycle, analytics output, the log viewer, player network setup,
 * preference and text helpers, and a few small scene behaviours. Each test first starts the game
 * or the menu through GameTest. It then mixes direct calls on components with the command strings
 * it passes to Run, such as waits, clicks, calls and axis values. Finally it checks component
 * state, saved preferences or captured console output. Two nested types give a bare observable
 * activity and a recording observer, and two static helpers capture console text and count busy
 * sound channels.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The framework: sound, activities, analytics, log viewer, network setup, helpers, small behaviours.</summary>
public class FrameworkTests : GameTest
{
	/// <summary>
	/// Adds nothing to ObservableActivity, so the lifecycle tests see the base class's own init,
	/// finish and observer behaviour.
	/// </summary>
	class Probe : ObservableActivity {}

	/// <summary>
	/// Records the observable handed to setObservable and the one passed to update, so a test can
	/// check which calls reached it.
	/// </summary>
	class Watcher : Observer
	{
		public Observable source, seen;
		public void setObservable(Observable observable) { source = observable; }
		public void update(Observable observable) { seen = observable; }
	}

	/// <summary>
	/// Swaps System.Console.Out for a StringWriter while the action runs and restores the old
	/// writer in finally, so a throwing action cannot leave output redirected; returns everything
	/// written. The method's name hides System.Console inside this class, which is why the full
	/// name is used.
	/// </summary>
	static string Console(Action action)
	{
		StringWriter writer = new StringWriter();
		TextWriter old = System.Console.Out;
		System.Console.SetOut(writer);
		try { action(); } finally { System.Console.SetOut(old); }
		return writer.ToString();
	}

	/// <summary>
	/// Counts the pooled effect channels that are playing right now; the pool test expects ten of
	/// them when full.
	/// </summary>
	static int Busy(SoundManagerActivity sound)
	{
		int n = 0;
		foreach (AudioSource channel in sound.channels)
			if (channel.isPlaying) n++;
		return n;
	}

	// ---- 19 Sound ----

	[Fact]
	public void Sound_MenuMusicEffectsAndStop()
	{
		StartMenu();
		Run("wait 1");
		SoundManagerActivity sound = SoundManagerActivity.getInstance();
		Assert.True(sound.IsPlayingMusic(SoundManagerActivity.main_theme));
		// The menu theme is expected at volume 0.5; the mute test expects the same value back
		// after unmuting.
		Assert.Equal(0.5f, sound.channelMusic1.volume);
		sound.PlaySound(SoundManagerActivity.kick1);
		Run("wait 0.1");
		Assert.True(sound.IsPlayingSound(SoundManagerActivity.kick1));
		sound.StopMusic(SoundManagerActivity.main_theme);
		Assert.False(sound.IsPlayingMusic(SoundManagerActivity.main_theme));
	}

	[Fact]
	public void Sound_ChannelPoolWarmUpAndStopSound()
	{
		StartMenu();
		SoundManagerActivity sound = SoundManagerActivity.getInstance();
		// Ten kick1 effects are expected to fill the whole pool, so the kick2 after them finds no
		// free channel and never plays.
		for (int i = 0; i < 10; i++)
			sound.PlaySound(SoundManagerActivity.kick1);
		sound.PlaySound(SoundManagerActivity.kick2);
		Run("wait 0.1");
		Assert.Equal(10, Busy(sound));
		Assert.False(sound.IsPlayingSound(SoundManagerActivity.kick2));
		// With the default argument, StopSound stops a single kick1, the one on channel 0, leaving
		// 9 busy; passing false stops every remaining kick1.
		sound.StopSound(SoundManagerActivity.kick1);
		Assert.Equal(9, Busy(sound));
		Assert.False(sound.channels[0].isPlaying);
		sound.StopSound(SoundManagerActivity.kick1, false);
		Assert.Equal(0, Busy(sound));
		// A freed channel takes the next effect; a 1 s effect frees its channel when it ends.
		sound.PlaySound(SoundManagerActivity.kick2);
		Run("wait 0.1");
		Assert.True(sound.IsPlayingSound(SoundManagerActivity.kick2));
		Run("wait 1");
		Assert.Equal(0, Busy(sound));

		// A rebuilt manager drops effects for its first 0.5 s, even when the music changes mid-fade.
		UnityEngine.Object.Destroy(sound.gameObject);
		Run("wait 0.1");
		sound = SoundManagerActivity.getInstance();
		sound.PlayMusic(SoundManagerActivity.music_Woods);
		sound.PlaySound(SoundManagerActivity.kick1);
		Run("wait 0.1");
		sound.PlayMusic(SoundManagerActivity.music_Desert);
		Run("wait 0.3");
		Assert.True(sound.IsPlayingMusic(SoundManagerActivity.music_Desert));
		Assert.Equal(0, Busy(sound));
		// By now 0.1 + 0.3 + 0.2 = 0.6 s have passed since getInstance rebuilt the manager, past
		// the 0.5 s window, so this effect takes a channel.
		Run("wait 0.2");
		sound.PlaySound(SoundManagerActivity.kick1);
		Run("wait 0.1");
		Assert.Equal(1, Busy(sound));
	}

	[Fact]
	public void Sound_CrossfadeAlternatesMusicChannels()
	{
		StartMenu();
		Run("wait 1");
		SoundManagerActivity sound = SoundManagerActivity.getInstance();
		// The twelfth AudioSource on the manager is expected to be the second music channel: the
		// crossfade puts music_Woods on it while channelMusic1 fades out.
		AudioSource second = sound.GetComponents<AudioSource>()[11];
		sound.PlayMusic(SoundManagerActivity.music_Woods, 0, true, 1);
		Run("wait 0.2");
		Assert.Same(SoundManagerActivity.music_Woods, second.clip);
		Assert.True(sound.channelMusic1.isPlaying);
		Assert.True(sound.channelMusic1.volume < 0.5f);
		Run("wait 1");
		Assert.False(sound.channelMusic1.isPlaying);
		Assert.Equal(1f, second.volume);
		Assert.False(sound.IsPlayingMusic(SoundManagerActivity.main_theme));
		// The idle first channel takes the next track and the second fades out.
		sound.PlayMusic(SoundManagerActivity.music_Desert, 0, true, 1);
		Run("wait 1");
		Assert.Same(SoundManagerActivity.music_Desert, sound.channelMusic1.clip);
		Assert.Equal(1f, sound.channelMusic1.volume);
		Assert.False(second.isPlaying);
	}

	[Fact]
	public void Sound_MuteMusicSoundsAndAll()
	{
		StartMenu();
		Run("wait 1");
		SoundManagerActivity sound = SoundManagerActivity.getInstance();
		sound.PlayMusic(SoundManagerActivity.music_Woods, 0, true, 1);
		Run("call /Activities/SoundManagerActivity SoundManagerActivity.MuteMusic 1", "wait 2");
		// The fade-in keeps raising the volume; Update pulls it back every frame, so it never rises.
		Assert.True(sound.IsPlayingMusic(SoundManagerActivity.music_Woods));
		Assert.True(sound.GetComponents<AudioSource>()[11].volume < 0.05f);
		Run("call /Activities/SoundManagerActivity SoundManagerActivity.MuteMusic 0");
		Assert.Equal(0.5f, sound.channelMusic1.volume);

		sound.PlaySound(SoundManagerActivity.kick1, 0, true);
		Run("wait 0.1", "call /Activities/SoundManagerActivity SoundManagerActivity.MuteSounds 1");
		Assert.Equal(0, Busy(sound));
		// A muted effect still takes a channel, silently.
		sound.PlaySound(SoundManagerActivity.kick1, 0, false, 1);
		Run("wait 0.1");
		Assert.True(sound.IsPlayingSound(SoundManagerActivity.kick1));
		Assert.Equal(0f, sound.channels[0].volume);

		// Mute 1 is expected to zero the global AudioListener volume, and Mute 0 to restore it to
		// 1.
		Run("call /Activities/SoundManagerActivity SoundManagerActivity.Mute 1");
		Assert.Equal(0f, AudioListener.volume);
		Run("call /Activities/SoundManagerActivity SoundManagerActivity.Mute 0");
		Assert.Equal(1f, AudioListener.volume);
	}

	// ---- 20 Activity framework ----

	[Fact]
	public void Activities_RegisterFinishAllAndNotify()
	{
		StartMenu();
		MainActivity main = MainActivity.getInstance();
		Assert.Same(main.gameObject, GameObject.Find("/Activities/MainActivity"));
		Assert.Equal(Activity.State.OPENED, main.state);
		// MainActivity survives finishAll, so it is expected to be on the manager's never-closed
		// exception list.
		ActivityManager.getInstance().finishAll();
		Assert.Equal(Activity.State.OPENED, main.state);

		Probe probe = new GameObject("Probe").AddComponent<Probe>();
		Watcher watcher = new Watcher();
		probe.attach(watcher);
		probe.notify();
		Assert.Same(probe, watcher.source);
		Assert.Same(probe, watcher.seen);
	}

	[Fact]
	public void Activities_OpenCloseRefusalsAndFinishAllExceptions()
	{
		StartMenu();
		ActivityManager manager = ActivityManager.getInstance();
		SoundManagerActivity sound = SoundManagerActivity.getInstance();
		Assert.Same(sound.gameObject, GameObject.Find("/Activities/SoundManagerActivity"));
		// init and finish report true only when they change the state, so a second call in a row
		// returns false.
		Assert.True(sound.init());
		Assert.False(sound.init());
		Assert.Equal(Activity.State.OPENED, sound.state);
		Assert.True(sound.finish());
		Assert.False(sound.finish());
		Assert.Equal(Activity.State.CLOSED, sound.state);

		// Off the never-closed list, an opened activity is finished unless passed as an exception.
		sound.init();
		manager.removeActivityFromExceptionList(sound);
		manager.finishAll(sound);
		Assert.Equal(Activity.State.OPENED, sound.state);
		manager.finishAll();
		Assert.Equal(Activity.State.CLOSED, sound.state);
		sound.init();
		manager.addActivityToExceptionList(sound);
		manager.finishAll();
		Assert.Equal(Activity.State.OPENED, sound.state);
		// An unregistered activity is left alone.
		manager.removeActivityFromExceptionList(sound);
		manager.unregister(sound);
		manager.finishAll();
		Assert.Equal(Activity.State.OPENED, sound.state);
	}

	[Fact]
	public void Activities_ObservableLifecycleAndObserverErrors()
	{
		StartMenu();
		Probe probe = new GameObject("Probe").AddComponent<Probe>();
		probe.notify();
		Assert.Throws<NullReferenceException>(() => probe.dettach(new Watcher()));

		// Unlike the sound manager, the bare probe stops at OPENING and CLOSING, and init from
		// CLOSING succeeds again.
		Assert.True(probe.init());
		Assert.False(probe.init());
		Assert.Equal(Activity.State.OPENING, probe.state);
		Assert.True(probe.finish());
		Assert.False(probe.finish());
		Assert.Equal(Activity.State.CLOSING, probe.state);
		Assert.True(probe.init());
		Assert.Equal("OPENING", probe.iState);

		Watcher first = new Watcher(), second = new Watcher();
		probe.attach(first);
		probe.attach(second);
		// Only the detached observer stops receiving notify; the other one still gets the probe.
		probe.dettach(first);
		probe.notify();
		Assert.Null(first.seen);
		Assert.Same(probe, second.seen);
		second.seen = null;
		probe.dettach(second);
		probe.notify();
		Assert.Null(second.seen);
	}

	// ---- 21 Analytics ----

	[Fact]
	public void Analytics_ScreensAndEventsReachTrackerWithPrefix()
	{
		// Seeds 50 coins before the menu starts, ahead of the shop purchase below.
		PlayerPrefs.SetInt("Coin", 50);
		StartMenu();
		string printed = Console(() => Run("call /Canvas/ShopGUI ShopGUI.show", "click /Canvas/ShopGUI/Items/Item0",
			"click /Canvas/NotificationGUI/Box/AcceptBtn", "call /Canvas/NavigationGUI NavigationGUI.onRight"));
		// The captured console text is matched by pattern; \S+ accepts whatever single token
		// follows screen or event before the colon.
		Assert.Matches(@"Analytics: screen \S+: Shop", printed);
		Assert.Matches(@"Analytics: screen \S+: Team", printed);
		Assert.Matches(@"Analytics: event \S+: Buy item/Health_potion", printed);
	}

	// ---- 22 Log viewer ----

	[Fact]
	public void LogViewer_DrawsReporterEachGuiPass()
	{
		StartMenu();
		Reporter reporter = Get<Reporter>("/Main");
		int draws = reporter.draws;
		Run("wait 1");
		// One waited second is expected to add exactly 30 draws, one per GUI pass.
		Assert.Equal(draws + 30, reporter.draws);
	}

	// ---- 23 Network setup ----

	[Fact]
	public void NetworkSetup_ServerOffClientOn()
	{
		StartMenu();
		StartMatch();
		GameObject player = GameObject.Find("/Players/Player_2");
		// OnStartServer is expected to disable the character and player controllers, and
		// OnStartClient to enable both again within the 0.5 s wait.
		Run("call /Players/Player_2 Player_NetworkSetup.OnStartServer");
		Assert.False(player.GetComponent<CharacterController>().enabled);
		Assert.False(player.GetComponent<PlayerController>().enabled);
		Run("call /Players/Player_2 Player_NetworkSetup.OnStartClient", "wait 0.5");
		Assert.True(player.GetComponent<CharacterController>().enabled);
		Assert.True(player.GetComponent<PlayerController>().enabled);
	}

	// ---- 24 Helpers ----

	[Fact]
	public void Helpers_FirstStartSettings()
	{
		StartGame();
		// The first start records firstInit and music as 1 and the language as EN.
		Assert.Equal(1, Pref("firstInit"));
		Assert.Equal(1, Pref("music"));
		Assert.Equal("EN", PlayerPrefs.GetString("lang"));
		// Later starts keep the player's settings.
		AppPlayerPrefs.recordValue("music", "0", AppPlayerPrefs.PARAM_TYPE.BOOL);
		AppPlayerPrefs.checkFirstInit();
		Assert.Equal(0, Pref("music"));
	}

	[Fact]
	public void Helpers_TimeTextAndSaveValues()
	{
		// getTime shows seconds alone below a minute, minutes and seconds below an hour, and hours
		// and minutes above that. For example, 125 is 2*60+5, and 3700 is 3600+100, so it gives 1h
		// 1m and drops the 40 s.
		Assert.Equal("45s", Params.getTime(45));
		Assert.Equal("2m 5s", Params.getTime(125));
		Assert.Equal("1h 1m", Params.getTime(3700));

		// getVector3 parses the "(x, y, z)" text form; a text with only two components is expected
		// to throw.
		Assert.Equal(new Vector3(1, 2.5f, -3), AppPlayerPrefs.getVector3("(1, 2.5, -3)"));
		Assert.ThrowsAny<Exception>(() => AppPlayerPrefs.getVector3("(1, 2)"));

		// A missing key reads back as "" for STRING and as "0" for FLOAT.
		Assert.Equal("", AppPlayerPrefs.getValue("none", AppPlayerPrefs.PARAM_TYPE.STRING));
		Assert.Equal("0", AppPlayerPrefs.getValue("none", AppPlayerPrefs.PARAM_TYPE.FLOAT));
		AppPlayerPrefs.recordValue("s", "Knight", AppPlayerPrefs.PARAM_TYPE.STRING);
		AppPlayerPrefs.recordValue("i", "42", AppPlayerPrefs.PARAM_TYPE.INT);
		AppPlayerPrefs.recordValue("f", "2.5", AppPlayerPrefs.PARAM_TYPE.FLOAT);
		Assert.Equal("Knight", AppPlayerPrefs.getValue("s", AppPlayerPrefs.PARAM_TYPE.STRING));
		Assert.Equal(42, PlayerPrefs.GetInt("i"));
		Assert.Equal(2.5f, PlayerPrefs.GetFloat("f"));
		Assert.Equal("2.5", AppPlayerPrefs.getValue("f", AppPlayerPrefs.PARAM_TYPE.FLOAT));
		// A BOOL value is recorded from numeric text, such as the "0" in the first-start test;
		// "true" is expected to throw FormatException.
		Assert.Throws<FormatException>(() => AppPlayerPrefs.recordValue("b", "true", AppPlayerPrefs.PARAM_TYPE.BOOL));

		// Only a language the strings file has is kept.
		AppPlayerPrefs.language = "EN";
		AppPlayerPrefs.language = "XX";
		Assert.Equal("EN", AppPlayerPrefs.language);
	}

	[Fact]
	public void Helpers_TreeAndTextFormatting()
	{
		StartMenu();
		Transform canvas = GameObject.Find("/Canvas").transform;
		// FindChildByName also matches the node it starts from, as the Canvas lookup shows.
		Assert.Same(GameObject.Find("/Canvas/MainMenuGUI/StartBtn").transform, canvas.FindChildByName("StartBtn"));
		Assert.Same(canvas, canvas.FindChildByName("Canvas"));
		Assert.Null(canvas.FindChildByName("Nowhere"));
		// FindChildStartingWith returns the Clouds container before any cloud; from the canvas,
		// FindChildsStartingWith yields only Clouds, while from Clouds it yields its three clouds.
		Assert.Equal("Clouds", canvas.FindChildStartingWith("Cloud").name);
		Assert.Equal(3, canvas.FindChildByName("Clouds").FindChildsStartingWith("Cloud").Count);
		Assert.Single(canvas.FindChildsStartingWith("Cloud"));
		Assert.Equal("Cloud1", canvas.FindChildByName("Clouds").FindChildsContains("d1")[0].name);
		// The lower-case startbtn is expected to find nothing, although StartBtn exists below the
		// canvas.
		Assert.Empty(canvas.FindChildsContains("startbtn"));

		Transform cloud = canvas.FindChildByName("Cloud0");
		cloud.SetLocalPosY(42);
		Assert.Equal(42f, cloud.localPosition.y);

		// Each pair of # becomes a colour tag plus [-], with 00c2d4 as the default colour. In "#a#
		// b #c" the last # has no partner, so c gets an opening tag and no [-].
		Assert.Equal("Use [00c2d4]coins[-] to buy", "Use #coins# to buy".ImportantCharactersFormat());
		Assert.Equal("[ff0000]a[-] b [ff0000]c", "#a# b #c".ImportantCharactersFormat("ff0000"));
		Assert.Equal("plain", "plain".ImportantCharactersFormat());
	}

	// ---- 25 Small behaviours ----

	[Fact]
	public void SmallBehaviours_CloudsDriftAndStartButtonClicksLate()
	{
		StartMenu();
		RectTransform cloud = GameObject.Find("/Canvas/Clouds/Cloud1").GetComponent<RectTransform>();
		float x = cloud.anchoredPosition.x;
		Run("wait 1");
		float drift = x - cloud.anchoredPosition.x;
		// Size 2: an integer speed of 10..29 halved (integer division): 5..14 a second.
		Assert.InRange(drift, 4.99f, 14.01f);
		Assert.Equal(Math.Round(drift), drift, 3);

		Animator animator = Get<Animator>("/Canvas/MainMenuGUI/StartBtn");
		// The click sets the Pressed trigger at once but starts the match later: played_match_1 is
		// still 0 after 0.05 s, and it is 1 after another 0.05 s, with the loading screen shown.
		Run("click /Canvas/MainMenuGUI/StartBtn", "wait 0.05");
		Assert.Equal(new[] { "Pressed" }, animator.triggers);
		Assert.Equal(0, Pref("played_match_1"));
		Run("wait 0.05");
		Assert.Equal(1, Pref("played_match_1"));
		Assert.True(Get<LoadingGUI>("/Canvas/LoadingGUI").is_visible);
	}

	[Fact]
	public void SmallBehaviours_CloudWrapAndButtonRefusals()
	{
		StartMenu();
		RectTransform cloud = GameObject.Find("/Canvas/Clouds/Cloud0").GetComponent<RectTransform>();
		cloud.anchoredPosition = new Vector2(-2500, 77);
		Run("wait 0.034");
		// -2500 is past the left edge, so within the 0.034 s wait the cloud is moved to x 1400,
		// keeping y 77.
		Assert.Equal(new Vector2(1400, 77), cloud.anchoredPosition);

		AnimatedButton button = Get<AnimatedButton>("/Canvas/MainMenuGUI/StartBtn");
		Animator animator = button.GetComponent<Animator>();
		// A right-button press and a non-interactable button both leave no trigger and start no
		// match.
		button.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null) { button = UnityEngine.EventSystems.PointerEventData.InputButton.Right });
		button.interactable = false;
		Run("click /Canvas/MainMenuGUI/StartBtn", "wait 0.5");
		Assert.Empty(animator.triggers);
		Assert.Equal(0, Pref("played_match_1"));
	}

	[Fact]
	public void SmallBehaviours_RotateStickReferenceShadowAndTweenTest()
	{
		StartMenu();
		GameObject spinner = new GameObject("Spinner");
		spinner.transform.eulerAngles = new Vector3(0, 10, 0);
		spinner.AddComponent<Rotate>();
		spinner.AddComponent<ShadowController>();

		GameObject reference = new GameObject("PositionRef", typeof(CharacterController));
		reference.AddComponent<PositionRefController>().character_controller = reference.GetComponent<CharacterController>();

		GameObject sphere = new GameObject("Sphere1");
		// The asserts below read the object named Sphere1, and this tester is the only component
		// added that can move it.
		new GameObject("Tester").AddComponent<TestingRigidbodyCS>();

		Run("wait 0.5");
		// With no Vertical input, the position reference stays at the origin.
		Assert.Equal(Vector3.zero, reference.transform.position);
		// The spinner starts at 10°, so 60° after 0.5 s means 100° a second; the 210° expected
		// after 2 s in all agrees.
		Assert.Equal(60f, spinner.transform.eulerAngles.y, 1);
		Assert.InRange(sphere.transform.eulerAngles.z, 310f, 320f);

		Run("axis Vertical 1", "wait 1");
		// One second of Vertical 1 is expected to move it to (-6, 0, 0) facing 270°, and it keeps
		// that heading once the axis returns to 0.
		Assert.True(reference.transform.position == new Vector3(-6, 0, 0));
		Assert.Equal(270f, reference.transform.eulerAngles.y, 1);
		Run("axis Vertical 0", "wait 0.5");
		Assert.Equal(270f, reference.transform.eulerAngles.y, 1);

		Assert.Equal(210f, spinner.transform.eulerAngles.y, 1);
		Assert.Equal(270f, sphere.transform.eulerAngles.z, 1);
		// The sphere's x is expected near 1.9 at 2 s and near 1 half a second later.
		Assert.InRange(sphere.transform.position.x, 1.8f, 2f);
		Run("wait 0.5");
		Assert.InRange(sphere.transform.position.x, 0.8f, 1.2f);
	}
}

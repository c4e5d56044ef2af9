/*
 * Plays the game through the console program's own commands, calling Commands.Do and Host.Frame
 * directly. It then checks which named objects are active and what components' public fields and
 * stored preferences hold. Each test begins with Menu, which puts the static state shared by Host,
 * Input, Time and PlayerPrefs back to a first launch and loads the menu. Because that state is
 * static and PlayerPrefs writes one file in the working directory, the assembly attribute keeps
 * the tests from running in parallel.
 */
using System;
using System.IO;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/JOBS.md, played as the example plays it, with the rules each job rests on.
public class JobTests
{
	/// <summary>
	/// Runs once before any test, so Host.Load always finds its builders.
	/// </summary>
	static JobTests ()
	{
		Scenes.Register();
	}

	// A first launch: nothing stored, the menu loaded and started.
	static void Menu ()
	{
		// The time scale and held buttons and axes carry over from earlier tests, and pausing or
		// failing leaves the scale at 0; keys need no reset because each frame clears them.
		PlayerPrefs.DeleteAll();
		Host.quit = false;
		Time.timeScale = 1;
		Input.buttons.Clear();
		Input.axes.Clear();
		Host.Load(0);
		// One frame, so the menu's behaviours get OnEnable and Start before the first command.
		Host.Frame();
	}

	static GameManagerScript Level (int n)
	{
		// The click's own frame ends by carrying out the pending load, so the three frames of the
		// wait are the new stage's first and run its Start methods; the manager is then read from
		// that scene.
		Run("click StartLevel " + n, "wait 0.1");
		return Of<GameManagerScript>("GameManager");
	}

	static void Run (params string[] lines)
	{
		foreach (string line in lines)
		{
			Commands.Do(line);
		}
	}

	static void Until (Func<bool> done)
	{
		// Runs at most 3000 frames, 100 s of game time at scale 1, then asserts, so a state that
		// is never reached fails the test instead of hanging it.
		for (int i = 0; i < 3000 && !done(); i++)
		{
			Host.Frame();
		}
		Assert.True(done());
	}

	static GameObject Get (string name) => Scenes.Find(name);
	/// <summary>
	/// The object's own flag: a stage panel can be on while its parent panel hides it.
	/// </summary>
	static bool On (string name) => Get(name).activeSelf;
	static T Of<T> (string name) where T : class => Get(name).GetComponent<T>();

	static void Shown (string panel)
	{
		foreach (string p in new[] { "MainPanel", "StagePanel", "LevelsPanel", "QuitPanel", "ControlPanel" })
		{
			Assert.Equal(p == panel, On(p));
		}
	}

	static void Stopped (string panel)
	{
		Assert.True(On(panel) && !On("HUD") && !On("Ambient"));
		Assert.True(Time.timeScale == 0 && HOTween.paused && AdsManager.Instance.bannerShown);
		Assert.False(Of<CamSmoothFollow>("MainCamera").enabled);
	}

	[Fact]
	public void J1_MenuScreensAndBackKey ()
	{
		Menu();
		Shown("MainPanel");
		Run("click GotoStageSelect");
		Shown("StagePanel");
		Run("click GotoLevelSelect 2");
		Shown("LevelsPanel");
		// The argument is zero-based: 2 shows Stage3.
		Assert.True(On("Stage3") && !On("Stage1") && !On("Stage2"));
		Run("key Escape");
		Shown("StagePanel");
		Run("key Escape");
		Shown("MainPanel");
		Run("key Escape");
		Shown("QuitPanel");
		Run("key Escape");
		Shown("MainPanel");
		Run("click GotoControlPanel");
		Shown("ControlPanel");
		Run("key Escape");
		Shown("MainPanel");
		Run("click GotoQuit", "click QuitNo");
		Shown("MainPanel");
		Run("click QuitYes");
		Assert.True(Host.quit);
	}

	[Fact]
	public void J2_StartLevelLoadsTheSceneOfItsTens ()
	{
		foreach (int n in new[] { 5, 15, 29, 30 })
		{
			Menu();
			Run("click StartLevel " + n);
			// Integer division picks the scene: 5 gives 1, 15 gives 2 and 29 gives 3, while 30
			// expects 0, the menu that is already loaded.
			Assert.Equal(n < 30 ? 1 + n / 10 : 0, Application.loadedLevel);
			Assert.Equal(n, PlayerPrefs.GetInt("LevelNo"));
		}
		Assert.True(On("LoadingPanel"));
	}

	[Fact]
	public void J3_ProgressHidesLocks ()
	{
		Menu();
		// The key is the stage number followed by LevelsCompleted; the menu is reloaded so its
		// start reads the key, and 4 hides only locks 0 to 3 of Stage2.
		PlayerPrefs.SetInt("2LevelsCompleted", 4);
		Host.Load(0);
		Host.Frame();
		Assert.True(!On("Stage2Lock3") && On("Stage2Lock4") && On("Stage1Lock0"));
		Run("click UnlockALL", "wait 0.1");
		Assert.True(!On("Stage1Lock8") && !On("Stage2Lock8") && !On("Stage3Lock8"));
		Run("click DeleteAll");
		Assert.False(PlayerPrefs.HasKey("1LevelsCompleted") || PlayerPrefs.HasKey("Music"));
		Run("wait 0.1");
		Assert.True(On("Stage1Lock0") && On("Stage3Lock8"));
	}

	[Fact]
	public void J4_SoundAndMusic ()
	{
		Menu();
		AudioSource audio = Of<AudioSource>("Menu");
		// A first launch stores Music and Sound as 1 and starts the menu's music.
		Assert.True(PlayerPrefs.GetInt("Music") == 1 && PlayerPrefs.GetInt("Sound") == 1 && audio.isPlaying);
		Assert.True(On("MusicOnBtn") && !On("MusicOffBtn") && On("SoundOnBtn") && !On("SoundOffBtn"));
		Run("click MusicOff");
		Assert.True(PlayerPrefs.GetInt("Music") == 0 && !audio.isPlaying && On("MusicOffBtn") && !On("MusicOnBtn"));
		Run("click MusicOn");
		Assert.True(audio.isPlaying && On("MusicOnBtn"));
		// With sound off, neither click records a one-shot clip, so lastOneShot stays null.
		Run("click SoundOff", "click ErrorSound", "click GotoStageSelect");
		Assert.True(PlayerPrefs.GetInt("Sound") == 0 && On("SoundOffBtn") && !On("SoundOnBtn"));
		Assert.Null(audio.lastOneShot);
		Run("click SoundOn", "click ErrorSound");
		Assert.Equal("Error", audio.lastOneShot.name);
		Run("click GotoMain");
		Assert.Equal("Click", audio.lastOneShot.name);
	}

	[Fact]
	public void J5_ControlsSteerByTiltOrStick ()
	{
		Menu();
		Assert.Equal(Color.green, Of<Image>("Touch").color);
		Run("click ChangetoTilt");
		Assert.True(PlayerPrefs.GetInt("Control") == 1 && Of<Image>("Tilt").color.Equals(Color.green) && Of<Image>("Touch").color.Equals(Color.white));
		Level(0);
		// Tilt is selected, so controler takes its steer from the tilt of 1 rather than the
		// stick's -1, and the bus turns right, to a yaw between 1 and 90.
		Run("press Jump", "axis Horizontal -1", "tilt 1", "wait 1");
		Assert.InRange(Get("Bus").transform.eulerAngles.y, 1, 90);
		// Jump, the axis and the tilt stay set across the scene change because Input is static.
		Run("click GotoMainMenu", "wait 0.1", "click ChangetoTouch");
		Assert.True(PlayerPrefs.GetInt("Control") == 0 && Of<Image>("Touch").color.Equals(Color.green));
		Level(0);
		Run("wait 1");
		// With touch selected, the stick's -1 turns the bus left, so its yaw goes below 0 and
		// wraps, e.g. -10 to 350.
		Assert.InRange(Get("Bus").transform.eulerAngles.y, 270, 359);
		// The menu's start sets an unknown control value back to 0, touch.
		PlayerPrefs.SetInt("Control", 7);
		Host.Load(0);
		Host.Frame();
		Assert.True(PlayerPrefs.GetInt("Control") == 0 && Of<Image>("Touch").color.Equals(Color.green));
	}

	[Fact]
	public void J6_LinksOpenTheirPages ()
	{
		Menu();
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		Run("click fbutton", "click Ratebutton", "click Morebutton", "click MoreClick");
		Console.SetOut(console);
		// Console output is captured to count the pages opened: 5 split parts mean four pages
		// opened in all.
		Assert.Equal(5, output.ToString().Split("Open page: https://").Length);
	}

	[Fact]
	public void J7_LevelSetUp ()
	{
		Menu();
		Run("click SoundOff");
		// Level 23 is stage 3 (1 + 23 / 10) and level 3 (23 % 10); its route has 2 + 3 % 3 = 2
		// stops and 25 × 2 = 50 s, a few frames of which have already run. Sound off shows as
		// volume 0.
		GameManagerScript game = Level(23);
		Assert.True(game.stageNo == 3 && game.levelNo == 3 && !game.lastLevel);
		Assert.True(On("Level3") && !On("Level2") && On("Level3Stop1") && On("Level3Checkpoint0") && !On("Level3Checkpoint1"));
		Assert.Same(Of<Checkpoint>("Level3Checkpoint1"), Of<Checkpoint>("Level3Checkpoint0").m_NextCheckpoint);
		Assert.Same(Get("Level3Checkpoint1"), game.lastStop);
		Assert.InRange(game.timer, 49, 50);
		Assert.Equal(50, game.terraindata.splatPrototypes[0].tileSize.x);
		Assert.Equal(0, AudioListener.volume);
		Menu();
		game = Level(15);
		Assert.True(game.stageNo == 2 && game.levelNo == 5);
		Menu();
		Assert.True(Level(9).lastLevel);
	}

	[Fact]
	public void J8_DriveSteerAndReverse ()
	{
		Menu();
		Level(0);
		Transform bus = Get("Bus").transform;
		// With controler's defaults, top speed 20 and acceleration 5, one second from rest reaches
		// speed 5 and covers about 2.5.
		Run("press Jump", "axis Horizontal 1", "wait 1");
		Assert.True(bus.position.z > 1);
		Assert.InRange(bus.eulerAngles.y, 1, 90);
		// Two seconds at 5 per second bring speed 5 down to 0 before the gear changes.
		Run("release Jump", "axis Horizontal 0", "wait 2", "click GearUpDown");
		Assert.True(On("GearDown") && !On("GearUp"));
		float z = bus.position.z;
		Run("press Jump", "wait 1");
		Assert.True(bus.position.z < z - 1);
		Run("click GearUpDown");
		Assert.True(On("GearUp") && !On("GearDown"));
	}

	[Fact]
	public void J9_PassengersBoardAndLeaveAtStops ()
	{
		Menu();
		GameManagerScript game = Level(1);
		Transform bus = Get("Bus").transform;
		Run("press Jump");
		// Level 1 has 3 stops, at z 50, 100 and 150; the first fires once the bus's centre is
		// within 7 of z 50.
		Until(() => game.currentStop != null);
		Assert.Same(Get("Level1Checkpoint0").transform, game.currentStop);
		Assert.True(On("Level1Checkpoint1") && !On("Level1Checkpoint0"));
		float z = bus.position.z;
		Until(() => game.noOfPassengerIn == 2);
		// The bus stays within 1 of where it stopped while the two riders board.
		Assert.InRange(bus.position.z, z, z + 1);
		GameObject leaving = game.passengersIn[0];
		Until(() => game.currentStop == Get("Level1Checkpoint1").transform);
		Assert.True(game.noOfPassengerIn == 1 && leaving.activeSelf);
		Until(() => leaving.GetComponent<PassengerScript>().destReached);
		Assert.Matches("[iI]dle", leaving.GetComponent<Animation>().playing);
		Until(() => !leaving.activeSelf);
		Until(() => game.gameStat == GameStatus.LevelCompleted);
		Assert.Empty(game.passengersIn);
	}

	[Fact]
	public void J10_TimerRunsOut ()
	{
		Menu();
		GameManagerScript game = Level(0);
		// Level 0's 2 stops give 50 s: after Level's 0.1 s and 49 s more, the timer text reads 1,
		// and 1.5 s later the time is up.
		Run("wait 49");
		Assert.True(game.timertext.text == "1" && game.gameStat == GameStatus.Main);
		Run("wait 1.5");
		Assert.Equal(GameStatus.LevelFailed, game.gameStat);
		Stopped("FailedPanel");
	}

	[Fact]
	public void J11_CompletedLevelStoresProgress ()
	{
		Menu();
		foreach (int n in new[] { 8, 9, 0 })
		{
			GameManagerScript game = Level(n);
			Run("press Jump");
			Until(() => game.gameStat != GameStatus.Main);
			Assert.Equal(GameStatus.LevelCompleted, game.gameStat);
			Stopped("CompletedPanel");
			// The key prefix 1 is the stage number, as in 2LevelsCompleted above.
			Assert.Equal(1, PlayerPrefs.GetInt("1Level" + n));
			Assert.Equal(9, PlayerPrefs.GetInt("1LevelsCompleted"));
			Run("release Jump", "click GotoMainMenu", "wait 0.1");
		}
		Assert.True(!On("Stage1Lock8") && On("Stage2Lock0"));
	}

	[Fact]
	public void J12_CrashCostsTwoSecondsOncePerWait ()
	{
		Menu();
		GameManagerScript game = Level(0);
		Transform bus = Get("Bus").transform;
		// Placing the bus at the building's centre makes the two boxes overlap. The three frames
		// of wait 0.1 take 0.1 s off the timer by themselves, so the expected value is the old one
		// minus the cost minus 0.1, within 0.01. Moving the bus back ends the overlap, so the next
		// crash is a fresh trigger entry.
		void Crash (float cost)
		{
			float timer = game.timer;
			bus.position = new Vector3(-12, 0, 75);
			Run("wait 0.1");
			Assert.InRange(game.timer, timer - cost - 0.11f, timer - cost - 0.09f);
			bus.position = new Vector3(0, 0, 0);
		}
		Crash(2);
		Assert.True(On("TimeAdded") && Of<AudioSource>("Bus").isPlaying);
		Assert.Equal("-2", game.timeAS.text);
		Run("wait 2");
		Assert.False(On("TimeAdded"));
		Crash(0);
		Run("wait 2");
		Crash(2);
	}

	[Fact]
	public void J13_TrafficStopsForTheBusAndHonks ()
	{
		Menu();
		Level(0);
		CivilianCarAI car = Of<CivilianCarAI>("Car");
		Transform bus = Get("Bus").transform;
		// At z 14.5 the bus box spans z 9.5 to 19.5, which takes in the ray point at 19.2 but not
		// the one at 20.8.
		bus.position = new Vector3(0, 0, 14.5f);
		Run("wait 0.1");
		Assert.True(car.Objtag == "Player" && HOTween.paused && car.audio.isPlaying);
		car.audio.Stop();
		Run("wait 9");
		Assert.False(car.audio.isPlaying);
		Run("wait 1.1");
		Assert.True(car.audio.isPlaying);
		bus.position = new Vector3(6, 0, 20);
		Run("wait 0.1");
		Assert.True(car.Objtag == "" && !HOTween.paused);
		Assert.NotEqual(0, Get("Tyre1").transform.localEulerAngles.x);
	}

	[Fact]
	public void J14_PauseAndResume ()
	{
		Menu();
		GameManagerScript game = Level(0);
		Run("key Escape");
		Assert.Equal(GameStatus.Pause, game.gameStat);
		Stopped("PausePanel");
		float timer = game.timer;
		// A paused game runs at scale 0, so its frames have zero deltaTime and the timer must be
		// unchanged.
		Run("wait 1", "key Escape");
		Assert.True(game.gameStat == GameStatus.Main && On("HUD") && On("Ambient") && !On("PausePanel"));
		Assert.True(game.timer == timer && Time.timeScale == 1 && !HOTween.paused && !AdsManager.Instance.bannerShown);
		// Following stays off for a short while after resuming: it is still off after 0.1 s and on
		// again after 0.15 s more.
		Run("wait 0.1");
		Assert.False(Of<CamSmoothFollow>("MainCamera").enabled);
		Run("wait 0.15");
		Assert.True(Of<CamSmoothFollow>("MainCamera").enabled);
		// With the timer at 0, pressing Escape ends the level as failed.
		game.timer = 0;
		Run("wait 0.1", "key Escape");
		Assert.True(game.gameStat == GameStatus.LevelFailed && !On("PausePanel"));
	}

	[Fact]
	public void J15_LeaveALevel ()
	{
		Menu();
		Level(0);
		Run("key Escape");
		GameObject loading = Get("LoadingPanel");
		Run("click Restart");
		// Restart reloads scene 1 within its own frame, so LoadingPanel now names a new object,
		// while the one captured before is left active.
		Assert.True(loading.activeSelf && Application.loadedLevel == 1 && Time.timeScale == 1 && Get("LoadingPanel") != loading);
		Run("wait 0.1", "click GotoNextLevel", "wait 0.1");
		Assert.Equal(1, Of<GameManagerScript>("GameManager").levelNo);
		Run("click GotoMainMenu");
		Assert.Equal(0, Application.loadedLevel);
		Run("wait 0.1");
		Level(9);
		// Next from level 9, the last of the stage, goes back to the menu.
		Run("click GotoNextLevel");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void J16_HornAndEngine ()
	{
		Menu();
		Level(0);
		Run("click Horn");
		Assert.Equal("Horn", Of<AudioSource>("GameManager").lastOneShot.name);
		Run("click CheckSoundOnOff");
		Assert.True(Of<AudioSource>("Engine").isPlaying && Of<AudioSource>("GameManager").isPlaying);
		Run("click GotoMainMenu", "wait 0.1", "click SoundOff");
		Level(0);
		Run("click CheckSoundOnOff");
		Assert.False(Of<AudioSource>("Engine").isPlaying || Of<AudioSource>("GameManager").isPlaying);
	}

	[Fact]
	public void J17_CameraFollowsTheBus ()
	{
		Menu();
		Level(0);
		Transform bus = Get("Bus").transform, camera = Get("MainCamera").transform;
		Run("press Jump", "wait 3");
		Vector3 toBus = bus.position - camera.position;
		// CamSmoothFollow eases toward a point 10 behind and 5 above the bus, closing 3 × 1/30 =
		// 0.1 of the gap each frame; after 3 s its height, rising from 0, is close to 5, and it
		// looks straight at the bus, a cosine near 1.
		Assert.InRange(toBus.z, 5, 20);
		Assert.InRange(camera.position.y, 3, 5);
		Assert.InRange(Vector3.Dot(camera.forward, toBus) / toBus.magnitude, 0.99f, 1.01f);
	}

	[Fact]
	public void J18_HudScalesWithTheScreen ()
	{
		Menu();
		Level(0);
		// From Screen.width 1280: the icon's inset uses 0.01 × 1280 = 12.8 and 0.1 × 1280 = 128,
		// the font size 38 comes from 0.03 × 1280 = 38.4, and the text offset equals xPos 10 and
		// yPos 20.
		Assert.Equal("(12.8, 12.8, 128, 128)", Of<GUITexture>("HUDIcon").pixelInset.ToString());
		Assert.True(Of<GUIText>("HUDText").fontSize == 38 && Of<GUIText>("HUDText").pixelOffset.Equals(new Vector2(10, 20)));
	}

	[Fact]
	public void J19_MouseLookTurnsAndClamps ()
	{
		Menu();
		MouseLook look = Of<MouseLook>("Camera");
		// wait 0.04 is a single frame. Mouse Y 10 would turn 150 degrees, but the x angle ends at
		// 300, that is -60 wrapped, while Mouse X 1 gives 15 degrees of y.
		Run("axis Mouse X 1", "axis Mouse Y 10", "wait 0.04");
		Assert.Equal(new Vector3(300, 15, 0), look.transform.localEulerAngles);
		look.axes = MouseLook.RotationAxes.MouseX;
		// With MouseX only, y goes from 15 to 30 and x holds.
		Run("wait 0.04");
		Assert.Equal(new Vector3(300, 30, 0), look.transform.localEulerAngles);
		look.axes = MouseLook.RotationAxes.MouseY;
		// Mouse Y -1 moves x from -60 to -45, shown as 315; with MouseY only, y stays at 30.
		Run("axis Mouse Y -1", "wait 0.04");
		Assert.Equal(new Vector3(315, 30, 0), look.transform.localEulerAngles);
	}
}

/*
 * Builds every scene's objects in code and hands the builders to Host by scene number. Each new
 * GameObject adds itself to Host.objects, which Load clears before calling a builder, so a builder
 * only has to create objects and wire their components through public fields, as an inspector
 * would. Names matter here: the console program and the tests reach objects through Find by name.
 * Tags matter too: checkpoints know the bus by its Player tag and find the manager by its tag, and
 * Camera.main looks for the MainCamera tag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// What Unity's scene files would hold, built in code: scene 0 the menu, 1-3 the stages. No art.
public static class Scenes
{
	public static void Register ()
	{
		// Scenes 1, 2 and 3 all run the same Stage builder.
		Host.scenes = new System.Action[] { Menu, Stage, Stage, Stage };
	}

	// An object of the loaded scene by name, active or not.
	public static GameObject Find (string name)
	{
		// Searches inactive objects too, unlike GameObject.Find; if a name repeats, the object
		// built first wins.
		return Host.objects.Find(o => o.name == name);
	}

	/// <summary>
	/// The parent is set before the position because the position setter converts through the
	/// current parent, so x and z are world coordinates even for a child; y is always 0.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0, float z = 0)
	{
		GameObject o = new GameObject(name);
		o.tag = tag;
		o.SetActive(active);
		o.transform.parent = parent?.transform;
		o.transform.position = new Vector3(x, 0, z);
		return o;
	}

	static Collider Box (GameObject o, float x, float z, bool trigger)
	{
		Collider box = o.AddComponent<Collider>();
		box.size = new Vector3(x, 4, z);
		box.isTrigger = trigger;
		return box;
	}

	static void Menu ()
	{
		GameObject menu = Make("Menu");
		MainMenuScript script = menu.AddComponent<MainMenuScript>();
		menu.AddComponent<Facebooklink>();
		menu.AddComponent<AudioSource>();
		// Only MainPanel and the four sound and music buttons start active.
		script.panel = new MainMenuScript.panels
		{
			loadingPanel = Make("LoadingPanel", null, false),
			levelsPanel = Make("LevelsPanel", null, false),
			stagePanel = Make("StagePanel", null, false),
			mainPanel = Make("MainPanel"),
			QuitPanel = Make("QuitPanel", null, false),
			soundOnBtn = Make("SoundOnBtn"),
			soundOffBtn = Make("SoundOffBtn"),
			musicOnBtn = Make("MusicOnBtn"),
			musicOffBtn = Make("MusicOffBtn"),
			controlPanel = Make("ControlPanel", null, false),
			stages = new GameObject[3]
		};
		script.stages = new MainMenuScript.Stages[3];
		for (int s = 0; s < 3; s++)
		{
			// Each stage object hangs under LevelsPanel and holds nine locks, named by one-based
			// stage and zero-based lock, so Stage2Lock3 is the fourth lock of the second stage.
			script.panel.stages[s] = Make("Stage" + (s + 1), script.panel.levelsPanel);
			script.stages[s] = new MainMenuScript.Stages { lockLevels = new GameObject[9] };
			for (int i = 0; i < 9; i++)
			{
				script.stages[s].lockLevels[i] = Make("Stage" + (s + 1) + "Lock" + i, script.panel.stages[s]);
			}
		}
		script.errorClip = new AudioClip("Error");
		script.BtnClip = new AudioClip("Click");
		script.tiltImage = Make("Tilt", script.panel.controlPanel).AddComponent<Image>();
		script.touchImage = Make("Touch", script.panel.controlPanel).AddComponent<Image>();
		Make("Camera").AddComponent<MouseLook>();
	}

	// One builder serves the three stages: the road runs north from the station.
	static void Stage ()
	{
		GameObject manager = Make("GameManager", null, true, "GameManager");
		GameManagerScript game = manager.AddComponent<GameManagerScript>();
		LevelManager levels = manager.AddComponent<LevelManager>();
		GameButtonScript buttons = manager.AddComponent<GameButtonScript>();
		manager.AddComponent<AudioSource>();

		// The Player tag is what Checkpoint tests for, and the Rigidbody makes this box count as
		// the moving one when Host checks trigger overlaps.
		GameObject bus = Make("Bus", null, true, "Player");
		bus.AddComponent<Rigidbody>();
		Box(bus, 3, 10, false);
		bus.AddComponent<controler>();
		CControls controls = bus.AddComponent<CControls>();
		controls.gearUp = Make("GearUp");
		controls.gearDown = Make("GearDown", null, false);
		bus.AddComponent<CarOther>().timeToWait = 3;
		bus.AddComponent<AudioSource>();
		Make("Door1", bus, true, x: 2, z: 3);
		Make("Door2", bus, true, x: 2, z: -3);
		buttons.engine = Make("Engine", bus);
		buttons.engine.AddComponent<AudioSource>();

		game.levelManager = levels;
		game.btnScript = buttons;
		game.timertext = Make("Timer").AddComponent<Text>();
		game.timeAS = Make("TimeAdded", null, false).AddComponent<Text>();
		game.TerrainTextures = new Texture2D[] { new Texture2D { name = "Blank" } };
		game.terraindata = new TerrainData();
		game.textureTiling = 50;
		game.passengersIn = new List<GameObject>();
		levels.gameManager = game;
		levels.Bus = bus.transform;
		levels.busStation = Make("Station", null, true, "Station").transform;
		levels.levelNo = new LevelManager.Levels[10];
		for (int n = 0; n < 10; n++)
		{
			levels.levelNo[n] = Route(n);
		}

		buttons.panels = new GameButtonScript.Panels
		{
			mainPanel = Make("HUD"),
			pausePanel = Make("PausePanel", null, false),
			levelFailedPanel = Make("FailedPanel", null, false),
			levelCompletedPanel = Make("CompletedPanel", null, false),
			audioObject = Make("Ambient"),
			loadinPanel = Make("LoadingPanel", null, false)
		};
		buttons.completeAudio = new AudioClip("Complete");
		buttons.failedAudio = new AudioClip("Failed");
		buttons.hornAudio = new AudioClip("Horn");

		// A car waiting beside the road, looking across it.
		GameObject car = Make("Car", null, true, "OtherCar", -15, 20);
		car.transform.eulerAngles = new Vector3(0, 90, 0);
		// The two ray points sit at z 20.8 and 19.2, 0.8 to either side of the car's line at z 20,
		// and 2.5 from the car in x.
		Make("RayPoint1", car, true, x: -12.5f, z: 20.8f);
		Make("RayPoint2", car, true, x: -12.5f, z: 19.2f);
		CivilianCarAI ai = car.AddComponent<CivilianCarAI>();
		ai.tyres = new Transform[] { Make("Tyre1", car).transform, Make("Tyre2", car).transform };
		ai.speedRotateTyre = 360;
		car.AddComponent<AudioSource>();
		// A 10 by 10 trigger beside the road at x -12, z 75; the bus, 3 wide and 10 long, overlaps
		// it when moved there.
		Box(Make("Building", null, true, "Building", -12, 75), 10, 10, true);

		// The camera starts 10 behind the bus, at ground level.
		GameObject camera = Make("MainCamera", null, true, "MainCamera", 0, -10);
		camera.AddComponent<Camera>();
		camera.AddComponent<CamSmoothFollow>().target = bus.transform;
		GameObject label = Make("HUDText");
		label.AddComponent<GUIText>();
		GUIScript text = label.AddComponent<GUIScript>();
		text.xSize = 0.03f;
		text.xPos = 10;
		text.yPos = 20;
		GameObject icon = Make("HUDIcon");
		icon.AddComponent<GUITexture>();
		GUIScript texture = icon.AddComponent<GUIScript>();
		texture.xSize = texture.ySize = 0.1f;
		texture.xPos = texture.yPos = 0.01f;
	}

	// Level n: stops every 50 along the road, two to four, the first of each pair with two passengers waiting.
	static LevelManager.Levels Route (int n)
	{
		GameObject route = Make("Level" + n, null, false);
		// The number of stops cycles through 2, 3 and 4 with n: level 3 gets 2 + 3 % 3 = 2 stops
		// and 25 × 2 = 50 seconds.
		LevelManager.Levels level = new LevelManager.Levels { stops = new Checkpoint[2 + n % 3] };
		level.timeLapse = 25 * level.stops.Length;
		for (int k = 0; k < level.stops.Length; k++)
		{
			float z = 50 * (k + 1);
			// The stop sits 6 to the side and starts hidden, so its checkpoint, on the road at x
			// 0, shows only once the stop is activated; the level root starts hidden as well.
			GameObject stop = Make("Level" + n + "Stop" + k, route, false, x: 6, z: z);
			GameObject point = Make("Level" + n + "Checkpoint" + k, stop, true, z: z);
			// 8 across and 4 deep: against the bus's 10-long box, the trigger fires once the two
			// centres are less than (4 + 10) / 2 = 7 apart in z.
			Box(point, 8, 4, true);
			level.stops[k] = point.AddComponent<Checkpoint>();
			// (k + 1) % 2 is 1 for even k, so stops 0 and 2 get two riders (p 0 and 1), and stops
			// 1 and 3 get one.
			for (int p = 0; p <= (k + 1) % 2; p++)
			{
				// Riders start hidden as children of the checkpoint, which on the bus's arrival
				// moves them up to the stop and activates them; the second rider stands 2 further
				// along z.
				GameObject rider = Make("Level" + n + "Stop" + k + "Rider" + p, point, false, x: 8, z: z + 2 * p);
				rider.AddComponent<Animation>();
				PassengerScript passenger = rider.AddComponent<PassengerScript>();
				passenger.busDoor = new Transform[2];
				passenger.speedMoving = 3;
				passenger.stopDistance = 1;
				passenger.disappearAfter = 1;
				passenger.Gender = (PassengerScript.gender)p;
			}
		}
		return level;
	}
}

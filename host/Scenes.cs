// The game's scenes, built in code as the engine's scene files would hold them (the scene files are
// missing): every object, tag and field the scripts use. Buttons are named after their tag and carry
// a Collider on a cell of the screen.
using System;
using System.IO;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// Display names of the tracks. They are used for menu button tags such as "Menu1PlayerQatar"
	/// and, lowercased with "Cup" added, for the names of MainMenuScript's cup fields; index i
	/// names the same track as trackScenes[i].
	/// </summary>
	public static string[] tracks = {"Qatar", "Jerez", "Estoril", "Lemans", "Montmelo", "Silverstone", "Assen", "Sachsenring", "Mugello",
		"Lagunaseca", "Indianapolis", "Brno", "Misano", "Motorland", "Motegi", "Sepang", "Phillip", "Valencia"};
	/// <summary>
	/// Level names in the same order as tracks; two of them contain a space.
	/// </summary>
	public static string[] trackScenes = {"qatar", "jerez", "estoril", "lemans", "montmelo", "silverstone", "assen", "sachsenring", "mugello",
		"laguna seca", "indianapolis", "brno", "misano", "motorland", "motegi", "sepang", "phillip island", "valencia"};
	/// <summary>
	/// Number of buttons placed so far in the scene being built; it fixes the next button's cell
	/// and goes back to 0 in MainCamera.
	/// </summary>
	private static int cells;

	/// <summary>
	/// Must run after Engine.Reset, which empties the level table. Since every track level is built
	/// by Race, races differ only in the level name that Engine.loadedLevel holds.
	/// </summary>
	public static void Register() {
		Engine.levels["menu"] = Menu;
		Engine.levels["profile"] = Profile;
		Engine.levels["score"] = Score;
		Engine.levels["challenge"] = Challenge;
		Engine.levels["world_score"] = WorldScore;
		foreach(string scene in trackScenes) {
			Engine.levels[scene] = Race;
		}
	}

	private static GameObject Tagged(string name, string tag) {
		GameObject o = new GameObject(name);
		o.tag = tag;
		return o;
	}

	/// <summary>
	/// Button cells are 40 pixels square, 20 to a row: cell 0 covers (0, 0) to (40, 40), and cell
	/// 21 starts at (40, 40). Naming the object after its tag lets a tap command find it by either.
	/// </summary>
	private static GameObject Button(string tag) {
		GameObject o = Tagged(tag, tag);
		o.AddComponent<Collider>().rect = new Rect(cells % 20 * 40, cells / 20 * 40, 40, 40);
		cells++;
		return o;
	}

	/// <summary>
	/// Inactive objects are skipped by taps, Engine.Find, tag searches, raycasts and the screen
	/// dump until a script activates them.
	/// </summary>
	private static GameObject Hidden(GameObject o) {
		o.SetActive(false);
		return o;
	}

	/// <summary>
	/// The Renderer gives the object a default material, which the screen dump shows.
	/// </summary>
	private static GameObject Shown(string name) {
		GameObject o = new GameObject(name);
		o.AddComponent<Renderer>();
		return o;
	}

	private static GameObject Animated(string name) {
		GameObject o = new GameObject(name);
		o.AddComponent<Animation>();
		return o;
	}

	private static TextMesh Text(string name, string text) {
		TextMesh mesh = new GameObject(name).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// The inset starts at the screen origin; at a size of 0 by 0 it contains no point, so HitTest
	/// on the touch pads fails until a script resizes them.
	/// </summary>
	private static GUITexture Gui(GameObject o, float width, float height) {
		GUITexture gui = o.AddComponent<GUITexture>();
		gui.pixelInset = new Rect(0, 0, width, height);
		return gui;
	}

	private static GUIText Label(string name, string text) {
		GUIText label = new GameObject(name).AddComponent<GUIText>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Every scene builder calls this before placing buttons, so each scene's buttons start again
	/// at cell 0; the MainCamera tag is what Camera.main and the dump's position line look for.
	/// </summary>
	private static GameObject MainCamera() {
		cells = 0;
		GameObject camera = Tagged("Main Camera", "MainCamera");
		camera.AddComponent<Camera>();
		return camera;
	}

	/// <summary>
	/// Awake runs in the order scripts are added, so FullLiteScript, VoteScript and AdmobScript
	/// wake before MainMenuScript.
	/// </summary>
	private static void Menu() {
		GameObject fullLite = Tagged("FullLite", "FullLite");
		fullLite.AddComponent<FullLiteScript>();
		fullLite.AddComponent<VoteScript>();
		Tagged("Admob", "Admob").AddComponent<AdmobScript>();
		MainCamera();
		GameObject menu = new GameObject("Menu");
		MainMenuScript script = menu.AddComponent<MainMenuScript>();
		menu.AddComponent<AudioSource>();
		script.menuMain = Animated("MainPanel");
		script.menu1Player = Animated("1PlayerPanel");
		script.menuMultiplayer = Animated("MultiplayerPanel");
		script.menuScores = Animated("ScoresPanel");
		script.menuInfo = Animated("InfoPanel");
		script.multiplayerInfo = Animated("MultiplayerInfo");
		script.unlockMap = Animated("UnlockMap");
		script.wheel = Animated("Wheel");
		script.multiplayerLoadingText = Text("MultiplayerLoading", "Loading...");
		script.multiplayerNameText = Text("MultiplayerName", "Name:");
		script.multiplayerTrackText = Text("MultiplayerTrack", "Track:");
		script.multiplayerTimeText = Text("MultiplayerTime", "Time:");
		script.daysUnlockMap = Text("DaysUnlockMap", "");
		script.codeText = Text("Code", "");
		script.soundSelection = new AudioClip("selection");
		script.soundStart = new AudioClip("start");
		script.goldCup = new Material("gold cup");
		script.silverCup = new Material("silver cup");
		script.bronzeCup = new Material("bronze cup");
		foreach(string track in tracks) {
			// Each track fills the public field named by its lowercased name plus "Cup", so
			// "Lagunaseca" fills lagunasecaCup, with a hidden object that has a Renderer; GetField
			// sees only public fields.
			typeof(MainMenuScript).GetField(track.ToLower() + "Cup").SetValue(script, Hidden(Shown(track + "Cup")));
		}
		string[] buttons = {"GameCenter", "Menu1Player", "MenuMultiplayer", "MenuScores", "MenuInfo", "Menu1PlayerBack", "MenuMultiplayerBack",
			"MenuScoresBack", "MenuInfoBack", "Menu1PlayerUp", "Menu1PlayerDown", "MenuScoresUp", "MenuScoresDown", "MenuQuit", "MenuScoresChallenge"};
		foreach(string tag in buttons) {
			Button(tag);
		}
		// The two buttons per track take cells 15 to 50, after the fifteen above; the play and
		// full version buttons below then take cells 51 and 52, in the third row.
		foreach(string track in tracks) {
			Button("Menu1Player" + track);
			Button("MenuScores" + track);
		}
		// The play button starts hidden, so taps and raycasts miss it until a script shows it.
		script.multiplayerPlayButton = Hidden(Button("ButtonPlay"));
		script.buttonFullVersion = Button("FullVersion");
		// Find returns the GameCenter button made in the loop above, so this line must follow that
		// loop.
		script.buttonGameCenter = Engine.Find("GameCenter");
	}

	private static void Profile() {
		MainCamera();
		ProfilesMenuScript script = new GameObject("Profile").AddComponent<ProfilesMenuScript>();
		script.nameTextmesh = Text("Name", "");
		script.teamGraphic = Shown("Team");
		script.motorcycleGraphic = Shown("Motorcycle");
		// Locked has no Renderer or text, so the dump shows only its name and tag.
		script.lockedGraphic = Hidden(new GameObject("Locked"));
		foreach(string tag in new string[] {"MenuScores", "ProfileName", "ProfileTeamBack", "ProfileTeamNext", "ButtonPlay"}) {
			Button(tag);
		}
		script.buttonFullVersion = Button("FullVersion");
	}

	private static void Race() {
		GameObject camera = MainCamera();
		LoadMapScript map = new GameObject("LoadMap").AddComponent<LoadMapScript>();
		map.tiledTexture = new Texture2D(2, 2);
		// The track picture is read from the program's own folder, not from the data path.
		// LoadImage replaces the 2 by 2 size with the picture's size.
		map.tiledTexture.LoadImage(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "track.png")));
		map.mapObject = new GameObject("Map");
		// The map is scaled to 4 world units per picture pixel: a 256 by 128 picture gives a scale
		// of 1024 by 1 by 512.
		map.mapObject.transform.localScale = new Vector3(map.tiledTexture.width * 4, 1, map.tiledTexture.height * 4);

		GameObject car = Tagged("Car", "Car");
		CarScript carScript = car.AddComponent<CarScript>();
		car.AddComponent<Renderer>();
		car.AddComponent<AudioSource>();
		carScript.initialPosition = new Vector3(88, 1, 42);
		carScript.initialRotation = new Vector3(0, 0, 0);
		// The car is placed at its start position while the scene is built, before any of its
		// scripts run.
		car.transform.position = carScript.initialPosition;
		carScript.gearSparks = new GameObject("GearSparks").AddComponent<ParticleEmitter>();
		carScript.dust = new GameObject("Dust").AddComponent<ParticleEmitter>();
		carScript.shadow = Shown("Shadow");

		GameObject ghost = Tagged("GhostCar", "GhostCar");
		ghost.AddComponent<GhostScript>().nameText = Text("GhostName", "");
		ghost.AddComponent<Renderer>();

		GameObject chrono = new GameObject("Chrono");
		GUIChronoScript chronoScript = chrono.AddComponent<GUIChronoScript>();
		chronoScript.texture = Gui(chrono, 128, 64);
		chronoScript.text = chrono.AddComponent<GUIText>();
		// CarScript gets the chrono's object, not its script; the chrono's GUITexture and GUIText
		// both sit on that one object.
		carScript.chrono = chrono;

		GUILapTimeScript times = new GameObject("LapTimes").AddComponent<GUILapTimeScript>();
		times.textLaptime = Label("LapTime", "");
		times.textBestlaptime = Label("BestLapTime", "Best lap!");
		carScript.times = times.gameObject;

		GameObject crash = new GameObject("Crash");
		crash.AddComponent<GUICrashScript>().text = crash.AddComponent<GUIText>();
		crash.GetComponent<GUIText>().text = "Crashed!";
		carScript.crash = crash;

		GameObject speedometer = new GameObject("Speedometer");
		GUISpeedometerScript speed = speedometer.AddComponent<GUISpeedometerScript>();
		speed.texture = Gui(speedometer, 128, 64);
		speed.velocityText = Label("Speed", "");
		speed.gearText = Label("Gear", "");

		GameObject minimap = new GameObject("Minimap");
		GUIMinimapScript minimapScript = minimap.AddComponent<GUIMinimapScript>();
		minimapScript.textureMap = Gui(minimap, 100, 60);
		// The player marker is a separate object with its own 8 by 8 inset.
		minimapScript.texturePlayer = Gui(new GameObject("MinimapPlayer"), 8, 8);

		GameObject quit = new GameObject("Quit");
		quit.AddComponent<GUIQuit>().textureQuit = Gui(quit, 64, 64);

		GameObject debug = new GameObject("Debug");
		debug.AddComponent<DebugScript>().velocity = debug.AddComponent<TextMesh>();

		camera.AddComponent<StaticFollowScript>().objectToFollow = car;
		Tagged("PCInput", "PCInput").AddComponent<PCInputScript>();

		TouchInputScript touch = Tagged("TouchInput", "TouchInput").AddComponent<TouchInputScript>();
		GameObject joystick = new GameObject("Joystick");
		Gui(joystick, 0, 0);
		touch.joystick = joystick.AddComponent<TouchJoystickScript>();
		touch.joystick.guiBase = Gui(new GameObject("JoystickBase"), 0, 0);
		GameObject gas = new GameObject("Gas");
		Gui(gas, 0, 0);
		touch.gasPad = gas.AddComponent<TouchGasScript>();
		GameObject stop = new GameObject("Stop");
		Gui(stop, 0, 0);
		touch.stopPad = stop.AddComponent<TouchStopScript>();
	}

	private static void Score() {
		MainCamera();
		ScoresMenuScript script = new GameObject("Score").AddComponent<ScoresMenuScript>();
		script.gold = Hidden(Shown("Gold"));
		script.silver = Hidden(Shown("Silver"));
		script.bronze = Hidden(Shown("Bronze"));
		script.turtle = Hidden(Shown("Turtle"));
		script.trackResults = Text("TrackResults", "");
		script.current_time = Text("CurrentTime", "");
		script.best_time = Text("BestTime", "");
		script.gold_time = Text("GoldTime", "");
		script.silver_time = Text("SilverTime", "");
		script.bronze_time = Text("BronzeTime", "");
		// These three buttons take cells 0, 1 and 2.
		Button("MenuScores");
		Button("Respawn");
		Button("MenuScoresChallenge");
	}

	private static void Challenge() {
		MainCamera();
		GameObject challenge = new GameObject("Challenge");
		ChallengeMenuScript script = challenge.AddComponent<ChallengeMenuScript>();
		challenge.AddComponent<IntentScript>();
		script.codeText = Text("Code", "");
		script.codeMobileText = Text("CodeMobile", "");
		script.trackText = Text("Track", "");
		script.timeText = Text("Time", "");
		Button("MenuScores");
		Button("Respawn");
		Button("Share");
	}

	private static void WorldScore() {
		MainCamera();
		WorldScoresMenuScript script = new GameObject("WorldScores").AddComponent<WorldScoresMenuScript>();
		script.trackText = Text("Track", "");
		// Five rows: index i holds row i + 1, with the play buttons Play1 to Play5 hidden in cells
		// 0 to 4.
		script.buttonList = new GameObject[5];
		script.timeList = new TextMesh[5];
		script.nameList = new TextMesh[5];
		script.motoList = new GameObject[5];
		script.countryList = new GameObject[5];
		script.mobileList = new GameObject[5];
		for(int i = 0; i < 5; i++) {
			script.buttonList[i] = Hidden(Button("Play" + (i + 1)));
			script.timeList[i] = Text("Time" + (i + 1), "");
			script.nameList[i] = Text("Name" + (i + 1), "");
			script.motoList[i] = Shown("Moto" + (i + 1));
			script.countryList[i] = Shown("Flag" + (i + 1));
			script.mobileList[i] = Shown("Platform" + (i + 1));
		}
		script.materialAndroid = new Material("android");
		script.materialApple = new Material("apple");
		// These follow the five play buttons, so they take cells 5, 6 and 7.
		Button("MenuQuit");
		Button("Next");
		Button("Previous");
	}
}

// The start: plays Unity's part for the scripts in src/. It builds each scene in code, as Unity's
// scene files would, runs the frames, and turns typed lines into input, button presses and
// trigger entries; after each line it runs a frame and prints what a player would see.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	/// <summary>
	/// Scripts whose Start has already run. Frame adds each script the first time it is active and
	/// enabled, because HashSet.Add returns false on repeats. Build empties the set on every scene
	/// load, so the new scene's scripts start afresh.
	/// </summary>
	static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

	public static void Main(string[] args) {
		// The first argument must name a RuntimePlatform member, or Enum.Parse throws before the
		// loop begins. With no argument the platform is WindowsEditor.
		Start(args.Length > 0 ? args[0] : "WindowsEditor");
		Console.WriteLine(State());
		// Reads lines until input ends. A failing line prints its message and the loop goes on.
		// Reflection's Invoke wraps an exception thrown by the called method, so the inner one is
		// shown when there is one.
		for (string line; (line = Console.ReadLine()) != null;) {
			try { Console.WriteLine(Do(line)); }
			catch (Exception e) { Console.WriteLine("error: " + (e.InnerException ?? e).Message); }
		}
	}

	// Screen 800×480, nothing saved and no input held, in scene 0 (the main menu).
	public static void Start(string platform) {
		// Every piece of static engine state is reset, so the tests can call Start again for each
		// case.
		Application.platform = Enum.Parse<RuntimePlatform>(platform);
		Screen.width = 800;
		Screen.height = 480;
		PlayerPrefs.ints.Clear();
		Input.horizontal = 0;
		Input.mouseButton = false;
		Input.touches = new Touch[0];
		// Must be set before LoadLevel, which calls sceneBuilder to make the scene's objects.
		Application.sceneBuilder = Build;
		Application.LoadLevel(0);
		// Runs the menu's first Start, Update and OnGUI before anything is printed.
		Frame();
	}

	public static string Do(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Every command runs one frame, except "frames N", which runs N frames and nothing else.
		// For example, "frames 0" runs none and only reprints the state.
		int frames = 1;
		switch (w[0]) {
		case "load": Application.LoadLevel(int.Parse(w[1])); break;
		case "click":
			// A disabled level button can't be pressed. The refusal still runs a frame and returns
			// the state.
			if (w[1] == "OpenLevel" && !Find("level" + w[2]).GetComponent<Button>().enabled) {
				Console.WriteLine("level " + w[2] + " is locked");
				break;
			}
			// A button is found by its method name: the first active, enabled script, in scene
			// order, that has a public method of that name. The remaining words become int
			// arguments, so "click OpenLevel 5" calls OpenLevel(5). A wrong argument count throws,
			// and Main reports it.
			MonoBehaviour script = Scripts().FirstOrDefault(s => s.GetType().GetMethod(w[1]) != null) ?? throw new ArgumentException("no button calls " + w[1] + " here");
			script.GetType().GetMethod(w[1]).Invoke(script, w.Skip(2).Select(n => (object)int.Parse(n)).ToArray());
			break;
		case "axis": Input.horizontal = float.Parse(w[1]); break;
		case "mouse":
			Input.mousePosition = new Vector3(float.Parse(w[2]), float.Parse(w[3]), 0);
			// "mouse down" starts a press, "mouse up" ends it, and any other word, such as "drag",
			// only moves a held button. Frame clears the down and up flags after one frame.
			Input.mouseButtonDown = w[1] == "down";
			Input.mouseButtonUp = w[1] == "up";
			Input.mouseButton = w[1] != "up";
			break;
		case "touch":
			// Finger F (0 unless given) keeps its place among the held touches; a new finger comes last.
			Touch touch = new Touch { phase = Enum.Parse<TouchPhase>(w[1], true), position = new Vector2(float.Parse(w[2]), float.Parse(w[3])), fingerId = w.Length > 4 ? int.Parse(w[4]) : 0 };
			// Replacing a held finger in place keeps the order of Input.touches. So GetTouch(0) is
			// the finger that touched first, not always finger 0.
			int held = Array.FindIndex(Input.touches, t => t.fingerId == touch.fingerId);
			if (held < 0) Input.touches = Input.touches.Append(touch).ToArray();
			else Input.touches[held] = touch;
			break;
		case "enter":
			Collider trigger = Find(w[2]).GetComponent<Collider>();
			// Unlike Scripts(), this also reaches disabled scripts. Both objects must be active,
			// or Find throws.
			foreach (MonoBehaviour s in Find(w[1]).components.OfType<MonoBehaviour>()) {
				Call(s, "OnTriggerEnter", trigger);
			}
			break;
		case "frames": frames = int.Parse(w[1]); break;
		default: throw new ArgumentException("unknown line: " + line);
		}
		for (int i = 0; i < frames; i++) {
			Frame();
		}
		return State();
	}

	// Start on scripts that have not started, Update, the coroutines, then OnGUI; then the input moves on.
	static void Frame() {
		// Scripts() returns an array, so an object made or a scene loaded during a loop doesn't
		// change that loop's list. A script enabled during Update starts on the next frame.
		foreach (MonoBehaviour s in Scripts().Where(started.Add)) {
			Call(s, "Start");
		}
		foreach (MonoBehaviour s in Scripts()) {
			Call(s, "Update");
		}
		// The copy lets routines finish, or start, while the list is walked. StartCoroutine
		// already ran each routine to its first yield, so here it resumes from its second step.
		foreach (IEnumerator routine in MonoBehaviour.routines.ToArray()) {
			if (!routine.MoveNext()) MonoBehaviour.routines.Remove(routine);
		}
		// Cleared before OnGUI, so a frame where nothing draws prints "wheel hidden".
		GUI.drawnAngle = null;
		foreach (MonoBehaviour s in Scripts()) {
			Call(s, "OnGUI");
		}
		Input.mouseButtonDown = Input.mouseButtonUp = false;
		// Ended and Canceled come after Stationary in TouchPhase, so those touches are dropped.
		// The rest turn Stationary, so a "touch moved" line is seen as Moved for exactly one
		// frame.
		Input.touches = Input.touches.Where(t => t.phase < TouchPhase.Ended).Select(t => new Touch { position = t.position, phase = TouchPhase.Stationary, fingerId = t.fingerId }).ToArray();
	}

	static MonoBehaviour[] Scripts() {
		// Order is object creation, then component order, which sets the order scripts are called
		// in.
		return GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToArray();
	}

	static void Call(MonoBehaviour script, string method, params object[] args) {
		// A script without the method is skipped, so scenes need no empty Update or OnGUI.
		script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
	}

	static GameObject Find(string name) {
		return GameObject.scene.Find(g => g.activeSelf && g.name == name) ?? throw new ArgumentException("no active " + name);
	}

	static IEnumerable<T> All<T>() where T : Component {
		// Includes inactive objects, such as the hidden car1. The implicit bool drops objects that
		// lack the component.
		return GameObject.scene.Select(g => g.GetComponent<T>()).Where(c => c);
	}

	public static string State() {
		// Buttons are left out of "on:" and shown under "unlocked:" only while enabled. A typical
		// line is "scene 2 | on: MainCamera joystick0 … | car0 steer 0.030 | car1 steer 0.000 |
		// wheel 8° | score 0 | prefs: …", with prefs sorted by key.
		List<string> parts = new List<string> { "scene " + Application.loadedLevel, "on: " + string.Join(" ", GameObject.scene.Where(g => g.activeSelf && !g.GetComponent<Button>()).Select(g => g.name)) };
		if (All<Button>().Any()) parts.Add("unlocked: " + string.Join(" ", All<Button>().Where(b => b.enabled).Select(b => b.gameObject.name)));
		parts.AddRange(All<CarController>().Select(c => c.gameObject.name + " steer " + c.steer.ToString("0.000")));
		if (All<Rotation>().Any()) parts.Add(GUI.drawnAngle == null ? "wheel hidden" : "wheel " + GUI.drawnAngle + "°");
		parts.AddRange(All<GamePlayManager>().Select(m => "score " + m.score));
		parts.Add("prefs: " + string.Join(" ", PlayerPrefs.ints.Select(p => p.Key + "=" + p.Value)));
		return string.Join(" | ", parts);
	}

	static GameObject Make(string name, bool active) {
		GameObject g = new GameObject(name);
		g.SetActive(active);
		return g;
	}

	// Scene 0 is the main menu, 1 the level selection, every later one a level; level 4 is the truck's.
	static void Build(int scene) {
		started.Clear();
		if (scene == 0) {
			Make("menu", true);
		} else if (scene == 1) {
			// Ten buttons, level0 to level9, all start disabled, so "click OpenLevel N" refuses
			// until the button for level N is enabled.
			Exc_LevelSelection selection = Make("LevelSelection", true).AddComponent<Exc_LevelSelection>();
			selection.loading = Make("loading", false);
			selection.newImage = new Sprite();
			selection.totalLevels = 10;
			selection.levels = new Button[10];
			for (int i = 0; i < selection.levels.Length; i++) {
				GameObject level = Make("level" + i, true);
				level.AddComponent<Image>();
				selection.levels[i] = level.AddComponent<Button>();
				selection.levels[i].enabled = false;
			}
		} else {
			// Tagged so Camera.main finds it. The click commands reach GamePlayScript,
			// JoystickEvent and GamePlayManager through this object.
			GameObject camera = Make("MainCamera", true);
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			GamePlayScript play = camera.AddComponent<GamePlayScript>();
			// Only joystick0 shows at first, so ChangeJoyStick swaps which one is seen.
			camera.AddComponent<JoystickEvent>().joysticks = new[] { Make("joystick0", true), Make("joystick1", false) };
			camera.AddComponent<GamePlayManager>();
			play.dia_Paused = Make("dia_Paused", false);
			play.dia_Success = Make("dia_Success", false);
			play.dia_Failed = Make("dia_Failed", false);
			VehicleManager vehicles = Make("VehicleManager", true).AddComponent<VehicleManager>();
			// Any scene from 2 up builds a level, so "load 11" works as well as "load 2".
			if (scene == 4) {
				play.truck = Vehicle("truck", true, vehicles, new Transform[0]);
				play.truck.GetComponent<ParkingManager>().isTruckParking = true;
				play.truck.GetComponent<ParkingManager>().truckParking = Bay("truckBay", true);
				vehicles.vehicles = new[] { play.truck };
			} else {
				// Both cars share these bays. bay1 and car1 start hidden, and the vehicles order
				// gives the indices that "currentCar" selects.
				Transform[] bays = { Bay("bay0", true), Bay("bay1", false) };
				play.car0 = Vehicle("car0", true, vehicles, bays);
				play.car1 = Vehicle("car1", false, vehicles, bays);
				vehicles.vehicles = new[] { play.car0, play.car1 };
			}
			Make("animal", true).AddComponent<AnimalDetection>();
			// The tag is set on the object, so "enter animal parking1" hands the animal a collider
			// whose tag reads "parking1".
			Bay("parking1", true).gameObject.tag = "parking1";
		}
	}

	static GameObject Vehicle(string name, bool active, VehicleManager vehicles, Transform[] bays) {
		GameObject vehicle = Make(name, active);
		vehicle.AddComponent<Collider>();
		vehicle.AddComponent<Rigidbody>();
		vehicle.AddComponent<CarController>();
		vehicle.AddComponent<Rotation>();
		ParkingManager parking = vehicle.AddComponent<ParkingManager>();
		parking.vManager = vehicles;
		parking.parking = bays;
		return vehicle;
	}

	static Transform Bay(string name, bool active) {
		GameObject bay = Make(name, active);
		bay.AddComponent<Collider>();
		return bay.transform;
	}
}

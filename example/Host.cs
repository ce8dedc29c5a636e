// The host: it plays the engine's part of starting the game. It loads the first scene, lays out each scene as
// its scene file would (no scene files are written), and turns each line of standard input into a click, a key,
// game time or a gameplay event. See the README for the commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	/// <summary>
	/// Acts as the build settings: LoadLevel by name takes the index from here, so index 0,
	/// mainMenu, is the first scene.
	/// </summary>
	public static string[] scenes = { "mainMenu", "levelSelection", "gunSelection", "level1", "level2", "level3", "level4", "level5" };
	/// <summary>
	/// Field names whose objects Script creates inactive, so these start hidden until a script
	/// shows them.
	/// </summary>
	static string[] hidden = { "exitDialogue", "removeAdsDialogue", "loading", "successDialogue", "timeUpDialogue", "pauseDialogue", "crashDialogue", "gameOverDialogue", "scopeSprite", "swipeSprite" };

	public static void Main ()
	{
		Start ();
		string line;
		// Stops at the end of input or once Application.Quit has set Engine.quit. A failing
		// command prints its innermost exception's message, and the loop goes on.
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			try {
				Run (line);
			} catch (Exception e) {
				Console.WriteLine ("error: " + e.GetBaseException ().Message);
			}
		}
	}

	public static void Start ()
	{
		Engine.scenes = scenes;
		Engine.layout = Layout;
		// LoadLevel only marks index 0 pending. This Frame loads and lays out mainMenu, then runs
		// one more frame in which its scripts wake and start.
		Application.LoadLevel (0);
		Engine.Frame ();
	}

	// One command, then one frame (wait: as many frames of 0.1 s as the time takes).
	public static void Run (string line)
	{
		var words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		if (words[0] == "wait") {
			// Counts tenths of a second, rounded to even: wait 1.9 gives 19 frames, and wait 0.25
			// gives Math.Round(2.5) = 2.
			frames = (int)Math.Round (float.Parse (words[1], CultureInfo.InvariantCulture) * 10);
		} else if (words[0] == "key") {
			Input.pressed = Enum.Parse<KeyCode> (words[1]);
		} else if (words[0] == "set") {
			var names = words[1].Split ('.');
			// set Type.field value: the type is found by its plain name in the game's assembly. An
			// instance field is written on the first component of that type in the scene, active
			// or not.
			var type = typeof(GameSetup).Assembly.GetType (names[0]);
			var field = type.GetField (names[1]);
			var target = field.IsStatic ? null : GameObject.scene.SelectMany (o => o.components).First (c => type.IsInstanceOfType (c));
			// Convert.ChangeType parses the text into the field's type with the invariant culture,
			// for example true for a bool or 40 for an int.
			field.SetValue (target, Convert.ChangeType (words[2], field.FieldType, CultureInfo.InvariantCulture));
		} else if (words[0] == "show") {
			Show ();
		} else if (words[0] == "PurchaseSuccessful") {
			Console.WriteLine ("PurchaseSuccessful is the billing's callback, not a button: buy with PurchaseYes");
		} else {
			// Any other word is a click: it names a public method of the script on MainCamera. The
			// argument comes from words[1], converted to the parameter's type, or for a GameObject
			// parameter the scene object of that name.
			var script = GameObject.Find ("MainCamera").GetComponent<MonoBehaviour> ();
			var method = script.GetType ().GetMethod (words[0]);
			var parameters = method.GetParameters ().Select (p => p.ParameterType == typeof(GameObject) ? SceneObject (words[1]) : Convert.ChangeType (words[1], p.ParameterType));
			method.Invoke (script, parameters.ToArray ());
		}
		for (int i = 0; i < frames; i++) {
			Engine.Frame ();
		}
	}

	static GameObject SceneObject (string name)
	{
		return GameObject.scene.Find (o => o.name == name);
	}

	static void Show ()
	{
		Console.WriteLine ("scene: " + Application.loadedLevelName);
		foreach (var o in GameObject.scene.Where (o => o.activeSelf)) {
			string text = o.GetComponent<Text> ()?.text ?? o.GetComponent<TextMesh> ()?.text;
			var image = o.GetComponent<Image> ();
			var button = o.GetComponent<Button> ();
			// An Image's fill, then a Button's state, take the place of any text, so an object
			// with both reports only the fill.
			if (image) {
				text = "fill " + image.fillAmount;
			} else if (button) {
				text = button.interactable ? "interactable" : "not interactable";
			}
			Console.WriteLine ("  " + o.name + (text != null ? ": " + text : ""));
		}
		foreach (var pref in PlayerPrefs.values) {
			Console.WriteLine ("  " + pref.Key + " = " + pref.Value);
		}
	}

	// Each scene's script sits on a camera object with an AudioSource; each of its object, text, image and camera
	// fields gets an object named after the field, each sound a blank clip, each array none.
	static T Script<T> () where T : MonoBehaviour
	{
		var camera = new GameObject ("MainCamera");
		camera.AddComponent<Camera> ();
		camera.AddComponent<AudioSource> ();
		var script = camera.AddComponent<T> ();
		// DeclaredOnly skips inherited public fields such as enabled, so only the script's own
		// fields get values.
		foreach (var field in typeof(T).GetFields (BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public)) {
			var type = field.FieldType;
			if (type == typeof(AudioClip)) {
				field.SetValue (script, new AudioClip { name = field.Name });
			} else if (type.IsArray) {
				field.SetValue (script, Array.CreateInstance (type.GetElementType (), 0));
			} else if (type == typeof(GameObject) || type.IsSubclassOf (typeof(Component))) {
				var o = new GameObject (field.Name);
				o.SetActive (!hidden.Contains (field.Name));
				// A GameObject field gets the new object itself, and a Component field gets the
				// component added to it.
				field.SetValue (script, type == typeof(GameObject) ? o : o.AddComponent (type));
			}
		}
		return script;
	}

	static GameObject[] Objects (string name, int count)
	{
		return Enumerable.Range (1, count).Select (i => new GameObject (name + i)).ToArray ();
	}

	static void Layout (string scene)
	{
		if (scene == "mainMenu") {
			Script<MainMenu> ();
		} else if (scene == "levelSelection") {
			var selection = Script<LevelSelection> ();
			selection.maxSelectCount = 4;
			selection.levelScreens = Objects ("levelScreen", 5);
			selection.unLockButton.AddComponent<Button> ();
		} else if (scene.StartsWith ("level")) {
			// levelSelection has already been caught above. scene[5] is the digit after level, so
			// level1 gives 0 and level5 gives 4 for the tables below.
			int level = scene[5] - '1';
			var setup = Script<GameSetup> ();
			setup.maxHealth = 100;
			setup.maxTime = 120;
			// level1 thus has 2 enemies and a reward of 100, and level2 has 1 enemy and a reward
			// of 150.
			setup.maxEnemyCount = new[] { 2, 1, 4, 5, 7 }[level];
			setup.missionReward = new[] { 100, 150, 300, 500, 700 }[level];
			setup.maxEnemyEscapeCount = 1;
			setup.timeNormalizationFactor = 10;
			setup.guns = Objects ("gun", 3);
			setup.GamePlayObjects = new[] { new GameObject ("fireButton"), new GameObject ("zoomButton") };
			var player = new GameObject ("player") { tag = "Player" };
			player.AddComponent<FPSInputController> ();
			player.AddComponent<FPSController> ().enabled = false;
			// Only these two levels get the vehicle, with three waypoints and a car carrying a
			// Rigidbody.
			if (scene == "level2" || scene == "level3") {
				var vehicle = new GameObject ("vehicle").AddComponent<LookAtTarget> ();
				vehicle.destination = Objects ("waypoint", 3).Select (o => o.transform).ToArray ();
				vehicle.car = new GameObject ("car");
				vehicle.car.AddComponent<Rigidbody> ();
			}
		}
	}
}

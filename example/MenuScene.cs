/*
 * Builds the main menu scene object by object, fills the MainMenu and Store fields with those
 * objects, then runs one frame so the scripts' Start sees the finished tree. Engine.NewScene
 * clears the object list, pending Invokes, Time.time and the quit flag, but not PlayerPrefs or
 * static script fields, so saved values set before construction are read in that first frame. Run
 * then turns one text command into a field change, key press, message or wait, and follows it with
 * a frame. Show prints the object tree and a few shared values.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part for the main menu scene: builds the objects the scripts look up, fills
/// their fields as the inspector would, runs the first frame, then runs the example's commands.
/// </summary>
public class MenuScene {
	public readonly GameObject canvas;
	public readonly MainMenu menu;
	public readonly Store store;
	/// <summary>
	/// Kept so a caller can clear isPlaying before a button press and check it afterwards.
	/// </summary>
	public readonly AudioSource click;
	public readonly Transform camera, billboard;

	public MenuScene () {
		// Must come first: every GameObject constructor adds itself to Engine.objects, so a
		// previous scene's objects would otherwise still be found and framed.
		Engine.NewScene ();
		canvas = new GameObject ("Canvas");
		menu = canvas.AddComponent<MainMenu> ();
		// Both scripts sit on the canvas, so canvas.SendMessage in Run reaches methods of either
		// one by name.
		store = canvas.AddComponent<Store> ();

		menu.newGamPanel = Make ("newGamPanel", canvas);
		// Built inactive, so GameObject.Find skips it until a script activates it.
		menu.LevelPanel = Make ("LevelPanel", canvas, false);
		menu.QuitPanel = Make ("QuitPanel", canvas, false);
		menu.loadingPanel = Make ("loadingPanel", canvas, false);
		// activeSelf is each object's own flag here, so a child of the inactive LevelPanel still
		// counts as active for Find and Frame.
		menu.MapPanel = Make ("MapPanel", menu.LevelPanel, false);
		menu.shopPanel = Make ("shopPanel", menu.LevelPanel, false);
		menu.SettingPanel = Make ("SettingPanel", menu.LevelPanel, false);
		menu.GoldText = Make ("Gold", menu.LevelPanel).AddComponent<Text> ();

		// The level buttons stand at child 0 / 0 / 0 / 0 of the map.
		GameObject levels = Make ("Levels", Make ("Content", Make ("Viewport", Make ("Scroll View", menu.MapPanel))));
		// Index i holds the highlighted sprite for the button named Level i+1; for example,
		// levelSelect[4] is "level 5 selected".
		menu.levelSelect = new Sprite[10];
		for (int i = 0; i < 10; i++) {
			GameObject level = Make ("Level " + (i + 1), levels);
			level.AddComponent<Image> ().sprite = Art ("level " + (i + 1));
			// Every button starts locked; the saved levels value decides which ones the menu
			// unlocks.
			level.AddComponent<Button> ().interactable = false;
			menu.levelSelect [i] = Art ("level " + (i + 1) + " selected");
		}

		// musicoN and musicoFF below match this array by index: 0 is music and 1 is sound.
		menu.music = new[] { Make ("Music icon", menu.SettingPanel), Make ("Sound icon", menu.SettingPanel) };
		foreach (GameObject icon in menu.music) {
			icon.AddComponent<Image> ();
		}
		menu.musicoN = new[] { Art ("music on"), Art ("sound on") };
		menu.musicoFF = new[] { Art ("music off"), Art ("sound off") };
		GameObject autoAim = Make ("Auto aim", menu.SettingPanel);
		autoAim.AddComponent<Image> ();
		menu.AutoAimButton = autoAim.AddComponent<Button> ();
		menu.AutomAim = new[] { Art ("auto aim on"), Art ("auto aim off") };
		menu.sensitivity = Make ("Sensitivity", menu.SettingPanel).AddComponent<Slider> ();

		// This root object gets Music as child 0 and Click as child 1; only Click is kept in a
		// field.
		GameObject sounds = new GameObject ("AudioSource");
		Make ("Music", sounds).AddComponent<AudioSource> ();
		click = Make ("Click", sounds).AddComponent<AudioSource> ();

		store.PistolsPanel = Make ("PistolsPanel", menu.shopPanel);
		store.RiflesPanel = Make ("RiflesPanel", menu.shopPanel, false);
		store.ShotGunPanel = Make ("ShotGunPanel", menu.shopPanel, false);
		store.OtherPanel = Make ("OtherPanel", menu.shopPanel, false);
		store.NotEnoughCoinsPanel = Make ("NotEnoughCoinsPanel", canvas, false);
		Make ("Message", store.NotEnoughCoinsPanel);
		// Child 1 of NotEnoughCoinsPanel, the index the tests read.
		Make ("Purchase", store.NotEnoughCoinsPanel, false);
		store.Equip = Art ("equip");
		store.Equiped = Art ("equipped");
		// Counts are 4, 3 and 1; OtherPanel gets no items.
		store.PistolsObjs = Items ("Pistol", 4, store.PistolsPanel);
		store.RiflesObjs = Items ("Rifle", 3, store.RiflesPanel);
		store.ShotGunObjs = Items ("Shotgun", 1, store.ShotGunPanel);
		// Pistol 0 is not sold: it is owned from the start.
		store.PistolsObjs [0].transform.GetChild (3).gameObject.SetActive (false);

		// The tag lets FindGameObjectWithTag("MainCamera") return this object while it is active.
		GameObject mainCamera = new GameObject ("Main Camera") { tag = "MainCamera" };
		mainCamera.AddComponent<Camera> ();
		camera = mainCamera.transform;
		billboard = new GameObject ("Billboard").AddComponent<CameraFacingBillboard> ().transform;
		new GameObject ("StartApp").AddComponent<StartAppBackPlugin> ();

		// Starts every script not yet started on an active object, moves Time.time from 0 to 0.02
		// and runs Update once.
		Engine.Frame ();
	}

	/// <summary>
	/// A child's index is its order of creation under the parent; the GetChild lookups here and in
	/// the tests rely on that order.
	/// </summary>
	static GameObject Make (string name, GameObject parent, bool active = true) {
		GameObject o = new GameObject (name);
		o.transform.SetParent (parent.transform);
		o.SetActive (active);
		return o;
	}

	static Sprite Art (string name) {
		// Each call makes a new object, so two calls with the same name give sprites that are not
		// the same reference.
		return new Sprite { name = name };
	}

	/// <summary>Each item's child 3 is its buy control and child 4 its equip control.</summary>
	GameObject[] Items (string kind, int count, GameObject panel) {
		GameObject[] items = new GameObject[count];
		for (int i = 0; i < count; i++) {
			// Names are zero-based, for example "Pistol 0" to "Pistol 3".
			items [i] = Make (kind + " " + i, panel);
			foreach (string part in new[] { "Picture", "Name", "Price", "Buy", "Equip" }) {
				Make (part, items [i]);
			}
			// Only the Equip child gets an Image, and it starts on store.Equip, so store.Equip
			// must be assigned before Items runs.
			items [i].transform.GetChild (4).gameObject.AddComponent<Image> ().sprite = store.Equip;
		}
		return items;
	}

	/// <summary>
	/// Runs one command of the example, then a frame; returns false for an unknown command or
	/// handler.
	/// </summary>
	public bool Run (string line) {
		// A blank or all-space line returns true without running a frame.
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return true;
		}
		switch (words [0]) {
		case "slider":
			menu.sensitivity.value = float.Parse (words [1], CultureInfo.InvariantCulture);
			// Sent with no argument after the value is set, as a change event would be.
			canvas.SendMessage ("sensitvityValueChanged");
			break;
		case "key":
			// Press, then one frame, then Release: GetKeyDown is true in that frame, and GetKeyUp
			// is true in the frame at the end of Run, after which Input.Clear drops it.
			KeyCode key = Enum.Parse<KeyCode> (words [1]);
			Input.Press (key);
			Engine.Frame ();
			Input.Release (key);
			break;
		case "camera":
			float[] angles = words.Skip (1).Select (w => float.Parse (w, CultureInfo.InvariantCulture)).ToArray ();
			// Degrees as x y z; "camera 0 90 0" turns forward from (0, 0, 1) to (1, 0, 0).
			camera.rotation = Quaternion.Euler (angles [0], angles [1], angles [2]);
			break;
		case "wait":
			// Each frame adds 0.02, so "wait 0.9" runs about 45 frames; a zero or negative wait
			// runs none.
			for (float end = Time.time + float.Parse (words [1], CultureInfo.InvariantCulture); Time.time < end;) {
				Engine.Frame ();
			}
			break;
		case "show":
			Show ();
			break;
		default:
			// Only the first argument word is passed, as a string; SendMessage converts it to the
			// method's parameter type, so "TotalEnemies 12" reaches an int parameter as 12. It
			// returns false only when no script on the canvas has the method.
			if (!canvas.SendMessage (words [0], words.Length > 1 ? words [1] : null)) {
				return false;
			}
			break;
		}
		// Every handled command ends with this frame, so "key" runs two frames in total.
		Engine.Frame ();
		return true;
	}

	void Show () {
		// Roots are the objects with no parent, taken in Engine.objects order; inactive ones are
		// printed too.
		foreach (GameObject o in Engine.objects.Where (o => o.transform.parent == null)) {
			Show (o.transform, "");
		}
		Console.WriteLine ("camera: forward " + camera.forward + " up " + camera.up);
		Console.WriteLine ("billboard: forward " + billboard.forward + " up " + billboard.up);
		Console.WriteLine ("AudioListener.pause: " + AudioListener.pause);
		Console.WriteLine ("MainMenu.CurrentLevel: " + MainMenu.CurrentLevel + ", CurrentEnemies: " + MainMenu.CurrentEnemies);
	}

	static void Show (Transform t, string indent) {
		GameObject o = t.gameObject;
		string line = indent + o.name + (o.activeSelf ? "" : " (inactive)");
		if (o.GetComponent<Button> () is Button button) {
			line += button.interactable ? ", interactable" : ", not interactable";
		}
		if (o.GetComponent<Image> () is Image image) {
			// Prints nothing after the label when the image has no sprite.
			line += ", sprite: " + image.sprite?.name;
		}
		if (o.GetComponent<Text> () is Text text) {
			line += ", text: " + text.text;
		}
		if (o.GetComponent<Slider> () is Slider slider) {
			line += ", value: " + slider.value.ToString (CultureInfo.InvariantCulture);
		}
		Console.WriteLine (line);
		// Depth-first, indenting two more spaces per level.
		for (int i = 0; i < t.childCount; i++) {
			Show (t.GetChild (i), indent + "  ");
		}
	}
}

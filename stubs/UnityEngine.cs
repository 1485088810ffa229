// Stand-in for the Unity engine (UnityEngine), a host that is not rebuilt here: only the members the
// game's scripts call, plus what the example and the tests need to play the engine's part (marked
// "For the host").
using System.Globalization;
using System.Reflection;

namespace UnityEngine {

	/// <summary>
	/// Saved values, kept as key=value lines in PlayerPrefs.txt in the current folder so that they last
	/// between runs; a missing key reads as 0 or the given default.
	/// </summary>
	public static class PlayerPrefs {
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string> ();
					if (File.Exists (FileName)) {
						foreach (string line in File.ReadLines (FileName)) {
							string[] pair = line.Split ('=', 2);
							if (pair.Length == 2) {
								values [pair [0].Trim ()] = pair [1].Trim ();
							}
						}
					}
				}
				return values;
			}
		}

		public static int GetInt (string key, int defaultValue = 0) {
			return Values.TryGetValue (key, out string text) && int.TryParse (text, CultureInfo.InvariantCulture, out int value) ? value : defaultValue;
		}
		public static float GetFloat (string key, float defaultValue = 0f) {
			return Values.TryGetValue (key, out string text) && float.TryParse (text, CultureInfo.InvariantCulture, out float value) ? value : defaultValue;
		}
		public static void SetInt (string key, int value) {
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}
		public static void SetFloat (string key, float value) {
			Set (key, value.ToString (CultureInfo.InvariantCulture));
		}
		// For the host.
		public static void DeleteAll () {
			Values.Clear ();
			Save ();
		}
		static void Set (string key, string value) {
			Values [key] = value;
			Save ();
		}
		static void Save () {
			File.WriteAllLines (FileName, Values.Select (pair => pair.Key + "=" + pair.Value));
		}
	}

	public class GameObject {
		public string name, tag = "Untagged";
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}
		public void SetActive (bool value) {
			activeSelf = value;
		}
		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}
		// For the host.
		public T AddComponent<T> () where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}
		internal IEnumerable<MonoBehaviour> scripts => components.OfType<MonoBehaviour> ();

		/// <summary>
		/// For the host: calls the method on each script of this object, as a button's OnClick in
		/// the inspector does, with the value turned into the type that the method takes. Returns
		/// whether any script has the method.
		/// </summary>
		public bool SendMessage (string methodName, object value = null) {
			bool found = false;
			foreach (MonoBehaviour script in scripts.ToList ()) {
				MethodInfo method = script.GetType ().GetMethod (methodName, Engine.ScriptMethods);
				if (method != null) {
					ParameterInfo[] parameters = method.GetParameters ();
					Engine.Call (script, method, parameters.Select (p => Convert.ChangeType (value, p.ParameterType, CultureInfo.InvariantCulture)).ToArray ());
					found = true;
				}
			}
			return found;
		}

		// Like the engine, these find active objects only.
		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (o => o.activeSelf && o.name == name);
		}
		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.objects.FirstOrDefault (o => o.activeSelf && o.tag == tag);
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		/// <summary>Calls the method by name once Time.time has reached the delay.</summary>
		public void Invoke (string methodName, float time) {
			Engine.invokes.Add ((this, methodName, Time.time + time));
		}
		public static void print (object message) {
			Console.WriteLine (message);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = Quaternion.Euler (0f, 0f, 0f);
		readonly List<Transform> children = new List<Transform> ();

		public Transform GetChild (int index) {
			return children [index];
		}
		public void LookAt (Vector3 worldPosition, Vector3 worldUp) {
			// System.Numerics builds its world matrix looking down -Z, the engine looks down +Z.
			System.Numerics.Vector3 forward = worldPosition.numerics - position.numerics;
			rotation = new Quaternion (System.Numerics.Quaternion.CreateFromRotationMatrix (System.Numerics.Matrix4x4.CreateWorld (System.Numerics.Vector3.Zero, -forward, worldUp.numerics)));
		}
		// For the host.
		public Transform parent { get; private set; }
		public int childCount => children.Count;
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public void SetParent (Transform newParent) {
			parent?.children.Remove (this);
			parent = newParent;
			newParent?.children.Add (this);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
		internal Vector3 (System.Numerics.Vector3 v) : this (v.X, v.Y, v.Z) {
		}
		internal System.Numerics.Vector3 numerics => new System.Numerics.Vector3 (x, y, z);
		public static Vector3 forward => new Vector3 (0f, 0f, 1f);
		public static Vector3 up => new Vector3 (0f, 1f, 0f);
		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.numerics + b.numerics);
		}
		public override string ToString () {
			return "(" + string.Join (", ", new[] { x, y, z }.Select (v => (MathF.Round (v, 2) + 0f).ToString ("0.00", CultureInfo.InvariantCulture))) + ")";
		}
	}

	public struct Quaternion {
		readonly System.Numerics.Quaternion numerics;

		internal Quaternion (System.Numerics.Quaternion numerics) {
			this.numerics = numerics;
		}
		public static Vector3 operator * (Quaternion rotation, Vector3 point) {
			return new Vector3 (System.Numerics.Vector3.Transform (point.numerics, rotation.numerics));
		}
		// For the host: degrees, turned about z, then x, then y, as the engine does.
		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion (System.Numerics.Quaternion.CreateFromYawPitchRoll (y * MathF.PI / 180f, x * MathF.PI / 180f, z * MathF.PI / 180f));
		}
	}

	public class Camera : Component {
	}

	public class AudioSource : Component {
		public bool isPlaying;
		public void Play () {
			isPlaying = true;
		}
	}

	public static class AudioListener {
		public static bool pause;
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float time { get; internal set; }
		// For the host: the length of one frame.
		public const float deltaTime = 0.02f;
	}

	public enum KeyCode {
		Escape
	}

	/// <summary>A key is down or up for the one frame in which the host pressed or released it.</summary>
	public static class Input {
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();

		public static bool GetKeyDown (KeyCode key) {
			return down.Contains (key);
		}
		public static bool GetKeyUp (KeyCode key) {
			return up.Contains (key);
		}
		// For the host.
		public static void Press (KeyCode key) {
			down.Add (key);
		}
		public static void Release (KeyCode key) {
			up.Add (key);
		}
		internal static void Clear () {
			down.Clear ();
			up.Clear ();
		}
	}

	public static class Application {
		public static int loadedLevel { get; private set; }
		// For the host: set once the scripts have asked to quit.
		public static bool hasQuit { get; private set; }

		public static void LoadLevel (int index) {
			Console.WriteLine ("Application.LoadLevel: scene " + index);
			loadedLevel = index;
		}
		public static void Quit () {
			Console.WriteLine ("Application.Quit");
			hasQuit = true;
		}
		public static void OpenURL (string url) {
			Console.WriteLine ("Application.OpenURL: " + url);
		}
		internal static void Reset () {
			loadedLevel = 0;
			hasQuit = false;
		}
	}

	/// <summary>A blank placeholder for art, with a name.</summary>
	public class Sprite {
		public string name;
	}

	/// <summary>
	/// For the host: the scene's objects and the frame that the engine runs over them. The engine
	/// calls Start, Update and Invoke's target by name, private as they are.
	/// </summary>
	public static class Engine {
		internal const BindingFlags ScriptMethods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		public static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<(MonoBehaviour script, string method, float time)> invokes = new List<(MonoBehaviour, string, float)> ();

		public static void NewScene () {
			objects.Clear ();
			invokes.Clear ();
			Time.time = 0f;
			Application.Reset ();
		}

		/// <summary>
		/// Starts each script not yet started, moves time on one frame, runs the Invokes that are due,
		/// updates each script of an active object and clears the frame's keys.
		/// </summary>
		public static void Frame () {
			List<MonoBehaviour> scripts = objects.Where (o => o.activeSelf).SelectMany (o => o.scripts).ToList ();
			foreach (MonoBehaviour script in scripts.Where (s => !s.started)) {
				script.started = true;
				Call (script, "Start");
			}
			Time.time += Time.deltaTime;
			foreach (var due in invokes.Where (i => i.time <= Time.time).ToList ()) {
				invokes.Remove (due);
				Call (due.script, due.method);
			}
			foreach (MonoBehaviour script in scripts) {
				Call (script, "Update");
			}
			Input.Clear ();
		}

		static void Call (MonoBehaviour script, string methodName) {
			MethodInfo method = script.GetType ().GetMethod (methodName, ScriptMethods);
			if (method != null) {
				Call (script, method, null);
			}
		}
		// Like the engine, an exception in a script is logged and the frame goes on.
		internal static void Call (MonoBehaviour script, MethodInfo method, object[] arguments) {
			try {
				method.Invoke (script, arguments);
			} catch (TargetInvocationException e) {
				Console.WriteLine (script.GetType ().Name + "." + method.Name + ": " + e.InnerException.Message);
			}
		}
	}
}

namespace UnityEngine.UI {

	public class Image : Component {
		public Sprite sprite;
	}

	public class Button : Component {
		public bool interactable = true;
		public Image image => GetComponent<Image> ();
	}

	public class Slider : Component {
		public float value;
	}

	public class Text : Component {
		public string text;
	}
}

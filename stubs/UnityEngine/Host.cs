// Stand-in for Unity: the engine's side of the host. One call runs one frame; the host keeps the
// scene's objects, the input axes, the scene builders and what the GUI drew in the last frame.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public static readonly List<GameObject> objects = new List<GameObject> ();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float> ();
		public static readonly Dictionary<int, System.Action> scenes = new Dictionary<int, System.Action> ();
		public static readonly List<(Rect, Texture)> drawn = new List<(Rect, Texture)> ();

		public static void Frame (float dt) {
			Time.deltaTime = dt * Time.timeScale;
			foreach (MonoBehaviour script in Live<MonoBehaviour> ())
				if (!script.started) {
					script.started = true;
					Send (script, "Start", null);
				}
			if (Time.timeScale > 0) {
				SendAll ("FixedUpdate");
				Physics.Step (Time.deltaTime);
			}
			SendAll ("Update");
			foreach (Animation a in Live<Animation> ())
				a.Advance (Time.deltaTime);
			foreach (AI.NavMeshAgent agent in Live<AI.NavMeshAgent> ())
				agent.Advance (Time.deltaTime);
			SendAll ("LateUpdate");
			drawn.Clear ();
			SendAll ("OnGUI");
			foreach (GameObject o in objects.Where (o => o.destroyed))
				o.transform.Attach (null);
			objects.RemoveAll (o => o.destroyed);
		}

		// The enabled components of a kind on the objects active in the scene.
		internal static List<T> Live<T> () where T : Component {
			return objects.Where (o => !o.destroyed && o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).Where (c => c.on).ToList ();
		}

		static void SendAll (string message) {
			foreach (MonoBehaviour script in Live<MonoBehaviour> ())
				Send (script, message, null);
		}

		internal static void Send (GameObject target, string message, object argument) {
			foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour> ().ToList ())
				Send (script, message, argument);
		}

		// Messages go by name, private ones too, to enabled, started scripts on active objects.
		static void Send (MonoBehaviour script, string message, object argument) {
			if (!script.enabled || !script.gameObject || !script.gameObject.activeInHierarchy || !script.started)
				return;
			MethodInfo method = script.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke (script, BindingFlags.DoNotWrapExceptions, null, argument is null ? null : new[] { argument }, null);
		}
	}

	public static class Time {
		public static float timeScale = 1;

		public static float deltaTime { get; internal set; }
	}

	public static class Input {
		// The value the host set for the axis.
		public static float GetAxisRaw (string axisName) {
			Host.axes.TryGetValue (axisName, out float value);
			return value;
		}
	}

	public static class Screen {
		internal const int width = 800, height = 600;
		public static bool lockCursor;
	}

	// Saved values live in a file in the working folder, so they last between runs.
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";

		static Dictionary<string, int> Load () {
			Dictionary<string, int> values = new Dictionary<string, int> ();
			if (System.IO.File.Exists (path))
				foreach (string line in System.IO.File.ReadAllLines (path))
					values [line.Split ('=') [0]] = int.Parse (line.Split ('=') [1]);
			return values;
		}

		public static int GetInt (string key) {
			Load ().TryGetValue (key, out int value);
			return value;
		}

		public static void SetInt (string key, int value) {
			Dictionary<string, int> values = Load ();
			values [key] = value;
			System.IO.File.WriteAllLines (path, values.Select (v => v.Key + "=" + v.Value));
		}
	}

	public class AddComponentMenu : System.Attribute {
		public AddComponentMenu (string menuName) {
		}
	}
}

// Stand-in for Unity: animation, sound, rendering, the camera and the GUI, as far as the game's
// scripts call them. Nothing is drawn or heard; the host reads the state.
using System.Collections.Generic;

namespace UnityEngine {
	// A clip lasts length seconds and may carry local positions that its object passes through.
	public class AnimationClip : Object {
		public float length;
		public Vector3[] positions;
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		float time = -1;

		public bool isPlaying {
			get { return time >= 0; }
		}

		public void Play () {
			time = 0;
			Pose ();
		}

		public void Stop () {
			time = -1;
			Pose ();
		}

		internal void Advance (float dt) {
			if (time < 0)
				return;
			time += dt;
			if (time >= clip.length)
				Stop ();
			else
				Pose ();
		}

		// Between the clip's positions at this time; back at the first once it ends.
		void Pose () {
			Vector3[] p = clip?.positions;
			if (p == null || p.Length < 2)
				return;
			float at = time < 0 ? 0 : time / clip.length * (p.Length - 1);
			int i = System.Math.Min ((int)at, p.Length - 2);
			transform.localPosition = p [i] + (p [i + 1] - p [i]) * (at - i);
		}
	}

	public struct AnimatorStateInfo {
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, int> integers = new Dictionary<string, int> ();

		public void SetInteger (string name, int value) {
			integers [name] = value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex) {
			return new AnimatorStateInfo ();
		}
	}

	public class AudioClip : Object {
	}

	// No sound is made here.
	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play () {
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer {
	}

	public class Texture : Object {
	}

	public class Texture2D : Texture {
		public int width, height;

		public Texture2D (int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class RectTransform : Component {
		public Vector2 anchoredPosition;
	}

	public class Camera : Behaviour {
		const float fieldOfView = 60;

		// The active camera tagged MainCamera.
		public static Camera main {
			get { return Host.Live<Camera> ().Find (c => c.gameObject.tag == "MainCamera"); }
		}

		// 0..1 across the view, z the distance in front.
		public Vector3 WorldToViewportPoint (Vector3 position) {
			Vector3 v = transform.InverseTransformDirection (position - transform.position);
			float h = System.MathF.Tan (fieldOfView * 0.5f * Mathf.Deg2Rad) * v.z, w = h * Screen.width / Screen.height;
			return new Vector3 (0.5f + v.x / w * 0.5f, 0.5f + v.y / h * 0.5f, v.z);
		}
	}

	public class Canvas : Behaviour {
		public Rect pixelRect {
			get { return new Rect (0, 0, Screen.width, Screen.height); }
		}
	}

	// Draws are kept for the host until the next frame's OnGUI.
	public static class GUI {
		public static Color color;

		public static void DrawTexture (Rect position, Texture image) {
			Host.drawn.Add ((position, image));
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public RectTransform rectTransform {
			get { return GetComponent<RectTransform> (); }
		}
	}
}

namespace UnityEngine.AI {
	// Moves its object straight over the ground toward the destination, a step a frame, until it is
	// within stoppingDistance.
	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		public float stoppingDistance;
		Vector3? destination;

		public bool SetDestination (Vector3 target) {
			destination = target;
			return true;
		}

		internal void Advance (float dt) {
			if (destination == null)
				return;
			Vector3 way = destination.Value - transform.position;
			if (way.magnitude <= stoppingDistance)
				return;
			way.y = 0;
			if (way.magnitude > 0)
				transform.position = transform.position + way * (System.Math.Min (speed * dt, way.magnitude) / way.magnitude);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		// The scene's objects go and the host's builder for that scene runs; timeScale stays.
		public static void LoadScene (int sceneBuildIndex) {
			foreach (GameObject o in Host.objects)
				o.destroyed = true;
			Host.objects.Clear ();
			if (Host.scenes.TryGetValue (sceneBuildIndex, out System.Action build))
				build ();
		}
	}
}

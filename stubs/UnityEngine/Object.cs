// Stand-in for Unity: objects, game objects, components and transforms, with only the members that
// the game's scripts and the host call. Positions and rotations are kept local to the parent.
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// Copies a prefab with its children and components into the scene, active.
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			// Only a GameObject can be copied here and any other kind fails the cast, unlike
			// Unity, which also clones components.
			GameObject copy = GameObject.Copy ((GameObject)(Object)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return (T)(Object)copy;
		}

		// The object and its children leave the scene at the end of the frame.
		public static void Destroy (Object obj) {
			((GameObject)obj).Kill ();
		}

		static bool Gone (Object o) {
			return o is null || o.destroyed;
		}

		// As in Unity, a destroyed object is false and equals null.
		public static implicit operator bool (Object o) {
			return !Gone (o);
		}

		public static bool operator == (Object a, Object b) {
			return Gone (a) && Gone (b) || ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals (object o) {
			return ReferenceEquals (this, o);
		}

		public override int GetHashCode () {
			return base.GetHashCode ();
		}
	}

	public class GameObject : Object {
		/// <summary>
		/// This stub accepts any string as a tag, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();

		public bool activeSelf { get; private set; } = true;

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			Host.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only the flag changes here, while Unity also sends OnEnable or OnDisable to the object's
		/// scripts.
		/// </summary>
		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		public T GetComponent<T> () {
			foreach (Component c in components)
				if (c is T found)
					return found;
			return default;
		}

		// Looks at this object, then down its active children.
		public T GetComponentInChildren<T> () {
			if (!activeInHierarchy)
				return default;
			T found = GetComponent<T> ();
			foreach (Transform child in transform.children)
				if (found == null)
					found = child.gameObject.GetComponentInChildren<T> ();
			return found;
		}

		internal static GameObject Copy (GameObject original, Transform parent) {
			GameObject copy = new GameObject (original.name) { tag = original.tag, activeSelf = original.activeSelf };
			copy.transform.Attach (parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			foreach (Component c in original.components)
				copy.components.Add (c.CopyTo (copy));
			foreach (Transform child in original.transform.children)
				Copy (child.gameObject, copy.transform);
			return copy;
		}

		internal void Kill () {
			destroyed = true;
			foreach (Transform child in transform.children)
				child.gameObject.Kill ();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal virtual bool on {
			get { return true; }
		}

		internal Component CopyTo (GameObject owner) {
			// MemberwiseClone is shallow, so fields that point at objects inside the prefab still
			// point at the prefab's own objects, whereas Unity remaps them to the clone's.
			Component copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;

		internal override bool on {
			get { return enabled; }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform> ();

		public Transform parent { get; private set; }

		public Vector3 position {
			get { return parent is null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent is null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent is null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent is null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
		}

		public Vector3 up {
			get { return rotation * Vector3.up; }
		}

		// Keeps the world pose, as Unity does.
		public void SetParent (Transform newParent) {
			Vector3 p = position;
			Quaternion r = rotation;
			Attach (newParent);
			position = p;
			rotation = r;
		}

		internal void Attach (Transform newParent) {
			parent?.children.Remove (this);
			parent = newParent;
			newParent?.children.Add (this);
		}

		public Vector3 InverseTransformDirection (Vector3 direction) {
			return Quaternion.Inverse (rotation) * direction;
		}
	}
}

// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour, Transform, RectTransform, coroutine
// yields): not Unity's code; written from the game's callers.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(System.Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
	}

	public class Behaviour : Component {
		bool on = true;

		public bool enabled {
			get => on;
			set {
				if (on == value)
					return;
				on = value;
				if (this is MonoBehaviour mb && mb.awoken && !destroyed && go.activeInHierarchy)
					EngineLoop.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutine(routine);
		public void Invoke(string methodName, float time) => EngineLoop.invokes.Add((this, methodName, Time.now + time));
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;		// what the routine last yielded
		internal int frame;		// the frame it yielded in
		internal double until;		// scaled time a WaitForSeconds ends
		internal bool done;
		internal Coroutine waiter;	// a coroutine that yielded this one
		internal Coroutine() { }
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// World values are the parent's plus the local ones: no rotation or scale is composed.
	public class Transform : Component {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos, localEuler, scale = Vector3.one;

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Vector3 position {
			get => (object)parentT == null ? localPos : parentT.position + localPos;
			set => localPos = (object)parentT == null ? value : value - parentT.position;
		}
		public Vector3 localEulerAngles { get => localEuler; set => localEuler = value; }
		public Vector3 eulerAngles {
			get => (object)parentT == null ? localEuler : parentT.eulerAngles + localEuler;
			set => localEuler = (object)parentT == null ? value : value - parentT.eulerAngles;
		}
		public Vector3 localScale { get => scale; set => scale = value; }

		public Transform parent { get => parentT; set => SetParent(value); }
		public Transform root { get { Transform t = this; while ((object)t.parentT != null) t = t.parentT; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public void SetParent(Transform p, bool worldPositionStays = true) {
			if (ReferenceEquals(p, parentT))
				return;
			bool wasActive = go.activeInHierarchy;
			Vector3 pos = position, euler = eulerAngles;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				eulerAngles = euler;
			}
			if (wasActive != go.activeInHierarchy)
				EngineLoop.Flip(go, !wasActive);
		}

		// A direct child by name, or a path of names ("a/b").
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if ((object)t == null)
					return null;
			}
			return t;
		}

		/// <summary>
		/// Moves along world axes here. Unity's one-argument Translate moves along the object's own
		/// axes (Space.Self), which differs once the object is rotated.
		/// </summary>
		public void Translate(Vector3 translation) => position += translation;

		// Takes the place of the object's old transform (AddComponent<RectTransform>).
		internal void Replace(Transform old) {
			parentT = old.parentT;
			children = old.children;
			localPos = old.localPos;
			localEuler = old.localEuler;
			scale = old.scale;
			foreach (Transform child in children)
				child.parentT = this;
			if ((object)parentT != null)
				parentT.children[parentT.children.IndexOf(old)] = this;
			GameObject owner = old.go;
			go = owner;
			owner.components[owner.components.IndexOf(old)] = this;
			owner.transform = this;
			old.destroyed = true;
		}
	}

	public class RectTransform : Transform {
		/// <summary>
		/// Here this is simply localPosition's x and y; Unity measures it from the anchors'
		/// reference point, which can differ.
		/// </summary>
		public Vector2 anchoredPosition {
			get => new Vector2(localPosition.x, localPosition.y);
			set => localPosition = new Vector3(value.x, value.y, localPosition.z);
		}
	}
}

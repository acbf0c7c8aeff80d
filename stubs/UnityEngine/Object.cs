// Stand-in for the Unity engine (UnityEngine.Object, GameObject, and the serializer's fill/clone rules):
// not Unity's code; written from the game's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		string objName = "";
		internal bool destroyed;

		public virtual string name { get => objName; set => objName = value; }

		internal static bool Alive(Object o) => (object)o != null && !o.destroyed;
		internal Object ShallowCopy() => (Object)MemberwiseClone();

		// A destroyed object compares equal to null, as in Unity.
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) {
			bool aNull = !Alive(a), bNull = !Alive(b);
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static Object Instantiate(Object original) {
			if (!Alive(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null) {
				// Anything other than a GameObject or component gets a shallow member copy, so its
				// reference-type fields stay shared with the original, where Unity copies the
				// serialized data.
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			return Serial.CloneTree(go)[original];
		}
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		// Destruction happens at the end of the frame (or after the delay), as in Unity.
		public static void Destroy(Object obj, float t = 0f) {
			if (Alive(obj))
				EngineLoop.destroyQueue.Add((obj, Time.now + t));
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A child's root object is marked and kept across loads here, while Unity accepts only
			// root objects and warns for others.
			if (Alive(go))
				go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		/// <summary>
		/// Only components are matched, so a search for GameObject finds nothing here, unlike
		/// Unity, which returns the active GameObjects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type) {
			var found = new List<Object>();
			foreach (GameObject go in EngineLoop.Live())
				found.AddRange(go.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
			return found.ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool asset, keep;	// keep = DontDestroyOnLoad
		internal bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, true) { }
		internal GameObject(string name, bool asset, bool withTransform) {
			this.name = name;
			this.asset = asset;
			if (withTransform)
				Attach(new Transform());
			EngineLoop.objects.Add(this);
		}

		public Transform transform { get; internal set; }
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => active;
		public bool activeInHierarchy => active && ((object)transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);
		internal bool IsAsset => transform.root.gameObject.asset;

		internal void Attach(Component c) {
			c.go = this;
			components.Add(c);
			if (c is Transform t)
				transform = t;
		}

		public void SetActive(bool value) {
			if (active == value)
				return;
			Transform p = transform.parentT;
			bool parentActive = (object)p == null || p.gameObject.activeInHierarchy;
			active = value;
			if (parentActive)
				EngineLoop.Flip(this, value);
		}

		public T GetComponent<T>() {
			foreach (Component c in components)
				if (c is T found && !c.destroyed)
					return found;
			return default(T);
		}
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var found = new List<T>();
			Collect(this, found, includeInactive);
			return found.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> found, bool all) {
			if (!all && !go.activeInHierarchy)
				return;
			found.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
			foreach (Transform child in go.transform.children)
				Collect(child.gameObject, found, all);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (type.IsInstanceOfType(transform))
					return transform;
				var replacement = (Transform)Activator.CreateInstance(type, true);
				replacement.Replace(transform);
				return replacement;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Serial.Fill(c, 0);
			if (c is MonoBehaviour mb) {
				EngineLoop.behaviours.Add(mb);
				if (EngineLoop.building)
					EngineLoop.deferred.Add(mb);
				else if (activeInHierarchy && !IsAsset)
					EngineLoop.Wake(mb);
			}
			return c;
		}

		public void SendMessage(string methodName) => Send(methodName, null, false, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Send(methodName, value, true, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, null, false, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, value, true, options);

		// Every script on the object gets it (private methods too); inactive objects get nothing, as in Unity.
		void Send(string method, object value, bool hasValue, SendMessageOptions options) {
			bool received = false;
			if (Alive(this) && activeInHierarchy)
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed)
						received |= EngineLoop.Deliver(mb, method, value, hasValue, out _);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		/// <summary>
		/// Matches the exact name only, while Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name) => EngineLoop.Live().FirstOrDefault(g => g.name == name);
		/// <summary>
		/// Any tag string is simply compared, whereas Unity throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag) => EngineLoop.Live().FirstOrDefault(g => g.tag == tag);
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
	}

	// What Unity's serializer does to scripts: fills serialized fields when a component is added,
	// and deep-copies a hierarchy with references into it remapped when it is instantiated.
	static class Serial {
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static bool IsSystem(Type t) => t.Namespace != null && t.Namespace.StartsWith("System");
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static bool IsSerializableClass(Type t) =>
			t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !IsSystem(t)
			&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);

		internal static void Fill(object target, int depth) {
			for (Type t = target.GetType(); t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All)) {
					if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly || f.GetValue(target) != null)
						continue;
					object value = NewValue(f.FieldType, depth);
					if (value != null)
						f.SetValue(target, value);
				}
		}

		static object NewValue(Type t, int depth) {
			if (t == typeof(string))
				return "";
			if (t.IsArray)
				return t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : null;
			if (IsList(t))
				return Activator.CreateInstance(t);
			if (depth > 7 || !IsSerializableClass(t))
				return null;
			object made = t.GetConstructor(All & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			Fill(made, depth + 1);
			return made;
		}

		internal static Dictionary<Object, Object> CloneTree(GameObject original) {
			var map = new Dictionary<Object, Object>();
			var made = new List<Component>();
			GameObject root = CloneObject(original, map, made);
			foreach (Component c in made) {
				CopyFields(c, c, map, 0);
				if (c is MonoBehaviour mb)
					mb.awoken = mb.started = false;
			}
			root.name = original.name + "(Clone)";
			root.transform.parentT = null;
			root.transform.localPosition = original.transform.position;
			root.transform.localEulerAngles = original.transform.eulerAngles;
			if (EngineLoop.building)
				EngineLoop.deferred.AddRange(made.OfType<MonoBehaviour>());
			else
				foreach (MonoBehaviour mb in made.OfType<MonoBehaviour>())
					if (Object.Alive(mb) && !mb.awoken && mb.gameObject.activeInHierarchy)
						EngineLoop.Wake(mb);
			return map;
		}

		static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map, List<Component> made) {
			var go = new GameObject(src.name, false, false);
			go.tag = src.tag;
			go.active = src.activeSelf;
			map[src] = go;
			foreach (Component c in src.components.Where(c => !c.destroyed)) {
				var copy = (Component)c.ShallowCopy();
				go.Attach(copy);
				map[c] = copy;
				made.Add(copy);
				if (copy is MonoBehaviour mb)
					EngineLoop.behaviours.Add(mb);
			}
			foreach (Transform child in src.transform.children)
				CloneObject(child.gameObject, map, made);
			return go;
		}

		/// <summary>
		/// Every field is copied, private unserialized ones included, with delegates shared and
		/// dictionaries copied shallowly. Unity's Instantiate copies only serialized fields and
		/// leaves the rest at their initial values.
		/// </summary>
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth) {
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All))
					f.SetValue(to, Copy(f.GetValue(from), map, depth));
		}

		static object Copy(object value, Dictionary<Object, Object> map, int depth) {
			if (value == null)
				return null;
			if (value is Object obj)
				return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
			Type t = value.GetType();
			if (t.IsValueType || value is string || value is Delegate || depth > 10)
				return value;
			if (value is Array array && t.GetArrayRank() == 1) {
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(Copy(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (IsList(t)) {
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					copy.Add(Copy(item, map, depth + 1));
				return copy;
			}
			if (value is Events.UnityEventBase)	// listeners added at run time are not copied
				return Activator.CreateInstance(t);
			if (value is IDictionary dict) {
				var copy = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict)
					copy[e.Key] = e.Value;
				return copy;
			}
			if (IsSerializableClass(t)) {
				object copy = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}
	}
}

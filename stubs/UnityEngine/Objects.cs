// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines, attributes, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine {
	public class Object {
		string objName = "";
		internal bool destroyed, doomed;   // gone / Destroy()ed, going at the end of the frame

		public virtual string name { get => objName; set => objName = value; }

		// Unity's "fake null": a destroyed object equals null.
		public static bool operator ==(Object a, Object b) {
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object Copy() => (Object)MemberwiseClone();

		public static T Instantiate<T>(T original) where T : Object => World.Clone(original, null, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => World.Clone(original, parent, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => World.Clone(original, null, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => World.Clone(original, parent, position, rotation);

		// At the end of the frame; a GameObject takes its children with it.
		public static void Destroy(Object obj) {
			if (obj == null || obj.doomed) return;
			obj.doomed = true;
			World.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
			go.scene = World.dontDestroyOnLoad;
		}

		public static T[] FindObjectsOfType<T>() where T : Object =>
			World.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool active = true, prefab;
		internal SceneData scene;   // meaningful on roots: an object is in its root's scene

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			tr = new Transform { go = this };
			components.Add(tr);
			scene = World.buildingScene ?? World.activeScene;
			World.objects.Add(this);
		}

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => !destroyed && active && (tr.parentT is null || tr.parentT.go.activeInHierarchy);
		internal GameObject root => tr.root.go;
		internal bool UnderPrefab => root.prefab;

		public void SetActive(bool value) {
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) World.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) {
			if (type == typeof(Transform)) return tr;
			if (type == typeof(RectTransform)) return tr as RectTransform ?? World.ToRect(this);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is Graphic && GetComponent<CanvasRenderer>() is null) AddComponent<CanvasRenderer>();   // Unity's RequireComponent
			if (activeInHierarchy && !UnderPrefab) World.Awaken(c);
			return c;
		}

		internal void Attach(Component c) {
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) World.behaviours.Add(mb);
		}

		public T GetComponent<T>() {
			foreach (var c in components) if (c is T t && !c.destroyed) return t;
			return default;
		}
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>() {
			T t = GetComponent<T>();
			if (t != null) return t;
			foreach (var child in tr.children) { t = child.go.GetComponentInChildren<T>(); if (t != null) return t; }
			return default;
		}
		public T GetComponentInParent<T>() {
			for (var p = tr; p != null; p = p.parentT) { T t = p.go.GetComponent<T>(); if (t != null) return t; }
			return default;
		}

		// Every enabled script here with a method of that name (one parameter gets value).
		public void SendMessage(string methodName, object value = null) {
			if (!activeInHierarchy) return;
			foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
				if (!mb.destroyed && mb.enabled) World.Send(mb, methodName, value);
		}

		// Active scene objects only.
		public static GameObject Find(string name) => World.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public class Component : Object {
		internal GameObject go;
		internal bool awakened, started;

		public GameObject gameObject => go;
		public Transform transform => go.tr;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get => on;
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour mb && awakened && go.activeInHierarchy) World.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time) => World.AddInvoke(this, methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => World.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => World.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		public void CancelInvoke(string methodName) => World.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.name == methodName);
		public bool IsInvoking(string methodName) => World.invokes.Any(i => ReferenceEquals(i.owner, this) && i.name == methodName);

		// Runs to the first yield at once, like Unity.
		public Coroutine StartCoroutine(IEnumerator routine) {
			if (!go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, frame = Time.frameCount };
			c.stack.Push(routine);
			World.coroutines.Add(c);
			World.Advance(c);
			return c;
		}
		public void StopAllCoroutines() { foreach (var c in World.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal double waitUntil;
		internal Coroutine waitFor;
		internal int frame;
		internal bool done;
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message ?? "Null");
		/// <summary>
		/// Warnings and errors go to standard output exactly like Log in this stub, with no level
		/// shown, unlike Unity, which records them as warnings and errors.
		/// </summary>
		public static void LogWarning(object message) => Log(message);
		public static void LogError(object message) => Log(message);
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute {
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
}

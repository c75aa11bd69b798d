// Stand-in for the Unity engine (UnityEngine): the host-facing control surface (Engine) and the runtime behind it — player loop, scenes, Instantiate, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine {
	/// <summary>What the Unity player does around the scripts, driven by a host program.</summary>
	public static class Engine {
		/// <summary>A fresh world, as after a domain reload: no objects, scenes, prefs or game statics.</summary>
		public static void Reset() => World.Reset();
		public static void RegisterScene(string name, Action build) => World.builders[name] = build;
		public static void SetDevice(int width, int height, Rect safeArea, RuntimePlatform platform) {
			World.width = width;
			World.height = height;
			World.safeArea = safeArea;
			World.platform = platform;
		}
		public static NetworkReachability Reachability { get => World.reachability; set => World.reachability = value; }

		/// <summary>One frame of 1/60 s.</summary>
		public static void Step() => World.Step();
		/// <summary>Steps frames until that much unscaled time has passed.</summary>
		public static void Wait(float seconds) {
			for (int n = (int)Math.Ceiling(seconds * 60 - 1e-3); n > 0; n--) Step();
		}

		/// <summary>Taps the Button of the n-th (from 1) active object of that name, for the cells a script copies from one prefab; false when it is missing or not interactable.</summary>
		public static bool Click(string name, int n = 1) {
			Button b = World.Live().Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).Where(x => x != null).ElementAtOrDefault(n - 1);
			if (b == null || !b.enabled || !b.interactable) return false;
			try { b.onClick.Invoke(); } catch (Exception e) { World.LogException(e); }
			return true;
		}
		public static void PressKey(KeyCode key) => World.keysNext.Add(key);
		public static void Tap() => World.mouseNext.Add(0);

		/// <summary>Reports a collision to both objects, each about the other.</summary>
		public static void Collide(GameObject a, GameObject b) {
			if (a == null || b == null) return;
			a.SendMessage("OnCollisionEnter2D", new Collision2D(b));
			b.SendMessage("OnCollisionEnter2D", new Collision2D(a));
		}
		/// <summary>Reports a trigger contact to each side whose other side has a Collider2D.</summary>
		public static void Trigger(GameObject a, GameObject b) {
			if (a == null || b == null) return;
			Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
			if (cb != null) a.SendMessage("OnTriggerEnter2D", cb);
			if (ca != null) b.SendMessage("OnTriggerEnter2D", ca);
		}

		/// <summary>First live scene object of that name, active or not.</summary>
		public static GameObject Find(string name) => World.Live().FirstOrDefault(g => g.name == name);
		/// <summary>A new prefab asset root: it and its children only ever get Instantiate'd.</summary>
		public static GameObject Prefab(string name) => new GameObject(name) { prefab = true, scene = null };

		public static string ResourcesRoot {
			get => World.resourcesRoot ??= World.FindResourcesRoot();
			set { World.resourcesRoot = value; World.sprites.Clear(); }
		}
	}

	internal sealed class SceneData {
		internal readonly string name;
		internal SceneData(string name) { this.name = name; }
	}

	internal static class World {
		const double Eps = 1e-5;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// objects and their lifecycle
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> pendingAwake = new List<Component>();
		static int deferDepth;
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Inv> invokes = new List<Inv>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Fade> fades = new List<Fade>();
		static long seq;

		// scenes
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static readonly List<SceneData> scenes = new List<SceneData>();
		internal static readonly SceneData dontDestroyOnLoad = new SceneData("DontDestroyOnLoad");
		internal static SceneData activeScene, buildingScene;

		// time, device, input, prefs, resources
		internal static double time, levelLoadTime;
		internal static float deltaTime, unscaledDeltaTime, fixedDeltaTime, timeScale;
		internal static int frameCount, width, height;
		internal static Rect safeArea;
		internal static RuntimePlatform platform;
		internal static NetworkReachability reachability;
		internal static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();
		internal static readonly HashSet<int> mouseNext = new HashSet<int>(), mouseNow = new HashSet<int>();
		internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		internal static readonly Dictionary<string, Sprite[]> sprites = new Dictionary<string, Sprite[]>();
		internal static string resourcesRoot;

		internal sealed class Inv { internal MonoBehaviour owner; internal string name; internal double due; internal float rate; internal long seq; }
		sealed class Fade { internal Graphic g; internal float from, to, duration, elapsed; internal bool unscaled; }

		internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.UnderPrefab);

		static World() => Defaults();

		// Time at 0, the default device, no input.
		static void Defaults() {
			time = levelLoadTime = 0;
			deltaTime = unscaledDeltaTime = 0; fixedDeltaTime = 0.02f; timeScale = 1; frameCount = 0;
			width = 1125; height = 2436; safeArea = new Rect(0, 117, 1125, 2202);
			platform = RuntimePlatform.Android; reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			keysNext.Clear(); keysNow.Clear(); mouseNext.Clear(); mouseNow.Clear();
		}

		internal static void Reset() {
			foreach (var g in objects) Kill(g);
			objects.Clear(); behaviours.Clear(); pendingAwake.Clear(); destroyQueue.Clear();
			invokes.Clear(); coroutines.Clear(); fades.Clear();
			builders.Clear(); scenes.Clear();
			activeScene = buildingScene = null;
			deferDepth = 0;
			prefs.Clear(); sprites.Clear();
			Defaults();
			// The game's statics (singletons, events) start over as in a fresh domain.
			foreach (var t in typeof(Engine).Assembly.GetTypes()) {
				if (t.Namespace != null || t.ContainsGenericParameters) continue;
				foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsLiteral)
						try { f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null); } catch (Exception) { }
			}
		}

		// ---- the player loop ----

		internal static void Step() {
			// Each frame lasts exactly 1/60 s of unscaled time. fixedDeltaTime is set to the
			// scaled frame time, unlike Unity, where it stays a fixed setting (0.02 by default)
			// that does not follow the frame length.
			frameCount++;
			unscaledDeltaTime = 1f / 60;
			deltaTime = fixedDeltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime;
			keysNow.UnionWith(keysNext); keysNext.Clear();
			mouseNow.UnionWith(mouseNext); mouseNext.Clear();

			RunStarts();
			// FixedUpdate and the rigidbody integration below run exactly once per frame. Unity
			// instead runs them zero or more times per frame, catching up on fixed steps of
			// fixedDeltaTime.
			Broadcast("FixedUpdate");
			foreach (var g in Live().Where(g => g.activeInHierarchy).ToArray())
				foreach (var c in g.components.ToArray()) {
					if (c is Rigidbody2D rb2) rb2.Integrate(fixedDeltaTime);
					else if (c is Rigidbody rb) rb.Integrate(fixedDeltaTime);
				}
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			RunFades();
			Broadcast("LateUpdate");
			ProcessDestroys();
			keysNow.Clear(); mouseNow.Clear();
		}

		// Start once, before the first Update; scripts made during Start get theirs in the same pass.
		static void RunStarts() {
			for (bool any = true; any;) {
				any = false;
				foreach (var b in behaviours.ToArray())
					if (!b.started && b.awakened && !b.destroyed && !b.doomed && b.enabled && b.go.activeInHierarchy && !Doomed(b.go)) {
						b.started = true;
						any = true;
						if (Call(b, "Start", out object r) && r is IEnumerator e) b.StartCoroutine(e);
					}
			}
		}

		static void Broadcast(string message) {
			foreach (var b in behaviours.ToArray())
				if (b.started && !b.destroyed && b.enabled && b.go.activeInHierarchy) Call(b, message);
		}

		static bool Doomed(GameObject g) {
			for (var t = g.tr; t != null; t = t.parentT) if (t.go.doomed) return true;
			return false;
		}

		// ---- Awake and activation ----

		// Runs fn with Awake held back, then awakens what it made (as a scene or a clone is deserialized whole first).
		static void Deferred(Action fn) {
			deferDepth++;
			try { fn(); } finally { deferDepth--; }
			if (deferDepth > 0) return;
			while (pendingAwake.Count > 0) {
				var batch = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (var c in batch) if (!c.destroyed && !c.awakened && c.go.activeInHierarchy && !c.go.UnderPrefab) Wake(c);
			}
		}

		internal static void Awaken(Component c) {
			if (deferDepth > 0) pendingAwake.Add(c);
			else if (!c.awakened) Wake(c);
		}

		static void Wake(Component c) {
			c.awakened = true;
			if (!(c is MonoBehaviour mb)) return;
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void ActivationChanged(GameObject g, bool nowActive) {
			if (g.UnderPrefab) return;
			foreach (var c in g.components.ToArray()) {
				if (c.destroyed) continue;
				if (nowActive) {
					if (!c.awakened) Awaken(c);
					else if (c is MonoBehaviour mb && mb.enabled) Call(mb, "OnEnable");
				} else {
					if (c is MonoBehaviour mb && c.awakened) {
						if (mb.enabled) Call(mb, "OnDisable");
						foreach (var co in coroutines) if (ReferenceEquals(co.owner, mb)) co.done = true;   // Unity stops them
					}
					if (c is Graphic gr) fades.RemoveAll(f => ReferenceEquals(f.g, gr));
				}
			}
			foreach (var child in g.tr.children.ToArray()) if (child.go.active) ActivationChanged(child.go, nowActive);
		}

		// Swaps a GameObject's plain Transform for a RectTransform in the same place.
		internal static RectTransform ToRect(GameObject g) {
			Transform old = g.tr;
			var rt = new RectTransform { go = g, parentT = old.parentT, lpos = old.lpos, leuler = old.leuler, lscale = old.lscale };
			rt.children.AddRange(old.children);
			foreach (var ch in rt.children) ch.parentT = rt;
			if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
			g.components[g.components.IndexOf(old)] = rt;
			g.tr = rt;
			old.destroyed = true;
			return rt;
		}

		// ---- Destroy ----

		static void ProcessDestroys() {
			while (destroyQueue.Count > 0) {
				var batch = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (var o in batch) {
					if (o is GameObject g) DestroyNow(g);
					else if (o is Transform) continue;   // Unity refuses to destroy a Transform
					else if (o is Component c) {
						if (c is MonoBehaviour mb && mb.awakened && !mb.destroyed) Call(mb, "OnDestroy");
						c.destroyed = true;
						c.go.components.Remove(c);
					} else o.destroyed = true;
				}
				Purge();
			}
		}

		static void DestroyNow(GameObject g) {
			if (g.destroyed) return;
			var all = new List<GameObject>();
			void collect(GameObject x) { all.Add(x); foreach (var ch in x.tr.children) collect(ch.go); }
			collect(g);
			foreach (var x in all)
				foreach (var c in x.components.ToArray())
					if (c is MonoBehaviour mb && mb.awakened && !mb.destroyed) Call(mb, "OnDestroy");
			g.tr.parentT?.children.Remove(g.tr);
			foreach (var x in all) Kill(x);
		}

		static void Kill(GameObject g) {
			g.destroyed = true;
			foreach (var c in g.components) c.destroyed = true;
		}

		static void Purge() {
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
			fades.RemoveAll(f => f.g.destroyed);
			foreach (var c in coroutines) if (c.owner.destroyed) c.done = true;
		}

		// ---- scenes ----

		internal static void LoadScene(string name, LoadSceneMode mode) {
			if (!builders.TryGetValue(name, out var build))
				throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
			if (mode == LoadSceneMode.Single) foreach (var s in scenes.ToArray()) Unload(s);
			var scene = new SceneData(name);
			scenes.Add(scene);
			if (mode == LoadSceneMode.Single || activeScene == null) activeScene = scene;
			Console.WriteLine("[scene] load " + name);
			levelLoadTime = time;
			var outer = buildingScene;
			Deferred(() => {
				buildingScene = scene;
				try { build(); } finally { buildingScene = outer; }
			});
		}

		// Unloads at once: the scene's roots (persistent ones have left it) are destroyed with OnDestroy.
		internal static void UnloadScene(string name) {
			Unload(scenes.FirstOrDefault(x => x.name == name) ?? throw new ArgumentException("Scene to unload is invalid"));
		}

		static void Unload(SceneData s) {
			Console.WriteLine("[scene] unload " + s.name);
			scenes.Remove(s);
			if (activeScene == s) activeScene = scenes.FirstOrDefault();
			foreach (var g in objects.ToArray()) if (!g.destroyed && g.tr.parentT is null && g.scene == s) DestroyNow(g);
			Purge();
		}

		// ---- Instantiate ----

		internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src is null) { var asset = (T)original.Copy(); asset.name = original.name + "(Clone)"; return asset; }
			var map = new Dictionary<Object, Object>();
			GameObject root = null;
			Deferred(() => {
				var made = new List<(Component from, Component to)>();
				root = CopyTree(src, map, made);
				foreach (var (from, to) in made) CopyFields(from, to, map);
				root.name = src.name + "(Clone)";
				if (parent != null) root.tr.SetParent(parent, false);
				if (position.HasValue) { root.tr.position = position.Value; root.tr.rotation = rotation.Value; }
				else if (parent is null) { root.tr.position = src.tr.position; root.tr.eulerAngles = src.tr.eulerAngles; }
				pendingAwake.AddRange(made.Select(p => p.to));
			});
			return (T)(map.TryGetValue(original, out var m) ? m : root);
		}

		// The object tree with fresh components (field initializers run); tweens in flight are not copied.
		static GameObject CopyTree(GameObject s, Dictionary<Object, Object> map, List<(Component, Component)> made) {
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
			map[s] = g;
			if (s.tr is RectTransform srt) ToRect(g).sizeDelta = srt.sizeDelta;
			g.tr.lpos = s.tr.lpos; g.tr.leuler = s.tr.leuler; g.tr.lscale = s.tr.lscale;
			map[s.tr] = g.tr;
			foreach (var c in s.components)
				if (!(c is Transform) && !c.destroyed && !(c is iTween)) {
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(n);
					map[c] = n;
					made.Add((c, n));
				}
			foreach (var ch in s.tr.children) {
				var cg = CopyTree(ch.go, map, made);
				cg.tr.parentT = g.tr;
				g.tr.children.Add(cg.tr);
			}
			return g;
		}

		// Stand-ins copy every field; scripts what Unity serializes (public or [SerializeField], not [NonSerialized]).
		static void CopyFields(Component s, Component d, Dictionary<Object, Object> map) {
			bool standIn = IsStandIn(s.GetType());
			for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(Fields)) if (Copied(f, standIn)) f.SetValue(d, CopyValue(f.GetValue(s), map));
			if (s is Behaviour b) ((Behaviour)d).enabled = b.enabled;
		}

		static bool IsStandIn(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
		static bool Marked(Type t) => t.IsDefined(typeof(SerializableAttribute), false);

		static bool Copied(FieldInfo f, bool standIn) => !f.IsDefined(typeof(NonSerializedAttribute)) &&
			(standIn || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType)));

		static bool Serializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (t.IsGenericType) return IsList(t) && Element(t.GetGenericArguments()[0]);
			return ByValue(t);
		}
		// Stand-in and [Serializable] classes of this assembly, copied field by field.
		static bool ByValue(Type t) => t.Assembly == typeof(World).Assembly && (IsStandIn(t) || Marked(t)) && !typeof(Delegate).IsAssignableFrom(t);
		static bool Element(Type e) => !e.IsArray && !IsList(e) && Serializable(e);
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		// References into the copied tree point at the copy; arrays, lists and [Serializable] classes are copied by value.
		static object CopyValue(object v, Dictionary<Object, Object> map) {
			switch (v) {
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Array a when a.Rank == 1: {
					var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
					return r;
				}
			}
			Type t = v.GetType();
			if (IsList(t)) {
				var r = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) r.Add(CopyValue(e, map));
				return r;
			}
			if (t.IsClass && ByValue(t)) {
				object r = Activator.CreateInstance(t, true);
				for (var ty = t; ty != typeof(object); ty = ty.BaseType)
					foreach (var f in ty.GetFields(Fields)) if (Copied(f, IsStandIn(t))) f.SetValue(r, CopyValue(f.GetValue(v), map));
				return r;
			}
			return v;
		}

		// ---- messages (methods found by name, private and inherited ones too) ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		static MethodInfo Method(Type type, string name, int parameters) {
			if (methods.TryGetValue((type, name, parameters), out var found)) return found;
			for (var t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(Fields).FirstOrDefault(m => m.Name == name && !m.IsGenericMethod && m.GetParameters().Length == parameters);
			return methods[(type, name, parameters)] = found;
		}

		internal static bool Call(MonoBehaviour b, string name) => Call(b, name, out _);
		static bool Call(MonoBehaviour b, string name, out object result) {
			result = null;
			var m = Method(b.GetType(), name, 0);
			if (m == null) return false;
			result = Run(b, m, null);
			return true;
		}

		// SendMessage: the one-parameter overload gets value, a parameterless one is called without it.
		internal static void Send(MonoBehaviour b, string name, object value) {
			var m = Method(b.GetType(), name, value != null ? 1 : 0) ?? Method(b.GetType(), name, value != null ? 0 : 1);
			if (m == null) return;
			if (m.GetParameters().Length == 0) { Run(b, m, null); return; }
			Type p = m.GetParameters()[0].ParameterType;
			if (value is IConvertible && p.IsPrimitive && !p.IsInstanceOfType(value)) value = Convert.ChangeType(value, p);
			Run(b, m, new[] { value });
		}

		// Like Unity, an exception in a script is logged and the loop goes on.
		static object Run(MonoBehaviour b, MethodInfo m, object[] args) {
			try { return m.Invoke(b, args); } catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		internal static void LogException(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);

		// ---- Invoke, coroutines, fades ----

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float rate) =>
			invokes.Add(new Inv { owner = owner, name = name, due = time + delay, rate = rate, seq = ++seq });

		// Scaled time; fires on inactive objects too.
		static void RunInvokes() {
			foreach (var i in invokes.Where(i => i.due <= time + Eps).OrderBy(i => i.due).ThenBy(i => i.seq).ToList()) {
				if (!invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
				if (!Call(i.owner, i.name)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
			}
		}

		static void RunCoroutines() {
			foreach (var c in coroutines.ToArray()) {
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.done = true; continue; }
				if (c.frame == frameCount || (c.waitFor != null && !c.waitFor.done) || c.waitUntil > time + Eps) continue;
				c.frame = frameCount;
				Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled time, a Coroutine its end; an IEnumerator runs nested.
		internal static void Advance(Coroutine c) {
			c.waitFor = null;
			c.waitUntil = 0;
			while (c.stack.Count > 0 && !c.done) {
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); } catch (Exception e) { LogException(e); c.done = true; return; }
				if (!moved) { c.stack.Pop(); continue; }
				switch (top.Current) {
					case WaitForSeconds w: c.waitUntil = time + w.seconds; return;
					case Coroutine co: c.waitFor = co; return;
					case IEnumerator e: c.stack.Push(e); continue;
					// Any other yielded value resumes on the next frame, including
					// WaitForEndOfFrame, WaitForFixedUpdate and an AsyncOperation. In Unity, an
					// AsyncOperation holds the coroutine until the operation completes, and
					// WaitForEndOfFrame resumes at the end of the same frame.
					default: return;
				}
			}
			c.done = true;
		}

		// A new fade on a graphic replaces its old one; zero duration or an inactive graphic jumps to the end.
		internal static void StartFade(Graphic g, float alpha, float duration, bool ignoreTimeScale) {
			fades.RemoveAll(f => ReferenceEquals(f.g, g));
			CanvasRenderer cr = g.canvasRenderer;
			if (duration <= 0 || !g.go.activeInHierarchy) { cr.SetAlpha(alpha); return; }
			fades.Add(new Fade { g = g, from = cr.GetAlpha(), to = alpha, duration = duration, unscaled = ignoreTimeScale });
		}

		static void RunFades() {
			foreach (var f in fades.ToArray()) {
				if (f.g.destroyed || !f.g.go.activeInHierarchy) { fades.Remove(f); continue; }
				f.elapsed += f.unscaled ? unscaledDeltaTime : deltaTime;
				float t = f.elapsed >= f.duration - Eps ? 1 : f.elapsed / f.duration;
				f.g.canvasRenderer.SetAlpha(Mathf.Lerp(f.from, f.to, t));
				if (t >= 1) fades.Remove(f);
			}
		}

		// ---- resources ----

		// The Assets/Resources folder above the program, or above the current directory.
		internal static string FindResourcesRoot() {
			foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent) {
					string p = Path.Combine(d.FullName, "Assets", "Resources");
					if (Directory.Exists(p)) return p;
				}
			return null;
		}

		internal static Sprite[] LoadSprites(string path) {
			path = path.Trim('/');
			if (sprites.TryGetValue(path, out var found)) return found;
			string root = Engine.ResourcesRoot, dir = root == null ? null : Path.Combine(root, path);
			var files = dir != null && Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
			return sprites[path] = files.Select(Path.GetFileName)
				.Where(f => !f.StartsWith(".") && !f.EndsWith(".meta"))
				.OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => new Sprite { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
		}
	}
}

// Stand-in for the Unity engine's player loop: the live objects, the messages it sends by reflection
// in Unity's order, coroutines, Invoke, deferred Destroy, scene loading through builders registered by
// name, and prefabs (objects built outside the scene for Instantiate and Resources.Load).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public string method; public float at; public float repeat; }

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
		internal static bool buildingPrefab;
		static int building;
		static string pendingLevel;

		/// <summary>Seconds of game time that one frame lasts before Time.timeScale.</summary>
		public static float FrameStep = 1f / 30f;
		/// <summary>Called with each scene name once its builder has run.</summary>
		public static event Action<string> SceneLoaded;
		/// <summary>What the host shows of engine events (URL opened, quit...).</summary>
		public static Action<string> Report = s => Console.WriteLine(s);
		public static bool QuitRequested { get; set; }

		/// <summary>Exceptions that scripts threw, logged and passed over as Unity does.</summary>
		public static readonly List<string> Errors = new List<string>();
		internal static void ScriptError(object target, string message, Exception e)
		{
			string text = e.GetType().Name + " in " + target.GetType().Name + "." + message + ": " + e.Message + "\n" + e.StackTrace;
			Errors.Add(text);
			Debug.LogError(text);
		}

		/// <summary>Forgets every object, scene, prefab and clock value (tests start from here).</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList())
				try { DestroyNow(g); } catch (Exception) { }
			objects.Clear(); scenes.Clear(); sceneOrder.Clear(); resources.Clear(); pendingDestroy.Clear(); pendingAwake.Clear();
			building = 0; buildingPrefab = false; Errors.Clear(); pendingLevel = null; QuitRequested = false;
			Time.Reset(); Input.Reset(); GUI.Reset();
			Application.loadedLevelName = string.Empty; Application.loadedLevel = -1;
			SceneLoaded = null;
		}

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; if (!sceneOrder.Contains(name)) sceneOrder.Add(name); }
		public static bool HasScene(string name) { return scenes.ContainsKey(name); }

		/// <summary>Builds a prefab: objects made inside are templates, outside the scene, never awoken.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			bool wasBuildingPrefab = buildingPrefab;
			buildingPrefab = true;
			try { return build(); } finally { buildingPrefab = wasBuildingPrefab; }
		}
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
		internal static Object FindResource(string path) { resources.TryGetValue(path, out Object o); return o; }

		/// <summary>Loads a scene now: the scene's objects go, the kept ones stay, the builder makes the new ones.</summary>
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action builder)) { Debug.LogError("Scene '" + name + "' is not registered"); return; }
			foreach (GameObject g in objects.Where(g => !g.keepOnLoad && g.transform.parent == null).ToList()) DestroyNow(g);
			Application.loadedLevelName = name;
			Application.loadedLevel = sceneOrder.IndexOf(name);
			Build(builder);
			foreach (GameObject g in LiveObjects().ToList())
				foreach (Component c in g.components.ToList())
					if (c is MonoBehaviour m && m.IsLive) Messages.Invoke(m, "OnLevelWasLoaded", Application.loadedLevel, true);
			SceneLoaded?.Invoke(name);
		}

		/// <summary>Runs a builder with Awake and OnEnable held back until every object it makes is wired.</summary>
		public static void Build(Action builder)
		{
			building++;
			try { builder(); }
			finally { building--; }
			if (building == 0) FlushAwake();
		}

		internal static void RequestLoad(string name) { pendingLevel = name; }
		internal static string SceneName(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }

		internal static void Register(GameObject g) { if (!g.isPrefab) { g.live = true; objects.Add(g); } }
		internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject g in LiveObjects())
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components.ToList())
					if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (!c.gameObject.live || !(c is Behaviour b)) return;
			pendingAwake.Add(b);
			if (building == 0) FlushAwake();
		}

		static void FlushAwake()
		{
			while (pendingAwake.Count > 0)
			{
				List<Behaviour> batch = pendingAwake.ToList();
				pendingAwake.Clear();
				foreach (Behaviour b in batch) Wake(b);
			}
		}

		static void Wake(Behaviour b)
		{
			if (b.destroyed || b.awoken || !b.gameObject.activeInHierarchy) return;
			b.awoken = true;
			Messages.Invoke(b, "Awake", null, false);
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
		}
		static void Enable(Behaviour b) { b.onEnableCalled = true; Messages.Invoke(b, "OnEnable", null, false); }
		static void Disable(Behaviour b)
		{
			// Disabling a behaviour here stops its coroutines, unlike Unity, where disabling a
			// MonoBehaviour leaves them running and only deactivating its GameObject or destroying
			// it stops them.
			if (b is MonoBehaviour m) foreach (Coroutine c in m.coroutines.ToList()) c.Stop();
			if (b.onEnableCalled) { b.onEnableCalled = false; Messages.Invoke(b, "OnDisable", null, false); }
		}

		internal static void ActiveChanged(GameObject g, List<Behaviour> liveBefore)
		{
			if (!g.live) return;
			if (g.activeInHierarchy)
			{
				foreach (Behaviour b in g.HierarchyBehaviours().ToList())
				{
					if (!b.awoken) { pendingAwake.Add(b); }
					else if (b.IsLive && !liveBefore.Contains(b) && !b.onEnableCalled) Enable(b);
				}
				if (building == 0) FlushAwake();
			}
			else foreach (Behaviour b in liveBefore) Disable(b);
		}

		internal static void EnabledChanged(Behaviour b, bool wasLive)
		{
			if (!b.gameObject.live || !b.awoken) return;
			if (b.IsLive && !wasLive) Enable(b);
			else if (!b.IsLive && wasLive) Disable(b);
		}

		internal static void ScheduleDestroy(Object o, float delay) { pendingDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + delay)); }

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			// A Transform passed here takes its whole GameObject with it, unlike Unity, which
			// refuses to destroy a Transform and logs an error instead.
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToList()) DestroyComponent(c);
				g.destroyed = true;
				g.transform.SetParentInternal(null);
				objects.Remove(g);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is Behaviour b && b.awoken)
			{
				if (b.IsLive || b.onEnableCalled) Disable(b);
				Messages.Invoke(b, "OnDestroy", null, false);
			}
			if (c is MonoBehaviour m) { m.invokes.Clear(); m.coroutines.Clear(); }
			c.destroyed = true;
		}

		static IEnumerable<MonoBehaviour> LiveBehaviours()
		{
			foreach (GameObject g in LiveObjects())
				foreach (Component c in g.components.ToList())
					if (c is MonoBehaviour m && m.IsLive) yield return m;
		}

		static void Send(string message) { foreach (MonoBehaviour m in LiveBehaviours().ToList()) if (m.IsLive) Messages.Invoke(m, message, null, false); }

		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines and Invokes, LateUpdate, OnGUI, then destroys and scene loads.</summary>
		public static void Step()
		{
			Time.Advance(FrameStep);
			foreach (MonoBehaviour m in LiveBehaviours().ToList())
				if (!m.started && m.IsLive) { m.started = true; Messages.Invoke(m, "Start", null, false); }
			foreach (GameObject g in LiveObjects())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToList())
						if (c is IEngineUpdate u && !c.destroyed) u.EngineUpdate(Time.deltaTime);
			// FixedUpdate is sent exactly once per frame here, unlike Unity, which sends it zero
			// or more times a frame to keep a fixed physics step.
			Send("FixedUpdate");
			Send("Update");
			foreach (GameObject g in LiveObjects())
				foreach (Component c in g.components.ToList())
					if (c is MonoBehaviour m && !m.destroyed) { RunInvokes(m); if (m.gameObject.activeInHierarchy) RunCoroutines(m); }
			Send("LateUpdate");
			GUI.BeginFrame();
			// OnGUI is sent once per frame here, unlike Unity, which calls it at least twice a
			// frame (a layout pass and a repaint) and again for each input event.
			Send("OnGUI");
			GUI.EndFrame();
			Input.EndFrame();
			foreach (KeyValuePair<Object, float> d in pendingDestroy.Where(d => d.Value <= Time.time).ToList())
			{
				pendingDestroy.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadScene(level); }
		}

		/// <summary>Runs as many fixed-step frames as the given seconds hold, whatever the time scale.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameStep - 1e-4));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		static void RunInvokes(MonoBehaviour m)
		{
			foreach (Invocation inv in m.invokes.ToList())
			{
				if (inv.at > Time.time || m.destroyed) continue;
				if (inv.repeat > 0) inv.at += inv.repeat; else m.invokes.Remove(inv);
				Messages.Invoke(m, inv.method, null, false);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, root = routine };
			if (routine == null) { co.done = true; return co; }
			co.stack.Push(routine);
			owner.coroutines.Add(co);
			co.MoveNext();
			return co;
		}

		static void RunCoroutines(MonoBehaviour m)
		{
			foreach (Coroutine co in m.coroutines.ToList())
				if (!co.done && co.Ready()) co.MoveNext();
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal float waitUntil;
		internal bool done;

		internal void Stop() { done = true; owner.coroutines.Remove(this); }

		internal bool Ready()
		{
			if (waiting is Coroutine c) return c.done;
			if (waiting is WaitForSeconds) return Time.time >= waitUntil - 1e-5f;
			return true;
		}

		internal void MoveNext()
		{
			while (!done)
			{
				if (stack.Count == 0) { Stop(); return; }
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Engine.ScriptError(owner, "coroutine", e); Stop(); return; }
				if (!more) { stack.Pop(); continue; }
				object y = top.Current;
				waiting = y;
				if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
				else if (y is IEnumerator nested) { stack.Push(nested); continue; }
				return;
			}
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>Finds and calls the messages Unity sends by name, private ones too.</summary>
	public static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (!cache.TryGetValue((type, name), out MethodInfo[] found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					list.AddRange(t.GetMethods(Flags | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
				cache[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		/// <summary>Calls the method if the object has one that takes the value (or nothing); false when it has none.</summary>
		public static bool Invoke(object target, string name, object value, bool hasValue)
		{
			MethodInfo[] methods = Methods(target.GetType(), name);
			if (methods.Length == 0) return false;
			try { Call(target, name, value, hasValue); }
			catch (Exception e) { Engine.ScriptError(target, name, e); }
			return true;
		}

		internal static object Call(object target, string name, object value, bool hasValue)
		{
			MethodInfo[] methods = Methods(target.GetType(), name);
			MethodInfo m = methods.FirstOrDefault(x => x.GetParameters().Length == 1 && hasValue && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? methods.FirstOrDefault(x => x.GetParameters().Length == 0)
				?? methods.FirstOrDefault(x => x.GetParameters().Length == 1);
			if (m == null) return null;
			object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { Convert(value, m.GetParameters()[0].ParameterType) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
		}

		static object Convert(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return Enum.ToObject(type, value);
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return System.Convert.ChangeType(value, type);
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}
	}
}

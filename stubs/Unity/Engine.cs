// Stand-in for the Unity engine (UnityEngine): the frame loop (Engine), Behaviour, MonoBehaviour, coroutines,
// Invoke, message dispatch by name, scene loading and Instantiate's hierarchy cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050 // Unity's own serialization rules read the [Serializable]/[NonSerialized] flags

namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		internal bool awoken, sent, started;	// sent: OnEnable delivered and no OnDisable since (active and enabled)

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (value) { if (Engine.Immediate && go.activeInHierarchy) Engine.Wake(new List<Behaviour> { this }, true); }
				else if (sent) Engine.Disable(this);
			}
		}
		public bool isActiveAndEnabled { get { return m_Enabled && go != null && go.activeInHierarchy; } }
		internal virtual void EngineDisabled() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException("routine");
			if (destroyed || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartRoutine(this, routine);
		}
		public void StopCoroutine(Coroutine routine)
		{
			routine.done = true;
			routines.Remove(routine);
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in routines) c.done = true;
			routines.Clear();
		}

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator it;
		internal bool done;
		internal object wait;		// what the last yield returned
		internal double until;		// for WaitForSeconds
		internal int frame;			// frame of the last yield
	}

	/// <summary>A scene load started by Application.LoadLevelAsync.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
		internal float prog;
		internal string scene;
		internal int frames;
		public bool isDone { get { return done; } }
		public float progress { get { return prog; } }
		public bool allowSceneActivation { get; set; }
		public AsyncOperation() { allowSceneActivation = true; }
	}

	/// <summary>Finds and calls messages (Awake, Update, ...) by name whatever their access, most derived first.</summary>
	internal static class Messages
	{
		static Dictionary<(Type, string, Type), MethodInfo> cache = new Dictionary<(Type, string, Type), MethodInfo>();
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo Find(Type type, string name, Type arg)
		{
			var key = (type, name, arg);
			MethodInfo m;
			if (cache.TryGetValue(key, out m)) return m;
			Type[] sig = arg == null ? Type.EmptyTypes : new[] { arg };
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, Flags, null, sig, null);
			cache[key] = m;
			return m;
		}

		/// <summary>An engine message: no method, nothing happens; an exception is logged like Unity does.</summary>
		internal static void Send(Behaviour b, string name) { Send(b, name, null, null); }
		internal static void Send(Behaviour b, string name, Type argType, object arg)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null) return;
			MethodInfo m = Find(b.GetType(), name, argType);
			if (m == null) return;
			object r = Run(m, b, argType == null ? null : new[] { arg });
			IEnumerator it = r as IEnumerator;
			// Any message that returns an IEnumerator, Awake and Update included, is run as a
			// coroutine here, while Unity runs only Start and event messages such as
			// OnTriggerEnter that way.
			if (it != null && !b.destroyed && b.go.activeInHierarchy) Engine.StartRoutine(mb, it);
		}

		/// <summary>Invoke: a method without arguments.</summary>
		internal static void Call(MonoBehaviour b, string name)
		{
			MethodInfo m = Find(b.GetType(), name, null);
			if (m == null) Debug.LogError("Trying to call method " + b.GetType().Name + "." + name + ": it couldn't be found.");
			else Run(m, b, null);
		}

		static object Run(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}
	}

	/// <summary>Host-facing engine: scenes, frames, contacts. Everything runs on the caller's thread.</summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 30f;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Behaviour> behaviours = new List<Behaviour>();
		static List<Coroutine> waiting = new List<Coroutine>();
		static List<Coroutine> endOfFrame = new List<Coroutine>();
		static List<InvokeEntry> invokes = new List<InvokeEntry>();
		static List<Object> destroyQueue = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<AsyncOperation> loads = new List<AsyncOperation>();
		static int deferDepth, cloning;
		static bool quit;
		static string current = "";

		class InvokeEntry { public MonoBehaviour owner; public string method; public double due; public bool dead; }

		internal static bool Immediate { get { return deferDepth == 0 && cloning == 0; } }
		internal static void BeginClone() { cloning++; }
		internal static void EndClone() { cloning--; }

		public static bool Quit { get { return quit; } }
		public static string CurrentScene { get { return current; } }
		public static IEnumerable<GameObject> Roots { get { return SceneRoots(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) throw new ArgumentException("No scene registered as '" + name + "'");
			Activate(name);
		}

		public static void Build(Action build)
		{
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			if (deferDepth == 0) WakeAll();
		}

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Frame(); }
		/// <summary>
		/// Seconds are rounded to whole frames of 1/30 s, so Wait(0.1f) steps 3 frames; Unity's
		/// frame times are measured rather than fixed.
		/// </summary>
		public static void Wait(float seconds) { Step((int)Math.Round(seconds / FrameTime)); }

		/// <summary>
		/// Only OnTriggerEnter is sent, once per call and to both sides. Unity also needs a trigger
		/// collider and a Rigidbody and sends OnTriggerStay, OnTriggerExit and collision messages;
		/// none of that is checked or sent here.
		/// </summary>
		public static void Contact(Collider a, Collider b)
		{
			if (!a || !b || !a.enabled || !b.enabled) return;
			if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) return;
			SendTrigger(a.gameObject, b);
			SendTrigger(b.gameObject, a);
		}
		static void SendTrigger(GameObject go, Collider other)
		{
			foreach (Component c in go.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.sent && !mb.destroyed) Messages.Send(mb, "OnTriggerEnter", typeof(Collider), other);
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.tr.par == null) DestroyNow(go);
			foreach (Object asset in Resources.registered.Values) asset.destroyed = true;
			Resources.registered.Clear();
			objects.Clear(); behaviours.Clear(); waiting.Clear(); endOfFrame.Clear(); invokes.Clear();
			destroyQueue.Clear(); scenes.Clear(); loads.Clear();
			deferDepth = 0; cloning = 0; quit = false; current = "";
			Time.Reset();
			Input.Clear();
			RenderSettings.Reset();
			AudioListener.volume = 1f;
			PlayerPrefs.Reload();
		}

		internal static void DoQuit()
		{
			if (quit) return;
			foreach (Behaviour b in behaviours.ToArray())
				if (!b.destroyed && b.awoken && b.go.inScene) Messages.Send(b, "OnApplicationQuit");
			quit = true;
		}

		// ---- the frame ----

		static void Frame()
		{
			Time.frameCount++;
			Behaviour[] snap = behaviours.ToArray();
			foreach (Behaviour b in snap)
				if (b.sent && !b.started && !b.destroyed && b is MonoBehaviour) { b.started = true; Messages.Send(b, "Start"); }
			// No FixedUpdate or physics step runs in this loop, unlike Unity's.
			foreach (Behaviour b in snap)
			{
				if (!b.sent || b.destroyed) continue;
				Animation anim = b as Animation;
				// Animations advance inside the Update pass, in the order of the behaviour list,
				// rather than after all Updates as in Unity.
				if (anim != null) anim.Tick(Time.deltaTime);
				else if (b.started) Messages.Send(b, "Update");
			}
			ResumeWaiting();
			RunInvokes();
			foreach (Behaviour b in snap) if (b.sent && b.started && !b.destroyed) Messages.Send(b, "LateUpdate");
			// OnGUI is sent once per frame here; Unity calls it at least twice, for the layout and
			// repaint events.
			foreach (Behaviour b in snap) if (b.sent && b.started && !b.destroyed) Messages.Send(b, "OnGUI");
			Coroutine[] eof = endOfFrame.ToArray();
			endOfFrame.Clear();
			foreach (Coroutine c in eof) Advance(c);
			RunDestroys();
			RunLoads();
			objects.RemoveAll(o => o.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
			Time.Advance(FrameTime);
		}

		// ---- activation, Awake/OnEnable/OnDisable ----

		internal static void Wake(List<Behaviour> list, bool interleaved)
		{
			if (interleaved)
			{
				foreach (Behaviour b in list) { AwakeOne(b); EnableOne(b); }
				return;
			}
			foreach (Behaviour b in list) AwakeOne(b);
			foreach (Behaviour b in list) EnableOne(b);
		}
		static bool ShouldLive(Behaviour b) { return !b.destroyed && b.go.activeInHierarchy; }
		static void AwakeOne(Behaviour b)
		{
			if (b.awoken || !ShouldLive(b)) return;
			b.awoken = true;
			Messages.Send(b, "Awake");
		}
		static void EnableOne(Behaviour b)
		{
			if (!b.awoken || b.sent || !b.m_Enabled || !ShouldLive(b)) return;
			b.sent = true;
			Messages.Send(b, "OnEnable");
		}
		internal static void Disable(Behaviour b)
		{
			if (!b.sent) return;
			b.sent = false;
			b.EngineDisabled();
			Messages.Send(b, "OnDisable");
		}

		static void WakeAll()
		{
			List<Behaviour> list = behaviours.FindAll(b => !b.destroyed && b.go.inScene && (!b.awoken || !b.sent));
			Wake(list, false);
		}

		/// <summary>Called after something changed whether go is active in the hierarchy.</summary>
		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now) return;
			List<Behaviour> list = SubtreeBehaviours(go);
			if (now)
			{
				if (Immediate) Wake(list, true);
				return;
			}
			foreach (Behaviour b in list)
			{
				Disable(b);
				if (b is MonoBehaviour && !b.go.activeInHierarchy) ((MonoBehaviour)b).StopAllCoroutines();
			}
		}

		internal static void SetInScene(GameObject go, bool inScene)
		{
			foreach (GameObject g in Subtree(go)) g.inScene = inScene;
		}

		// ---- hierarchy helpers ----

		internal static List<GameObject> SceneRoots()
		{
			return objects.FindAll(o => !o.destroyed && o.inScene && o.tr.par == null);
		}
		internal static List<GameObject> Subtree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddSubtree(go, list);
			return list;
		}
		static void AddSubtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform k in go.tr.kids) AddSubtree(k.go, list);
		}
		internal static List<Behaviour> SubtreeBehaviours(GameObject go)
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject g in Subtree(go))
				foreach (Component c in g.comps)
					if (c is Behaviour) list.Add((Behaviour)c);
			return list;
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj)
		{
			destroyQueue.Add(obj);
		}
		static void RunDestroys()
		{
			Object[] due = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object o in due) if (!o.destroyed) DestroyNow(o);
		}

		/// <summary>
		/// OnDisable is sent but OnDestroy never is, whereas Unity sends OnDestroy to each
		/// destroyed behaviour that was awake.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<Behaviour> list = SubtreeBehaviours(go);
				foreach (Behaviour b in list) Disable(b);
				foreach (Behaviour b in list)
				{
					if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
				}
				if (go.tr.par != null) go.tr.par.kids.Remove(go.tr);
				foreach (GameObject g in Subtree(go))
				{
					g.destroyed = true;
					foreach (Component c in g.comps) c.destroyed = true;
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				Behaviour b = comp as Behaviour;
				if (b != null)
				{
					Disable(b);
					if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
				}
				comp.go.comps.Remove(comp);
				comp.destroyed = true;
				return;
			}
			obj.destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator it)
		{
			Coroutine c = new Coroutine { owner = owner, it = it };
			owner.routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			if (c.done) return;
			if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { Finish(c); return; }
			bool more;
			try { more = c.it.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); Finish(c); return; }
			if (c.done) return;
			if (!more) { Finish(c); return; }
			object y = c.it.Current;
			c.frame = Time.frameCount;
			c.wait = y;
			if (y is WaitForEndOfFrame) { endOfFrame.Add(c); return; }
			if (y is WaitForSeconds) c.until = Time.t + ((WaitForSeconds)y).seconds;
			waiting.Add(c);
		}
		static void Finish(Coroutine c)
		{
			c.done = true;
			c.owner.routines.Remove(c);
		}

		static bool Ready(Coroutine c)
		{
			if (c.frame >= Time.frameCount) return false;
			object w = c.wait;
			if (w is WaitForSeconds) return Time.t + 1e-6 >= c.until;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			// Any other yielded value, including a Coroutine from StartCoroutine, resumes one
			// frame later; Unity waits for a yielded Coroutine to finish.
			return true;
		}

		static void ResumeWaiting()
		{
			Coroutine[] snap = waiting.ToArray();
			waiting.Clear();
			foreach (Coroutine c in snap)
			{
				if (c.done) continue;
				if (Ready(c)) Advance(c);
				else waiting.Add(c);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.t + time });
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.dead) continue;
				if (e.owner.destroyed) { e.dead = true; continue; }
				if (Time.t + 1e-6 < e.due) continue;
				e.dead = true;
				Messages.Call(e.owner, e.method);
			}
			invokes.RemoveAll(e => e.dead);
		}

		// ---- scenes ----

		internal static AsyncOperation LoadAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { scene = name };
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				op.done = true; op.prog = 1f;
				return op;
			}
			loads.Add(op);
			return op;
		}

		static void RunLoads()
		{
			if (loads.Count == 0) return;
			AsyncOperation op = loads[0];
			op.frames++;
			// A load always takes two frames. Called during frame N, its progress is 0.5 after N
			// and 0.9 after N+1, when it activates (if allowed) and is done, and a coroutine
			// yielding it resumes in N+2. Only the first queued load advances per frame. In Unity
			// the time depends on the load itself.
			if (op.frames >= 2) op.prog = 0.9f;
			else if (op.prog < 0.5f) op.prog = 0.5f;
			if (op.frames < 2 || !op.allowSceneActivation) return;
			loads.RemoveAt(0);
			Activate(op.scene);
			op.prog = 1f;
			op.done = true;
		}

		static void Activate(string name)
		{
			foreach (GameObject root in SceneRoots())
				if (!root.keep) DestroyNow(root);
			current = name;
			Build(scenes[name]);
		}
	}

	/// <summary>Instantiate: copies a hierarchy, its serialized fields, and remaps references inside it.</summary>
	internal static class Cloner
	{
		static Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static Object Instantiate(Object original)
		{
			if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
			if (srcGo == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject clone;
			Engine.BeginClone();
			try
			{
				clone = CloneTree(srcGo, null, map, pairs);
				foreach (var p in pairs) CopyFields(p.Key, p.Value, map, 0);
				clone.name = srcGo.name + "(Clone)";
				Transform ct = clone.tr;
				ct.position = srcGo.tr.position;
				ct.rotation = srcGo.tr.rotation;
			}
			finally { Engine.EndClone(); }
			if (clone.activeInHierarchy && Engine.Immediate) Engine.Wake(Engine.SubtreeBehaviours(clone), true);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			if (src.tr is RectTransform) dst.UseRectTransform();
			dst.selfActive = src.selfActive;
			dst.tag = src.tag;
			map[src] = dst;
			map[src.tr] = dst.tr;
			pairs.Add(new KeyValuePair<Component, Component>(src.tr, dst.tr));
			foreach (Component c in src.comps)
			{
				if (c is Transform) continue;
				Component nc = dst.AddComponentInternal(c.GetType(), false);
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			if (parent != null) { dst.tr.par = parent; parent.kids.Add(dst.tr); }
			foreach (Transform k in src.tr.kids) CloneTree(k.go, dst.tr, map, pairs);
			return dst;
		}

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!Serializable(f.FieldType)) continue;
					list.Add(f);
				}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			string ns = t.Namespace ?? "";
			if (ns == "System" || ns.StartsWith("System.")) return false;
			if (t.IsValueType) return ns.StartsWith("UnityEngine") || (t.Attributes & TypeAttributes.Serializable) != 0;
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsInterface;
		}

		static void CopyFields(object src, object dst, Dictionary<object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object v, Dictionary<object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			Array a = v as Array;
			if (a != null)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)v, nl = (IList)Activator.CreateInstance(t);
				foreach (object e in src) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			Events.UnityEventBase ev = v as Events.UnityEventBase;
			if (ev != null) return ev.CloneRemapped(d => Remap(d, map));
			// Past a nesting depth of 7, a plain object is shared with the source rather than
			// copied, whereas Unity's serializer never shares such instances between copies.
			if (t.IsValueType || depth > 7) return v;
			object copy;
			try { copy = Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}

		/// <summary>A listener bound to an object of the copied hierarchy is bound to its copy instead.</summary>
		static Delegate Remap(Delegate d, Dictionary<object, Object> map)
		{
			Object target = d.Target as Object, m;
			if (target != null && map.TryGetValue(target, out m) && !d.Method.IsStatic)
				return Delegate.CreateDelegate(d.GetType(), m, d.Method);
			return d;
		}
	}
}

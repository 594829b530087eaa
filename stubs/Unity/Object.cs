// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objName; }
		internal virtual void SetName(string value) { objName = value ?? ""; }

		/// <summary>
		/// Instance IDs come from the runtime's identity hash code, which two live objects may
		/// share, unlike Unity, where each object gets its own ID.
		/// </summary>
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override int GetHashCode() { return GetInstanceID(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static void Destroy(Object obj)
		{
			if (Alive(obj)) Engine.QueueDestroy(obj);
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool selfActive = true, inScene = true, keep;
		string tagName = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			tr = new Transform();
			tr.go = this;
			comps.Add(tr);
			Engine.objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag, and null becomes "Untagged", in this stub, unlike
		/// Unity, which throws when the tag is not defined in the project.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
		public bool activeSelf { get { return selfActive; } }
		internal bool ActiveInTree { get { return selfActive && (tr.par == null || tr.par.go.ActiveInTree); } }
		public bool activeInHierarchy { get { return !destroyed && inScene && ActiveInTree; } }

		public void SetActive(bool value)
		{
			if (destroyed || selfActive == value) return;
			bool was = activeInHierarchy;
			selfActive = value;
			Engine.ActiveChanged(this, was);
		}

		internal void UseRectTransform()
		{
			if (tr is RectTransform) return;
			RectTransform rt = new RectTransform();
			rt.go = this;
			rt.lp = tr.lp; rt.lr = tr.lr; rt.ls = tr.ls;
			rt.par = tr.par;
			if (rt.par != null) rt.par.kids[rt.par.kids.IndexOf(tr)] = rt;
			rt.kids = tr.kids;
			foreach (Transform k in rt.kids) k.par = rt;
			tr.destroyed = true;
			comps[comps.IndexOf(tr)] = rt;
			tr = rt;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return AddComponentInternal(type, true); }
		internal Component AddComponentInternal(Type type, bool full)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type)) throw new ArgumentException("AddComponent: not a component type: " + type);
			if (type == typeof(RectTransform)) { UseRectTransform(); return tr; }
			if (type == typeof(Transform)) return null;
			if (type.IsAbstract) { Debug.LogError("Cannot add component of abstract type " + type.Name); return null; }
			Component c;
			try { c = (Component)Activator.CreateInstance(type, true); }
			catch (System.Reflection.TargetInvocationException e) { throw e.InnerException; }
			c.go = this;
			comps.Add(c);
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				Engine.behaviours.Add(b);
				if (full && Engine.Immediate && activeInHierarchy) Engine.Wake(new List<Behaviour> { b }, true);
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps) if (c is T) return (T)(object)c;
			return default(T);
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in comps) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		/// <summary>Unity's Find: active objects only; "/A/B" from a root, "A/B" ending anywhere, "A" anywhere.</summary>
		public static GameObject Find(string name) { return FindPath(name, true); }

		/// <summary>Host-facing: follows "/A/B" (or "A/B" from a root) through roots and children, active or not.</summary>
		public static GameObject FindAny(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string[] segs = path.TrimStart('/').Split('/');
			foreach (GameObject root in Engine.SceneRoots())
			{
				GameObject g = Follow(root, segs, 0, false);
				if (g != null) return g;
			}
			return null;
		}

		static GameObject FindPath(string name, bool activeOnly)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name[0] == '/')
			{
				string[] segs = name.Substring(1).Split('/');
				foreach (GameObject root in Engine.SceneRoots())
				{
					GameObject g = Follow(root, segs, 0, activeOnly);
					if (g != null) return g;
				}
				return null;
			}
			string[] parts = name.Split('/');
			foreach (GameObject root in Engine.SceneRoots())
			{
				GameObject g = FindBelow(root, parts, activeOnly);
				if (g != null) return g;
			}
			return null;
		}

		/// <summary>Depth-first: the first object at or below go where the path starts.</summary>
		static GameObject FindBelow(GameObject go, string[] parts, bool activeOnly)
		{
			if (activeOnly && !go.selfActive) return null;
			GameObject g = Follow(go, parts, 0, activeOnly);
			if (g != null) return g;
			foreach (Transform k in go.tr.kids)
			{
				g = FindBelow(k.go, parts, activeOnly);
				if (g != null) return g;
			}
			return null;
		}

		static GameObject Follow(GameObject go, string[] segs, int i, bool activeOnly)
		{
			if (go.name != segs[i] || go.destroyed) return null;
			if (activeOnly && !go.activeInHierarchy) return null;
			if (i == segs.Length - 1) return go;
			foreach (Transform k in go.tr.kids)
			{
				GameObject g = Follow(k.go, segs, i + 1, activeOnly);
				if (g != null) return g;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.tr; } }
		internal override string GetName() { return go == null ? base.GetName() : go.name; }
		internal override void SetName(string value) { if (go == null) base.SetName(value); else go.name = value; }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
	}

	/// <summary>Position, rotation and scale relative to the parent; world values follow the parent chain.</summary>
	public class Transform : Component
	{
		[SerializeField] internal Vector3 lp;
		[SerializeField] internal Quaternion lr = Quaternion.identity;
		[SerializeField] internal Vector3 ls = Vector3.one;
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();

		public Transform parent { get { return par; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
		public int childCount { get { return kids.Count; } }
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= kids.Count) throw new UnityException("Transform child out of bounds");
			return kids[index];
		}
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.par) if (t == p) return true; return false; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == par) return;
			if (p != null && p.IsChildOf(this)) { Debug.LogError("SetParent: the new parent is inside " + name); return; }
			Vector3 wp = position, wsc = lossyScale;
			Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			if (par != null)
			{
				bool rootKeep = root.go.keep;
				par.kids.Remove(this);
				if (p == null) go.keep = rootKeep;
			}
			par = p;
			if (p != null)
			{
				p.kids.Add(this);
				Engine.SetInScene(go, p.go.inScene);
			}
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z));
			}
			Engine.ActiveChanged(go, was);
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value.Safe(); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }
		public Vector3 position
		{
			get { return par == null ? lp : par.TransformPoint(lp); }
			set { lp = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par == null ? lr : par.rotation * lr; }
			set { lr = par == null ? value.Safe() : Quaternion.Inverse(par.rotation) * value.Safe(); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
		public void Rotate(Vector3 eulers) { lr = lr * Quaternion.Euler(eulers); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
	}

	/// <summary>
	/// A Transform with the UI layout values (no layout runs): anchors at the parent's centre, so the
	/// anchored position is the x and y of localPosition; sizeDelta is stored as given.
	/// </summary>
	public class RectTransform : Transform
	{
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition { get { return new Vector2(localPosition.x, localPosition.y); } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}

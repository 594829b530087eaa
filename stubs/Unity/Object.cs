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

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, Vector3.zero, Quaternion.identity, true); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, null, true, position, rotation, true); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Cloner.Instantiate(original, parent, true, position, rotation, true); }
		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity, false); }
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Cloner.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity, instantiateInWorldSpace); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (Alive(obj)) Engine.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) { if (Alive(obj)) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.HierarchyOrder(false))
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.comps)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal Transform tr;
		internal bool selfActive = true, inScene = true, keep;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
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
		public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public bool activeSelf { get { return selfActive; } }
		internal bool ActiveInTree { get { return selfActive && (tr.par == null || tr.par.go.ActiveInTree); } }
		public bool activeInHierarchy { get { return !destroyed && inScene && ActiveInTree; } }
		public bool CompareTag(string t) { return tagName == t; }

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
			if (full)
				foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
					foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
						if (req != null && GetComponent(req) == null) AddComponent(req);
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
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (Component c in comps)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type || t.FullName == type) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in comps) if (c is T) list.Add((T)(object)c);
			return list.ToArray();
		}
		public Component[] GetComponents(Type type) { return comps.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject g in Engine.Subtree(this))
				if (g.activeInHierarchy) { Component c = g.GetComponent(type); if (c != null) return c; }
			return null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (GameObject g in Engine.Subtree(this))
				if (includeInactive || g.activeInHierarchy) list.AddRange(g.GetComponents<T>());
			return list.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.par)
			{
				T c = t.go.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in comps.ToArray())
				if (c is MonoBehaviour) Messages.Call((MonoBehaviour)c, methodName, value, true);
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

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.HierarchyOrder(false))
				if (go.activeInHierarchy && go.tagName == tag) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.tr; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		internal override string GetName() { return go == null ? base.GetName() : go.name; }
		internal override void SetName(string value) { if (go == null) base.SetName(value); else go.name = value; }
		public bool CompareTag(string t) { return go.CompareTag(t); }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
	}

	public enum Space { World, Self }

	/// <summary>Position, rotation and scale relative to the parent; world values follow the parent chain.</summary>
	public class Transform : Component, IEnumerable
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
		public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string seg in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform k in t.kids) if (k.name == seg) { next = k; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }
		public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.par) if (t == p) return true; return false; }
		public int GetSiblingIndex() { return par == null ? 0 : par.kids.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if (par == null) return;
			par.kids.Remove(this);
			par.kids.Insert(Math.Max(0, Math.Min(index, par.kids.Count)), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public void SetAsFirstSibling() { SetSiblingIndex(0); }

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
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) lr = lr * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) lr = lr * q;
			else rotation = q * rotation;
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void Translate(Vector3 t) { Translate(t, Space.Self); }
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.Self ? TransformDirection(t) : t; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
	}

	/// <summary>A Transform with the UI layout values, stored as given (no layout runs).</summary>
	public class RectTransform : Transform
	{
		[SerializeField] Vector2 m_AnchoredPosition, m_SizeDelta = new Vector2(100, 100);
		[SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}

// Stand-in for the Unity engine (UnityEngine): audio, animation, physics bodies and colliders (no simulation),
// renderers, particles, camera, lights and render settings; all silent and invisible, they only keep state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// ---- audio ----

	public sealed class AudioClip : Object
	{
		[SerializeField] float m_Length;
		public AudioClip() { }
		/// <summary>Host-facing: a blank clip of the given length in seconds.</summary>
		public AudioClip(string name, float length) { this.name = name; m_Length = length; }
		public static AudioClip Create(string name, float length) { return new AudioClip(name, length); }
		public float length { get { return m_Length; } }
	}

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	/// <summary>Plays nothing; isPlaying holds from Play until Stop or, unless looping, the clip's length in game time.</summary>
	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f, m_Pitch = 1f;
		[SerializeField] bool m_Loop, m_Mute, m_PlayOnAwake = true;
		[SerializeField] AudioRolloffMode m_Rolloff = AudioRolloffMode.Logarithmic;
		[SerializeField] float m_MinDistance = 1f, m_MaxDistance = 500f, m_SpatialBlend;
		bool playing;
		double startTime;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public AudioRolloffMode rolloffMode { get { return m_Rolloff; } set { m_Rolloff = value; } }
		public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }
		public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }
		public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = value; } }
		public float time { get { return isPlaying ? (float)(Time.t - startTime) : 0f; } }

		public bool isPlaying
		{
			get
			{
				if (!playing || !m_Clip) return false;
				if (!m_Loop && Time.t + 1e-6 >= startTime + m_Clip.length) playing = false;
				return playing;
			}
		}
		public void Play()
		{
			if (!m_Clip || !isActiveAndEnabled) return;
			playing = true;
			startTime = Time.t;
		}
		public void Play(ulong delay) { Play(); }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void UnPause() { if (m_Clip) playing = true; }
		public void PlayOneShot(AudioClip oneShot) { }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
		internal override void EngineDisabled() { playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	// ---- animation ----

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		[SerializeField] float m_Length;
		[SerializeField] WrapMode m_WrapMode = WrapMode.Once;
		public AnimationClip() { }
		/// <summary>Host-facing: a clip of the given length that loops or plays once.</summary>
		public AnimationClip(string name, float length, bool loop) { this.name = name; m_Length = length; m_WrapMode = loop ? WrapMode.Loop : WrapMode.Once; }
		public float length { get { return m_Length; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public bool isLooping { get { return m_WrapMode == WrapMode.Loop || m_WrapMode == WrapMode.PingPong; } }
	}

	[Serializable]
	public class AnimationState
	{
		[SerializeField] internal string m_Name;
		[SerializeField] internal AnimationClip m_Clip;
		[SerializeField] internal float m_Speed = 1f, m_Time;
		[SerializeField] internal bool m_Playing;
		[SerializeField] internal WrapMode m_WrapMode;
		internal AnimationState() { }

		public string name { get { return m_Name; } }
		public AnimationClip clip { get { return m_Clip; } }
		public float length { get { return m_Clip ? m_Clip.length : 0f; } }
		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public float time { get { return m_Time; } set { m_Time = value; } }
		public float normalizedTime { get { return length > 0f ? m_Time / length : 0f; } set { m_Time = value * length; } }
		public bool enabled { get { return m_Playing; } set { m_Playing = value; } }
		public float weight { get { return m_Playing ? 1f : 0f; } set { } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		internal bool Loops { get { return m_WrapMode == WrapMode.Loop || m_WrapMode == WrapMode.PingPong; } }
	}

	/// <summary>Legacy animation: named clips that advance with the game's deltaTime (driven by the engine's update pass).</summary>
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		[SerializeField] List<AnimationState> m_States = new List<AnimationState>();
		[SerializeField] AnimationClip m_Clip;
		[SerializeField] bool m_PlayAutomatically = true;
		[SerializeField] WrapMode m_WrapMode = WrapMode.Default;
		List<string> queue = new List<string>();

		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

		/// <summary>Host-facing: adds a clip of the given length, looping or played once.</summary>
		public void AddClip(string name, float length, bool loop) { AddClip(new AnimationClip(name, length, loop), name); }
		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_States.Add(new AnimationState { m_Name = newName, m_Clip = clip, m_WrapMode = clip.wrapMode });
			if (!m_Clip) m_Clip = clip;
		}
		public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.m_Name == clipName); }
		public int GetClipCount() { return m_States.Count; }
		public System.Collections.IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

		public AnimationState this[string name] { get { return State(name); } }
		AnimationState State(string name) { return m_States.Find(s => s.m_Name == name); }
		AnimationState Require(string name)
		{
			AnimationState s = State(name);
			if (s == null) Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
			return s;
		}

		public bool isPlaying { get { return m_States.Exists(s => s.m_Playing); } }
		public bool IsPlaying(string name) { AnimationState s = State(name); return s != null && s.m_Playing; }

		public bool Play()
		{
			if (m_Clip) { AnimationState s = m_States.Find(x => x.m_Clip == m_Clip); if (s != null) return Play(s.m_Name); }
			return m_States.Count > 0 && Play(m_States[0].m_Name);
		}
		/// <summary>Stops the others; the clip restarts unless it is already playing.</summary>
		public bool Play(string name)
		{
			AnimationState s = Require(name);
			if (s == null) return false;
			queue.Clear();
			foreach (AnimationState o in m_States) if (o != s) { o.m_Playing = false; o.m_Time = 0f; }
			if (!s.m_Playing) { s.m_Playing = true; s.m_Time = 0f; }
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void Blend(string name) { Play(name); }
		/// <summary>Starts once the playing clips have ended; at once if nothing plays.</summary>
		public AnimationState PlayQueued(string name)
		{
			AnimationState s = Require(name);
			if (s == null) return null;
			if (!isPlaying) Play(name);
			else queue.Add(name);
			return s;
		}
		public void Stop()
		{
			queue.Clear();
			foreach (AnimationState s in m_States) { s.m_Playing = false; s.m_Time = 0f; }
		}
		public void Stop(string name)
		{
			AnimationState s = State(name);
			if (s != null) { s.m_Playing = false; s.m_Time = 0f; }
		}
		public void Rewind() { foreach (AnimationState s in m_States) s.m_Time = 0f; }
		public void Rewind(string name) { AnimationState s = State(name); if (s != null) s.m_Time = 0f; }

		internal void Tick(float dt)
		{
			bool ended = false;
			foreach (AnimationState s in m_States)
			{
				if (!s.m_Playing) continue;
				s.m_Time += dt * s.m_Speed;
				float len = s.length;
				if (s.Loops)
				{
					if (len <= 0f) s.m_Time = 0f;
					else { s.m_Time %= len; if (s.m_Time < 0f) s.m_Time += len; }
				}
				else if (s.m_Time >= len || (s.m_Speed < 0f && s.m_Time <= 0f))
				{
					s.m_Playing = false;
					s.m_Time = 0f;
					ended = true;
				}
			}
			if (ended && !isPlaying && queue.Count > 0)
			{
				string next = queue[0];
				queue.RemoveAt(0);
				AnimationState s = State(next);
				if (s != null) { s.m_Playing = true; s.m_Time = 0f; }
			}
		}
	}

	/// <summary>Records parameters and triggers; no state machine runs.</summary>
	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed { get; set; } = 1f;
		/// <summary>The last trigger set (host-visible).</summary>
		public string lastTrigger { get; private set; }
		public List<string> triggers = new List<string>();

		public void SetTrigger(string name) { lastTrigger = name; triggers.Add(name); parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void Play(string stateName) { lastTrigger = stateName; }
	}

	// ---- physics (no simulation) ----

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	[Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Rigidbody : Component
	{
		[SerializeField] bool m_IsKinematic, m_UseGravity = true;
		[SerializeField] float m_Mass = 1f, m_Drag, m_AngularDrag = 0.05f;
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
		public float mass { get { return m_Mass; } set { m_Mass = value; } }
		public float drag { get { return m_Drag; } set { m_Drag = value; } }
		public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		/// <summary>The last force and torque added (recorded only).</summary>
		public Vector3 lastForce { get; private set; }
		public Vector3 lastTorque { get; private set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void AddForce(Vector3 force) { lastForce = force; }
		public void AddForce(Vector3 force, ForceMode mode) { lastForce = force; }
		public void AddTorque(Vector3 torque) { lastTorque = torque; }
		public void AddTorque(Vector3 torque, ForceMode mode) { lastTorque = torque; }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true, m_IsTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Size = Vector3.one, m_Center;
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(m_Center), Vector3.Scale(m_Size, transform.lossyScale)); } }
	}

	public class SphereCollider : Collider
	{
		[SerializeField] float m_Radius = 0.5f;
		[SerializeField] Vector3 m_Center;
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(m_Center), Vector3.one * 2f * m_Radius); } }
	}

	public class CapsuleCollider : Collider
	{
		[SerializeField] float m_Radius = 0.5f, m_Height = 2f;
		[SerializeField] Vector3 m_Center;
		[SerializeField] int m_Direction = 1;
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public int direction { get { return m_Direction; } set { m_Direction = value; } }
	}

	public class MeshCollider : Collider { }

	/// <summary>Move shifts the transform by the delta (no collisions) while the controller is enabled and active.</summary>
	public class CharacterController : Collider
	{
		[SerializeField] float m_Radius = 0.5f, m_Height = 2f, m_SlopeLimit = 45f, m_StepOffset = 0.3f, m_SkinWidth = 0.08f;
		[SerializeField] Vector3 m_Center;
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public float slopeLimit { get { return m_SlopeLimit; } set { m_SlopeLimit = value; } }
		public float stepOffset { get { return m_StepOffset; } set { m_StepOffset = value; } }
		public float skinWidth { get { return m_SkinWidth; } set { m_SkinWidth = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public bool isGrounded { get; set; } = true;
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get { return CollisionFlags.None; } }
		public bool detectCollisions { get; set; } = true;

		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled || !gameObject.activeInHierarchy) return CollisionFlags.None;
			transform.position += motion;
			velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
			return CollisionFlags.None;
		}
		public bool SimpleMove(Vector3 speed) { Move(speed * Time.deltaTime); return true; }
	}

	// ---- rendering (nothing is drawn) ----

	public class Material : Object
	{
		[SerializeField] Color m_Color = Color.white;
		public Material() { }
		public Material(Material source) { if (source != null) { m_Color = source.m_Color; name = source.name; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isVisible { get { return m_Enabled && gameObject.activeInHierarchy; } }
		public Material material { get { if (m_Material == null) m_Material = new Material(); return m_Material; } set { m_Material = value; } }
		public Material sharedMaterial { get { return material; } set { m_Material = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public class ParticleSystem : Component
	{
		[SerializeField] float m_StartSize = 1f, m_StartLifetime = 5f, m_StartSpeed = 5f;
		[SerializeField] Color m_StartColor = Color.white;
		[SerializeField] bool m_PlayOnAwake = true, m_Loop = true;
		bool playing = true;
		public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
		public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
		public float startSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
		public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
		public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool isPlaying { get { return playing && gameObject.activeInHierarchy; } }
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; }
		public void Pause() { playing = false; }
		public void Clear() { }
		public void Emit(int count) { }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		[SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
		/// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
				{
					if (!c.enabled) continue;
					if (c.CompareTag("MainCamera")) return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
	}

	public enum LightType { Spot, Directional, Point, Area }

	public class Light : Behaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] float m_Intensity = 1f, m_Range = 10f;
		[SerializeField] LightType m_Type = LightType.Point;
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
		public float range { get { return m_Range; } set { m_Range = value; } }
		public LightType type { get { return m_Type; } set { m_Type = value; } }
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Color ambientLight { get; set; }
		public static float ambientIntensity { get; set; }
		public static Material skybox { get; set; }
		internal static void Reset()
		{
			fog = false; fogMode = FogMode.ExponentialSquared; fogColor = Color.gray; fogDensity = 0.01f;
			fogStartDistance = 0f; fogEndDistance = 300f; ambientLight = Color.gray; ambientIntensity = 1f; skybox = null;
		}
		static RenderSettings() { Reset(); }
	}
}

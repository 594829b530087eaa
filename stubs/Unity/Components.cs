// Stand-in for the Unity engine (UnityEngine): audio, animation, physics bodies and colliders (no simulation),
// renderers, particles, camera and render settings; all silent and invisible, they only keep state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// ---- audio ----

	public sealed class AudioClip : Object
	{
		[SerializeField] float m_Length;
		AudioClip(string name, float length) { this.name = name; m_Length = length; }
		/// <summary>Host-facing: a blank clip of the given length in seconds.</summary>
		public static AudioClip Create(string name, float length) { return new AudioClip(name, length); }
		public float length { get { return m_Length; } }
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	/// <summary>Plays nothing; isPlaying holds from Play until Stop or, unless looping, the clip's length in game time.</summary>
	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] float m_Volume = 1f;
		[SerializeField] bool m_Loop;
		[SerializeField] AudioRolloffMode m_Rolloff = AudioRolloffMode.Logarithmic;
		[SerializeField] float m_MinDistance = 1f;
		bool playing;
		double startTime;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public AudioRolloffMode rolloffMode { get { return m_Rolloff; } set { m_Rolloff = value; } }
		public float minDistance { get { return m_MinDistance; } set { m_MinDistance = value; } }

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
		public void Stop() { playing = false; }
		internal override void EngineDisabled() { playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	// ---- animation ----

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4 }

	public sealed class AnimationClip : Object
	{
		[SerializeField] float m_Length;
		[SerializeField] WrapMode m_WrapMode = WrapMode.Once;
		/// <summary>Host-facing: a clip of the given length that loops or plays once.</summary>
		public AnimationClip(string name, float length, bool loop) { this.name = name; m_Length = length; m_WrapMode = loop ? WrapMode.Loop : WrapMode.Once; }
		public float length { get { return m_Length; } }
		public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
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

		public float length { get { return m_Clip ? m_Clip.length : 0f; } }
		public float speed { get { return m_Speed; } set { m_Speed = value; } }
		public float normalizedTime { get { return length > 0f ? m_Time / length : 0f; } set { m_Time = value * length; } }
		internal bool Loops { get { return m_WrapMode == WrapMode.Loop || m_WrapMode == WrapMode.PingPong; } }
	}

	/// <summary>Legacy animation: named clips that advance with the game's deltaTime (driven by the engine's update pass).</summary>
	public class Animation : Behaviour
	{
		[SerializeField] List<AnimationState> m_States = new List<AnimationState>();
		List<string> queue = new List<string>();

		/// <summary>Host-facing: adds a clip of the given length, looping or played once.</summary>
		public void AddClip(string name, float length, bool loop)
		{
			AnimationClip clip = new AnimationClip(name, length, loop);
			m_States.Add(new AnimationState { m_Name = name, m_Clip = clip, m_WrapMode = clip.wrapMode });
		}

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
		/// <summary>
		/// There is no blending: this is Play, whereas Unity's CrossFade fades the clip in and the
		/// others out, over 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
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

		internal void Tick(float dt)
		{
			bool ended = false;
			foreach (AnimationState s in m_States)
			{
				if (!s.m_Playing) continue;
				s.m_Time += dt * s.m_Speed;
				float len = s.length;
				// PingPong clips wrap like Loop clips and jump back to the start each cycle,
				// whereas Unity plays them forwards and backwards in turn. With speed 1 and length
				// 2, a time of 2.5 becomes 0.5.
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

	/// <summary>Records triggers; no state machine runs.</summary>
	public class Animator : Behaviour
	{
		/// <summary>The triggers set, in order (host-visible).</summary>
		public List<string> triggers = new List<string>();

		public void SetTrigger(string name) { triggers.Add(name); }
	}

	// ---- physics (no simulation) ----

	[Flags] public enum CollisionFlags { None = 0 }

	public class Rigidbody : Component
	{
		[SerializeField] bool m_IsKinematic;
		public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
		public Vector3 velocity { get; set; }
		/// <summary>
		/// The body is empty, so torque changes nothing here, while Unity adds it to the body's
		/// angular velocity.
		/// </summary>
		public void AddTorque(Vector3 torque) { }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Size = Vector3.one;
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
	}

	public class SphereCollider : Collider
	{
		[SerializeField] float m_Radius = 0.5f;
		public float radius { get { return m_Radius; } set { m_Radius = value; } }
	}

	/// <summary>Move shifts the transform by the delta (no collisions) while the controller is enabled and active.</summary>
	public class CharacterController : Collider
	{
		[SerializeField] float m_Radius = 0.5f;
		public float radius { get { return m_Radius; } set { m_Radius = value; } }

		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled || !gameObject.activeInHierarchy) return CollisionFlags.None;
			transform.position += motion;
			// This is always None because nothing is ever hit; Unity's Move reports Sides, Above
			// or Below when the controller touches colliders.
			return CollisionFlags.None;
		}
	}

	// ---- rendering (nothing is drawn) ----

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		[SerializeField] float m_StartSize = 1f;
		public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
	}

	public class Camera : Behaviour
	{
		[SerializeField] Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
	}

	public static class RenderSettings
	{
		public static Color fogColor { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static float ambientIntensity { get; set; }
		internal static void Reset()
		{
			fogColor = Color.gray;
			fogStartDistance = 0f; fogEndDistance = 300f; ambientIntensity = 1f;
		}
		static RenderSettings() { Reset(); }
	}
}

// Replacement for LeanTween (tweening library): tweens scale, position, rotation and plain values over
// frames, driven by a hidden "LeanTween" object's Update with Time.deltaTime. Every ease acts linear.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { once, clamp, pingPong, easeInSine, easeOutBack, easeInBack, easeSpring, easeOutElastic }

public class LTDescr
{
	internal UnityEngine.Object owner;	// the tween is dropped once this is destroyed
	internal float time, delay, passed;
	internal int loops;	// 0: once; -1: forever; n: n legs
	internal LeanTweenType loopType = LeanTweenType.once;
	internal bool started, backwards;
	internal Action onStart;	// captures the start value when the delay is over
	internal Action<float> apply;	// sets the target for a progress of 0..1

	public LTDescr setEase(LeanTweenType ease) { return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setLoopType(LeanTweenType type)
	{
		loopType = type;
		if (loops == 0 && type != LeanTweenType.once) loops = -1;
		return this;
	}
	public LTDescr setLoopCount(int count)
	{
		loops = count;
		if (loopType == LeanTweenType.once) loopType = LeanTweenType.clamp;
		return this;
	}
	public LTDescr setRepeat(int count) { return setLoopCount(count); }

	// Advances by dt; returns false when the tween is over.
	internal bool Step(float dt)
	{
		if (delay > 0f) {
			delay -= dt;
			if (delay > 0f) return true;
			dt = -delay;
			delay = 0f;
		}
		if (!started) {
			started = true;
			if (onStart != null) onStart();
		}
		passed += dt;
		float t = time <= 0f ? 1f : Mathf.Clamp(passed / time, 0f, 1f);
		apply(backwards ? 1f - t : t);
		if (passed < time) return true;
		if (loops == 0 || (loops > 0 && --loops == 0)) {
			return false;
		}
		passed = time > 0f ? passed - time : 0f;
		if (loopType == LeanTweenType.pingPong) backwards = !backwards;
		return true;
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTweenRunner runner;

	internal class LeanTweenRunner : MonoBehaviour
	{
		void Update() { LeanTween.Tick(Time.deltaTime); }
	}

	internal static void Tick(float dt)
	{
		foreach (LTDescr d in tweens.ToArray()) {
			if (d.owner == null) { tweens.Remove(d); continue; }
			try {
				if (!d.Step(dt)) tweens.Remove(d);
			} catch (Exception e) {
				tweens.Remove(d);
				Debug.LogError("LeanTween: " + e);
			}
		}
	}

	static LTDescr Add(UnityEngine.Object owner, float time, Action onStart, Action<float> apply)
	{
		if (runner == null) {
			tweens.Clear();
			GameObject go = new GameObject("LeanTween");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<LeanTweenRunner>();
		}
		LTDescr d = new LTDescr { owner = owner, time = time, onStart = onStart, apply = apply };
		tweens.Add(d);
		return d;
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	}

	public static LTDescr scale(GameObject go, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return Add(go, time, () => from = go.transform.localScale, t => go.transform.localScale = Lerp(from, to, t));
	}

	public static LTDescr move(GameObject go, Vector3 to, float time)
	{
		Vector3 from = Vector3.zero;
		return Add(go, time, () => from = go.transform.position, t => go.transform.position = Lerp(from, to, t));
	}

	// Moves the anchored position of a UI element.
	public static LTDescr move(RectTransform rt, Vector3 to, float time)
	{
		Vector2 from = Vector2.zero;
		return Add(rt, time, () => from = rt.anchoredPosition,
			t => rt.anchoredPosition = new Vector2(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t));
	}

	// Turns the object by 'degrees' about its local axis.
	public static LTDescr rotateAround(GameObject go, Vector3 axis, float degrees, float time)
	{
		Quaternion from = Quaternion.identity;
		return Add(go, time, () => from = go.transform.localRotation,
			t => go.transform.localRotation = from * Quaternion.Euler(axis.x * degrees * t, axis.y * degrees * t, axis.z * degrees * t));
	}

	public static LTDescr value(GameObject go, Action<float> callback, float from, float to, float time)
	{
		return Add(go, time, null, t => callback(from + (to - from) * t));
	}
}

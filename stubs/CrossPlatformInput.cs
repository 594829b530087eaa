// Replacement for UnityStandardAssets.CrossPlatformInput (touch stick and buttons): the host presses and
// releases buttons and sets axes; the game reads them one frame later.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		// The frame in which a press or release is seen: the one after the host's call.
		static readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();
		static readonly Dictionary<string, int> upFrame = new Dictionary<string, int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		// A kept object: once it compares equal to null the engine was reset, and so is the input.
		static GameObject marker;

		static void CheckReset()
		{
			if (marker != null) return;
			downFrame.Clear(); upFrame.Clear(); axes.Clear();
			marker = new GameObject("CrossPlatformInput");
			Object.DontDestroyOnLoad(marker);
		}

		public static void SetButtonDown(string name) { CheckReset(); downFrame[name] = Time.frameCount + 1; }
		public static void SetButtonUp(string name) { CheckReset(); upFrame[name] = Time.frameCount + 1; }
		public static void SetAxis(string name, float value) { CheckReset(); axes[name] = value; }

		public static bool GetButtonDown(string name)
		{
			int f;
			CheckReset();
			return downFrame.TryGetValue(name, out f) && f == Time.frameCount;
		}

		public static bool GetButtonUp(string name)
		{
			int f;
			CheckReset();
			return upFrame.TryGetValue(name, out f) && f == Time.frameCount;
		}

		public static float GetAxisRaw(string name)
		{
			float v;
			CheckReset();
			return axes.TryGetValue(name, out v) ? v : 0f;
		}
	}

	// The on-screen stick; the host sets the axes directly, so it only carries StickManager's flag.
	public class Joystick : MonoBehaviour
	{
		public bool is_hide;
	}
}

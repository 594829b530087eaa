// Stand-in for the Reporter log viewer: keeps the log messages and draws them as one text per GUI pass;
// prints nothing itself.
using System.Collections.Generic;
using UnityEngine;

public class Reporter : MonoBehaviour
{
	const int MaxLines = 500;
	readonly List<string> lines = new List<string>();

	// The text of the last draw, and how many draws there were.
	public string drawn { get; private set; } = "";
	public int draws { get; private set; }

	void OnEnable() { Application.logMessageReceived += OnLog; }
	void OnDisable() { Application.logMessageReceived -= OnLog; }

	void OnLog(string condition, string stackTrace, LogType type)
	{
		lines.Add(type == LogType.Log ? condition : type + ": " + condition);
		if (lines.Count > MaxLines) lines.RemoveAt(0);
	}

	public void OnGUIDraw()
	{
		drawn = string.Join("\n", lines);
		draws++;
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh engine, its own temporary save file and the scenes of example/, driven
/// through the host's commands as a user drives the game.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".save");
	readonly List<string> exceptions = new List<string>();

	protected GameTest()
	{
		Engine.Reset();
		PlayerPrefs.SetFile(save);
		Application.logMessageReceived += Collect;
		Scenes.Register();
	}

	void Collect(string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception)
			exceptions.Add(condition);
	}

	/// <summary>Runs host commands and returns what they print; any host error or game exception fails the test.</summary>
	protected string Run(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
			Host.Execute(line, output);
		string text = output.ToString();
		Assert.DoesNotContain("error:", text);
		Assert.Empty(exceptions);
		return text;
	}

	/// <summary>The program's start: the splash scene, then the given game seconds.</summary>
	protected void StartGame(float seconds = 1)
	{
		Engine.LoadScene("Splash");
		Run("wait " + seconds);
	}

	/// <summary>A start on a save whose tutorial is finished: it lands in the menu.</summary>
	protected void StartMenu(float seconds = 1)
	{
		PlayerPrefs.SetInt("tuto_finished", 1);
		StartGame(seconds);
	}

	/// <summary>From the menu, the start button and the loading screen into a match.</summary>
	protected void StartMatch()
	{
		Run("click /Canvas/MainMenuGUI/StartBtn", "wait 7");
		Assert.Equal("Match", Engine.CurrentScene);
	}

	protected static int Pref(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	protected static T Get<T>(string path) where T : Component
	{
		return GameObject.FindAny(path).GetComponent<T>();
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Collect;
		Engine.Reset();
		File.Delete(save);
	}
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine with the game's scenes registered, empty PlayerPrefs and a
/// fixed random seed.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.playerPrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs-" + Environment.ProcessId + ".txt");
		Host.Reset(true);
		UnityEngine.Random.seed = 7;
		Scenes.Register();
		MenuScenes.Register();
	}

	public void Dispose()
	{
		Host.Reset(true);
	}

	/// <summary>
	/// Loads the level as the menu does once a level and a difficulty are chosen, and runs its first
	/// frames.
	/// </summary>
	protected static AppState LoadLevel(LevelDifficulty difficulty = LevelDifficulty.NORMAL)
	{
		var app = Scenes.AppObject();
		app.currentLevel = Scenes.Levels()[0];
		app.currentLevelDifficulty = difficulty;
		Application.LoadLevel(app.currentLevel.sceneName);
		Host.Step(2);
		return app;
	}

	protected static T Find<T>(string path) where T : Component
	{
		return GameObject.Find(path).GetComponent<T>();
	}
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part and no more. It makes the app object, picks the level and the
/// difficulty as the menu would, loads the level and steps frames until the results screen shows,
/// printing what the game's own state shows on the way. Little input is given: the allies the level
/// places fight by themselves; only the speed button is pressed, as a player short of time would, and the day 1
/// tutorial is closed.
/// </summary>
public static class Program
{
	const int MAX_FRAMES = 20000;

	public static int Main(string[] args)
	{
		Host.playerPrefsPath = Path.Combine(Path.GetTempPath(), "example-playerprefs.txt");
		Host.Reset(true);
		Host.printLog = args.Contains("--log");
		// The seed (2015, or a number given as an argument) makes a run repeat.
		int seed;
		Random.seed = int.TryParse(args.FirstOrDefault(x => x != "--log"), out seed) ? seed : 2015;
		Scenes.Register();

		var app = Scenes.AppObject();
		app.currentLevel = Scenes.Levels()[0];
		app.currentLevelDifficulty = LevelDifficulty.NORMAL;
		Application.LoadLevel(app.currentLevel.sceneName);
		Host.Step(2);

		var waves = GameObject.Find(Consts.NAME_SPWANER).GetComponent<EnemyWavesGenerator>();
		var winLost = GameObject.Find(Consts.NAME_GAME).GetComponent<WinLostScript>();
		var tutorial = GameObject.Find(Consts.NAME_UI_HOLDER + "/UIHolder").transform.FindChild("TutorialText").gameObject;
		var buildings = GameObject.Find("/Level").GetComponentsInChildren<BuildingState>();
		var explored = new HashSet<BuildingState>(buildings.Where(x => x.explored));
		System.Console.WriteLine("Level " + Localization.Get(app.currentLevel.name) + " (" + app.currentLevelDifficulty + "): "
			+ buildings.Length + " buildings, " + waves.maxWaves + " waves, "
			+ GameObject.Find(Consts.NAME_GAME).GetComponent<ResourcesManager>().consumers.Count + " allies placed");
		var speed = GameObject.Find(Consts.NAME_UI_HOLDER + "/UIHolder/Speed");
		UICamera.Click(speed);
		System.Console.WriteLine("Speed x" + Time.timeScale);

		int wave = 0, killed = 0, died = 0;
		bool ended = false;
		for (int frame = 0; frame < MAX_FRAMES && Application.loadedLevelName != Scenes.RESULTS; frame++)
		{
			Host.Step();
			if (Application.loadedLevelName != Scenes.LEVEL)
			{
				break;
			}
			var stats = AppState.Instance.levelStatistics;
			string at = "[" + Time.timeSinceLevelLoad.ToTimeString() + "] ";
			if (waves.currentWave != wave)
			{
				wave = waves.currentWave;
				System.Console.WriteLine(at + "Day " + wave + ": wave " + wave + " of " + waves.maxWaves + " comes");
			}
			if (tutorial.activeSelf)
			{
				System.Console.WriteLine(at + "Tutorial: " + tutorial.GetComponent<UILabel>().text + " (continue)");
				UICamera.Click(tutorial.transform.FindChild("Continue").gameObject);
				UICamera.Click(speed);
			}
			foreach (var building in buildings.Where(x => x.explored && !explored.Contains(x)))
			{
				explored.Add(building);
				System.Console.WriteLine(at + building.name + " explored (" + stats.buildingsExplored + " buildings explored)");
			}
			if (stats.killedEnemies != killed)
			{
				killed = stats.killedEnemies;
				System.Console.WriteLine(at + "Enemies killed: " + killed);
			}
			if (stats.peopleDied != died)
			{
				died = stats.peopleDied;
				System.Console.WriteLine(at + "People lost: " + died);
			}
			if (!ended && winLost.labelsHolder.activeSelf)
			{
				ended = true;
				System.Console.WriteLine(at + (winLost.winLabel.activeSelf ? "Won" : "Lost") + "; results follow");
			}
		}
		if (Application.loadedLevelName != Scenes.RESULTS)
		{
			System.Console.WriteLine("The level did not end within " + MAX_FRAMES + " frames");
			PrintErrors();
			return 1;
		}

		Host.Step();
		var results = Object.FindObjectOfType<ResultScreenPopulator>();
		System.Console.WriteLine("Results:");
		foreach (var label in new[] { results.levelStatus, results.levelName, results.levelScore, results.levelSaved,
			results.levelKilled, results.levelTime, results.leveResearchPointsGained })
		{
			System.Console.WriteLine("  " + label.name + ": " + label.text);
		}
		PrintErrors();
		return 0;
	}

	/// <summary>Errors the game logged, on the error stream.</summary>
	static void PrintErrors()
	{
		var errors = Host.log.Where(x => x.StartsWith("Error: ")).ToList();
		foreach (var error in errors.Take(10))
		{
			System.Console.Error.WriteLine(error);
		}
		if (errors.Count > 10)
		{
			System.Console.Error.WriteLine("... " + errors.Count + " errors in all");
		}
	}
}

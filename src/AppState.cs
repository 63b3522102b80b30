using UnityEngine;
using System.Collections.Generic;
using BelvaTo;

/// <summary>
/// App-wide state on the object that lives across scenes: the player's settings, the chosen level,
/// its statistics, boosters and the fast save.
/// </summary>
public class AppState : Singleton<AppState>
{
	public enum RuntimeDefines
	{
		NO_IN_APP_PURCHASES
	}

	public List<RuntimeDefines> defines = new List<RuntimeDefines>();

	public PlayerGameData settings = new PlayerGameData();
	public AllLevelsHolder.LevelMeta currentLevel;
	public LevelDifficulty currentLevelDifficulty;
	public LevelStatistics levelStatistics = new LevelStatistics();
	public List<string> appliedBoosters = new List<string>();
	public SavedState fastSave;
	public int reservedPoints;

	protected override void Awake()
	{
		base.Awake();
		DontDestroyOnLoad(gameObject);
		if (PlayerPrefs.HasKey(PlayerGameData.FILE_CONTAINER))
		{
			settings.DoLoad();
			SoundManager.SetVolumeMusic(settings.volume);
			SoundManager.SetVolumeSFX(settings.volumeSfx);
			if (settings.mute != SoundManager.IsMuted())
			{
				SoundManager.Mute();
			}
		}
		if (PlayerPrefs.HasKey(SavedState.FILE_CONTAINER))
		{
			fastSave = new SavedState();
			fastSave.DoLoad();
		}
	}

	void Start()
	{
		GetComponent<AppPlayGames>().Init();
	}

	public bool HasSaved()
	{
		return fastSave != null;
	}

	public bool HasCurrentLevelSave()
	{
		return HasSaved() && currentLevel != null && fastSave.currentLevel == currentLevel.sceneName;
	}

	public void RemoveSaved()
	{
		fastSave = null;
		PlayerPrefs.DeleteKey(SavedState.FILE_CONTAINER);
		PlayerPrefs.Save();
	}

	public void PersistSaved(SavedState state)
	{
		fastSave = state;
		state.DoSave();
	}

	public void OnNewLevelStart()
	{
		levelStatistics = new LevelStatistics();
		levelStatistics.sceneName = currentLevel.sceneName;
		levelStatistics.difficulty = currentLevelDifficulty;
	}

	/// <summary>
	/// Ends the level: its statistics join the player's, the research points are paid and the fast
	/// save, which belonged to this level, is dropped.
	/// </summary>
	public void OnLevelFinish()
	{
		levelStatistics.Calculate();
		settings.allStats.Add(levelStatistics);
		settings.points += levelStatistics.earnedResearchPoints;
		settings.DoSave();
		RemoveSaved();
		GetComponent<AppPlayGames>().Sync();
	}
}

using UnityEngine;
using System;
using System.Collections.Generic;
using SaveIt;
using Object = UnityEngine.Object;

/// <summary>
/// Mid-level snapshot stored in PlayerPrefs under fastsave.dat, apart from the profile in ps.dat.
/// </summary>
[Serializable]
public class SavedState
{
    [Serializable]
    public class SavedUnitState
    {
        public bool enemy; // является ли врагом

        public string name; // имя юнита

        public float health;
        public int rank;
        public Vector3 position;
        public Quaternion rotation;
    }

    [Serializable]
    public class SavedBuildingState
    {
        public int index; // порядковый номер

        public int resources; // остаток ресурсов в здании
        public int recruits; // остаток новобранцев

        public int enemyCount; // количество юнитов, которых нужно зачистить

        public float progress; // прогресс захвата
        public bool explored; // исследовано ли здание

        public bool alwaysCaptured;

        public float resourceLimit; // сколько ресурсов можно получить за раз
        public float resourcesGained; // перехай гейна ресурсов

        public BuildingSpecialType.Type type; // тип здания
    }

    /// <summary>
    /// Its own key, so saving a snapshot never touches the player profile.
    /// </summary>
    public static readonly string FILE_CONTAINER = "fastsave.dat";

    public float resources; // количество ресурсов
    public float people; // количество людей

    public string currentLevel; // текущий уровень
    public LevelDifficulty currentLevelDifficulty; // текущая сложность на уровне

    /// <summary>
    /// Saved with the snapshot so a resumed run keeps its running totals.
    /// </summary>
    public LevelStatistics levelStatistics; // статистика на уровне

    public int waveCount; // какая текущая волна атак

    public List<string> appliedBoosters = new List<string>(); // какие бустеры были активированы

    public List<SavedUnitState> units = new List<SavedUnitState>(); // состояние всех юнитов на уровне
    public List<SavedBuildingState> buildings = new List<SavedBuildingState>(); // состояние всех зданий на уровне

    public void DoSave()
    {
        SaveContext context = SaveContext.ToPlayerPrefs(FILE_CONTAINER);
        context.Save(this);
        context.Flush();
    }

    /// <summary>
    /// Loads into this existing instance, so saved fields replace the current ones.
    /// </summary>
    public void DoLoad()
    {
        LoadContext context = LoadContext.FromPlayerPrefs(FILE_CONTAINER);
        context.LoadToInstance(this);
    }
}

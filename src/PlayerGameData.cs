/*
 * Holds the player's persistent progress: points, audio settings, unlocked and selected unit
 * names, and the statistics of every played run. Saving and loading go through PlayerPrefs under
 * one key. Bio points are derived from the best stars earned on each level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using SaveIt;

[Serializable]
public class PlayerGameData
{
    /// <summary>
    /// PlayerPrefs key shared by DoSave and DoLoad.
    /// </summary>
    public static readonly string FILE_CONTAINER = "ps.dat";

    [Serializable]
    public class PowerUp
    {
        string id;
        int count;
    }

    // --- ping --- //
    public int points = 4000;

    // --- local --- //
    public float volume = 0.4f;
    public float volumeSfx = 1f;

    public bool mute;

    public List<string> unlockedUnitsNames = new List<string>(); // разлоченные юниты - имена
    public List<string> selectedUnitsNames = new List<string>(); // выбранные юниты - имена - не более 2х   
    public List<string> selectedVehicleUnitsNames = new List<string>(); // выбранные транспорт - имена - не более 1го

    public List<LevelStatistics> allStats = new List<LevelStatistics>();


    /// <summary>
    /// Seeds the starting units; a loaded save replaces them.
    /// </summary>
    public PlayerGameData()
    {
        unlockedUnitsNames.Add("LightMilitia");
        unlockedUnitsNames.Add("RegularInfantry");
        unlockedUnitsNames.Add("Van");

        selectedUnitsNames.Add("LightMilitia");
        selectedUnitsNames.Add("RegularInfantry");

        selectedVehicleUnitsNames.Add("Van");
    }

    /// <summary>
    /// Flush writes the saved data out after Save.
    /// </summary>
    public void DoSave()
    {
        SaveContext context = SaveContext.ToPlayerPrefs(FILE_CONTAINER);
        context.Save(this);
        context.Flush();
    }

    public void DoLoad()
    {
        LoadContext context = LoadContext.FromPlayerPrefs(FILE_CONTAINER);
        context.LoadToInstance(this);
    }


    /// <summary>
    /// Takes the best stars per distinct scene and adds them up. Runs of 1 and 3 stars on one level
    /// plus a 2-star run on another give 3 + 2 = 5.
    /// </summary>
    public int GetBioPoints()
    {
        return allStats.Select(x => x.sceneName).Distinct().Sum(x => GetMaxBioPointsForLevel(x));
    }

    public int GetMaxBioPointsForLevel(string sceneName)
    {
        // DefaultIfEmpty(0) returns 0 for a scene with no runs instead of Max throwing on an empty
        // sequence.
        return allStats.Where(x => x.sceneName == sceneName).Select(x => x.starsEarned).DefaultIfEmpty(0).Max();
    }

    
}

using UnityEngine;
using System;

/// <summary>
/// Per-run statistics, kept in PlayerGameData.allStats and in SavedState.
/// </summary>
[Serializable]
public class LevelStatistics
{
    public string sceneName;

    public bool matchWon; // уничтожены все вражины
    public LevelDifficulty difficulty; // сложность, на которой играет юзер
    public LevelMode mode; // тактика ведения боя
    public int starsEarned;

    public int earnedScore; // сколько юзер заработал очков за этот бой
    public int earnedResearchPoints; // сколько юзер заработал очков исследований за этот бой

    public int killedEnemies; // сколько юзер убил врагов
    public int buildingsExplored; // сколько юзер зачистил зданий
    public int peopleSaved; // сколько юзер спас
    public int peopleDied; // сколько юзер потерял
    public int materialsFound; // сколько юзер заполучил ресурсов

    public float timePlayed; // сколько юзер играл в меньте
    public float realTimePlayed; // сколько юзер играл в сек
    public int daysPassed; // сколько юзер продержался дней

    /// <summary>
    /// Adds killScore times CREEP_POINTS_MULT to the power of rank, capped at 20x and rounded up;
    /// if the multiplier were 2, killScore 10 at rank 3 gives 80, and rank 5 caps at 200.
    /// </summary>
    public void OnEnemyKilled(UnitStats stats)
    {
        earnedScore += Mathf.CeilToInt(
            stats.killScore
            * Mathf.Min(20, Mathf.Pow(Consts.CREEP_POINTS_MULT, stats.rank)));
    }

    /// <summary>
    /// Stars are set only on a win; a loss keeps the previous value, 0 on a new instance.
    /// </summary>
    public void Calculate()
    {
        switch (difficulty)
        {
            case LevelDifficulty.CASUAL:

                if (matchWon)
                {
                    starsEarned = 1;
                }

                break;

            case LevelDifficulty.NORMAL:

                if (matchWon)
                {
                    starsEarned = 2;
                }
              
                break;
            case LevelDifficulty.HARDCORE:
                if (matchWon)
                {
                    starsEarned = 3;
                }

                break;
            case LevelDifficulty.INFINITE:
                break;
            default:
                // New difficulty values must be handled here or Calculate throws.
                throw new ArgumentOutOfRangeException();
        }

        if (matchWon || difficulty == LevelDifficulty.INFINITE)
        {
            // Uses the score in AppState.Instance.levelStatistics; a score of 10000 gives
            // ceil(85.32) = 86 here and ceil(25.32) = 26 below.
            earnedResearchPoints = Mathf.CeilToInt(AppState.Instance.levelStatistics.earnedScore * 0.008532f);
        }
        else
        {
            earnedResearchPoints = Mathf.CeilToInt(AppState.Instance.levelStatistics.earnedScore * 0.002532f);            
        }
    }
}

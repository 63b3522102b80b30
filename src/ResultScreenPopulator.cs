using UnityEngine;

/// <summary>
/// Fills the result screen once from the current level and its statistics.
/// </summary>
public class ResultScreenPopulator : MonoBehaviour {
    public Sprite winBackground;
    public Sprite lostBackground;

    public UI2DSprite background;
    public UILabel levelStatus;
    public UILabel levelName;
    public UILabel levelScore;
    public UILabel levelSaved;
    public UILabel levelKilled;
    public UILabel levelTime;
    public UILabel leveResearchPointsGained;

    // Use this for initialization
    void Start () {
        var meta = AppState.Instance.currentLevel;
        var stats = AppState.Instance.levelStatistics;
        // Only the background and status title differ between a win and a loss; the remaining
        // labels are shared.
        if (stats.matchWon) {
            PopulateWinPart();
        } else {
            PopulateLostPart();
        }
        levelName.text = Localization.Get(meta.name);
        levelScore.text = string.Format(Localization.Get("RESULTS_POINTS"), stats.earnedScore);
        // The localized format receives dead first and saved second, so the string's placeholders
        // must follow that order.
        levelSaved.text = string.Format(Localization.Get("RESULTS_DEAD_SAVED"), stats.peopleDied, stats.peopleSaved);
        levelKilled.text = string.Format(Localization.Get("RESULTS_ENEMIES_KILLED"), stats.killedEnemies);
        // Exactly one day uses a separate singular string; zero and more days use the plural
        // format.
        levelTime.text = stats.daysPassed == 1 ? Localization.Get("RESULTS_DAY") : string.Format(Localization.Get("RESULTS_DAYS"), stats.daysPassed);
        leveResearchPointsGained.text = "" + stats.earnedResearchPoints;
    }

    private void PopulateLostPart() {
        background.sprite2D = lostBackground;
        levelStatus.text = Localization.Get("RESULTS_LOST");
    }

    private void PopulateWinPart() {
        background.sprite2D = winBackground;
        levelStatus.text = Localization.Get("RESULTS_WIN");
    }

}

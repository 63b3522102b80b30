/*
 * Fills one statistics row for the scene in levelSceneId. Title and image come from the level
 * list. The scores are the best per difficulty, and the totals of real play time, days, kills and
 * won versus played matches are summed over saved stats for that scene. Populate must run after
 * levelSceneId and allLevelsHolder are set.
 */
using System;
using System.Linq;
using UnityEngine;

public class LevelStatisticsPopulator : MonoBehaviour {
	
	public string levelSceneId;
	public AllLevelsHolder allLevelsHolder;
	
	public UILabel title;
    public UI2DSprite levelImage;
	public UILabel casualScore;
	public UILabel masterScore;
	public UILabel hardcoreScore;
	public UILabel infinityScore;
	
	public UILabel timePlayed;
	public UILabel daysPassed;
	public UILabel enemiesKilled;
	public UILabel matchesWonLabel;
	
    public void Populate () {
        // The scene must exist in the level list, because First throws otherwise.
        var levelData=allLevelsHolder.levels.Where(x=>x.sceneName==levelSceneId).First();
        
        title.text=Localization.Get(levelData.name);
        levelImage.sprite2D=levelData.image;
        
        PopulateScore(LevelDifficulty.CASUAL,casualScore);
        // NORMAL difficulty fills the label named masterScore.
        PopulateScore(LevelDifficulty.NORMAL,masterScore);
        PopulateScore(LevelDifficulty.HARDCORE,hardcoreScore);
        PopulateScore(LevelDifficulty.INFINITE,infinityScore);
        
        var time = AppState.Instance.settings.allStats.Where(x=>x.sceneName==levelSceneId).Sum(x=>x.realTimePlayed);
        timePlayed.text=Localization.Get("STATISTICS_TIME")+":\n"+time.ToHourdTimeString();
        
        int days = AppState.Instance.settings.allStats.Where(x=>x.sceneName==levelSceneId).Sum(x=>x.daysPassed);
        daysPassed.text=Localization.Get("STATISTICS_DAYS")+":\n"+days;
        
        int kills = AppState.Instance.settings.allStats.Where(x=>x.sceneName==levelSceneId).Sum(x=>x.killedEnemies);
        enemiesKilled.text=Localization.Get("STATISTICS_ENEMIES")+":\n"+kills;
        
        int matchesWon = AppState.Instance.settings.allStats.Where(x=>x.sceneName==levelSceneId && x.matchWon).Count();
        int matchesTotal = AppState.Instance.settings.allStats.Where(x=>x.sceneName==levelSceneId).Count();
        // For example, 3 wins in 5 records shows "3/5".
        matchesWonLabel.text=Localization.Get("STATISTICS_MATCHES")+": \n "+matchesWon+"/"+matchesTotal;
	}
    
    private void PopulateScore(LevelDifficulty difficulty, UILabel label){
        var specStats=AppState.Instance.settings.allStats.Where(x=>x.sceneName==levelSceneId && x.difficulty==difficulty);
        
        // Checking Any first avoids Max throwing on an empty sequence; a difficulty with no
        // records shows 0.
        if(specStats.Any()){
            int maxPoints=specStats.Max(x=>x.earnedScore);
            label.text=""+maxPoints;
        }else{
            label.text="0";
        }
    }
    
	void Update () {
	}
}

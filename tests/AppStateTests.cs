using System.Linq;
using UnityEngine;
using Xunit;

public class AppStateTests : GameTest
{
	[Fact]
	public void FinishingAWonLevelPaysStarsAndPointsAndKeepsTheStatistics()
	{
		var app = Scenes.AppObject();
		Host.Step();
		app.currentLevel = Scenes.Levels()[0];
		app.currentLevelDifficulty = LevelDifficulty.HARDCORE;
		app.OnNewLevelStart();
		app.levelStatistics.earnedScore = 10000;
		app.levelStatistics.matchWon = true;
		int pointsBefore = app.settings.points;

		app.OnLevelFinish();

		Assert.Equal(3, app.levelStatistics.starsEarned);
		Assert.Equal(86, app.levelStatistics.earnedResearchPoints);
		Assert.Equal(pointsBefore + 86, app.settings.points);
		var saved = new PlayerGameData();
		saved.DoLoad();
		Assert.Equal(pointsBefore + 86, saved.points);
		Assert.Equal(Scenes.LEVEL, saved.allStats.Single().sceneName);
		Assert.Equal(3, saved.GetBioPoints());
	}
}

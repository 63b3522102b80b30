/*
 * Times the current level: Start zeroes both counters, and each frame adds scaled game time and
 * unscaled real time.
 */
using UnityEngine;

public class LevelTimeStatisticsUpdater : MonoBehaviour {
	
	void Start () {
		if(AppState.Instance.levelStatistics!=null){
			// started level, reload counter
			AppState.Instance.levelStatistics.timePlayed=0;
            AppState.Instance.levelStatistics.realTimePlayed=0;
		}
	}
	
	void Update () {
		if(AppState.Instance.levelStatistics!=null){
			AppState.Instance.levelStatistics.timePlayed+=Time.deltaTime;
            // RealTime ignores time scale, so with timeScale 0 only realTimePlayed grows.
            AppState.Instance.levelStatistics.realTimePlayed+=RealTime.deltaTime;
		}
	}
}

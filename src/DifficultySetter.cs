/*
 * On click, stores the configured difficulty as the current level difficulty.
 */
using UnityEngine;

public class DifficultySetter : MonoBehaviour {

	public LevelDifficulty difficultyToSet;
	
	private void OnClick(){
		AppState.Instance.currentLevelDifficulty=difficultyToSet;
	}
	
}

/*
 * On the first frame that the wave generator's currentWave equals visibleStartingFromWave, opens
 * both tutorial screens once and pauses the game by setting timeScale to 0.
 */
using UnityEngine;

public class InGameTutorialButton : MonoBehaviour {

	public int visibleStartingFromWave = 0;
	public GameObject tutorialScreen;
	public GameObject tutorialScreenSub;

	EnemyWavesGenerator wavesGenerator;
	bool shown = false;
	
	void Start () {
		wavesGenerator = GameObject.Find(Consts.NAME_SPWANER).GetComponent<EnemyWavesGenerator>();
	}
	
	void Update () {
		if (!shown && wavesGenerator.currentWave == visibleStartingFromWave) {
			OnClick();
			shown = true;
		}
	}
	
	void OnClick () {
		tutorialScreen.SetActive(true);
		tutorialScreenSub.SetActive(true);
		Time.timeScale = 0;
	}
}

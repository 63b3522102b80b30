/*
 * Starts and ends a level. Start either restores a saved scene or begins a new level, and it
 * launches a coroutine that polls the wave generator for a win. DoWin and DoLost show the result
 * label, hide the game UI, record matchWon and clear the boosters. They then add a waiter that,
 * after 4 seconds, sends SwitchToResults, which writes the statistics and loads the results scene.
 */
using UnityEngine;
using System.Collections;

public class WinLostScript : MonoBehaviour {

	public GameObject labelsHolder;
	public GameObject winLabel;
	public GameObject lostLabel;
	public GameObject uiHolder;
	EnemyWavesGenerator wavesGenerator;
	ResourcesManager resourcesManager;

	void Awake() {
		wavesGenerator = GameObject.Find(Consts.NAME_SPWANER).GetComponent<EnemyWavesGenerator>();
		resourcesManager = GetComponent<ResourcesManager>();
	}
	
	// Use this for initialization
	void Start () {
		// Started by its string name so that DoLost can stop it with StopCoroutine("WinCheck").
		StartCoroutine("WinCheck");
		if (AppState.Instance.HasCurrentLevelSave())
		{
			GetComponent<SaveManager>().DoSceneRestore();
		} else
		{
			AppState.Instance.OnNewLevelStart();
			
			// A new start only: a restored save already holds the bonus in its materials.
			if (AppState.Instance.appliedBoosters.Contains(Consts.POWER_UP_GOOD_START))
			{
				resourcesManager.materials += Consts.POWER_UP_GOOD_START_MINERALS;
			}
		}
	}
	
	/// <summary>
	/// Polls every 5 seconds instead of every frame, so a win shows up to 5 seconds late. The check
	/// ends once the level is won or lost.
	/// </summary>
	private IEnumerator WinCheck() {
		while(true) {
			// A win needs every check to hold at once: the final wave has been reached, the waves
			// are not infinite, no wave timeout is pending, and no wave units remain.
			if(wavesGenerator.currentWave >= wavesGenerator.maxWaves && 
			   wavesGenerator.infinite == false && 
			   wavesGenerator.waitingWaveTimeout == false &&
			   wavesGenerator.currentWaveUnits == 0) {
				DoWin();
				yield break;
			}
			yield return new WaitForSeconds(5f); 
		}
	}

	public void DoLost() {
		// Once the match has been won, a later loss is ignored.
		if (!AppState.Instance.levelStatistics.matchWon) {
			StopCoroutine("WinCheck");
			labelsHolder.SetActive(true);
			lostLabel.SetActive(true);
			uiHolder.SetActive(false);
			AppState.Instance.levelStatistics.matchWon = false;
			AppState.Instance.appliedBoosters.Clear();
			StartWaitForResuts();
		}
	}

	public void DoWin() {
		labelsHolder.SetActive(true);
		winLabel.SetActive(true);
		uiHolder.SetActive(false);
		AppState.Instance.levelStatistics.matchWon = true;
		AppState.Instance.appliedBoosters.Clear();
		
		StartWaitForResuts();
	}

	private void PopulateResourcesStats() {
		if (AppState.Instance.levelStatistics.matchWon) {
			// Saved people count only on a win; found materials are recorded either way.
			AppState.Instance.levelStatistics.peopleSaved = Mathf.FloorToInt(resourcesManager.people);
		} else {
			AppState.Instance.levelStatistics.peopleSaved = 0;
		}
		AppState.Instance.levelStatistics.materialsFound = Mathf.FloorToInt(resourcesManager.materials);
	}

	private void StartWaitForResuts() {
		RealTimeWaiterComponent waiter = gameObject.AddComponent<RealTimeWaiterComponent>();
		waiter.waitTime = 4f;
		// The waiter is given this name as a string, so it must match the SwitchToResults method
		// below.
		waiter.broadcastMessage = "SwitchToResults";
	}

	private void SwitchToResults() {
		PopulateResourcesStats();
		AppState.Instance.OnLevelFinish();
		Application.LoadLevel("mainResults");
	}
}

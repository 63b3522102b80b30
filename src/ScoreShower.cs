using UnityEngine;

/// <summary>
/// Skips updating while no match statistics exist, keeping the previous text.
/// </summary>
public class ScoreShower : MonoBehaviour {
    private UILabel label;

    void Awake () {
        label = GetComponent<UILabel>();
	}
	
	void Update () {
        if (AppState.Instance.levelStatistics != null) {
            label.text = "" + AppState.Instance.levelStatistics.earnedScore;
        }
	}
}

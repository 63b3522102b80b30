using UnityEngine;

/// <summary>
/// Each click advances a chain of confirmation labels; the last click makes the player lose.
/// </summary>
public class SurrenderButton : MonoBehaviour {
    public int count = 0;
    public WinLostScript winLost;
    public GameObject hider;
    public GameObject[] lables;

    void OnClick() {
        lables[count].SetActive(false);
        count++;
        // After losing, the count resets so the chain starts over from the first label.
        if (count == lables.Length) {
            winLost.DoLost();
            count = 0;
            lables[0].SetActive(true);
        } else {
            lables[count].SetActive(true);
        }

    }

    /// <summary>
    /// Assumes at least two labels.
    /// </summary>
    void OnEnable() {
        count = 0;
        lables[0].SetActive(true);
        lables[1].SetActive(false);
    }
}

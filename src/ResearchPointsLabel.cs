using UnityEngine;

/// <summary>
/// Shows points minus those reserved, so the count can drop before a purchase is saved.
/// </summary>
public class ResearchPointsLabel : MonoBehaviour {
    private UILabel label;
    // Use this for initialization
    void Awake() {
        label = GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update () {
        label.text = "" + (AppState.Instance.settings.points - AppState.Instance.reservedPoints);
    }

}

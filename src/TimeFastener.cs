using UnityEngine;

/// <summary>
/// Sets the global time scale; with disableOnMatch the button greys out while that speed is active.
/// </summary>
public class TimeFastener : MonoBehaviour {
    public UIButton button;
    public float fastenValue = 3;
    public bool disableOnMatch = true;

    // Use this for initialization
    void Awake() {
        button = GetComponent<UIButton>();
    }

    // Update is called once per frame
    void Update() {
        if (disableOnMatch) {
            // Exact float comparison works because OnClick assigns this same value.
            button.isEnabled = Time.timeScale != fastenValue;
        }
    }

    void OnClick() {
        Time.timeScale = fastenValue;
    }
}

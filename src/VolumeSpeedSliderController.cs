using UnityEngine;

/// <summary>
/// Controls music volume, copying the slider into settings and the sound manager each frame.
/// </summary>
public class VolumeSpeedSliderController : MonoBehaviour {
    private UISlider slider;

    // Use this for initialization
    void Start() {
        slider = GetComponent<UISlider>();
        // Set in Start so that Update reads the saved value, not the slider's default.
        slider.value = AppState.Instance.settings.volume;
    }

    // Update is called once per frame
    void Update() {
        AppState.Instance.settings.volume = slider.value;
        SoundManager.SetVolumeMusic(AppState.Instance.settings.volume);
    }
}

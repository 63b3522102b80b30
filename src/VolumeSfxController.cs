using UnityEngine;

/// <summary>
/// Pushes the slider's value into settings and the sound manager every frame.
/// </summary>
public class VolumeSfxController : MonoBehaviour {
    private UISlider slider;

    // Use this for initialization
    void Start() {
        slider = GetComponent<UISlider>();
        // The saved value is applied before the first Update, so it isn't overwritten by the
        // slider's default.
        slider.value = AppState.Instance.settings.volumeSfx;
    }

    // Update is called once per frame
    void Update() {
        AppState.Instance.settings.volumeSfx = slider.value;
        SoundManager.SetVolumeSFX(AppState.Instance.settings.volumeSfx);
    }
}

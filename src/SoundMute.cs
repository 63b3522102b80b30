using UnityEngine;

public class SoundMute : MonoBehaviour {
    public GameObject mutedIcon;
    public UIButton[] muteDependents;

    // Use this for initialization
    void Start() {
    }

    /// <summary>
    /// The muted state is read back from SoundManager each frame rather than kept here.
    /// </summary>
    void OnClick() {
        SoundManager.Mute();
    }

    void Update() {
        var mute = SoundManager.IsMuted();
        mutedIcon.SetActive(mute);
        // Copies the mute state into settings every frame, and buttons depending on sound are
        // disabled while muted.
        AppState.Instance.settings.mute = mute;

        foreach (var dep in muteDependents) {
            dep.isEnabled = !mute;
        }
    }
}

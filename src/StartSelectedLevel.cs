using UnityEngine;

/// <summary>
/// Loads the current level's scene as soon as this object becomes active.
/// </summary>
public class StartSelectedLevel : MonoBehaviour {
    // Use this for initialization
    void OnEnable() {
        Application.LoadLevel(AppState.Instance.currentLevel.sceneName);
    }
}

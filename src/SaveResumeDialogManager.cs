using UnityEngine;
using System.Linq;

/// <summary>
/// Offers resuming a saved match and hides the other menu UI while the choice is open.
/// </summary>
public class SaveResumeDialogManager : MonoBehaviour {
    public GameObject saveRestoreDialog;
    public GameObject loadingScreen;
    public GameObject[] otherUi;
    public GameObject playUi;

    // Use this for initialization
    void Start() {
        if (AppState.Instance.HasSaved()) {
            saveRestoreDialog.SetActive(true);
            otherUi.ForEach(x => x.SetActive(false));

        }
    }

    private void OnCancelSelected() {
        saveRestoreDialog.SetActive(false);
        otherUi.ForEach(x => x.SetActive(true));
        // Declining deletes the save, so the dialog will not appear again.
        AppState.Instance.RemoveSaved();
    }

    private void OnResumeSelected() {
        saveRestoreDialog.SetActive(false);
        otherUi.ForEach(x => x.SetActive(true));
        var savedState = AppState.Instance.fastSave;
        var allLevels = GameObject.Find("/BaseElementsUnitsHolder").GetComponent<AllLevelsHolder>();
        // First throws if no level has the saved scene name.
        AppState.Instance.currentLevel = allLevels.levels.Where(x => x.sceneName == savedState.currentLevel).First();
        AppState.Instance.currentLevelDifficulty = savedState.currentLevelDifficulty;
        AppState.Instance.appliedBoosters = savedState.appliedBoosters;
        playUi.SetActive(false);
        // Activating the loading screen is what starts the scene load, after the level fields
        // above are set.
        loadingScreen.SetActive(true);
    }

}

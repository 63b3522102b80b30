using UnityEngine;
using System.Linq;

/// <summary>
/// Shows the store rating prompt once, after enough play, unless the player asks to be reminded
/// later.
/// </summary>
public class RateDialogShower : MonoBehaviour {
    public const string DIALOG_SHOWN_KEY = "RATE_DIALOG_SHOWN";
    // Use this for initialization
    void Start() {
        // The flag is set before the popup opens, so closing the app mid-dialog still counts as
        // shown.
        if (PlayerPrefs.GetInt(DIALOG_SHOWN_KEY, 0) == 0) {
            var notDemoLevel = AppState.Instance.currentLevel.name != "The Demo Fight";
            var enoughMatches = AppState.Instance.settings.allStats.Count >= 4;
            var enoughWins = AppState.Instance.settings.allStats.Where(x => x.matchWon).Count() >= 2;

            // All three must hold: not the named demo level, at least four recorded matches, at
            // least two of them won.
            if (notDemoLevel && enoughMatches && enoughWins) {
                ShowDialog();
            }
        }
    }

    private void ShowDialog() {
        PlayerPrefs.SetInt(DIALOG_SHOWN_KEY, 1);
        AndroidRateUsPopUp popUp = AndroidRateUsPopUp.Create(Localization.Get("RATE_GAME_DIALOG_TITLE"), Localization.Get("RATE_GAME_DIALOG"), "market://details?id=com.belvato.citysiedge");

        popUp.addEventListener("complete", OnRatePopUpClose);
    }

    private void OnRatePopUpClose(CEvent e) {
        (e.dispatcher as AndroidRateUsPopUp).removeEventListener("complete", OnRatePopUpClose);
        var result = e.data.ToString();
        // Only a remind answer clears the flag, so the checks run again on the next Start.
        if (result == "REMIND") {
            PlayerPrefs.SetInt(DIALOG_SHOWN_KEY, 0);
        }

    }
}

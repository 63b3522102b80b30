/*
 * On click, logs and opens the Google Play achievements screen.
 */
using UnityEngine;

public class GPAchievementsOpen : MonoBehaviour 
{
    private void OnClick()
    {
        Debug.Log("GP - showAchivmentsUI");
        GooglePlayManager.instance.showAchivmentsUI();
    }
}

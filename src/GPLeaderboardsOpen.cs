/*
 * On click, logs and opens the Google Play leaderboards screen.
 */
using UnityEngine;

public class GPLeaderboardsOpen : MonoBehaviour 
{
    private void OnClick()
    {
        Debug.Log("GP - showLeaderBoardsUI");
        GooglePlayManager.instance.showLeaderBoardsUI();
    }
}

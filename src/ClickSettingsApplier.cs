/*
 * Saves the shared app settings whenever this widget is clicked.
 */
using UnityEngine;

public class ClickSettingsApplier : MonoBehaviour 
{
    private void OnClick()
    {
        AppState.Instance.settings.DoSave();
    }
}

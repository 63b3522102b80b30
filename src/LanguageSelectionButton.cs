/*
 * On click, switches the localization language to the configured one.
 */
using UnityEngine;

public class LanguageSelectionButton : MonoBehaviour 
{
    public string language;
    
    private void OnClick()
    {
        Localization.language=language;
    }
}

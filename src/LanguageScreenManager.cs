/*
 * Hides the listed UI elements while this screen is enabled; OnClose shows them and the back
 * button again and hides this screen.
 */
using UnityEngine;

public class LanguageScreenManager : MonoBehaviour 
{
    public GameObject[] uiElements;
    public GameObject backButton;
    
    void OnEnable()
    {
        uiElements.ForEach(x=>x.SetActive(false));   
    }
    
    void OnClose(){
        backButton.SetActive(true);
        gameObject.SetActive(false);
        uiElements.ForEach(x=>x.SetActive(true));
    }    
}

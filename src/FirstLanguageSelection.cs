/*
 * Shows the language dialog once: only when AppState reports no saved data and the PlayerPrefs
 * flag is unset.
 */
using UnityEngine;

public class FirstLanguageSelection : MonoBehaviour 
{
    public const string DIALOG_SHOWN_KEY="LANGUAGE_SELECTION_DIALOG_DISP";
    public GameObject dialog;
    public GameObject backButton;
    
    void Start () 
    {
        if(!AppState.Instance.HasSaved() && PlayerPrefs.GetInt(DIALOG_SHOWN_KEY,0)==0){
            ShowDialog();
        }
    }
    
    private void ShowDialog(){
        dialog.SetActive(true);
        backButton.SetActive(false);
        // Setting the flag here makes later starts skip the dialog.
        PlayerPrefs.SetInt(DIALOG_SHOWN_KEY,1);
    }
}

/*
 * On click, flips the active state of every object in the reverse array.
 */
using UnityEngine;

public class HideShowButton : MonoBehaviour 
{    
    public GameObject[] reverse;
    
    private void OnClick(){
        reverse.ForEach(x=>x.SetActive(!x.activeSelf));
    }
    
}

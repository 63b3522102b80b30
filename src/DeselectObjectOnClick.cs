/*
 * On click, clears the current selection, passing false, then hides this widget.
 */
using UnityEngine;

public class DeselectObjectOnClick : MonoBehaviour 
{
    public UnitSelector selector;
    
    private void OnClick()
    {
        selector.OnDeselectCurrent(false);
        gameObject.SetActive(false);
    }
}

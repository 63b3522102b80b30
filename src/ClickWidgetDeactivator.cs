/*
 * Hides this widget's own game object when it is clicked.
 */
using UnityEngine;

public class ClickWidgetDeactivator : MonoBehaviour 
{
    private void OnClick()
    {
        gameObject.SetActive(false);
    }
}

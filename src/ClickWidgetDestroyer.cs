/*
 * Destroys this widget's own game object when it is clicked.
 */
using UnityEngine;

public class ClickWidgetDestroyer : MonoBehaviour 
{
    private void OnClick()
    {
        Destroy(gameObject);
    }
}

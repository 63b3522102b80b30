/*
 * At level start, centers the camera on the player base, sets time scale back to 1 and removes
 * this one-shot component.
 */
using UnityEngine;

public class LevelStartInitalizer : MonoBehaviour 
{
    public CameraMapMover gameCamera;
    
    private void Start()
    {
        gameCamera.CenterOnTarget(GetComponent<HiveMind>().playerBase.transform);
        
        Time.timeScale=1f;
        
        GameObject.Destroy(this);
    }
}

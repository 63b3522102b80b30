/*
 * Scales a UI element each frame by the distance from the follow component's camera to its target.
 */
using UnityEngine;

public class DistanceUiScaler : MonoBehaviour 
{
    public Vector3 scaleBegin;
    public float maxDistance;
    public float maxDistanceScale;
    public float minDistance;
    public float minDistanceScale;
    public float distance;
    
    private UIFollowTarget followTarget;
    
    private void Awake()
    {
        followTarget=GetComponent<UIFollowTarget>();
        // The scale at wake-up is the base for every later frame, so frames never compound.
        scaleBegin=transform.localScale;
    }
    
    private void LateUpdate () 
    {
        distance = Vector3.Distance(followTarget.gameCamera.transform.position,followTarget.target.transform.position);
        distance = Mathf.Clamp(distance,minDistance,maxDistance);
        
        // For example, with distances 10 to 30 and scales 1 to 0.5, a distance of 20 gives 0.75,
        // and 0.75^1.4 is about 0.67.
        var mult = Mathf.Lerp(minDistanceScale,maxDistanceScale,(distance-minDistance)/(maxDistance-minDistance));
        transform.localScale=scaleBegin*Mathf.Pow((mult),1.4f);
    }
}

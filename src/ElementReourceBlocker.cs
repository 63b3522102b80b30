/*
 * Each frame, enables the child Background button only while free people and materials both cover
 * the unit's costs.
 */
using UnityEngine;

public class ElementReourceBlocker : MonoBehaviour 
{
    public UnitStats stats;
    
    private ResourcesManager resourcesManager;
    private UIButton button;
    
    void Awake()
    {
        resourcesManager=GameObject.Find(Consts.NAME_GAME).GetComponent<ResourcesManager>();
        button=transform.FindChild("Background").GetComponent<UIButton>();
    }
    
    void Update () 
    {
        // Free people is people minus peopleConsumed, so 10 and 7 leave 3, and a unit needing 4
        // stays disabled.
        button.isEnabled=resourcesManager.people-resourcesManager.peopleConsumed>=stats.peopleConsumed && resourcesManager.materials>=stats.mineralsConsumed;
    }
}

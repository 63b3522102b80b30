/*
 * On click, selects the target through the UnitSelector that Start finds on the UI holder object,
 * passing false as the second argument.
 */
using UnityEngine;

public class BuildingTitleSelector : MonoBehaviour 
{
    public GameObject target;
    UnitSelector selector;
    
    void Start()
    {
        selector=GameObject.Find(Consts.NAME_UI_HOLDER).GetComponent<UnitSelector>();
    }
    
    private void OnClick()
    {
        selector.SelectGameObject(target,false);
    }
}

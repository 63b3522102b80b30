/*
 * On click, clones the unit info prefab under the UI root and hands the popup this element's
 * stats.
 */
using UnityEngine;

public class InfoElementShower : MonoBehaviour 
{
    public UnitStats stats;
    
    GameObject parent;
    PopupUiHolder holder;
    
    void Awake()
    {
        parent = GameObject.Find(Consts.NAME_UI_HOLDER);
        holder=GameObject.Find(Consts.NAME_MATERIAL_HOLDER).GetComponent<PopupUiHolder>();
    }
    
    private void OnClick()
    {
        var obj = (GameObject)Instantiate(holder.unitInfoHolder,parent.transform.position,parent.transform.localRotation);
        obj.transform.parent=parent.transform;
        // Parenting keeps the world scale, so the local scale is reset to one.
        obj.transform.localScale=new Vector3(1f,1f,1f);
        obj.GetComponent<UnitStatShower>().stats=stats;
    }
}

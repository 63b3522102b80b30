/*
 * Gives a game object floating HUD text: the first Add creates a widget from a prefab under the UI
 * root and makes it follow this object, later calls reuse it, and destroying this object destroys
 * the widget.
 */
using UnityEngine;

public class HudTextProvider : MonoBehaviour {
	
    private PopupUiHolder popupUiHolder;
    private GameObject uiGameRoot;
    private HUDText hudText;
    
    public void Add(System.Object obj, Color c, float stayDuration)
    {
        // The widget is created only once, and after that calls go straight to the cached HUDText.
        if(hudText==null){
            uiGameRoot = GameObject.Find(Consts.NAME_UI_HOLDER);
            popupUiHolder=GameObject.Find(Consts.NAME_MATERIAL_HOLDER).GetComponent<PopupUiHolder>();
            
            
            var newObj = (GameObject)Instantiate(popupUiHolder.hudTextPrefab);
            newObj.transform.parent = uiGameRoot.transform;
            // Parenting keeps the world scale, so the local scale is reset to take the UI root's
            // scale.
            newObj.transform.localScale = new Vector3(1f, 1f, 1f);
            
            hudText=newObj.GetComponent<HUDText>();
            var follow = newObj.GetComponent<UIFollowTarget>();
            follow.target = gameObject.transform;
        }
        
        hudText.Add(obj,c,stayDuration);
    }
    
    void OnDestroy()
    {
        if(hudText!=null && hudText.gameObject!=null){
            Destroy(hudText.gameObject);
        }
    }
}

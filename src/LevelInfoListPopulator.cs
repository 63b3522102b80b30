/*
 * Rebuilds the level list each time the object is enabled: it destroys the old entries, adds one
 * entry per level under the grid and repositions the grid. Each entry gets this object as its
 * handler, and OnLevelSelected swaps the list for the next screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelInfoListPopulator : MonoBehaviour 
{
    
    public AllLevelsHolder levelsHolder;
    public GameObject grid;
    public GameObject uiElement;
    public GameObject levelSelectionObjects;
    public GameObject nextScreen;
    
    private List<GameObject> items = new List<GameObject>();
    
    void OnEnable(){
        items.ForEach(x=>{
            // Destroy only takes effect at the end of the frame, so deactivating first hides old
            // entries at once.
            x.SetActive(false);
            Destroy(x);
        });
        
        items.Clear();
        
        levelsHolder.levels.ForEach(x=>{
            var obj =(GameObject)Instantiate(uiElement);
            obj.transform.parent = grid.transform;
            obj.transform.position=Vector3.zero;
            obj.transform.localScale=Vector3.one;
            var populator = obj.GetComponent<LevelInfoPopulator>();
            populator.levelMeta=x;
            populator.handler=gameObject;
            items.Add(obj);
        });
        
        // Reposition lays out the newly added children.
        grid.GetComponent<UIGrid>().Reposition();
    }
    
    private void OnLevelSelected(){
        levelSelectionObjects.SetActive(false);
        nextScreen.SetActive(true);
    }
    
}

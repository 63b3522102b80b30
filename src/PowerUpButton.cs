/*
 * A toggle for one booster: selecting reserves its cost and adds its id to applied boosters,
 * deselecting undoes both, and the background shows the state. When unreserved points fall short,
 * it clicks the shop button instead if that button is active.
 */
using UnityEngine;

public class PowerUpButton : MonoBehaviour 
{
    public GameObject selectedBackground;
    
    public GameObject shopButton;
    public string id;
    public int value;
    public bool selected;
    
    void Start () {
        Populate();
    }
    
    private void OnClick()
    {
        if(selected){
            AppState.Instance.reservedPoints-=value;
            AppState.Instance.appliedBoosters.Remove(id);
            
            selected=!selected;
        }else{
            // Available points are the total minus the reserved points: 100 with 60 reserved lets
            // a booster costing 40 through, but not one costing 50.
            if((AppState.Instance.settings.points-AppState.Instance.reservedPoints)>=value){
                AppState.Instance.reservedPoints+=value;
                AppState.Instance.appliedBoosters.Add(id);

                selected=!selected;
            }else{                
                if(shopButton.activeSelf){
                    shopButton.SendMessage("OnClick");
                }
            }
        }
        Populate();
    }
    
    private void Populate(){
        if(selected){
            selectedBackground.SetActive(true);
        }else{
            selectedBackground.SetActive(false);
        }
    }
    
    /// <summary>
    /// Drops the booster without returning its cost; PowerUpManager resets reservedPoints after
    /// reverting all buttons.
    /// </summary>
    public void Revert(){
        if(selected){
            AppState.Instance.appliedBoosters.Remove(id);
            selected=false;
            Populate();
        }
    }
}

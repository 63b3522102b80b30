/*
 * Confirms or cancels booster choices. Cancel reverts every button and clears the reservation;
 * confirm deducts the reserved points from the saved total, clears the reservation and saves.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerUpManager : MonoBehaviour 
{
    public List<PowerUpButton> buttons;
    public bool revert;
    
    void OnClick(){
        if(revert){
            buttons.ForEach(x=>x.Revert());
            AppState.Instance.reservedPoints=0;
        }else{
            AppState.Instance.settings.points-=AppState.Instance.reservedPoints;
            AppState.Instance.reservedPoints=0;
            AppState.Instance.settings.DoSave();
        }
    }
    
}

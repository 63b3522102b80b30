/*
 * Fills the fixed slot list from buildingsHolded by index, so slot i shows building i and later
 * slots are hidden.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FastSelectionListPopulator : MonoBehaviour 
{
    public List<BuildingFastSelection> slots;
    public List<GameObject> buildingsHolded = new List<GameObject>();
    
    public void Populate()
    {
        slots.Each((slot,i)=>{
            // With three slots and two buildings, the third slot is hidden.
            if(i<buildingsHolded.Count){
                slot.gameObject.SetActive(true);
                slot.SetTarget(buildingsHolded[i]);
            }else{
                slot.gameObject.SetActive(false);
            }
        });
        
    }
}

/*
 * Drives a heal button for one unit: each frame it shows the heal price and enables the button
 * only while the unit is damaged and materials cover it, and a click pays and restores full
 * health.
 */
using System.Linq;
using UnityEngine;

public class HealElementResourceBlocker : MonoBehaviour 
{
    public UnitStats stats;
    
    private ResourcesManager resourcesManager;
    private UIButton button;
    private UILabel value;
    
    void Awake()
    {
        resourcesManager=GameObject.Find(Consts.NAME_GAME).GetComponent<ResourcesManager>();
        button=GetComponent<UIButton>();
        value=transform.FindChild("Label").gameObject.GetComponent<UILabel>();
    }
    
    void Update () 
    {
        // With no stats assigned, neither the label nor the button changes.
        if(stats==null){
            return;
        }
        
        var mins = CalculateMinerals();
        value.text=""+Mathf.CeilToInt(mins);
        
        // At full health the button is disabled whatever the materials.
        if(stats.getHealthPercent()<1f){
            button.isEnabled=resourcesManager.materials>=mins;
        }else{
            button.isEnabled=false;
        }
    }
    
    private void OnClick()
    {
        // The price is computed again from the same inputs that produced this frame's label.
        resourcesManager.materials-=CalculateMinerals();
        stats.health=stats.maxHealth;
    }
    
    /// <summary>
    /// The price is base cost plus the rank surcharge, times HEAL_PRICE_MULT, times the rank (at
    /// least 1), times the missing health fraction (at least HEAL_PRICE_MIN), rounded up; ranks 0
    /// and 1 both use a factor of 1.
    /// </summary>
    private int CalculateMinerals(){
        return Mathf.CeilToInt((stats.mineralsConsumed+Mathf.FloorToInt(stats.mineralsConsumed*Consts.RANK_PRICE_BASE_MULT*Mathf.Pow(Consts.RANK_PRICE_MULT,stats.rank)))*
                Consts.HEAL_PRICE_MULT*Mathf.Max(stats.rank,1)*Mathf.Max(Consts.HEAL_PRICE_MIN,(1f-stats.getHealthPercent())));
    }
}

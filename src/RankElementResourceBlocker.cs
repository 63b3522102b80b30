/*
 * Drives a rank-up button for one unit. Each frame, below the maximum rank, it shows the price and
 * enables the button when materials cover it; at the cap it shows the localized max label. A click
 * pays, raises the rank and updates the rank sprite.
 */
using UnityEngine;

public class RankElementResourceBlocker : MonoBehaviour 
{
    public UnitStats stats;
    public UI2DSprite sprite;
    
    public Sprite rank1;
    public Sprite rank2;
    public Sprite rank3;
    public Sprite rank4;
    public Sprite rank5;
    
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
        // Nothing updates until stats are assigned.
        if(stats==null){
            return;
        }
        
        if(stats.rank<Consts.MAX_RANK){
            var mins = CalculateMinerals();
            button.isEnabled=resourcesManager.materials>=mins;
            value.text=""+Mathf.CeilToInt(mins);
            
            SetSprite();
        }else{
            button.isEnabled=false;
            value.text=Localization.Get("UNIT_RANK_MAX");
            
            SetSprite();
        }
    }
    
    private void OnClick()
    {
        // Only the rank cap is checked here, not the materials.
        if(stats.rank<Consts.MAX_RANK){
            resourcesManager.materials-=CalculateMinerals();
            
            stats.rank++;
            
            SetSprite();
        }
    }
    
    private void SetSprite(){
        // Ranks 0 to 4 map to sprites rank1 to rank5; any other rank keeps the current sprite.
        switch(stats.rank){
            case 0:
                sprite.sprite2D=rank1;
                break;
            case 1:
                sprite.sprite2D=rank2;
                break;
            case 2:
                sprite.sprite2D=rank3;
                break;
            case 3:
                sprite.sprite2D=rank4;
                break;
            case 4:
                sprite.sprite2D=rank5;
                break;
        }
    }
    
    /// <summary>
    /// At rank 0 the power term is 1, so the price is base cost times (RANK_PRICE_BASE_MULT + 1),
    /// rounded down.
    /// </summary>
    private int CalculateMinerals(){
        return Mathf.FloorToInt(stats.mineralsConsumed*Consts.RANK_PRICE_BASE_MULT+stats.mineralsConsumed*Mathf.Pow(Consts.RANK_PRICE_MULT,stats.rank));
    }
}

/*
 * Fills one level entry and handles its click. At Start it sets the image and localized name and
 * hides every star and lock element. It then shows stars for the best score when the player's bio
 * points meet the unlock threshold, or else a lock and a points-versus-needed label. A click
 * repeats the unlock check, stores the level as current and messages the handler object.
 */
using UnityEngine;

public class LevelInfoPopulator : MonoBehaviour 
{
    public AllLevelsHolder.LevelMeta levelMeta;
    
    public GameObject blockedBackground;
    
    public UI2DSprite background;
    public UILabel name;
    
    public GameObject handler;
    public GameObject starOne;
    public GameObject starTwo;
    public GameObject starThree;
    public GameObject starUnlock;
    public UILabel labelUnlock;
    
    
    void Start () 
    {
        background.sprite2D=levelMeta.image;
        name.text=Localization.Get(levelMeta.name);
        
        // Hiding everything first means each branch turns on only what it needs.
        hideBaseElements();
        
        var myPoints = AppState.Instance.settings.GetBioPoints();
        var canUnlock = levelMeta.bioPointsToUnlock <= myPoints;
        if (canUnlock){
            var maxScore = AppState.Instance.settings.GetMaxBioPointsForLevel(levelMeta.sceneName);
            // Only scores 1 to 3 show stars; any other value, such as 0, shows none.
            if(maxScore==1){
                starOne.SetActive(true);
            }else if(maxScore==2){
                starOne.SetActive(true);
                starTwo.SetActive(true);
            }else if(maxScore==3){
                starOne.SetActive(true);
                starTwo.SetActive(true);
                starThree.SetActive(true);
            }
        }else{
            starUnlock.SetActive(true);
            
            labelUnlock.gameObject.SetActive(true);
            
            blockedBackground.SetActive(true);
            
            // For example, 12 points against a threshold of 20 shows "12 / 20".
            labelUnlock.text=""+myPoints+" / "+levelMeta.bioPointsToUnlock;
        }
    }
    
    private void hideBaseElements(){
        starOne.SetActive(false);
        starTwo.SetActive(false);
        starThree.SetActive(false);
        starUnlock.SetActive(false);
        labelUnlock.gameObject.SetActive(false);
        
        blockedBackground.SetActive(false);
    }
    
    private void OnClick(){
        
        var myPoints = AppState.Instance.settings.GetBioPoints();
        var canUnlock = levelMeta.bioPointsToUnlock <= myPoints;
        
        // Locked levels ignore clicks, and the points are read again rather than taken from Start.
        if(canUnlock){
            AppState.Instance.currentLevel=levelMeta;
            // SendMessage requires a receiver here, so a handler without OnLevelSelected logs an
            // error.
            handler.SendMessage("OnLevelSelected");
        }
    }
}

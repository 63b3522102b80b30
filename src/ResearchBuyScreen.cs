using UnityEngine;

public class ResearchBuyScreen : MonoBehaviour {
    public GameObject shopButton;
    public UI2DSprite infantryIcon;
    public UI2DSprite vehicleIcon;
    public UILabel objectName;
    public UILabel price;

    public UnitStats boughtObject;
    public AvailableUnitsPopulator listener;

    public void Populate() {
        objectName.text = Localization.Get(boughtObject.name);
        price.text = "" + boughtObject.unlockPrice;

        if (boughtObject.bigMainIcon.rect.width == Consts.ICON_INFANTRY_SIZE) {
            infantryIcon.gameObject.SetActive(true);
            vehicleIcon.gameObject.SetActive(false);
            infantryIcon.sprite2D = boughtObject.bigMainIcon;
        } else {
            infantryIcon.gameObject.SetActive(false);
            vehicleIcon.gameObject.SetActive(true);
            vehicleIcon.sprite2D = boughtObject.bigMainIcon;
        }

    }

    void OnBuy() {
        if (AppState.Instance.settings.points >= boughtObject.unlockPrice) {
            AppState.Instance.settings.points -= boughtObject.unlockPrice;

            var unlocked = AppState.Instance.settings.unlockedUnitsNames;
            if (!unlocked.Contains(boughtObject.gameObject.name)) {
                unlocked.Add(boughtObject.gameObject.name);
            }

            AppState.Instance.settings.DoSave();
            listener.OnBuyReturn();
            listener.Populate();
            gameObject.SetActive(false);
        } else if (shopButton.activeSelf) {
            shopButton.SendMessage("OnClick"); 
        }
    }

    void OnCancel() {
        listener.OnBuyReturn();
        gameObject.SetActive(false);
    }

}

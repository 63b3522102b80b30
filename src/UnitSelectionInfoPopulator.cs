using UnityEngine;
using System;

/// <summary>
/// One unit card in the selection list; its state picks the background and whether the price shows.
/// </summary>
public class UnitSelectionInfoPopulator : MonoBehaviour {
    public enum State {
        UNAVAILABLE,
        AVAILABLE,
        SELECTED
    }
    public UnitStats stats;
    public State state;
    public AvailableUnitsPopulator populator;

    public Sprite selectedSprite;
    public Sprite availableSprite;
    public Sprite unavailableSprite;
    public UI2DSprite background;
    public UI2DSprite icon;
    public UILabel unitName;
    public UILabel unitDescription;
    public GameObject unlockPriceIcon;
    public UILabel unlockPrice;

    public UILabel peopleConsumed;
    public UILabel materialsConsumed;

    // Use this for initialization
    void Start() {
        icon.sprite2D = stats.bigMainIcon;
        unitName.text = Localization.Get(stats.name);
        unitDescription.text = Localization.Get(stats.description);
        // Placeholder text; UpdateState writes the real unlock price when the unit is unavailable.
        unlockPrice.text = "" + 1000;
        peopleConsumed.text = "" + stats.peopleConsumed;
        materialsConsumed.text = "" + stats.mineralsConsumed;
        UpdateState();
    }

    /// <summary>
    /// Only the card showing the deselected unit reverts to available.
    /// </summary>
    void DeselectElement(UnitStats deselected) {
        if (stats == deselected) {        
            state = State.AVAILABLE;
            UpdateState();
        }
    }

    /// <summary>
    /// Unlock price and its icon appear only in the unavailable state.
    /// </summary>
    void UpdateState() {
        switch (state) {
            case State.UNAVAILABLE:
                unlockPriceIcon.SetActive(true);
                unlockPrice.gameObject.SetActive(true);
                unlockPrice.text = "" + stats.unlockPrice;
                background.sprite2D = unavailableSprite;
                break;
            case State.AVAILABLE:
                unlockPriceIcon.SetActive(false);
                unlockPrice.gameObject.SetActive(false);
                background.sprite2D = availableSprite;
                break;
            case State.SELECTED:
                unlockPriceIcon.SetActive(false);
                unlockPrice.gameObject.SetActive(false);
                background.sprite2D = selectedSprite;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Unavailable starts a purchase; available becomes selected only while the populator allows
    /// more; selected becomes available.
    /// </summary>
    void OnClick() {
        switch (state) {
            case State.UNAVAILABLE:
                populator.OnBuy(stats);
                break;
            case State.AVAILABLE:
                // When the limit is reached the state stays available, but the populator is still
                // notified below.
                if (populator.CanAddMore()) {
                    state = State.SELECTED;
                }
                break;
            case State.SELECTED:
                state = State.AVAILABLE;
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        // The populator is told after every click, even when the state did not change.
        populator.OnStateChanged(stats, state);
        UpdateState();
    }


}

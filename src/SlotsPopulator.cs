using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Shows the icon of each selected unit name, hiding slots beyond the selection.
/// </summary>
public class SlotsPopulator : MonoBehaviour {
    public int maxUnits;
    public UI2DSprite[] slots;
    public AllUnitsHolder allUnitsHolder;
    public bool vehicles;

    public void Start() {
        List<string> selectedItems;
        if (!vehicles) {
            selectedItems = AppState.Instance.settings.selectedUnitsNames;
        } else {
            selectedItems = AppState.Instance.settings.selectedVehicleUnitsNames;
        }
        // Slots must hold at least maxUnits entries; selected names beyond maxUnits are never
        // shown.
        for (int i = 0; i < maxUnits; i++) {
            if (i >= selectedItems.Count) {
                slots[i].gameObject.SetActive(false);
            } else {
                slots[i].gameObject.SetActive(true);
                if (!vehicles) {
                    // Every selected name must match a unit in the holder, or First throws.
                    slots[i].sprite2D = allUnitsHolder.infantry.Where(x => x.name == selectedItems[i]).First().GetComponent<UnitStats>().bigMainIcon;
                } else {
                    slots[i].sprite2D = allUnitsHolder.vehicle.Where(x => x.name == selectedItems[i]).First().GetComponent<UnitStats>().bigMainIcon;
                }
            }
        }
    }
}

using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UnitSelectionHandler : MonoBehaviour {
    public bool vehicles;
    public AvailableUnitsPopulator populator;
    public AllUnitsHolder allUnitsHolder;

    /// <summary>
    /// Fills the shared populator with selectable units of one kind, then the current selection.
    /// </summary>
    void OnClick() {
        populator.gameObject.SetActive(true);

        populator.allUnits.Clear();
        if (!vehicles) {
            // Units flagged hiddenInSelection are left out of the list.
            populator.allUnits.AddRange(allUnitsHolder.infantry.Where(x => !x.GetComponent<UnitStats>().hiddenInSelection).Select(x => x.transform).ToArray());
        } else {
            populator.allUnits.AddRange(allUnitsHolder.vehicle.Where(x => !x.GetComponent<UnitStats>().hiddenInSelection).Select(x => x.transform).ToArray());
        }


        List<string> selectedBaseList;
        if (!vehicles) {
            selectedBaseList = AppState.Instance.settings.selectedUnitsNames;
        } else {
            selectedBaseList = AppState.Instance.settings.selectedVehicleUnitsNames;
        }
        populator.selectedUnits.Clear();
        // The join keeps the stored name order, drops names with no matching unit, and repeats a
        // unit for each matching entry.
        populator.selectedUnits.AddRange(selectedBaseList.Join(vehicles ? allUnitsHolder.vehicle : allUnitsHolder.infantry, s => s, i => i.name, (s, i) => i.transform));

        // Setting the handler routes selection changes back to this object.
        populator.handler = this;

        populator.Populate();
    }

    /// <summary>
    /// Replaces the stored names with the new selection, saves it, then rebuilds the slot icons.
    /// </summary>
    public void OnSelectionChanged(List<Transform> units) {
        if (!vehicles) {
            AppState.Instance.settings.selectedUnitsNames.Clear();
            AppState.Instance.settings.selectedUnitsNames.AddRange(units.Select(x => x.name).ToArray());
        } else {
            AppState.Instance.settings.selectedVehicleUnitsNames.Clear();
            AppState.Instance.settings.selectedVehicleUnitsNames.AddRange(units.Select(x => x.name).ToArray());
        }
        AppState.Instance.settings.DoSave();
        // Needs a SlotsPopulator on the same object; Start is called directly to refresh.
        GetComponent<SlotsPopulator>().Start();
    }
}

using UnityEngine;

/// <summary>
/// Clicking a slot removes the unit at this index from the selection.
/// </summary>
public class UnitSelectionSlot : MonoBehaviour {
    public AvailableUnitsPopulator populator;
    public int index = 0;

    void OnClick() {
        populator.RemoveUnitAtSlot(index);
    }
}

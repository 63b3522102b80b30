using UnityEngine;

/// <summary>
/// Shows a unit's icon and its people and mineral costs.
/// </summary>
public class UnitBuyInfoPopulator : MonoBehaviour {
    public UI2DSprite unitIcon;
    public UILabel unitPeopleResources;
    public UILabel unitMaterialResources;
    public UnitStats stats;

    public void Populate() {
        unitIcon.sprite2D = stats.bigMainIcon;
        unitPeopleResources.text = "" + stats.peopleConsumed;
        unitMaterialResources.text = "" + stats.mineralsConsumed;
    }
}

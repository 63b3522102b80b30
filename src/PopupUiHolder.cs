/*
 * Holds prefab, sprite and UI references for popups. On Awake it looks up the AllUnitsHolder on
 * the root object BaseElementsUnitsHolder, replacing any value set in the inspector.
 */
using UnityEngine;

public class PopupUiHolder : MonoBehaviour
{
	public static readonly string CHILD_LABEL_NAME = "Label";
	public static readonly string CHILD_PROGRESS_NAME = "Progress";
	
	public GameObject actionProgressPrefab;
	public GameObject actionCaptureProgressPrefab;
	public GameObject hudTextPrefab;
	public GameObject buildingSpecialInfoPrefab;
	public GameObject unitInfoHolder;
	
	public Sprite buildingShop;
	public Sprite buildingWarehouse;
	public Sprite buildingLiving;
	public Sprite buildingFactory;
	public Sprite buildingMainBase;
	public Sprite buildingBarracks;
	public Sprite buildingDepo;
	
	public GameObject productionInfantryUi;
	public GameObject productionVehicleUi;
	
	public AllUnitsHolder allUnitsHolder;

	void Awake() {
		// Awake runs before any Start, so other components can read allUnitsHolder in their Start.
		allUnitsHolder = GameObject.Find("/BaseElementsUnitsHolder").GetComponent<AllUnitsHolder>();
	}

}

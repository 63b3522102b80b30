/*
 * Shows facts about a selected building in one of two panels under the UI holder. Unexplored
 * buildings get graded amounts of recruits, materials and enemies. Explored buildings get their
 * name, a defence grade and live income. OnSelect picks the panel from buildingState.explored,
 * OnDeselect hides that same panel, and OnExplored switches a selected building's view to the
 * explored panel. Update refreshes the income every frame while the building is explored and its
 * BuildingState reports it as selected. Names come from customName when it is set, otherwise from
 * the building type.
 */
using UnityEngine;

public class BuildingInfoDisplayer : MonoBehaviour {
	
	BuildingState buildingState;
	BuildingSpecialType buildingSpecialType;
	/// <summary>
	/// Used as a localization key; when it is non-empty it replaces the name chosen by building
	/// type.
	/// </summary>
	public string customName;
	
	/// <summary>
	/// Both panels are shared through the UI holder, so each building's OnSelect overwrites their
	/// text.
	/// </summary>
	GameObject unexploredSelection;
	UILabel unexploredObjectName;
	UILabel unexploredObjectPeopleAmount;
	UILabel unexploredObjectMaterialsAmount;
	GameObject unexploredObjectEnemiesIcon;
	UILabel unexploredObjectEnemiesAmount;
	
	GameObject exploredSelection;
	UILabel exploredObjectName;
	UILabel exploredObjectDefence;
	UI2DSprite exploredObjectIncomeMaterialIcon;
	UI2DSprite exploredObjectIncomePeopleIcon;
	UILabel exploredObjectIncome;
	UILabel exploredObjectTotal;
	
	public bool selected;
	
	void Awake() {
		buildingState = GetComponent<BuildingState>();
		buildingSpecialType = GetComponent<BuildingSpecialType>();
		
		GameObject uiHolder = GameObject.Find(Consts.NAME_UI_HOLDER);
		// Every child name in these lookups must exist in the UI hierarchy, or Awake fails at the
		// line that lacks it.
		unexploredSelection = uiHolder.transform.FindChild("UIHolder").FindChild(Consts.NAME_BUILDING_UNEXPLORED_SELECTION_UI_HOLDER).gameObject;
		unexploredObjectName = unexploredSelection.transform.FindChild("ObjectName").gameObject.GetComponent<UILabel>();
		unexploredObjectPeopleAmount = unexploredSelection.transform.FindChild("ResourcesInfo").FindChild("HumanResourcesLabel").gameObject.GetComponent<UILabel>();
		unexploredObjectMaterialsAmount = unexploredSelection.transform.FindChild("ResourcesInfo").FindChild("MaterialResourcesLabel").gameObject.GetComponent<UILabel>();
		unexploredObjectEnemiesIcon = unexploredSelection.transform.FindChild("ResourcesInfo").FindChild("DangerIcon").gameObject;
		unexploredObjectEnemiesAmount = unexploredSelection.transform.FindChild("ResourcesInfo").FindChild("DangerlResourcesLabel").gameObject.GetComponent<UILabel>();
		
		exploredSelection = uiHolder.transform.FindChild("UIHolder").FindChild(Consts.NAME_BUILDING_EXPLORED_SELECTION_UI_HOLDER).gameObject;
		exploredObjectName = exploredSelection.transform.FindChild("ObjectName").GetComponent<UILabel>();
		exploredObjectDefence = exploredSelection.transform.FindChild("DefenceLabel").GetComponent<UILabel>();
		exploredObjectIncomeMaterialIcon = exploredSelection.transform.FindChild("ResourceIconMaterial").GetComponent<UI2DSprite>();
		exploredObjectIncomePeopleIcon = exploredSelection.transform.FindChild("ResourceIconPeople").GetComponent<UI2DSprite>();
		exploredObjectIncome = exploredSelection.transform.FindChild("ResourceLabelIncome").GetComponent<UILabel>();
		exploredObjectTotal = exploredSelection.transform.FindChild("ResourceLabelLeft").GetComponent<UILabel>();
	}
	
	// Выделение объекта
	void OnSelect() {
		selected = true;
		
		// The panel is chosen from the explored flag at selection time, and the same flag decides
		// which panel OnDeselect hides.
		if (buildingState.explored) {
			exploredSelection.SetActive(true);
			PopulateExploredUi();
		} else {
			unexploredSelection.SetActive(true);
			PopulateUnexploredUi();
		}
	}
	
	// Снятие выделения
	void OnDeselect() {
		selected = false;
		// If explored changed while the building was selected, OnExplored has already swapped the
		// panels, so hiding the explored panel here still matches what is shown.
		if (buildingState.explored) {
			exploredSelection.SetActive(false);
		} else {
			unexploredSelection.SetActive(false);
		}
	}
	
	// Событие изучения объекта
	public void OnExplored() {
		// Swaps the panels directly and does not check selected.
		unexploredSelection.SetActive(false);
		exploredSelection.SetActive(true);
		
		PopulateExploredUi();
	}
	
	private void PopulateUnexploredUi() {
		unexploredObjectName.text = GetBuildingName(buildingSpecialType.type);
		
		// Zero reads as CMN_NONE. Any other count takes the word of the first threshold it falls
		// below and adds the count in parentheses. A count at or above
		// DEFAULT_RESOURCE_PEOPLE_LOTS falls to the HUGE branch.
		if (buildingState.recruits == 0) {
			unexploredObjectPeopleAmount.text = Localization.Get("CMN_NONE");
		} else if (buildingState.recruits < Consts.DEFAULT_RESOURCE_PEOPLE_TINY) {
			unexploredObjectPeopleAmount.text = Localization.Get("BUILDING_COUNT_TINY") + " (" + buildingState.recruits + ")";
		} else if (buildingState.recruits < Consts.DEFAULT_RESOURCE_PEOPLE_SOME) {
			unexploredObjectPeopleAmount.text = Localization.Get("BUILDING_COUNT_SOME") + " (" + buildingState.recruits + ")";
		} else if (buildingState.recruits < Consts.DEFAULT_RESOURCE_PEOPLE_LOTS) {
			unexploredObjectPeopleAmount.text = Localization.Get("BUILDING_COUNT_A_LOT") + " (" + buildingState.recruits + ")";
		} else {
			unexploredObjectPeopleAmount.text = Localization.Get("BUILDING_COUNT_HUGE") + " (" + buildingState.recruits + ")";
		}

		// Grades materials the same way, using the material thresholds.
		if (buildingState.resources == 0) {
			unexploredObjectMaterialsAmount.text = Localization.Get("CMN_NONE");
		} else if (buildingState.resources < Consts.DEFAULT_RESOURCE_MATERIAL_TINY) {
			unexploredObjectMaterialsAmount.text = Localization.Get("BUILDING_COUNT_TINY") + " (" + buildingState.resources + ")";
		} else if (buildingState.resources < Consts.DEFAULT_RESOURCE_MATERIAL_SOME) {
			unexploredObjectMaterialsAmount.text = Localization.Get("BUILDING_COUNT_SOME") + " (" + buildingState.resources + ")";
		} else if (buildingState.resources < Consts.DEFAULT_RESOURCE_MATERIAL_LOTS) {
			unexploredObjectMaterialsAmount.text = Localization.Get("BUILDING_COUNT_A_LOT") + " (" + buildingState.resources + ")";
		} else {
			unexploredObjectMaterialsAmount.text = Localization.Get("BUILDING_COUNT_HUGE") + " (" + buildingState.resources + ")";
		}

		// When there are no enemies, the danger icon and label are hidden rather than showing a
		// none text. Otherwise counts are graded against the enemy thresholds.
		if (buildingState.enemyCount == 0) {
			unexploredObjectEnemiesIcon.SetActive(false);
			unexploredObjectEnemiesAmount.gameObject.SetActive(false);
		} else {
			unexploredObjectEnemiesIcon.SetActive(true);
			unexploredObjectEnemiesAmount.gameObject.SetActive(true);
			if (buildingState.enemyCount < Consts.DEFAULT_RESOURCE_ENEMY_TINY) {
				unexploredObjectEnemiesAmount.text = Localization.Get("BUILDING_COUNT_TINY") + " (" + buildingState.enemyCount + ")";
			} else if (buildingState.enemyCount < Consts.DEFAULT_RESOURCE_ENEMY_SOME) {
				unexploredObjectEnemiesAmount.text = Localization.Get("BUILDING_COUNT_SOME") + " (" + buildingState.enemyCount + ")";
			} else if (buildingState.enemyCount < Consts.DEFAULT_RESOURCE_ENEMY_LOTS) {
				unexploredObjectEnemiesAmount.text = Localization.Get("BUILDING_COUNT_A_LOT") + " (" + buildingState.enemyCount + ")";
			} else {
				unexploredObjectEnemiesAmount.text = Localization.Get("BUILDING_COUNT_HUGE") + " (" + buildingState.enemyCount + ")";
			}
		}
	}

	private void PopulateExploredUi() {
		exploredObjectName.text = GetBuildingName(buildingSpecialType.type);

		// The defence bands are 0 for none, below 7 small, below 10 normal, below 16 good, and
		// anything higher very good. For example, a defence of 8 gives the BUILDING_DEF_NORMAL
		// text followed by " (8)".
		if (buildingState.defence == 0) {
			exploredObjectDefence.text = Localization.Get("CMN_NONE");
		} else if (buildingState.defence < 7) {
			exploredObjectDefence.text = Localization.Get("BUILDING_DEF_SMALL") + " (" + buildingState.defence + ")";
		} else if (buildingState.defence < 10) {
			exploredObjectDefence.text = Localization.Get("BUILDING_DEF_NORMAL") + " (" + buildingState.defence + ")";
		} else if (buildingState.defence < 16) {
			exploredObjectDefence.text = Localization.Get("BUILDING_DEF_GOOD") + " (" + buildingState.defence + ")";
		} else {
			exploredObjectDefence.text = Localization.Get("BUILDING_DEF_VGOOD") + " (" + buildingState.defence + ")";
		}
	}

	// Update is called once per frame
	void Update () {
		// Reads the selected flag on BuildingState, not this component's own selected field.
		if (buildingState.explored && buildingState.selected) {
			UpdateIncome();
		}
	}

	void UpdateIncome() {
		// All four income elements are turned on first, and the branches below hide the ones that
		// do not apply.
		exploredObjectIncomeMaterialIcon.gameObject.SetActive(true);
		exploredObjectIncomePeopleIcon.gameObject.SetActive(true);
		exploredObjectIncome.gameObject.SetActive(true);
		exploredObjectTotal.gameObject.SetActive(true);

		// Income counts only while the gain is positive and the remaining amount (resourceLimit
		// minus resourcesGained) is not exactly zero. Both checks use the same remaining amount,
		// so a building that has used up its limit shows no income at all.
		bool isMaterials = buildingSpecialType.materialsGainPm > 0.0f 
			&& buildingSpecialType.resourceLimit - buildingSpecialType.resourcesGained != 0.0f;

		bool isPeople = buildingSpecialType.peopleGainPm > 0.0f 
			&& buildingSpecialType.resourceLimit - buildingSpecialType.resourcesGained != 0.0f;

		// Materials win when both gains are positive. For example, a limit of 100 with 37.5 gained
		// shows a total of 63, because CeilToInt(62.5) = 63.
		if (isMaterials) {
			exploredObjectIncomeMaterialIcon.gameObject.SetActive(true);
			exploredObjectIncomePeopleIcon.gameObject.SetActive(false);
			exploredObjectIncome.text = "+" + buildingSpecialType.materialsGainPm;
			exploredObjectTotal.text = "" + Mathf.CeilToInt(buildingSpecialType.resourceLimit - buildingSpecialType.resourcesGained);
			
			// A negative resourceLimit still passes the remaining check, but its total is hidden
			// and only the income is shown.
			if (buildingSpecialType.resourceLimit < 0) {
				exploredObjectTotal.gameObject.SetActive(false);
			}
		} else if (isPeople) {
			exploredObjectIncomeMaterialIcon.gameObject.SetActive(false);
			exploredObjectIncomePeopleIcon.gameObject.SetActive(true);
			exploredObjectIncomePeopleIcon.gameObject.SetActive(isPeople);
			exploredObjectIncome.text = "+" + buildingSpecialType.peopleGainPm;
			exploredObjectTotal.text = "" + Mathf.CeilToInt(buildingSpecialType.resourceLimit - buildingSpecialType.resourcesGained);
			
			if (buildingSpecialType.resourceLimit < 0) {
				exploredObjectTotal.gameObject.SetActive(false);
			}
		} else {
			// When neither resource applies, every income element is hidden.
			exploredObjectIncomeMaterialIcon.gameObject.SetActive(false);
			exploredObjectIncomePeopleIcon.gameObject.SetActive(false);
			exploredObjectIncome.gameObject.SetActive(false);
			exploredObjectTotal.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// NONE and any type not listed both fall back to the BUILDING_TYPE_SIMPLE text.
	/// </summary>
	public string GetBuildingName(BuildingSpecialType.Type type) {
		if (!string.IsNullOrEmpty(customName)) {
			return Localization.Get(customName);
		} else {
			switch (type) {
			case BuildingSpecialType.Type.NONE:
				return Localization.Get("BUILDING_TYPE_SIMPLE");
			case BuildingSpecialType.Type.CIV_WAREHOUSE:
				return Localization.Get("BUILDING_TYPE_WAREHOUSE");
			case BuildingSpecialType.Type.CIV_LIVING:
				return Localization.Get("BUILDING_TYPE_LIVING");
			case BuildingSpecialType.Type.CIV_FACTORY:
				return Localization.Get("BUILDING_TYPE_FACTORY");
			case BuildingSpecialType.Type.ALLY_MAIN:
				return Localization.Get("BUILDING_TYPE_MAIN");
			case BuildingSpecialType.Type.ALLY_BARRACKS:
				return Localization.Get("BUILDING_TYPE_BARRACKS");
			case BuildingSpecialType.Type.ALLY_DEPO:
				return Localization.Get("BUILDING_TYPE_DEPOT");
			default:
				return Localization.Get("BUILDING_TYPE_SIMPLE");
			}
		}
	}
}

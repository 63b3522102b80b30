/*
 * Drives a unit's selection display. Awake finds one selected-unit widget under the UI holder, and
 * every unit holds references to that same widget. OnSelect fills the widget from this unit's
 * stats and mode, and OnDeselect hides it. While the unit is selected, Update redraws a red
 * attack-range circle around it and refreshes the health bar. The circle line exists only between
 * OnSpawned and OnDespawned, so Update and OnDeselect rely on OnSpawned having run first. OnDeath
 * hands deselection to the UnitSelector.
 */
using UnityEngine;
using Vectrosity;

public class AllySelectionDisplayManager : MonoBehaviour {

	/// <summary>
	/// Decides which label sprite and which buttons the shared widget shows; ENEMY hides the rank
	/// icon and the upgrade, heal and scout buttons.
	/// </summary>
	public enum Mode {
		INFANTRY,
		VEHICLE,
		ENEMY
	}
	
	UnitStats stats;
	GameObject selectionZone;
	UnitSelector unitSelector;
	
	/// <summary>
	/// These fields point into one widget shared by every unit, so whichever unit ran OnSelect last
	/// decides what the widget shows and which stats its buttons use.
	/// </summary>
	GameObject uiSelectedUnitInfoWidget;
	GameObject uiRankIcon;
	RankElementResourceBlocker uiUpgradeButton;
	HealElementResourceBlocker uiHealButton;
	InfoElementShower uiInfoButton;
	ScoutCommand scoutButton;
	UI2DSprite uiSelectedUnitInfoWidgetLabelInfantry;
	UI2DSprite uiSelectedUnitInfoWidgetLabelVehicle;
	UI2DSprite uiSelectedUnitInfoWidgetLabelEnemy;
	UIProgressBar uiSelectedUnitInfoWidgetProgress;
	/// <summary>
	/// Optional per-unit marker; it may be null and is checked before each use.
	/// </summary>
	public GameObject uiSelectionMark;
	
	VectorLine circleAttack;

	public Mode mode = Mode.INFANTRY;
	public bool selected = false;
	GameObject fortifiedStateDisplayer;
	
	void Awake() {
		stats = GetComponent<UnitStats>();
		// Each chained FindChild(...).gameObject or GetComponent call needs the named child to
		// exist in the hierarchy, or Awake fails at that line.
		selectionZone = transform.FindChild("SelectionZone").gameObject;
		
		unitSelector = GameObject.Find(Consts.NAME_UI_HOLDER).GetComponent<UnitSelector>();
		uiSelectedUnitInfoWidget = unitSelector.transform.FindChild("UIHolder").FindChild(Consts.NAME_SELECTION_UI_HOLDER).gameObject;
		uiUpgradeButton = uiSelectedUnitInfoWidget.transform.FindChild(Consts.SELECTION_CHILD_UPGRADE_BUTTON).GetComponent<RankElementResourceBlocker>();
		uiHealButton = uiSelectedUnitInfoWidget.transform.FindChild(Consts.SELECTION_CHILD_HEAL_BUTTON).GetComponent<HealElementResourceBlocker>();
		uiInfoButton = uiSelectedUnitInfoWidget.transform.FindChild(Consts.SELECTION_CHILD_INFO_BUTTON).GetComponent<InfoElementShower>();
		uiRankIcon = uiSelectedUnitInfoWidget.transform.FindChild("RankIcon").gameObject;
		scoutButton = uiSelectedUnitInfoWidget.transform.FindChild("Scout").GetComponent<ScoutCommand>();
		uiSelectedUnitInfoWidgetLabelInfantry = uiSelectedUnitInfoWidget.transform.FindChild(Consts.SELECTION_CHILD_LABEL_NAME).GetComponent<UI2DSprite>();
		uiSelectedUnitInfoWidgetLabelVehicle = uiSelectedUnitInfoWidget.transform.FindChild(Consts.SELECTION_CHILD_LABEL_NAME + "Vehicle").GetComponent<UI2DSprite>();
		uiSelectedUnitInfoWidgetLabelEnemy = uiSelectedUnitInfoWidget.transform.FindChild(Consts.SELECTION_CHILD_LABEL_NAME + "Enemy").GetComponent<UI2DSprite>();
		uiSelectedUnitInfoWidgetProgress = uiSelectedUnitInfoWidget.transform.FindChild(Consts.SELECTION_CHILD_HEALTH_NAME).GetComponent<UIProgressBar>();
		
		// Update uses this object only in INFANTRY mode, so mode must already be INFANTRY when
		// Awake runs for the Fortified child to be found.
		if (mode == Mode.INFANTRY) {
			fortifiedStateDisplayer = transform.FindChild("Direction").FindChild("Fortified").gameObject;
		}
	}

	void OnSpawned() {
		// Gets one more point than the segment count so the last point can close the circle; it
		// stays hidden until the unit is selected.
		circleAttack = VectorLine.SetLine3D(Color.red, new Vector3[Consts.DEFAULT_CIRCLE_ATTACK_SEGMENTS + 1]);
		circleAttack.lineWidth = Consts.DEFAULT_LINE_WIDTH;
		circleAttack.active = false;
	}

	void OnDespawned() {
		// Frees the line built in OnSpawned; a later spawn builds a new one.
		VectorLine.Destroy(ref circleAttack);
	}
	
	void Update() {
		if (selected) {
			// Rebuilt every frame so the radius follows any change in stats.getDistance(); the
			// circle is made around the origin and then moved to the unit by placing its
			// vectorObject at the unit's position.
			circleAttack.MakeCircle(Vector3.zero, Vector3.up, stats.getDistance(), Consts.DEFAULT_CIRCLE_ATTACK_SEGMENTS);
			circleAttack.vectorObject.transform.position = transform.position;
			circleAttack.active = true;
			uiSelectedUnitInfoWidgetProgress.value = stats.getHealthPercent();
		} else {
			circleAttack.active = false;
		}
		
		// Runs whether or not the unit is selected: an additionalArmor of 0 hides the fortified
		// marker, and any positive value, such as 5, shows it.
		if (mode == Mode.INFANTRY) {
			fortifiedStateDisplayer.SetActive(stats.additionalArmor > 0);
		}
	}
	
	// Выделение объекта
	public void OnSelect() {
		selected = true;
		// The selection zone stays hidden while the unit is selected and comes back in OnDeselect.
		selectionZone.SetActive(false);
		
		if (uiSelectionMark != null) {
			uiSelectionMark.SetActive(true);
		}
		
		// Friendly units get the rank icon and the upgrade and heal buttons, which are bound to
		// this unit's stats; only infantry gets the scout button.
		if (mode != Mode.ENEMY) {
			uiRankIcon.SetActive(true);
			uiUpgradeButton.gameObject.SetActive(true);
			uiHealButton.gameObject.SetActive(true);
			uiUpgradeButton.stats = stats;
			uiHealButton.stats = stats;
			scoutButton.gameObject.SetActive(mode == Mode.INFANTRY);
		} else {
			uiRankIcon.SetActive(false);
			scoutButton.gameObject.SetActive(false);
			uiUpgradeButton.gameObject.SetActive(false);
			uiHealButton.gameObject.SetActive(false);
		}
		
		uiInfoButton.stats = stats;
		// Set in every mode, even when the scout button is hidden.
		scoutButton.unit = gameObject;
		uiSelectedUnitInfoWidget.SetActive(true);
		
		Sprite icon = stats.bigMainIcon;

		// Exactly one of the three label sprites is shown, and it takes the unit's bigMainIcon.
		switch(mode) {
			case Mode.INFANTRY:
			uiSelectedUnitInfoWidgetLabelInfantry.gameObject.SetActive(true);
			uiSelectedUnitInfoWidgetLabelVehicle.gameObject.SetActive(false);
			uiSelectedUnitInfoWidgetLabelEnemy.gameObject.SetActive(false);
			uiSelectedUnitInfoWidgetLabelInfantry.sprite2D = icon;
			break;
			case Mode.VEHICLE:
			uiSelectedUnitInfoWidgetLabelInfantry.gameObject.SetActive(false);
			uiSelectedUnitInfoWidgetLabelVehicle.gameObject.SetActive(true);
			uiSelectedUnitInfoWidgetLabelEnemy.gameObject.SetActive(false);
			uiSelectedUnitInfoWidgetLabelVehicle.sprite2D = icon;
			break;
			case Mode.ENEMY:
			uiSelectedUnitInfoWidgetLabelInfantry.gameObject.SetActive(false);
			uiSelectedUnitInfoWidgetLabelVehicle.gameObject.SetActive(false);
			uiSelectedUnitInfoWidgetLabelEnemy.gameObject.SetActive(true);
			uiSelectedUnitInfoWidgetLabelEnemy.sprite2D = icon;
			break;
		}
		
		// Fills the bar at once, so it is correct before the next Update runs.
		uiSelectedUnitInfoWidgetProgress.value = stats.getHealthPercent();
	}
	
	// Снятие выделения
	public void OnDeselect() {
		selected = false;
		selectionZone.SetActive(true);
		// Hidden here at once instead of waiting for the next Update.
		circleAttack.active = false;
		
		if (uiSelectionMark != null) {
			uiSelectionMark.SetActive(false);
		}
		
		uiSelectedUnitInfoWidget.SetActive(false);
	}
	
	public void OnDeath() {
		// Only the selected unit asks the selector to drop the current selection; an unselected
		// unit that dies leaves the selection alone.
		if (selected) {
			unitSelector.OnDeselectCurrent();
		}
	}
}

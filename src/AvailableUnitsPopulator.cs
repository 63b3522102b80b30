/*
 * Fills a grid with one entry per unit in allUnits and mirrors selectedUnits into a fixed row of
 * slot objects. Each entry gets its UnitStats, a back-reference to this component and a state.
 * OnStateChanged and RemoveUnitAtSlot edit selectedUnits and then call PopulateSlots, which passes
 * the selection on to the handler.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;

public class AvailableUnitsPopulator : MonoBehaviour {

	public List<Transform> allUnits;
	public List<Transform> selectedUnits;
	public List<GameObject> slots;
	
	public GameObject uiElement;

	public UIGrid grid;
	public ResearchBuyScreen researchBuyScreen;
	public UnitSelectionHandler handler;
	public int maxUnits = 2;

	public void Populate() {
		// The children are copied into a list first, so the grid's transform is not walked while
		// it is being changed.
		foreach (var child in grid.transform
			.Cast<Transform>()
			.ToList()) {
			Destroy(child.gameObject);    
		}
		foreach(var unit in allUnits) {
			var currentElem = (GameObject)Instantiate(uiElement);
			currentElem.transform.parent = grid.transform;
			currentElem.transform.position = Vector3.zero;
			currentElem.transform.localScale = new Vector3(1, 1, 1);
			var populator = currentElem.GetComponent<UnitSelectionInfoPopulator>();
			populator.stats = unit.gameObject.GetComponent<UnitStats>();
			populator.populator = this;
			// Being selected wins over unlock status. Otherwise an unlocked name or an unlockPrice
			// of 0 makes the unit AVAILABLE.
			if (selectedUnits.Contains(unit)) {
				populator.state = UnitSelectionInfoPopulator.State.SELECTED;
			} else if (AppState.Instance.settings.unlockedUnitsNames.Contains(unit.gameObject.name) || populator.stats.unlockPrice == 0) {
				populator.state = UnitSelectionInfoPopulator.State.AVAILABLE;
			} else {
				populator.state = UnitSelectionInfoPopulator.State.UNAVAILABLE;
			}
		}
		StartCoroutine("OnBeginReposition");
		PopulateSlots();
	}

	/// <summary>
	/// Waits one frame before repositioning, because Destroy removes the old entries only at the
	/// end of the frame and they would still be counted.
	/// </summary>
	public IEnumerator OnBeginReposition() {
		yield return null;
		grid.Reposition();
	}
	
	public bool CanAddMore() {
		return selectedUnits.Count < maxUnits;
	}
	
	public void OnBuy(UnitStats stats) {
		researchBuyScreen.gameObject.SetActive(true);
		researchBuyScreen.boughtObject = stats;
		researchBuyScreen.listener = this;
		researchBuyScreen.Populate();
		gameObject.SetActive(false);
	}
	
	public void OnBuyReturn() {
		gameObject.SetActive(true);
	}
	
	public void OnStateChanged(UnitStats stats, UnitSelectionInfoPopulator.State newState) {
		switch (newState) {
		case UnitSelectionInfoPopulator.State.AVAILABLE:
			selectedUnits.Remove(selectedUnits.Where(x => x.GetComponent<UnitStats>() == stats).FirstOrDefault());
			break;
		case UnitSelectionInfoPopulator.State.SELECTED:
			// First throws if stats matches no unit in allUnits. The maxUnits limit is not checked
			// here.
			selectedUnits.Add(allUnits.Where(x => x.GetComponent<UnitStats>() == stats).First());
			break;
		case UnitSelectionInfoPopulator.State.UNAVAILABLE:
			
			break;
		}
		PopulateSlots();
	}

	public void RemoveUnitAtSlot(int index) {
		// Sent before RemoveAt, while selectedUnits[index] still names the unit being removed.
		BroadcastMessage("DeselectElement", selectedUnits[index].GetComponent<UnitStats>());
		selectedUnits.RemoveAt(index);
		PopulateSlots();
	}

	public void PopulateSlots() {
		int i = 0;
		// Slot i shows selectedUnits[i]. For example, with one unit selected and two slots, slot 0
		// gets that unit's icon and slot 1 is hidden.
		slots.ForEach(x => {
			if (i < selectedUnits.Count) {
				x.SetActive(true);
				x.GetComponent<UnitSelectionSlot>().populator = this;
				x.transform.FindChild("Icon").GetComponent<UI2DSprite>().sprite2D = selectedUnits[i].GetComponent<UnitStats>().bigMainIcon;
			} else {
				x.SetActive(false);
			}
			i++;
		});
		handler.OnSelectionChanged(selectedUnits);
	}

}

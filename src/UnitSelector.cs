/*
 * Turns multi-tap gestures into selection and orders. Taps over the UI camera's uiMask layers are
 * ignored; otherwise the ray is tried against selectable units, then enemies, buildings and
 * tutorial targets, and these last three count only while no TAG_UNIT object is selected. With a
 * unit selected, a tap that selects nothing else becomes an attack or move command, and the
 * selection is dropped. Selected objects get OnSelect and OnDeselect by SendMessage, and the
 * deselect button tracks whether anything is selected.
 */
using UnityEngine;

// Script is not attached on any unit. Acts as single instance.
public class UnitSelector : MonoBehaviour {
	
	public static readonly int MOVER_LAYER_MASK = Consts.ENV_ENEMY_LAYER_MASK | Consts.ENV_ROADS_LAYER_MASK;
	
	public bool enabledTutorial = false;
	
	public Camera uiCam;
	private bool IsCursorOnUI(Vector3 point) {
		var ray = uiCam.ScreenPointToRay(point);
		RaycastHit rayInfo;
		if (Physics.Raycast(ray, out rayInfo, Mathf.Infinity, uiMask)) {
			return true;
		}
		return false;
	}
	public LayerMask uiMask;

	// Selected
	public GameObject selectedObject;

	// UI
	public GameObject uiDeselectButton;

	void OnEnable() {
		// Paired with the removal in OnDisable, so a disabled selector receives no taps.
		Gesture.onMultiTapE += OnMultiTap;
	}

	void OnDisable() {
		Gesture.onMultiTapE -= OnMultiTap;
	}

	public void OnDeselectCurrent() {
		OnDeselectCurrent(true);
	}

	/// <summary>
	/// Passing false clears the selection but leaves the deselect button shown.
	/// </summary>
	public void OnDeselectCurrent(bool fastHideSelection) {
		if (selectedObject != null) {
			selectedObject.SendMessage("OnDeselect");
			selectedObject = null;
			if (fastHideSelection) {
				hideSelectionUi();
			}
		}
	}

	void OnMultiTap(Tap tap) {
		if (IsCursorOnUI(tap.pos)) {
			return;
		}

		Ray ray = Camera.main.ScreenPointToRay(tap.pos);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, Mathf.Infinity, Consts.ENV_SELECTION_LAYER_MASK)) {
			// Select Unit
			var collidedObject = hit.collider.transform.parent.gameObject;
			if (selectedObject != null) {
				selectedObject.SendMessage("OnDeselect");
			}
			selectedObject = collidedObject;
			Debug.Log("Selecting unit at " + hit.point);
			selectedObject.SendMessage("OnSelect");
			showSelectionUi();

		} else if (Physics.Raycast(ray, out hit, Mathf.Infinity, Consts.ENV_ENEMY_LAYER_MASK)
		           && (selectedObject == null || selectedObject.tag != Consts.TAG_UNIT)) {
			// Select Enemy if unit not selected
			var collidedObject = hit.collider.transform.parent.gameObject;
			if (selectedObject != null) {
				selectedObject.SendMessage("OnDeselect");
			}
			selectedObject = collidedObject;
			Debug.Log("Selecting unit at " + hit.point);
			selectedObject.SendMessage("OnSelect");
			showSelectionUi();

		} else if (Physics.Raycast(ray, out hit, Mathf.Infinity, Consts.ENV_SELECTION_BUILDING_LAYER_MASK)
		           && (selectedObject == null || selectedObject.tag != Consts.TAG_UNIT)) {
			// Select Building
			var collidedObject = hit.collider.transform.parent.gameObject;
			if (selectedObject != null) {
				selectedObject.SendMessage("OnDeselect");
			}
			selectedObject = collidedObject;
			selectedObject.SendMessage("OnSelect");
			showSelectionUi();

		} else if (enabledTutorial && Physics.Raycast(ray, out hit, Mathf.Infinity, Consts.ENV_TUTORIAL_SELECTION_MASK)
		           && (selectedObject == null || selectedObject.tag != Consts.TAG_UNIT)) {
			// Кликать по неотмеченным юнитам, пока не прочитан текст
			var collidedObject = hit.collider.transform.parent.gameObject;
			// Tutorial targets only receive OnClick, and the current selection stays unchanged.
			collidedObject.SendMessage("OnClick");
			
		} else if (selectedObject != null && selectedObject.tag == Consts.TAG_UNIT) {
			// Apply command for selection
			applyCommandForSelection(ray);
		} 
	}
	
	void applyCommandForSelection(Ray ray) {
		RaycastHit hit;
		
		if (selectedObject != null
		    && selectedObject.tag == Consts.TAG_UNIT
		    && Physics.Raycast(ray, out hit, Mathf.Infinity, MOVER_LAYER_MASK)) {

			// Only the first hit in MOVER_LAYER_MASK counts. An enemy zone gives an attack order
			// with the zone's parent as target, a road gives a move order to the hit point, and
			// any other layer does nothing. OnAttack and OnMove follow so the unit can react to
			// the order.
			if (hit.collider.gameObject.layer == Consts.ENV_SELECTION_ENEMY_ZONE_LAYER) {
				selectedObject.SendMessage(Consts.BROADCAST_COMMAND_ATTACK, hit.collider.gameObject.transform.parent.gameObject);
				selectedObject.SendMessage("OnAttack");
				Debug.Log("Attacking unit at " + hit.point);
				OnDeselectCurrent();
				
			} else if (hit.collider.gameObject.layer == Consts.ENV_ROADS_LAYER) {
				selectedObject.SendMessage(Consts.BROADCAST_COMMAND_MOVE, hit.point);
				selectedObject.SendMessage("OnMove");
				Debug.Log("Moving to " + hit.point);
				OnDeselectCurrent();
			}
		}
	}

	public void SelectGameObject(GameObject selectedObject, bool force) {
		// Without force, an existing selection is kept and the call is ignored.
		if (!force && this.selectedObject != null) {
			return;
		}
		OnDeselectCurrent();
		this.selectedObject = selectedObject;
		this.selectedObject.SendMessage("OnSelect");
		showSelectionUi();
	}

	public void SelectGameObject(GameObject selectedObject) {
		SelectGameObject(selectedObject, true);
	}

	void showSelectionUi() {
		uiDeselectButton.SetActive(true);
	}

	void hideSelectionUi() {
		uiDeselectButton.SetActive(false);
	}
}

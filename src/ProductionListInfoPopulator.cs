/*
 * Fills production slots from the units list by index and hides the extra slots. Each slot shown
 * gets the unit's stats for its cost blocker and buy info, and its Background click mover sends
 * action to target with the unit's object name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProductionListInfoPopulator : MonoBehaviour {

	public GameObject[] slots;
	public GameObject target;
	public string action;

	public List<Transform>  units;

	public void Populate(){
		for(int i=0;i<slots.Length;i++){
			if(i>=units.Count){
				slots[i].gameObject.SetActive(false);
			}else{
				slots[i].gameObject.SetActive(true);

				var stats = units[i].gameObject.GetComponent<UnitStats>();
				slots[i].GetComponent<ElementReourceBlocker>().stats=stats;
				var buyInfo = slots[i].GetComponent<UnitBuyInfoPopulator>();
				buyInfo.stats=stats;
				buyInfo.Populate();

				var clickMover = slots[i].transform.FindChild("Background").GetComponent<ClickMover>();
				clickMover.target=target;
				clickMover.eventName=action;
				clickMover.eventValue=units[i].name;
			}
		}
	}
}

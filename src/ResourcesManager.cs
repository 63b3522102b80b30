/*
 * Each frame, totals peopleConsumed over the registered consumers and writes people, materials and
 * both incomes to the four labels. People, materials and materialsIncome are floored for display,
 * but peopleIncome is not.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ResourcesManager : MonoBehaviour {

	public float people;
	public float peopleConsumed;
	public float materials;
	
	public float peopleIncome;
	public float materialsIncome;

	public UILabel peopleLabel;
	public UILabel peopleIncomeLabel;
	public UILabel materialsLabel;
	public UILabel materialsIncomeLabel;

	public List<UnitStats> consumers = new List<UnitStats>();

	void Start () {
		
	}

	void Update () {
		// Recomputed from scratch every frame, so a value set on peopleConsumed elsewhere is
		// overwritten.
		peopleConsumed = consumers.Sum(x => x.peopleConsumed);

		peopleLabel.text = "" + peopleConsumed + " / " + Mathf.FloorToInt(people);
		materialsLabel.text = "" + Mathf.FloorToInt(materials);  
		
		peopleIncomeLabel.text = "+" +  peopleIncome;
		materialsIncomeLabel.text = "+" +  Mathf.FloorToInt(materialsIncome);
	}
}

/*
 * Serializable pair of prefab arrays, one for infantry and one for vehicles.
 */
using System;
using UnityEngine;

[Serializable]
public class AvailableUnits
{
	public GameObject[] infantry;
	public GameObject[] vehicles;
}

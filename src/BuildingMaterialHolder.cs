using UnityEngine;

/// <summary>
/// Materials a building shows for its state.
/// </summary>
public class BuildingMaterialHolder : MonoBehaviour
{
	public Material selected;
	public Material exploredAllied;
	public Material unexplored;
	public Material exploredEmpty;
	public Material exploredEnemy;
}

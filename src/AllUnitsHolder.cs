/*
 * Three prefab arrays grouping infantry, vehicle and enemy units.
 */
using UnityEngine;

using Object = UnityEngine.Object;

public class AllUnitsHolder : MonoBehaviour
{
    public GameObject[] infantry;
    public GameObject[] vehicle;
    public GameObject[] enemies;
}

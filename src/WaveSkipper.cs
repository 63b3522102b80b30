using UnityEngine;

/// <summary>
/// Launches the next enemy wave at once when clicked.
/// </summary>
public class WaveSkipper : MonoBehaviour {

    private EnemyWavesGenerator generator;

    // Use this for initialization
    void Awake() {
        // The spawner object must already exist when this wakes, or Find returns null.
        generator = GameObject.Find(Consts.NAME_SPWANER).GetComponent<EnemyWavesGenerator>();
    }

    void OnClick() {
        generator.LaunchWaveImmediatly();
    }
}

using UnityEngine;

/// <summary>
/// Toggles automatic scouting by adding or removing its component on the unit.
/// </summary>
public class ScoutCommand : MonoBehaviour {
    public GameObject unit;
    public UIButton button;
    public UI2DSprite sprite;
    public Color enableColor;
    public Color disableColor;

    /// <summary>
    /// The icon shows the disable color while scouting is on, meaning a click will turn it off.
    /// </summary>
    void Update () {
        if (unit.GetComponent<UnitAutomaticScouting>() != null) {
            sprite.color = disableColor;
        } else
        {
            sprite.color = enableColor;
        }
    }

    void OnClick() {
        var script = unit.GetComponent<UnitAutomaticScouting>();
        if (script != null) {
            Destroy(script);
        } else {
            unit.AddComponent<UnitAutomaticScouting>();
        }
    }
}

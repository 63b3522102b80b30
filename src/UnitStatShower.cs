using UnityEngine;

/// <summary>
/// Refreshes every label each frame, so changes to the unit's stats show at once.
/// </summary>
public class UnitStatShower : MonoBehaviour {

    public UnitStats stats;

    public UILabel name;
    public UILabel description;
    public UI2DSprite unitIcon;
    public UI2DSprite unitBackground;
    public UILabel armorType;
    public UILabel armor;
    public UILabel speed;
    public UILabel time;
    public UILabel distance;

    public UILabel powerArmorNone;
    public UILabel powerArmorMedium;
    public UILabel powerArmorHeavy;

    public GameObject splash;
    public UILabel splashSize;
    public GameObject enemyLevelTitle;
    public UILabel enemyLevel;

    public GameObject statHolder;
    public UILabel statName;
    public UILabel speedModifier;
    public UILabel armorModifier;
    public UILabel weaponPowerModifier;
    public UILabel weaponDistanceModifier;
    public UILabel health;

    /// <summary>
    /// Filling in once at Start keeps the first frame from showing empty labels.
    /// </summary>
    public void Start() {
        Update();
    }

    public void Update() {
        name.text = Localization.Get(stats.name);
        description.text = Localization.Get(stats.description);
        unitBackground.sprite2D = stats.photoImage;
        // Health is rounded to the nearest whole number while the other stats are floored: 99.6
        // shows as 100.
        health.text = "" + Mathf.RoundToInt(stats.getHealth()) + "/" + Mathf.RoundToInt(stats.getMaxHealth());
        armorType.text = Localization.Get("ARMOR_" + stats.armorType.ToString());

        armor.text = "" + Mathf.FloorToInt(stats.getArmor());

        unitIcon.sprite2D = stats.mapIcon;

        speed.text = "" + Mathf.FloorToInt(stats.getSpeed()) + " " + Localization.Get("UNIT_STATS_MEASURE");
        // Shows how many times per minute: a time of 1.5 gives 40.
        time.text = "" + Mathf.FloorToInt(60 / stats.getTime());
        distance.text = "" + Mathf.FloorToInt(stats.getDistance());

        GunStats.DamageHolder damage = stats.generateDamageHolder();
        // Damage against each armor class uses the unit's own damage boost, with zero passed as
        // the second argument.
        powerArmorNone.text = "" + Mathf.FloorToInt(stats.weapon.GetDamage(UnitStats.ArmorType.NONE, 0, damage.damageBoost));
        powerArmorMedium.text = "" + Mathf.FloorToInt(stats.weapon.GetDamage(UnitStats.ArmorType.MEDIUM, 0, damage.damageBoost));
        powerArmorHeavy.text = "" + Mathf.FloorToInt(stats.weapon.GetDamage(UnitStats.ArmorType.HEAVY, 0, damage.damageBoost));

        if (stats.weapon.splash) {
            splash.SetActive(true);
            splashSize.gameObject.SetActive(true);
            splashSize.text = "" + stats.weapon.splashRadius;
        } else {
            splash.SetActive(false);
            splashSize.gameObject.SetActive(false);
        }
        // The enemy level is shown only for units that level up as creeps and have a rank above
        // zero.
        if (stats.creepLevelUp && stats.rank > 0) {
            enemyLevelTitle.SetActive(true);
            enemyLevel.gameObject.SetActive(true);
            enemyLevel.text = "" + stats.rank;
        } else {
            enemyLevelTitle.SetActive(false);
            enemyLevel.gameObject.SetActive(false);
        }

        // A special state without a name counts as none and hides its modifiers.
        if (stats.weapon.specialStateStats != null && !string.IsNullOrEmpty(stats.weapon.specialStateStats.name)) {
            statHolder.SetActive(true);
            statName.text = Localization.Get(stats.weapon.specialStateStats.name);
            // Every modifier is calculated at the unit's current rank.
            speedModifier.text = "" + stats.weapon.specialStateStats.GetSpeedModifier(stats.rank).ToPercentString();
            armorModifier.text = "" + stats.weapon.specialStateStats.GetArmorModifier(stats.rank).ToPercentString();
            weaponPowerModifier.text = "" + stats.weapon.specialStateStats.GetPowerModifier(stats.rank).ToPercentString();
            weaponDistanceModifier.text = "" + stats.weapon.specialStateStats.GetDistanceModifier(stats.rank).ToPercentString();
        } else {
            statHolder.SetActive(false);
            statName.text = Localization.Get("CMN_NONE");
        }
    }
}

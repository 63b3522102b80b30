/*
 * Runs the gameplay role of a building: it shows a floating type icon, produces people and
 * materials while allies hold it, and offers unit or vehicle production for ally bases.
 * BuildingState drives it through OnExplored, OnUnitsChanged, OnBeginHoldingByAlly and
 * OnFinishHoldingByAlly, and this class reads that component's unit sets and flags on every
 * decision. Production runs in one coroutine at a time, guarded by the gaining flag. It accrues
 * fractional income, caps output per enemy wave, and ends the building's role once a non-negative
 * resourceLimit is used up. Unit creation is reached by name through the production list
 * populator.
 */
using System;
using System.Linq;
using PathologicalGames;
using UnityEngine;

public class BuildingSpecialType : MonoBehaviour
{
    /// <summary>
    /// Length of a production day, in seconds of active production, used to size the per-wave cap
    /// in GetMaxGainPerDay.
    /// </summary>
    public static readonly float DAY_LIMIT_TIME = 120f; // x sec
    
    public enum Type 
    {
        NONE,
        //Civilian buildings
        CIV_WAREHOUSE,
        CIV_LIVING,
        CIV_FACTORY,
        //Ally buildings
        ALLY_MAIN,
        ALLY_BARRACKS,
        ALLY_DEPO
    }
    
    private EnemyWavesGenerator wavesGenerator;
    private UnitSelector unitSelector;
    private ResourcesManager resourcesManager;
    private BuildingState buildingState;
    private BuildingInfoDisplayer buildingInfoDisplayer;
    private HudTextProvider hudTextProvider;
    private PopupUiHolder popupUiHolder;
    private FastSelectionListPopulator fastSelectionPopulator;
    private GameObject icon;
    private bool gaining;
    private bool gainedThisDay;
    /// <summary>
    /// Wave number last seen by the production loop; -1 ensures the first loop iteration with
    /// production always starts a new day.
    /// </summary>
    private int currentWave = -1;
    
    public Sprite currentIcon;
    
    public Type type;
    /// <summary>
    /// A negative value means unlimited output; zero or more caps resourcesGained, after which the
    /// building is depleted.
    /// </summary>
    public float resourceLimit = -1;
    /// <summary>
    /// Only paid-out production income counts here; the one-off reward from exploring does not.
    /// </summary>
    public float resourcesGained;
    /// <summary>
    /// Rates are per minute; GainMaterials and GainPeople convert them to the amount for one gain
    /// interval.
    /// </summary>
    public float materialsGainPm;
    public float peopleGainPm;
    
    /// <summary>
    /// Fractional income waiting to reach at least 1 before it is paid out.
    /// </summary>
    private float materialsGainPending;
    private float peopleGainPending;
    /// <summary>
    /// Sum of base rates (without the double-production bonus) added this wave, compared with
    /// GetMaxGainPerDay.
    /// </summary>
    private float producedToday;
    private bool canProduceToday;

    private void Awake()
    {
        wavesGenerator = GameObject.Find(Consts.NAME_SPWANER).GetComponent<EnemyWavesGenerator>();
        unitSelector = GameObject.Find(Consts.NAME_UI_HOLDER).GetComponent<UnitSelector>();
        resourcesManager = GameObject.Find(Consts.NAME_GAME).GetComponent<ResourcesManager>();
        popupUiHolder = GameObject.Find(Consts.NAME_MATERIAL_HOLDER).GetComponent<PopupUiHolder>();
        fastSelectionPopulator = GameObject.Find(Consts.NAME_UI_BUILDING_FAST_SELECTION).GetComponent<FastSelectionListPopulator>();
            
        buildingState = GetComponent<BuildingState>();
        buildingInfoDisplayer = GetComponent<BuildingInfoDisplayer>();
        hudTextProvider = GetComponent<HudTextProvider>();
        // The component is added at runtime when missing, so later toast calls never hit a null
        // provider.
        if (hudTextProvider == null)
        {
            hudTextProvider = gameObject.AddComponent<HudTextProvider>();
        }
    }

    /// <summary>
    /// Each type except NONE gets its icon from PopupUiHolder; a value outside the enum throws, so
    /// any new type needs a case here.
    /// </summary>
    public void Start()
    {
        switch (type)
        {
            case Type.NONE:
                break;
            case Type.CIV_WAREHOUSE:
                CreateIcon(popupUiHolder.buildingWarehouse);
                break;
            case Type.CIV_LIVING:
                CreateIcon(popupUiHolder.buildingLiving);
                break;
            case Type.CIV_FACTORY:
                CreateIcon(popupUiHolder.buildingFactory);
                break;
            case Type.ALLY_MAIN:
                CreateIcon(popupUiHolder.buildingMainBase);
                break;
            case Type.ALLY_BARRACKS:
                CreateIcon(popupUiHolder.buildingBarracks);
                break;
            case Type.ALLY_DEPO:
                CreateIcon(popupUiHolder.buildingDepo);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        StartGaining();
    }

    /// <summary>
    /// Called once exploration completes: it awards score (size-based plus a bonus for any special
    /// type), pays the building's stored recruits and resources at once, and then starts
    /// production.
    /// </summary>
    public void OnExplored()
    {
        AppState.Instance.levelStatistics.earnedScore += Consts.BUILDING_PER_SIZE_SCORE * buildingState.size + 
            (type != Type.NONE ? Consts.BUILDING_SPECIAL_SCORE : 0);
        
        // false means this call never hides the production panels; it only opens them if the
        // building is selected and held.
        updateExtraBuildingUI(false);
        GainPeople(buildingState.recruits, false);
        GainMaterials(buildingState.resources, false);
        //fix for warehouses
        if (type == Type.CIV_WAREHOUSE)
        {
            type = Type.NONE;
            Destroy(icon);
            currentIcon = null;
        }
        // Starting the coroutine by name reaches the same method as StartGaining; the gaining flag
        // inside stops a second loop if one is already running.
        StartCoroutine("CalculateResourcesGain");
    }

    /// <summary>
    /// Called on the first ally entering an explored building, and at Start for alwaysCaptured
    /// ones. Ally bases register with the fast-selection list only once, so repeated calls do not
    /// duplicate entries.
    /// </summary>
    public void OnBeginHoldingByAlly()
    {
        switch (type)
        {
            case Type.CIV_FACTORY:
                hudTextProvider.Add(Localization.Get("TOAST_PROD_STARTED"), Color.green, 1);
                break;
            case Type.CIV_LIVING:
                hudTextProvider.Add(Localization.Get("TOAST_RECRUIT_STARTED"), Color.green, 1);
                break;
            case Type.ALLY_MAIN:
            case Type.ALLY_BARRACKS:
            case Type.ALLY_DEPO:
                hudTextProvider.Add(Localization.Get("TOAST_CREATION_AVAILABLE"), Color.green, 1);
                if (!fastSelectionPopulator.buildingsHolded.Contains(gameObject))
                {
                    fastSelectionPopulator.buildingsHolded.Add(gameObject);
                    fastSelectionPopulator.Populate();
                }
                break;
        }
    }

    public void OnFinishHoldingByAlly()
    {
        switch (type)
        {
            case Type.CIV_FACTORY:
                hudTextProvider.Add(Localization.Get("TOAST_PROD_STOPPED"), Color.red, 1);
                break;
            case Type.CIV_LIVING:
                hudTextProvider.Add(Localization.Get("TOAST_RECRUIT_STOPPED"), Color.red, 1);
                break;
            case Type.ALLY_MAIN:
            case Type.ALLY_BARRACKS:
            case Type.ALLY_DEPO:
                hudTextProvider.Add(Localization.Get("TOAST_CREATION_STOPPED"), Color.red, 1);
                fastSelectionPopulator.buildingsHolded.Remove(gameObject);
                fastSelectionPopulator.Populate();
                break;
        }
    }

    public void OnCapturedByEnemy()
    {
        //Nothing yet
    }

    public void OnUnitsChanged()
    {
        StartGaining();
    }

    /// <summary>
    /// Entry point for every change of occupants; it only starts the loop when none is running and
    /// the building may currently produce.
    /// </summary>
    public void StartGaining()
    {
        if (!gaining && buildingCanGain())
        {
            StartCoroutine(CalculateResourcesGain());
        }
    }

    /// <summary>
    /// Production loop: each pass waits one gain interval and ends once buildingCanGain turns
    /// false, for example when the last ally leaves or enemies enter. hasProduction is fixed when
    /// the loop starts, so rate changes during a loop are not seen until it restarts.
    /// </summary>
    private System.Collections.IEnumerator CalculateResourcesGain()
    {
        if (!gaining)
        {
            gaining = true;
            bool hasProduction = peopleGainPm + materialsGainPm > 0;
            while (buildingCanGain())
            {
                //new day
                if (currentWave != wavesGenerator.currentWave && hasProduction)
                {
                    currentWave = wavesGenerator.currentWave;
                    producedToday = 0;
                    canProduceToday = true;
                }
                //can no more get resources - limit reached
                else if (producedToday >= GetMaxGainPerDay() && canProduceToday && hasProduction) 
                {
                    hudTextProvider.Add(Localization.Get("BUILDING_DAY_LIMIT"), Color.red, 1);
                    canProduceToday = false;
                }
                //can get resources
                if (canProduceToday)
                {
                    // Any unit inside with buildingDoubleProductionSpeed doubles this interval's
                    // income, but producedToday still counts base rates, so the cap is reached no
                    // sooner.
                    bool hasDoubleProduction = buildingState.unitsInsideBuilding
                        .Where(x => x.GetComponent<UnitStats>().buildingDoubleProductionSpeed).Any();
                    float peopleIncome = peopleGainPm * (hasDoubleProduction ? 2 : 1);
                    float materialIncome = materialsGainPm * (hasDoubleProduction ? 2 : 1);
                    // The manager's income rates include this building only during the wait below,
                    // so they reflect live production and drop again after each interval.
                    resourcesManager.peopleIncome += peopleIncome;
                    resourcesManager.materialsIncome += materialIncome;
                    GainPeople(peopleIncome, true);
                    GainMaterials(materialIncome, true);
                    producedToday += peopleGainPm + materialsGainPm;
                    yield return new WaitForSeconds(Consts.DEFAULT_SPECIAL_BUILDING_GAIN_SPEED);
                    resourcesManager.peopleIncome -= peopleIncome;
                    resourcesManager.materialsIncome -= materialIncome;
                }
                else
                {
                    yield return new WaitForSeconds(Consts.DEFAULT_SPECIAL_BUILDING_GAIN_SPEED);
                }
            }
            // Depletion is checked only after the loop exits, which happens when buildingCanGain
            // sees the limit reached.
            if (resourcesGained >= resourceLimit && resourceLimit >= 0)
            {
                OnBuildingDepleted();
            }
            gaining = false;
        }
    }

    /// <summary>
    /// Cap per wave equals DAY_LIMIT_TIME seconds of production. Example: with 6 per minute and a
    /// 2-second interval the cap is 6 * 60 = 360, and since producedToday grows by 6 per interval
    /// it is hit after 60 intervals, that is 120 seconds.
    /// </summary>
    private float GetMaxGainPerDay()
    {
        return (peopleGainPm + materialsGainPm) * (DAY_LIMIT_TIME/Consts.DEFAULT_SPECIAL_BUILDING_GAIN_SPEED);
    }

    /// <summary>
    /// &amp;&amp; binds before ||: an alwaysCaptured building gains whenever no enemies are inside,
    /// ignoring occupants and the limit; any other building needs to be explored, have allies and
    /// no enemies inside, and be under a non-negative limit or have none.
    /// </summary>
    private bool buildingCanGain()
    {
        return buildingState.alwaysCaptured && buildingState.enemyUnitsInsideBuilding.Count == 0 ||
               buildingState.explored && buildingState.unitsInsideBuilding.Count > 0 &&
               buildingState.enemyUnitsInsideBuilding.Count == 0 &&
               (resourcesGained < resourceLimit || resourceLimit < 0);
    }

    /// <summary>
    /// The icon is a UI prefab that follows the building; it is reparented under the UI holder and
    /// given a lower depth so it draws behind other widgets.
    /// </summary>
    private void CreateIcon(Sprite sprite)
    {
        icon = (GameObject) Instantiate(popupUiHolder.buildingSpecialInfoPrefab);
        icon.GetComponent<UIFollowTarget>().target = gameObject.transform;
        var image = icon.transform.FindChild("Container")
            .FindChild("BuildingType").GetComponent<UI2DSprite>();
        image.sprite2D = sprite;
        var text = icon.transform.FindChild("Container")
            .FindChild("Name").GetComponent<UILabel>();
        text.text = buildingInfoDisplayer.GetBuildingName(type);
        icon.transform.parent = GameObject.Find(Consts.NAME_UI_HOLDER).transform;
        icon.transform.localScale = new Vector3(1, 1, 1);
        image.depth = -10;
        text.depth = -10;

        currentIcon = sprite;
    }

    /// <summary>
    /// With extractFromResources the value is a per-minute rate scaled to one interval and paid out
    /// only once the pending sum reaches 1. Example: 15 per minute with a 2-second interval adds
    /// 0.5 per call, so 1.0 is paid every second call. Without it the whole value is paid
    /// immediately and not counted against resourceLimit.
    /// </summary>
    private void GainMaterials(float value, bool extractFromResources)
    {
        if (value > 0)
        {
            if (extractFromResources)
            {
                materialsGainPending += value * (Consts.DEFAULT_SPECIAL_BUILDING_GAIN_SPEED / 60f);
                if (materialsGainPending >= 1)
                {
                    resourcesManager.materials += materialsGainPending;
                    resourcesGained += materialsGainPending;
                    var p = PoolManager.Pools["Particles"].Spawn(PoolManager.Pools["Particles"]
                        .prefabs["ResourceVulcanMaterial"].transform, transform.position, transform.localRotation);
                    // The pooled particle is despawned after its own duration, so each payout
                    // plays one effect and returns it to the pool.
                    PoolManager.Pools["Particles"].Despawn(p, p.particleSystem.duration);
                    materialsGainPending = 0;
                }
            }
            else
            {
                resourcesManager.materials += value;
                var p = PoolManager.Pools["Particles"].Spawn(PoolManager.Pools["Particles"]
                    .prefabs["ResourceVulcanMaterial"].transform, transform.position, transform.localRotation);
                PoolManager.Pools["Particles"].Despawn(p, p.particleSystem.duration);
            }
        }
    }

    /// <summary>
    /// Same accrual rules as GainMaterials, applied to people and the people particle effect.
    /// </summary>
    private void GainPeople(float value, bool extractFromResources)
    {
        if (value > 0)
        {

            if (extractFromResources)
            {
                peopleGainPending += value * (Consts.DEFAULT_SPECIAL_BUILDING_GAIN_SPEED / 60f);
                if (peopleGainPending >= 1)
                {
                    resourcesManager.people += peopleGainPending;
                    resourcesGained += peopleGainPending;
                    var p = PoolManager.Pools["Particles"].Spawn(PoolManager.Pools["Particles"]
                        .prefabs["ResourceVulcanPeople"].transform, transform.position, transform.localRotation);
                    PoolManager.Pools["Particles"].Despawn(p, p.particleSystem.duration);
                    peopleGainPending = 0;
                }
            }
            else
            {
                resourcesManager.people += value;
                var p = PoolManager.Pools["Particles"].Spawn(
                    PoolManager.Pools["Particles"].prefabs["ResourceVulcanPeople"].transform, transform.position,
                    transform.localRotation);
                PoolManager.Pools["Particles"].Despawn(p, p.particleSystem.duration);
            }
        }
    }

    /// <summary>
    /// Turns the building into a plain one: with resourceLimit and resourcesGained both 0,
    /// buildingCanGain no longer passes for a building that is not alwaysCaptured, so production
    /// never restarts.
    /// </summary>
    private void OnBuildingDepleted()
    {
        type = Type.NONE;
        hudTextProvider.Add(Localization.Get("BUILDING_DEPLETED"), Color.red, 1);
        materialsGainPm = 0;
        peopleGainPm = 0;
        resourceLimit = 0;
        resourcesGained = 0;
        Destroy(icon);
        currentIcon = null;
    }

    private void OnSelect()
    {
        updateExtraBuildingUI(false);
    }

    private void OnDeselect()
    {
        updateExtraBuildingUI(true);
    }

    /// <summary>
    /// Opens the matching production list only for a selected, explored building with allies and no
    /// enemies inside. Otherwise, when forceHide is set, the panel for its type is closed. The
    /// populator's action string names CreateUnit or CreateVehicle below.
    /// </summary>
    private void updateExtraBuildingUI(bool forceHide)
    {
        if (buildingState.selected &&
            buildingState.explored &&
            buildingState.unitsInsideBuilding.Count > 0 &&
            buildingState.enemyUnitsInsideBuilding.Count == 0)
        {
            switch (type)
            {
                case Type.ALLY_MAIN:
                    popupUiHolder.productionInfantryUi.SetActive(true);
                    ProductionListInfoPopulator populatorInfantry =
                        popupUiHolder.productionInfantryUi.gameObject.GetComponent<ProductionListInfoPopulator>();
                    populatorInfantry.target = gameObject;
                    populatorInfantry.action = "CreateUnit";
                    // The main base offers only the infantry prefab named "Civilian".
                    populatorInfantry.units = popupUiHolder.allUnitsHolder.infantry
                        .Where(x2 => x2.name == "Civilian").Select(x => x.transform).ToList();
                    populatorInfantry.Populate();
                    break;
                case Type.ALLY_BARRACKS:
                    popupUiHolder.productionInfantryUi.SetActive(true);
                    ProductionListInfoPopulator populatorBarracks =
                        popupUiHolder.productionInfantryUi.gameObject.GetComponent<ProductionListInfoPopulator>();
                    populatorBarracks.target = gameObject;
                    populatorBarracks.action = "CreateUnit";
                    // Each selected name must match an infantry prefab, otherwise First throws.
                    populatorBarracks.units = AppState.Instance.settings.selectedUnitsNames
                        .Select(x => popupUiHolder.allUnitsHolder.infantry.Where(x2 => x2.name == x).First().transform)
                        .ToList();
                    populatorBarracks.Populate();
                    break;
                case Type.ALLY_DEPO:
                    popupUiHolder.productionVehicleUi.SetActive(true);
                    ProductionListInfoPopulator populatorDepo =
                        popupUiHolder.productionVehicleUi.gameObject.GetComponent<ProductionListInfoPopulator>();
                    populatorDepo.target = gameObject;
                    populatorDepo.action = "CreateVehicle";
                    populatorDepo.units = AppState.Instance.settings.selectedVehicleUnitsNames
                        .Select(x => popupUiHolder.allUnitsHolder.vehicle.Where(x2 => x2.name == x).First().transform)
                        .ToList();
                    populatorDepo.Populate();
                    break;
            }
        }
        else if (forceHide)
        {
            switch (type)
            {
                case Type.ALLY_MAIN:
                case Type.ALLY_BARRACKS:
                    popupUiHolder.productionInfantryUi.SetActive(false);
                    break;
                case Type.ALLY_DEPO:
                    popupUiHolder.productionVehicleUi.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Spawns the chosen unit from the units pool near the building, sets its starting rank when
    /// the rank booster applies, charges its mineralsConsumed against materials and selects it.
    /// </summary>
    private void CreateUnit(string id)
    {
        Transform t = PoolManager.Pools[Consts.POOL_UNITS].Spawn(id, 
            FindPositionAround(20.0f) + 2 * Vector3.up, Quaternion.identity);
        if (AppState.Instance.appliedBoosters.Contains(Consts.POWER_UP_RANK))
        {
            UnitStats stats = t.GetComponent<UnitStats>();
            if (stats.affectedByBoosts && AppState.Instance.appliedBoosters.Contains(Consts.POWER_UP_RANK))
            {
                stats.rank = Consts.POWER_UP_RANK_BEGIN;
            }
        }   
        resourcesManager.materials -= t.GetComponent<UnitStats>().mineralsConsumed;
        unitSelector.SelectGameObject(t.gameObject);       
    }

    private void CreateVehicle(string id)
    {
        // Vehicles spawn higher above the sampled point than infantry (5 units instead of 2).
        Transform t = PoolManager.Pools[Consts.POOL_UNITS].Spawn(id, 
            FindPositionAround(20.0f) + 5 * Vector3.up, Quaternion.identity);
        if (AppState.Instance.appliedBoosters.Contains(Consts.POWER_UP_RANK))
        {
            UnitStats stats = t.GetComponent<UnitStats>();
            if (stats.affectedByBoosts && AppState.Instance.appliedBoosters.Contains(Consts.POWER_UP_RANK))
            {
                stats.rank = Consts.POWER_UP_RANK_BEGIN;
            }
        }    
        resourcesManager.materials -= t.GetComponent<UnitStats>().mineralsConsumed;
        unitSelector.SelectGameObject(t.gameObject);       
    }

    /// <summary>
    /// Picks a random horizontal offset within radius and snaps it to the nearest road or ground
    /// nav mesh point within the same radius; if none is found, the building's own position is
    /// used.
    /// </summary>
    private Vector3 FindPositionAround(float radius)
    {
        NavMeshHit hit;
        if (NavMesh.SamplePosition(transform.position + UnityEngine.Random.insideUnitSphere.ZeroCoordinateY() * radius,
            out hit, radius, Consts.NAV_MESH_ROAD_LAYER_MASK | Consts.NAV_MESH_GROUND_LAYER_MASK))
        {
            return hit.position;
        }
        else
        {
            return transform.position;
        }
    }
}

/*
 * Tracks allied and enemy units inside a building and turns that into exploration, enemy capture,
 * unit bonuses and the building's material. Update refreshes the counts each frame, picks the
 * material and starts an explore or capture coroutine when its conditions first hold; each
 * coroutine owns a progress bar and aborts when occupancy changes. Both coroutines share
 * progressNow against progressTotal. Enter and exit events update the unit sets, re-apply armor
 * and range bonuses, report occupancy to HiveMind and notify BuildingSpecialType. Losing an
 * alwaysCaptured building to a completed capture ends the game through WinLostScript.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuildingState : MonoBehaviour
{
    /// <summary>
    /// Progress needed per unit of size: a size 3 building needs 150 progress to explore or
    /// capture.
    /// </summary>
    public static readonly int PROGRESS_MULT = 50;

    public int resources;
    public int recruits;
    public int defence;
    public int size;
    public int enemyCount;
    
    /// <summary>
    /// alwaysCaptured marks a building held by the player from the start; it can only be captured,
    /// not explored, and losing it loses the game.
    /// </summary>
    public bool explored;
    public bool alwaysCaptured;
    public bool selected;
    [HideInInspector]
    public bool stateExploring;
    [HideInInspector]
    public bool stateCapturing;
    public float captureMultiplier = 1f;
    
    [HideInInspector]
    public HashSet<GameObject> unitsInsideBuilding = new HashSet<GameObject>();
    [HideInInspector]
    public HashSet<GameObject> enemyUnitsInsideBuilding = new HashSet<GameObject>();
    
    /// <summary>
    /// Per-frame copies of the set sizes, read by updateMaterial.
    /// </summary>
    [HideInInspector]
    public int unitsInsideBuildingCount;
    [HideInInspector]
    public int enemyInsideBuildingCount;
    private WinLostScript winLost;
    private BuildingMaterialHolder materialHolder;
    private PopupUiHolder popupUiHolder;
    private BuildingSpecialType buildingSpecialType;
    private HiveMind hiveMind;
    private GameObject progressBar;
    private GameObject captureProgressBar;
    private float progressTotal;
    [HideInInspector]
    public float progressNow;
    private EnemyWavesGenerator enemyGenerator;
    private GameObject underAttackLabel;

    private void Awake()
    {
        enemyGenerator = GameObject.Find(Consts.NAME_SPWANER).GetComponent<EnemyWavesGenerator>();
        materialHolder = GameObject.Find(Consts.NAME_MATERIAL_HOLDER).GetComponent<BuildingMaterialHolder>();
        popupUiHolder = GameObject.Find(Consts.NAME_MATERIAL_HOLDER).GetComponent<PopupUiHolder>();
        hiveMind = GameObject.Find(Consts.NAME_GAME).GetComponent<HiveMind>();
        winLost = GameObject.Find(Consts.NAME_GAME).GetComponent<WinLostScript>();
        underAttackLabel = GameObject.Find(Consts.NAME_UI_HOLDER).transform
            .FindChild("UIHolder")
            .FindChild("BaseUnderAttackLabel").gameObject;

        buildingSpecialType = GetComponent<BuildingSpecialType>();
        // Computed once from size, so size must be set before Awake.
        progressTotal = PROGRESS_MULT * size;
    }

    /// <summary>
    /// Buildings held from the start begin producing and announce holding immediately, since unit
    /// events skip those calls for them.
    /// </summary>
    private void Start()
    {
        if (alwaysCaptured)
        {
            buildingSpecialType.StartGaining();
            buildingSpecialType.OnBeginHoldingByAlly();
        }
    }

    private void Update()
    {
        unitsInsideBuildingCount = unitsInsideBuilding.Count;
        enemyInsideBuildingCount = enemyUnitsInsideBuilding.Count;
        
        updateMaterial();
        CheckCapturing();
        CheckExploring();
    }

    private void CheckCapturing()
    {
        // Capture starts only for an alwaysCaptured building with enemies inside and no allies;
        // stateCapturing keeps it from starting again each frame.
        if (alwaysCaptured && !stateCapturing && unitsInsideBuilding.Count == 0 && enemyUnitsInsideBuilding.Count > 0)
        {
            captureProgressBar = (GameObject) Instantiate(popupUiHolder.actionCaptureProgressPrefab);
            captureProgressBar.GetComponent<UIFollowTarget>().target = transform;
            var label = captureProgressBar.transform.FindChild(PopupUiHolder.CHILD_LABEL_NAME).gameObject;
            var slider = captureProgressBar.transform.FindChild(PopupUiHolder.CHILD_PROGRESS_NAME).gameObject;
            UILabel labelText = label.GetComponent<UILabel>();
            labelText.text = Localization.Get("BUILDING_STATUS_CAPTURING");
            labelText.depth = -9;
            StartCoroutine("updateCaptureProgress", slider.GetComponent<UIProgressBar>());
        }
    }

    private void CheckExploring()
    {
        // Exploration starts when allies alone occupy an unexplored building; stateExploring keeps
        // it from restarting each frame.
        if (!stateExploring && !explored && unitsInsideBuilding.Count > 0 && enemyUnitsInsideBuilding.Count == 0)
        {
            progressBar = (GameObject) Instantiate(popupUiHolder.actionProgressPrefab);
            progressBar.GetComponent<UIFollowTarget>().target = transform;
            var label = progressBar.transform.FindChild(PopupUiHolder.CHILD_LABEL_NAME).gameObject;
            var slider = progressBar.transform.FindChild(PopupUiHolder.CHILD_PROGRESS_NAME).gameObject;
            UILabel labelText = label.GetComponent<UILabel>();
            labelText.depth = -9;
            StartCoroutine(updateExploreProgress(slider.GetComponent<UIProgressBar>(), labelText));
        }
    }

    public void OnUnitEnter(GameObject unit)
    {
        // Hidden defenders spawn only on the first entry before any exploration progress; zeroing
        // enemyCount makes this happen at most once.
        if (!explored && progressNow == 0 && unitsInsideBuilding.Count == 0)
        {
            enemyGenerator.SpawnRoamers(transform.position, enemyCount);
            enemyCount = 0;
        }
        unitsInsideBuilding.Add(unit);
        updateBuildingSpecialUnits();
        updateHive();
        // The holding notice fires only when the first ally enters an explored building.
        if (explored && unitsInsideBuilding.Count == 1 && !alwaysCaptured)
        {
            buildingSpecialType.OnBeginHoldingByAlly();
        }
        applyStatesToInsideUnits();
    }

    public void OnUnitExit(GameObject unit)
    {
        // Removing the leaver's bonuses first and re-applying afterwards lets the remaining units'
        // armor be recomputed for the new count.
        var wasOccupied = unitsInsideBuilding.Count > 0;
        removeStatesFromLeavingUnit(unit);
        unitsInsideBuilding.Remove(unit);
        updateBuildingSpecialUnits();
        updateHive();
        if (wasOccupied && explored && unitsInsideBuilding.Count == 0 && !alwaysCaptured)
        {
            buildingSpecialType.OnFinishHoldingByAlly();
        }
        applyStatesToInsideUnits();
    }

    public void OnEnemyUnitEnter(GameObject unit)
    {
        enemyUnitsInsideBuilding.Add(unit);
        updateBuildingSpecialUnits();
        updateHive();
    }
    
    public void OnEnemyUnitExit(GameObject unit)
    {
        enemyUnitsInsideBuilding.Remove(unit);
        updateBuildingSpecialUnits();
        updateHive();
    }

    private void OnSelect()
    {
        selected = true;
    }

    private void OnDeselect()
    {
        selected = false;
    }

    /// <summary>
    /// Each tick adds DISCRETE_STEP_LENGTH * captureMultiplier, doubled by any fastCapturer, times
    /// count^0.33; eight units give about 1.99 times the speed of one. If allies leave or enemies
    /// enter, the bar is destroyed but progressNow is kept, so a later attempt resumes.
    /// </summary>
    private IEnumerator updateExploreProgress(UIProgressBar slider, UILabel label)
    {
        stateExploring = true;
        slider.value = 0;
        while (stateExploring && progressNow < progressTotal)
        {
            if (unitsInsideBuilding.Count == 0 || enemyUnitsInsideBuilding.Count > 0)
            {
                Destroy(progressBar);
                stateExploring = false;
            }
            else
            {
                bool hasFastCapturer = unitsInsideBuilding.Where(x => x.GetComponent<UnitStats>().fastCapturer).Any();
                var unitsInBuildingMult = Mathf.Pow(unitsInsideBuilding.Count, 0.33f);
                float step = Consts.DISCRETE_STEP_LENGTH * captureMultiplier * 
                    (hasFastCapturer ? 2f : 1f) * unitsInBuildingMult;
                progressNow += step;
                slider.value = progressNow / progressTotal;
                // Remaining time shown on the bar: remaining progress divided by the current step
                // gives ticks, times the tick length gives seconds.
                var secondsLeft = (progressTotal - progressNow) / step * Consts.DISCRETE_STEP_LENGTH;
                label.text = secondsLeft.ToTimeString(); 
                yield return new WaitForSeconds(Consts.DISCRETE_STEP_LENGTH);
            }
        }
        // stateExploring is still true only if the loop ended by reaching progressTotal, not by an
        // abort.
        if (stateExploring)
        {
            explored = true;
            updateMaterial();
            progressNow = 0;
            Destroy(progressBar);
            stateExploring = false;
            applyStatesToInsideUnits();
            updateBuildingSpecialExplored();
            if (selected)
            {
                GetComponent<BuildingInfoDisplayer>().OnExplored();
            }
            buildingSpecialType.OnBeginHoldingByAlly();
            AppState.Instance.levelStatistics.buildingsExplored++;
        }
    }

    /// <summary>
    /// Enemy capture of an alwaysCaptured building progresses without per-unit scaling. progressNow
    /// is reset whether the capture completes or is interrupted, so an interrupted capture starts
    /// over.
    /// </summary>
    private IEnumerator updateCaptureProgress(UISlider slider)
    {
        stateCapturing = true;
        underAttackLabel.SetActive(true);
        slider.value = 0;
        while (progressNow < progressTotal && stateCapturing)
        {
            if (enemyUnitsInsideBuilding.Count == 0 || unitsInsideBuilding.Count > 0)
            {
                Destroy(captureProgressBar);
                stateCapturing = false;
            }
            else
            {
                float step = Consts.DISCRETE_STEP_LENGTH * captureMultiplier;
                progressNow += step;
                slider.value = progressNow / progressTotal;
                yield return new WaitForSeconds(Consts.DISCRETE_STEP_LENGTH);
            }
        }
        underAttackLabel.SetActive(false);
        progressNow = 0;
        if (stateCapturing)
        {
            updateMaterial();
            Destroy(captureProgressBar);
            stateCapturing = false;
            alwaysCaptured = false;
            updateBuildingSpecialCaptured();
            buildingSpecialType.OnFinishHoldingByAlly();
            winLost.DoLost();
        }
    }

    private void applyStatesToInsideUnits()
    {
        foreach (GameObject unit in unitsInsideBuilding)
        {
            applyStatesToInsideUnit(unit);
        }
    }

    /// <summary>
    /// Units with buildingNoBonuses get nothing; unexplored buildings give bonuses only to units
    /// flagged buildingBonusUnexplored.
    /// </summary>
    private void applyStatesToInsideUnit(GameObject unit)
    {
        UnitStats s = unit.GetComponent<UnitStats>();
        if (!s.buildingNoBonuses)
        {
            if (explored || !explored && s.buildingBonusUnexplored)
            {
                addBonusesToStats(s);
            }
        }
    }

    /// <summary>
    /// Armor bonus shrinks as the building fills: defence 12 with three units gives 12 / 1.2^2 ≈
    /// 8.33 each. Range bonus is size, or four times size for units with buildingBonusToDistance.
    /// </summary>
    private void addBonusesToStats(UnitStats stats)
    {
        stats.additionalArmor = defence/Mathf
            .Pow(1.2f, unitsInsideBuilding.Count() - 1);
        stats.weapon.additionalDistance = size + (stats.buildingBonusToDistance ? size * 3 : 0);
    }

    private void removeStatesFromLeavingUnit(GameObject unit)
    {
        var stats = unit.GetComponent<UnitStats>();
        stats.additionalArmor = 0;
        stats.weapon.additionalDistance = 0;
    }

    /// <summary>
    /// Branch order sets the priority: selection wins, then held-from-start, unexplored, explored
    /// and empty, enemy presence or hidden defenders, and finally allied occupation.
    /// </summary>
    public void updateMaterial()
    {
        if (selected)
        {
            gameObject.renderer.material = materialHolder.selected;
        }
        else if (alwaysCaptured)
        {
            gameObject.renderer.material = materialHolder.exploredAllied;
        }
        else if (!explored && enemyInsideBuildingCount == 0 && enemyCount == 0)
        {
            gameObject.renderer.material = materialHolder.unexplored;
        }
        else if (explored && enemyInsideBuildingCount == 0 && unitsInsideBuildingCount == 0)
        {
            gameObject.renderer.material = materialHolder.exploredEmpty;
        }
        else if (enemyInsideBuildingCount > 0 || (!explored && enemyCount > 0))
        {
            gameObject.renderer.material = materialHolder.exploredEnemy;
        }
        else if (unitsInsideBuilding.Count > 0)
        {
            gameObject.renderer.material = materialHolder.exploredAllied;
        }
    }

    private void updateBuildingSpecialUnits()
    {
        if (buildingSpecialType != null)
        {
            buildingSpecialType.OnUnitsChanged();
        }
    }
    private void updateBuildingSpecialExplored()
    {
        if (buildingSpecialType != null)
        {
            buildingSpecialType.OnExplored();
        }
    }
    
    private void updateBuildingSpecialCaptured()
    {
        if (buildingSpecialType != null)
        {
            buildingSpecialType.OnCapturedByEnemy();
        }
    }
    
    /// <summary>
    /// HiveMind receives the building as a point while any ally is inside and has it removed once
    /// the building is empty.
    /// </summary>
    private void updateHive()
    {
        if (unitsInsideBuilding.Count == 0)
        {
            hiveMind.unreportPointToHive(gameObject);
        }
        else if (unitsInsideBuilding.Count > 0)
        {
            hiveMind.reportPointToHive(gameObject);
        }
    }
}

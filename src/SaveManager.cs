/*
 * Captures the running level into a SavedState that is handed to AppState, and later rebuilds a
 * scene from AppState.Instance.fastSave. DoSave fills the state in this order: app state,
 * resources, buildings, spawner, units. DoSceneRestore runs the matching restores in the same
 * order. Buildings are paired purely by child index under the root object Level, and units by the
 * name on their UnitStats, so both rely on the same scene layout and prefab sets on both sides.
 * Resources are read from and written to a ResourcesManager on this same object.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class SaveManager : MonoBehaviour {

    public void DoSave() {
        var state = new SavedState();

        PersistAppState(state);
        PersistResources(state);
        PersistBuildings(state);
        PersistSpawner(state);
        PersistUnits(state);

        AppState.Instance.PersistSaved(state);
    }

    private void PersistAppState(SavedState state) {
        state.currentLevel = AppState.Instance.currentLevel.sceneName;
        state.currentLevelDifficulty = AppState.Instance.currentLevelDifficulty;
        state.levelStatistics = AppState.Instance.levelStatistics;
        state.appliedBoosters = AppState.Instance.appliedBoosters;
    }

    private void PersistResources(SavedState state) {
        var manager = GetComponent<ResourcesManager>();
        state.people = manager.people;
        state.resources = manager.materials;
    }

    private void PersistSpawner(SavedState state) {
        var spawner = GameObject.Find(Consts.NAME_SPWANER).GetComponent<EnemyWavesGenerator>();
        state.waveCount = spawner.currentWave;
    }

    private void PersistBuildings(SavedState state) {
        var levelHolder = GameObject.Find("/Level");
        var savedBuildings = new List<SavedState.SavedBuildingState>();
        // Every child of Level is read with both BuildingState and BuildingSpecialType used
        // unchecked, so each child needs both components. Index i records the child position the
        // entry came from.
        for(int i = 0; i < levelHolder.transform.childCount; i++) {
            var building = levelHolder.transform.GetChild(i);
            var savedBuilding = new SavedState.SavedBuildingState();
            var buildingScript = building.GetComponent<BuildingState>();
            var buildingSpecielScript = building.GetComponent<BuildingSpecialType>();
            savedBuilding.index = i;
            savedBuilding.alwaysCaptured = buildingScript.alwaysCaptured;
            savedBuilding.enemyCount = buildingScript.enemyCount;
            savedBuilding.explored = buildingScript.explored;
            savedBuilding.recruits = buildingScript.recruits;
            savedBuilding.resources = buildingScript.resources;
            savedBuilding.progress = buildingScript.progressNow;
            savedBuilding.resourceLimit = buildingSpecielScript.resourceLimit;
            savedBuilding.resourcesGained = buildingSpecielScript.resourcesGained;
            savedBuilding.type = buildingSpecielScript.type;
            savedBuildings.Add(savedBuilding);
        }
        state.buildings = savedBuildings;
    }

    private void PersistUnits(SavedState state) {
        // Only UnitStats under the child named Pool are saved, and GetComponentsInChildren skips
        // inactive objects by default.
        var unitsHolder = transform.FindChild("Pool");
        var allUnits = unitsHolder.GetComponentsInChildren<UnitStats>();
        var units = new List<SavedState.SavedUnitState>();
        allUnits.ForEach(x => {
            var unit = new SavedState.SavedUnitState();
            unit.name = x.name;
            unit.health = x.health;
            unit.rank = x.rank;
            unit.position = x.transform.position;
            unit.rotation = x.transform.rotation;
            // This flag decides on restore whether the unit is spawned into the enemy pool or the
            // unit pool.
            unit.enemy = x.creepLevelUp;
            units.Add(unit);
        });
        state.units = units;
    }

    public void DoSceneRestore() {
        var state = AppState.Instance.fastSave;
        RestoreAppState(state);
        RestoreResources(state);
        RestoreBuildings(state);
        RestoreSpawner(state);
        RestoreUnits(state);
    }

    private void RestoreResources(SavedState state) {
        var manager = GetComponent<ResourcesManager>();
        manager.people = state.people;
        manager.materials = state.resources;
    }

    private void RestoreAppState(SavedState state) {
        var levelHolder = GameObject.Find("/BaseElementsUnitsHolder").GetComponent<AllLevelsHolder>();
        // First throws if no level in the holder has the saved scene name.
        AppState.Instance.currentLevel = levelHolder.levels.Where(x => x.sceneName == state.currentLevel).First();
        AppState.Instance.currentLevelDifficulty = state.currentLevelDifficulty;
        AppState.Instance.levelStatistics = state.levelStatistics;
        AppState.Instance.appliedBoosters = state.appliedBoosters;
    }

    private void RestoreBuildings(SavedState state) {
        var levelHolder = GameObject.Find("/Level");
        // Stops at whichever is shorter, the saved list or the scene's children; any extra
        // children keep their scene values. The saved index field is not read here, so entries are
        // paired by position alone.
        for(int i = 0; i < levelHolder.transform.childCount; i++) {
            if (i >= state.buildings.Count) {
                return;
            }
            var building = levelHolder.transform.GetChild(i);
            var savedBuilding = state.buildings[i];
            var buildingScript = building.GetComponent<BuildingState>();
            var buildingSpecielScript = building.GetComponent<BuildingSpecialType>();
            buildingScript.alwaysCaptured = savedBuilding.alwaysCaptured;
            buildingScript.enemyCount = savedBuilding.enemyCount;
            buildingScript.explored = savedBuilding.explored;
            buildingScript.recruits = savedBuilding.recruits;
            buildingScript.resources = savedBuilding.resources;
            buildingScript.progressNow = savedBuilding.progress;
            buildingSpecielScript.resourceLimit = savedBuilding.resourceLimit;
            buildingSpecielScript.resourcesGained = savedBuilding.resourcesGained;
            buildingSpecielScript.type = savedBuilding.type;
        }
    }

    private void RestoreSpawner(SavedState state) {
        var spawner = GameObject.Find(Consts.NAME_SPWANER).GetComponent<EnemyWavesGenerator>();
        // Restored one lower than saved: a save at wave 5 leaves currentWave at 4.
        spawner.currentWave = state.waveCount - 1;
    }

    private void RestoreUnits(SavedState state) {
        // Predefined allies are removed at once, before their spawners' first Update, so they are not
        // present alongside the restored units.
        DestroyImmediate(GameObject.Find("/PreDefinedAllies"));
        var unitsHolder = GameObject.Find("/BaseElementsUnitsHolder").GetComponent<AllUnitsHolder>();
        var units = new List<SavedState.SavedUnitState>();
        state.units.ForEach(x => {
            // Takes the first prefab across infantry, vehicle and enemies whose UnitStats name
            // equals the saved name, and First throws if none matches. Union also drops duplicate
            // entries.
            var prefab = unitsHolder.infantry.Union(unitsHolder.vehicle).Union(unitsHolder.enemies).Where(gameObj => gameObj.GetComponent<UnitStats>().name == x.name).First();
            GameObject unit = null;
            if (x.enemy) {
                unit = PathologicalGames.PoolManager.Pools[Consts.POOL_ENEMIES].Spawn(prefab.transform, x.position, x.rotation).gameObject;
                var hiveUnit = unit.GetComponent<HiveUnit>();
                if (hiveUnit != null) {
                    // Restored enemies that have a HiveUnit are set to roam within a radius of 50
                    // around their saved position.
                    hiveUnit.behaviour = HiveUnit.HiveBehaviour.ROAMING_TERRITORY;
                    hiveUnit.destination = x.position;
                    hiveUnit.roamRadius = 50;
                }
            } else {
                unit = PathologicalGames.PoolManager.Pools[Consts.POOL_UNITS].Spawn(prefab.transform, x.position, x.rotation).gameObject;
            }
            var unitStats = unit.GetComponent<UnitStats>();
            // Rank and health are set after Spawn, so they override whatever values the pooled
            // instance came with.
            unitStats.rank = x.rank;
            unitStats.health = x.health;
        });
        // This replaces the saved unit list with an empty one, so a second restore from the same
        // state spawns no units.
        state.units = units;
    }

}

/*
 * When enabled, shows a no-stats label if nothing is recorded. Otherwise it destroys the old rows,
 * builds one statistics row per distinct scene in the saved stats and repositions the grid.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelStatisticsListPopulator : MonoBehaviour {
	
	public GameObject listElementPrefab;
	public AllLevelsHolder allLevelsHolder;
	
	public UIGrid grid;
	public GameObject noStatsLabel;
	
	private List<GameObject> items = new List<GameObject>();
	
	void OnEnable(){
		if(!AppState.Instance.settings.allStats.Any()){
			noStatsLabel.SetActive(true);
		}else{
			noStatsLabel.SetActive(false);
			items.ForEach(x=>{
				x.SetActive(false);
				Destroy(x);
			});
			
			items.Clear();
			
			// Records for the demo scene are skipped, and Distinct turns several matches on one
			// level into a single row; if only demo records exist, neither rows nor the label
			// appear.
			AppState.Instance.settings.allStats.Where(x=>x.sceneName!="The Demo Fight").Select(x=>x.sceneName).Distinct().ForEach(x=>{
				var obj = (GameObject)Instantiate(listElementPrefab);
				obj.transform.parent = grid.transform;
				// Rows copy the grid's own scale rather than 1.
				obj.transform.localScale = grid.transform.localScale;
				
				var populator = obj.GetComponent<LevelStatisticsPopulator>();
				populator.levelSceneId = x;
				populator.allLevelsHolder = allLevelsHolder;
				populator.Populate();
				
				items.Add(obj);
			});
		}
		
		grid.Reposition();
	}
}

/*
 * A quick-pick slot for one building: SetTarget stores the object and fills the icon and name from
 * its components, and a click centers the camera on it and selects it.
 */
using UnityEngine;

public class BuildingFastSelection : MonoBehaviour
{

	private GameObject target;
	public CameraMapMover camera;
	public UnitSelector selector;

	public UI2DSprite buildingIcon;
	public UILabel buildingName;
	
	public void SetTarget(GameObject target){
		this.target=target;
		PopulateCurrentTarget();
	}
	
	private void PopulateCurrentTarget(){
		// The target needs both components, and its name is looked up by its special type.
		var building=target.GetComponent<BuildingInfoDisplayer>();
		var specialType=target.GetComponent<BuildingSpecialType>();
		buildingIcon.sprite2D=specialType.currentIcon;
		buildingName.text=building.GetBuildingName(specialType.type);
	}
	
	private void OnClick()
	{
		camera.CenterOnTarget(target.transform);
		selector.SelectGameObject(target);
	}
}

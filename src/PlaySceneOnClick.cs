/*
 * On click, loads the scene named in sceneName.
 */
using UnityEngine;

public class PlaySceneOnClick : MonoBehaviour {

	public string sceneName;
	
	private void OnClick(){
		Application.LoadLevel(sceneName);
	}
	
}

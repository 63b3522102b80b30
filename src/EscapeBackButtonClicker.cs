/*
 * Maps the Escape key either to an OnClick message on this object, with no receiver required, or
 * to quitting the application.
 */
using System;
using UnityEngine;

public class EscapeBackButtonClicker : MonoBehaviour {

	public Action action;

	void Update(){
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(action==Action.DO_CLICK){
				SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
			}else if(action==Action.QUIT){
				Application.Quit();
			}
		}
	}
	
	public enum Action{
		DO_CLICK,QUIT
	}
}

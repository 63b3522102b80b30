/*
 * On OnClick, sends the configured message to the target, with eventValue as its argument when
 * that is non-null.
 */
using UnityEngine;

public class ClickMover : MonoBehaviour
{
	public GameObject target;
	public string eventName = "OnClick";
	public string eventValue;

	public void OnClick()
	{
		if (target != null)
		{
			if (eventValue != null)
			{
				// DontRequireReceiver means a target with no matching method gets no error.
				target.SendMessage(eventName,eventValue,SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				target.SendMessage(eventName, SendMessageOptions.DontRequireReceiver);
			}
		} 
	}

}

// Stand-in for the Android Native plug-in's rate-us popup (not the real dialog): stays open until the host answers it.
using UnityEngine;

public enum AndroidDialogResult { RATED, REMIND, DECLINED }

public class AndroidRateUsPopUp : EventDispatcher {
	/// <summary>The popup open now (null when none), for the host to answer.</summary>
	public static AndroidRateUsPopUp current;
	public string title, message, url;

	public static AndroidRateUsPopUp Create(string title, string message, string url) {
		var popup = new GameObject("AndroidRateUsPopUp").AddComponent<AndroidRateUsPopUp>();
		popup.title = title; popup.message = message; popup.url = url;
		return current = popup;
	}

	/// <summary>Host call: the player presses a button; "complete" is dispatched with the result and the popup closes.</summary>
	public void Answer(AndroidDialogResult result) {
		if (current == this) current = null;
		dispatch("complete", result);
		Destroy(gameObject);
	}
}

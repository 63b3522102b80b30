// Stand-in for the NGUI library (not the real one): UICamera, the event delivery (host call only).
using UnityEngine;

public static class UICamera {
	/// <summary>Host call: delivers a click as NGUI would. Sends "OnClick" to the target when it is
	/// active in the hierarchy and not a disabled UIButton; returns whether it was delivered.</summary>
	public static bool Click(GameObject target) {
		if (target == null || !target.activeInHierarchy) return false;
		UIButton b = target.GetComponent<UIButton>();
		if (b != null && !b.isEnabled) return false;
		target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

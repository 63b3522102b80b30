// Stand-in for the NGUI library (not the real one): UIProgressBar and UISlider.
using UnityEngine;

/// <summary>A bar filled to value, kept within 0..1.</summary>
public class UIProgressBar : MonoBehaviour {
	[SerializeField] float mValue = 1f;

	public float value {
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

/// <summary>A progress bar the player drags; the scripts read its value each frame, a host sets it.</summary>
public class UISlider : UIProgressBar {
}

// Stand-in for the NGUI library (not the real one): UIWidget, UILabel and UI2DSprite.
using UnityEngine;

/// <summary>A drawn UI element: its tint and its draw order.</summary>
public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
	public int depth;
}

/// <summary>A text widget; the host reads what it shows from text.</summary>
public class UILabel : UIWidget {
	public string text = "";
}

/// <summary>A widget drawing one engine sprite.</summary>
public class UI2DSprite : UIWidget {
	public Sprite sprite2D;
}

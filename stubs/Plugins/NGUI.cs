// Stands in for NGUI, the menu toolkit: only the widget properties the game sets and reads.
using UnityEngine;

// What the widgets share: a tint whose alpha the game fades.
public class UIWidget : MonoBehaviour {
	public Color color = new Color(1f, 1f, 1f, 1f);
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget {
	public string text = string.Empty;
}

public class UISlicedSprite : UIWidget {
	public enum Type { Sliced, Tiled }
	public virtual Type type { get { return Type.Sliced; } }
}

public class UITexture : UIWidget {
	public Texture mainTexture;
	// Asks for a redraw; nothing is drawn here.
	public void MarkAsChanged() { }
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1f;
}

// Dragging moves target; the host gives no drags.
public class UIDragObject : MonoBehaviour {
	public Transform target;
}

// Springs an object to a position; the game only disables it.
public class SpringPosition : MonoBehaviour { }

using UnityEngine;

/// <summary>
/// Tiled Sprite is a sprite that has a tiling texture draw within its area.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite {
	/// <summary>
	/// Only the reported type differs from the sliced base class.
	/// </summary>
	public override Type type { get { return Type.Tiled; } }
}

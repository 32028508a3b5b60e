using UnityEngine;

/// <summary>
/// Tiled sprite is a variation of a Sliced Sprite that can be repeated indefinitely, turning it into a Tiled sprite.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	/// <summary>
	/// Replaces the Sliced type inherited from UISlicedSprite with Tiled.
	/// </summary>
	override public Type type { get { return Type.Tiled; } }
}

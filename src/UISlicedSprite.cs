using UnityEngine;

/// <summary>
/// Sliced sprite is a UI element that always reports the sliced sprite type.
/// </summary>

[ExecuteInEditMode]
public class UISlicedSprite : UISprite
{
	/// <summary>
	/// Always Sliced here. UITiledSprite overrides this again to report Tiled.
	/// </summary>
	override public Type type { get { return Type.Sliced; } }
}

using UnityEngine;

/// <summary>
/// Filled sprite is a UI element that's sliced in a filling fashion.
/// </summary>

[ExecuteInEditMode]
public class UIFilledSprite : UISprite
{
	/// <summary>
	/// Always reports Filled, whatever type the base sprite has stored.
	/// </summary>
	override public Type type { get { return Type.Filled; } }
}

using UnityEngine;

/// <summary>
/// Very simple script that demonstrates how a storage slot can be implemented.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;

	/// <summary>
	/// slot indexes into storage. With no storage assigned the slot shows as empty and returns
	/// items unchanged.
	/// </summary>
	override protected InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	override protected InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}

/*
 * Holds the item id that OnItemSlotClick reads from a tapped slot.
 */
using UnityEngine;

public class ItemSlotInfoControl : MonoBehaviour
{
	public int itemId_;
}

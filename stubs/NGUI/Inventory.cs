// Stand-in for NGUI's inventory example classes: items, databases, equipment, storage and item slots.
using System.Linq;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body }
	public int id16;
	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	public GameObject attachment;
}

public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }
	public int id;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi) { this.id = id; baseItem = bi; }

	/// <summary>
	/// Adds the level in this stub and throws when baseItem is null; NGUI's name is the quality and
	/// base name only, and null without a base item.
	/// </summary>
	public string name { get { return quality + " " + baseItem.name + " (level " + itemLevel + ")"; } }
}

public class InvDatabase : MonoBehaviour
{
	public System.Collections.Generic.List<InvBaseItem> items = new System.Collections.Generic.List<InvBaseItem>();

	// The active databases of the scene.
	public static InvDatabase[] list { get { return Player.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<InvDatabase>()).ToArray(); } }

	/// <summary>
	/// Matches the whole id against id16 across all active databases in this stub; NGUI splits it,
	/// the high 16 bits choosing the database's ID and the low 16 the item.
	/// </summary>
	public static InvBaseItem FindByID(int id) { return list.SelectMany(d => d.items).FirstOrDefault(i => i.id16 == id); }
}

public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems = new InvGameItem[System.Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

	public InvGameItem Equip(InvGameItem item) { return item != null && item.baseItem != null ? Replace(item.baseItem.slot, item) : item; }

	// Returns the item taken out of the slot; an item of another slot is handed back unchanged.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvBaseItem bi = item != null ? item.baseItem : null;
		if (slot == InvBaseItem.Slot.None || (bi != null && bi.slot != slot)) return item;
		InvGameItem prev = mItems[(int)slot];
		mItems[(int)slot] = item;
		// The attachment points (a game class) below this object that hold this slot.
		foreach (dynamic ap in GetComponentsInChildren<MonoBehaviour>().Where(c => c.GetType().Name == "InvAttachmentPoint"))
			if ((InvBaseItem.Slot)ap.slot == slot) ap.Attach(bi != null ? bi.attachment : null);
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) { return mItems[(int)slot]; }

	internal override string Describe()
	{
		string s = string.Join(", ", mItems.Where(i => i != null).Select(i => i.baseItem.slot + ": " + i.name));
		return s.Length > 0 ? s : "nothing equipped";
	}
}

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	InvGameItem[] mItems;

	InvGameItem[] items { get { if (mItems == null) mItems = new InvGameItem[maxItemCount]; return mItems; } }

	public InvGameItem GetItem(int slot) { return slot < items.Length ? items[slot] : null; }

	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot >= items.Length) return item;
		InvGameItem prev = items[slot];
		items[slot] = item;
		return prev;
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	// The item picked up by a click, held until a click puts it in a slot of this scene.
	static InvGameItem mDraggedItem;
	static UIItemSlot mDraggedFrom;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		InvGameItem held = mDraggedFrom != null ? mDraggedItem : null;
		if (held == null && observedItem == null) return;
		mDraggedItem = Replace(held);
		mDraggedFrom = this;
	}

	internal override string Describe() { return observedItem != null ? observedItem.name : "empty"; }
}

public static class NGUITools
{
	public static int RandomRange(int min, int max) { return min == max ? min : Random.Range(min, max + 1); }
}

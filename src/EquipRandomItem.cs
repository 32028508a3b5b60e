using UnityEngine;

/// <summary>
/// Sample script showing how to equip a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		// With no equipment assigned, clicks are ignored.
		if (equipment == null) return;

		// Get a list of all items in the first database
		var items = InvDatabase.list[0].items;

		// Skip the operation if there are no items to potentially pick
		if (items.Count == 0) return;

		// Quality falls between 0 and 11. Indexing list[0] requires at least one database to
		// exist.
		int maxQuality = 12;

		// Pick a random item
		int itemIndex = Random.Range(0, items.Count);
        InvBaseItem baseItem = items[itemIndex];

        InvGameItem gameItem = new InvGameItem( itemIndex, baseItem );
        gameItem.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, maxQuality);
        gameItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Add the item to the equipment list
		equipment.Equip(gameItem);
	}
}

using UnityEngine;

/// <summary>
/// Attach to any object to auto-equip specified items to be on the safe side.
/// Once equipped, this script will delete itself.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// Item IDs to be equipped.
	/// </summary>

	public int[] itemIDs;

	void Start ()
	{
		// A null or empty list equips nothing, but the script still destroys itself.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var ie = GetComponent<InvEquipment>();
			
			if (ie == null)
			{
				ie = gameObject.AddComponent<InvEquipment>();
			}

			// The integer Random.Range excludes its maximum, so quality falls between 0 and 11.
			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];

				var baseItem = InvDatabase.FindByID(id);
			// IDs missing from the database are skipped without any error.
			if (baseItem != null)

			{
				var gi = new InvGameItem(id, baseItem);
				gi.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
				gi.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
				ie.Equip(gi);
			}
		}
	}

	// Delete this script
	Destroy(this);
	}
}

/*
 * Equips the listed item IDs on this object once, when it starts, and then removes the component.
 * It reuses the object's InvEquipment or adds one if none is there. Each ID found in InvDatabase
 * becomes a new item with a random quality and a level within the item's range; an ID that isn't
 * found only logs a warning.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	/// <summary>
	/// Equip all specified items onto the player.
	/// </summary>

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			int itemLevel = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(itemID, baseItem);
					// The int overload of Random.Range leaves out its upper bound, so the quality
					// cast here is one of the values 0 through 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, itemLevel);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		Destroy(this);
	}
}

/*
 * On a click, equips one item picked at random from the first database's item list onto the
 * assigned equipment, with a random quality and level. It does nothing without equipment or items.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int itemLevel = 12;
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];
		// The item's position in the list is passed as its ID.
		InvGameItem item = new InvGameItem(index, baseItem);

		item.quality = (InvGameItem.Quality)Random.Range(0, itemLevel);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		equipment.Equip(item);
	}
}

// Stand-in for the NGUI plug-in: the inventory example classes that the game's copies of the examples (EquipItems,
// EquipRandomItem, UIEquipmentSlot, UIStorageSlot, InvAttachmentPoint) build on
// (InvBaseItem, InvGameItem, InvDatabase, InvEquipment, UIItemSlot, UIItemStorage).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item kind as a database lists it: the slot it is worn in and its level range.
/// </summary>
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Shoulders,
		Bracers,
		Boots,
		Trinket,
		_LastDoNotUse,
	}

	public int id16;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

/// <summary>
/// One item the player owns: a base item with a quality and a level.
/// </summary>
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Cursed,
		Damaged,
		Worn,
		Sturdy,
		Polished,
		Improved,
		Crafted,
		Superior,
		Enchanted,
		Epic,
		Legendary,
		_LastDoNotUse,
	}

	int mBaseItemID;
	InvBaseItem mBaseItem;

	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem (int pId, InvBaseItem pBaseItem)
	{
		this .mBaseItemID = pId;
		this .mBaseItem = pBaseItem;
	}

	public InvBaseItem baseItem
	{
		get{ return this .mBaseItem; }
	}
}

/// <summary>
/// A list of base items. Every enabled database is in list; an item ID holds the database ID in its high 16
/// bits and the item's id16 in the low 16.
/// </summary>
public class InvDatabase : MonoBehaviour
{
	static List<InvDatabase> sDatabases = new List<InvDatabase> ();

	public int databaseID = 0;
	public List<InvBaseItem> items = new List<InvBaseItem> ();

	public static InvDatabase[] list
	{
		get{ return sDatabases.ToArray (); }
	}

	void OnEnable ()
	{
		sDatabases.Add (this);
	}

	void OnDisable ()
	{
		sDatabases.Remove (this);
	}

	public static InvBaseItem FindByID (int pId32)
	{
		int pDatabaseID = (pId32 >> 16) & 0xFFFF;
		int pItemID = pId32 & 0xFFFF;
		foreach (InvDatabase pDatabase in sDatabases)
		{
			if (pDatabase.databaseID != pDatabaseID)
			{
				continue;
			}
			foreach (InvBaseItem pItem in pDatabase.items)
			{
				if (pItem.id16 == pItemID)
				{
					return pItem;
				}
			}
		}
		return null;
	}
}

/// <summary>
/// What a character wears: one item per slot. (The models on the InvAttachmentPoints are the game's to show:
/// that class lives in the game.)
/// </summary>
public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];

	/// <summary>
	/// Wears the item in its own slot and returns what the slot held.
	/// </summary>
	public InvGameItem Equip (InvGameItem pItem)
	{
		if (pItem == null || pItem.baseItem == null)
		{
			Debug.LogWarning ("Can't equip an item with no base item");
			return pItem;
		}
		return Replace (pItem.baseItem.slot, pItem);
	}

	/// <summary>
	/// Puts the item (or nothing) into the slot and returns what it held; an item of another slot is refused
	/// and handed back.
	/// </summary>
	public InvGameItem Replace (InvBaseItem.Slot pSlot, InvGameItem pItem)
	{
		if (pSlot == InvBaseItem.Slot.None || (pItem != null && pItem.baseItem.slot != pSlot))
		{
			return pItem;
		}
		int pIndex = (int)pSlot;
		InvGameItem pPrevious = this .mItems [pIndex];
		this .mItems [pIndex] = pItem;
		return pPrevious;
	}

	public InvGameItem GetItem (InvBaseItem.Slot pSlot)
	{
		return (pSlot == InvBaseItem.Slot.None) ? null : this .mItems [(int)pSlot];
	}
}

/// <summary>
/// A UI slot showing one item of a collection; subclasses say which item and how to swap it.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace (InvGameItem pItem);
}

/// <summary>
/// A bag of maxItemCount numbered places.
/// </summary>
public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	List<InvGameItem> mItems = new List<InvGameItem> ();

	public InvGameItem GetItem (int pSlot)
	{
		return (pSlot >= 0 && pSlot < this .mItems.Count) ? this .mItems [pSlot] : null;
	}

	/// <summary>
	/// Puts the item into the place and returns what it held; a place past the bag hands the item back.
	/// </summary>
	public InvGameItem Replace (int pSlot, InvGameItem pItem)
	{
		if (pSlot < 0 || pSlot >= this .maxItemCount)
		{
			return pItem;
		}
		while (this .mItems.Count <= pSlot)
		{
			this .mItems.Add (null);
		}
		InvGameItem pPrevious = this .mItems [pSlot];
		this .mItems [pSlot] = pItem;
		return pPrevious;
	}
}

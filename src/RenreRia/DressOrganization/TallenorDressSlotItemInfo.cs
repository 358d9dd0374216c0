using UnityEngine;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// The body slots a dress item (or a set of items) occupies. Bit n of slotMaskCode is the
	/// TallenorDressSlot with value n; slotLayerMaskCodes[n] holds the layers taken in that slot, so
	/// items on different layers of one slot (an inner and an outer layer) can be worn together.
	/// A slot taken with layer code 0 counts as taken on every layer.
	/// </summary>
	public class TallenorDressSlotItemInfo
	{
		public int slotMaskCode = 0;
		public byte[] slotLayerMaskCodes = new byte[32];

		#region public functions
		/// <summary>
		/// Adds the other info's slots and layers to this one.
		/// </summary>
		public void AddSlotItemInfo(TallenorDressSlotItemInfo pOther)
		{
			if (pOther == null) { return; }

			int tAllSlots = slotMaskCode | pOther.slotMaskCode;
			for (int i = 0; i < 32; i++)
			{
				if ((tAllSlots & (1 << i)) == 0) { continue; }
				slotLayerMaskCodes[i] = (byte)(TakenLayers(this, i) | TakenLayers(pOther, i));
			}
			slotMaskCode = tAllSlots;
		}

		/// <summary>
		/// True when no slot taken by both infos is taken on a common layer.
		/// </summary>
		public bool IsCompatible(TallenorDressSlotItemInfo pOther)
		{
			if (pOther == null) { return true; }

			int tSharedSlots = slotMaskCode & pOther.slotMaskCode;
			for (int i = 0; i < 32; i++)
			{
				if ((tSharedSlots & (1 << i)) == 0) { continue; }
				if ((TakenLayers(this, i) & TakenLayers(pOther, i)) != 0)
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		/// <summary>
		/// The layers taken in a slot: none when the slot is free, all when it is taken with code 0.
		/// </summary>
		private static int TakenLayers(TallenorDressSlotItemInfo pInfo, int pSlot)
		{
			if ((pInfo.slotMaskCode & (1 << pSlot)) == 0) { return 0; }
			byte tCode = (pInfo.slotLayerMaskCodes != null && pSlot < pInfo.slotLayerMaskCodes.Length) ? pInfo.slotLayerMaskCodes[pSlot] : (byte)0;
			return tCode == 0 ? 0xFF : tCode;
		}
	}
}

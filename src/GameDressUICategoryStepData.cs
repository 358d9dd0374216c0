/*
 * Tracks, for one step of a dress-up category flow, which slots are already dressed and which icon
 * items each UI category offers. Slot info passed to AddDressedSlotInfo is merged into one
 * accumulated record, and the compatibility checks test candidates against that record.
 * DressedSlotInfo returns that record, or, once categories are registered, rebuilds the union from
 * the shared dress controller.
 */
using System.Collections.Generic;
using RenreRia.DressOrganization;
using UnityEngine;

class GameDressUICategoryStepData {
	public GameDressUICategoryStepData() {
		// Starts with an empty slot record, mask code 0 and 32 zeroed layer-mask bytes, so nothing
		// counts as dressed yet.
		LastStepDressedSlotInfo = new TallenorDressSlotItemInfo();
		LastStepDressedSlotInfo.slotMaskCode = 0;
		LastStepDressedSlotInfo.slotLayerMaskCodes = new byte[32];
		AvailableIconItemDatas = new Dictionary<TallenorUIDressCategoryData, List<TallenorDressIconCategoryItemData>>();
	}
	
	private TallenorDressSlotItemInfo LastStepDressedSlotInfo { get; set; }
	private Dictionary<TallenorUIDressCategoryData, List<TallenorDressIconCategoryItemData>> AvailableIconItemDatas { get; set; }

	public void AddAvailableIconItemDatas(TallenorUIDressCategoryData pUICategoryData, List<TallenorDressIconCategoryItemData> pIconItemDatas) {
		if( pUICategoryData == null ) {
			return;
		}
		if( pIconItemDatas == null || pIconItemDatas.Count <= 0 ) {
			return;
		}
		
		// Null or empty lists were rejected above, so a category is never stored with no items. A
		// repeated category replaces its list instead of appending to it.
		if( AvailableIconItemDatas.ContainsKey(pUICategoryData) ) {
			AvailableIconItemDatas[pUICategoryData] = pIconItemDatas;
		} else {
			AvailableIconItemDatas.Add(pUICategoryData, pIconItemDatas);
		}
	}
	
	public List<TallenorDressIconCategoryItemData> GetAvailableIconItemDatas(TallenorUIDressCategoryData pUICategoryData) {
		// Returns null, not an empty list, for a category that was never added.
		if (!AvailableIconItemDatas.ContainsKey(pUICategoryData)) {
			return null;
		}
		return AvailableIconItemDatas[pUICategoryData];
	}
	
	public List<TallenorUIDressCategoryData> AvailableUICategoryDatas {
		get {
			if (!HasAvailableIconItemData) {
				return null;
			}
			// Gives a copy of the keys, so callers can change the list without touching the
			// dictionary.
			return new List<TallenorUIDressCategoryData>(AvailableIconItemDatas.Keys);
		}
	}
	
	public bool HasAvailableIconItemData {
		get {
			return AvailableIconItemDatas.Count > 0;
		}
	}

	public void AddDressedSlotInfo(TallenorDressSlotItemInfo pOtherSlotInfo) {
		LastStepDressedSlotInfo.AddSlotItemInfo(pOtherSlotInfo);
	}
	
	public bool IsCompatibleWithCategoryData(TallenorDressCategoryItemPackData pCategoryData) {
		return LastStepDressedSlotInfo.IsCompatible(pCategoryData.LinkedSlotItemInfo);
	}
	
	public bool IsCompatibleWithIconItemData(TallenorDressIconCategoryItemData pItemData) {
		return LastStepDressedSlotInfo.IsCompatible(pItemData.linkedSlotItemInfo);
	}

	public TallenorDressSlotItemInfo DressedSlotInfo {
		get {
			if (AvailableIconItemDatas.Count <= 0) {
				return LastStepDressedSlotInfo;
			}
			
			TallenorDressSlotItemInfo allSlotInfo = null;
			TallenorDressController dressController = TallenorDressController.SharedController;
			// The first category's record becomes the accumulator and later ones are merged into
			// it. LastStepDressedSlotInfo is not part of this result.
			foreach(TallenorUIDressCategoryData uiCategoryData in AvailableIconItemDatas.Keys) {
				TallenorDressSlotItemInfo slotItemInfo = dressController.CollectDressedUICategorySlotInfo(uiCategoryData);
				if (allSlotInfo == null) {
					allSlotInfo = slotItemInfo;
				} else {
					allSlotInfo.AddSlotItemInfo(slotItemInfo);
				}
			}
			return allSlotInfo;
		}
	}
	
}

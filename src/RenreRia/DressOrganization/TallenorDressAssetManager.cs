using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// The dress configuration the game registers (UI categories and their style categories, model
	/// pack locks, which categories may be left bare and which show the suit light effect, the
	/// role's pose animations) and the catalogue of style items read from the model packs.
	/// A model pack is a Resources prefab named "model_&lt;style category&gt;_&lt;nnn&gt;" (nnn from 001
	/// up), each child of it one style item named after the item.
	/// </summary>
	public class TallenorDressAssetManager
	{
		private const string MODEL_PACK_PREFIX = "model_";

		#region "Private Members"
		private static TallenorDressAssetManager mSharedManager = null;

		private Dictionary<string, TallenorUIDressCategoryData> mUICategoryDatas = new Dictionary<string, TallenorUIDressCategoryData>();
		private Dictionary<string, TallenorDressModelPackConfigurationData> mModelPackConfigurations = new Dictionary<string, TallenorDressModelPackConfigurationData>();
		private Dictionary<string, bool> mCategoryConfigurations = new Dictionary<string, bool>();
		private HashSet<string> mLightEffectCategories = new HashSet<string>();

		private List<TallenorDressCategoryItemPackData> mModelPacks = new List<TallenorDressCategoryItemPackData>();
		private Dictionary<string, TallenorDressStyleCategoryItemData> mStyleItems = new Dictionary<string, TallenorDressStyleCategoryItemData>();
		#endregion

		public static TallenorDressAssetManager SharedManager
		{
			get
			{
				if (mSharedManager == null)
				{
					mSharedManager = new TallenorDressAssetManager();
				}
				return mSharedManager;
			}
		}

		#region "Configuration"
		/// <summary>
		/// Registers a UI category; one registered again under the same name replaces the old one.
		/// </summary>
		public void AddUICategoryData(TallenorUIDressCategoryData pUICategoryData)
		{
			if (pUICategoryData == null) { return; }
			this .mUICategoryDatas[pUICategoryData.UICategoryName] = pUICategoryData;
		}

		/// <summary>
		/// Model pack name to its starting state; packs not listed are free.
		/// </summary>
		public void InitConfigurationDatas(Dictionary<string, TallenorDressModelPackConfigurationData> pModelPackConfigurations)
		{
			this .mModelPackConfigurations = pModelPackConfigurations ?? new Dictionary<string, TallenorDressModelPackConfigurationData>();
		}

		/// <summary>
		/// pCategoryConfigurations: style category to whether it must always be dressed (false: it
		/// may be left bare; categories not listed must be dressed). pLightEffectCategories: dressing
		/// an item of these categories plays the main character's suit effect.
		/// </summary>
		public void InitLightEffectCategoryConfigurationDatas(Dictionary<string, bool> pCategoryConfigurations, HashSet<string> pLightEffectCategories)
		{
			this .mCategoryConfigurations = pCategoryConfigurations ?? new Dictionary<string, bool>();
			this .mLightEffectCategories = pLightEffectCategories ?? new HashSet<string>();
		}

		/// <summary>
		/// The idle and pose animations a dressed role plays.
		/// </summary>
		public void InitRoleAnimationConfigurationDatas(TallenorRoleIdleAnimPlayerData pRoleAnimPlayerData)
		{
			RoleAnimPlayerData = pRoleAnimPlayerData;
		}

		internal TallenorRoleIdleAnimPlayerData RoleAnimPlayerData
		{
			get; private set;
		}

		internal bool CategoryMustBeDressed(string pStyleCategory)
		{
			return !this .mCategoryConfigurations.ContainsKey(pStyleCategory) || this .mCategoryConfigurations[pStyleCategory];
		}

		internal bool IsLightEffectCategory(string pStyleCategory)
		{
			return this .mLightEffectCategories.Contains(pStyleCategory);
		}

		internal TallenorUIDressCategoryData GetUICategoryData(string pUICategoryName)
		{
			TallenorUIDressCategoryData tData = null;
			this .mUICategoryDatas.TryGetValue(pUICategoryName, out tData);
			return tData;
		}

		/// <summary>
		/// Every style category shown by a registered UI category, each once.
		/// </summary>
		internal List<string> StyleCategories
		{
			get
			{
				List<string> tCategories = new List<string>();
				foreach (TallenorUIDressCategoryData tUICategory in this .mUICategoryDatas.Values)
				{
					TallenorUIDressStyleCategoryData tStyleCategory = tUICategory as TallenorUIDressStyleCategoryData;
					if (tStyleCategory == null || tStyleCategory.StyleCategories == null) { continue; }
					foreach (string tCategory in tStyleCategory.StyleCategories)
					{
						if (!tCategories.Contains(tCategory)) { tCategories.Add(tCategory); }
					}
				}
				return tCategories;
			}
		}
		#endregion

		#region "Model pack locks"
		public bool DressModelPackIsLocked(string pModelPack)
		{
			TallenorDressModelPackConfigurationData tConfiguration = null;
			if (pModelPack == null || !this .mModelPackConfigurations.TryGetValue(pModelPack, out tConfiguration))
			{
				return false;
			}
			return tConfiguration.mIsLocked;
		}

		/// <summary>
		/// Opens the packs bought; a purchase made now (not one loaded from the record) marks them new.
		/// </summary>
		public void UnlockDressModelPack(string[] pModelPacks, bool pIsPurchasedNew)
		{
			if (pModelPacks == null) { return; }
			foreach (string tPack in pModelPacks)
			{
				TallenorDressModelPackConfigurationData tConfiguration = null;
				if (tPack == null || !this .mModelPackConfigurations.TryGetValue(tPack, out tConfiguration)) { continue; }
				tConfiguration.mIsLocked = false;
				tConfiguration.mIsNew = pIsPurchasedNew;
			}
		}
		#endregion

		#region "Style item catalogue"
		/// <summary>
		/// Reads the model packs of every registered style category, one pack a frame; a category's
		/// packs end at the first missing number.
		/// </summary>
		internal IEnumerator LoadModelPacks()
		{
			this .mModelPacks.Clear();
			this .mStyleItems.Clear();

			foreach (string tCategory in StyleCategories)
			{
				for (int tIndex = 1; ; tIndex++)
				{
					string tPackName = MODEL_PACK_PREFIX + tCategory + "_" + tIndex.ToString("000");
					GameObject tPackObj = Resources.Load(tPackName, typeof(GameObject)) as GameObject;
					if (tPackObj == null) { break; }

					AddModelPack(tPackName, tCategory, tPackObj);
					yield return null;
				}
			}
		}

		private void AddModelPack(string pPackName, string pCategory, GameObject pPackObj)
		{
			TallenorDressCategoryItemPackData tPack = new TallenorDressCategoryItemPackData(pPackName, pCategory);
			foreach (Transform tItemTrans in pPackObj.transform)
			{
				if (this .mStyleItems.ContainsKey(tItemTrans.name))
				{
					Debug.LogWarning("TallenorDressAssetManager: style item " + tItemTrans.name + " is in more than one pack; " + pPackName + " is ignored for it.");
					continue;
				}
				TallenorDressStyleItemInfo tInfo = new TallenorDressStyleItemInfo();
				tInfo.name = tItemTrans.name;
				tInfo.category = pCategory;
				TallenorDressStyleCategoryItemData tItem = new TallenorDressStyleCategoryItemData(tInfo, tPack, tItemTrans.gameObject);
				tPack.Items.Add(tItem);
				tPack.LinkedSlotItemInfo.AddSlotItemInfo(tItem.LinkedSlotItemInfo);
				this .mStyleItems.Add(tInfo.name, tItem);
			}
			this .mModelPacks.Add(tPack);
		}

		internal TallenorDressStyleCategoryItemData GetStyleItem(string pStyleItemName)
		{
			TallenorDressStyleCategoryItemData tItem = null;
			if (pStyleItemName != null)
			{
				this .mStyleItems.TryGetValue(pStyleItemName, out tItem);
			}
			return tItem;
		}

		/// <summary>
		/// The items of a style category in pack order, leaving out those of locked packs unless asked.
		/// </summary>
		internal List<TallenorDressStyleCategoryItemData> GetStyleItems(string pStyleCategory, bool pIncludeLocked)
		{
			List<TallenorDressStyleCategoryItemData> tItems = new List<TallenorDressStyleCategoryItemData>();
			foreach (TallenorDressCategoryItemPackData tPack in this .mModelPacks)
			{
				if (tPack.Category != pStyleCategory) { continue; }
				if (!pIncludeLocked && DressModelPackIsLocked(tPack.Name)) { continue; }
				tItems.AddRange(tPack.Items);
			}
			return tItems;
		}
		#endregion
	}
}

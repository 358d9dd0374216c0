using UnityEngine;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
	#region "Configuration"
	/// <summary>
	/// How a model pack starts: locked packs stay locked until UnlockDressModelPack (a purchase)
	/// opens them; new packs carry the new-item mark.
	/// </summary>
	public class TallenorDressModelPackConfigurationData
	{
		internal bool mIsLocked;
		internal bool mIsNew;

		public TallenorDressModelPackConfigurationData(bool pIsLocked, bool pIsNew)
		{
			mIsLocked = pIsLocked;
			mIsNew = pIsNew;
		}
	}

	/// <summary>
	/// A category of the dress UI: its name (the key designs use) and the data of its button.
	/// </summary>
	public class TallenorUIDressCategoryData
	{
		public TallenorUIDressCategoryData(string pUICategoryName, TallenorUIWidgetData pUIItemData)
		{
			UICategoryName = pUICategoryName;
			UIItemData = pUIItemData;
		}

		public string UICategoryName
		{
			get; private set;
		}

		public TallenorUIWidgetData UIItemData
		{
			get; private set;
		}
	}

	/// <summary>
	/// A UI category that shows the style items of the given style categories (model groups).
	/// </summary>
	public class TallenorUIDressStyleCategoryData : TallenorUIDressCategoryData
	{
		public TallenorUIDressStyleCategoryData(string pUICategoryName, TallenorUIWidgetData pUIItemData, string[] pStyleCategories)
			: base(pUICategoryName, pUIItemData)
		{
			StyleCategories = pStyleCategories;
		}

		public string[] StyleCategories
		{
			get; private set;
		}
	}
	#endregion

	#region "Style items"
	/// <summary>
	/// What names a style item: its name, its style category, and its icon sprite and the UI atlas
	/// that holds the sprite.
	/// </summary>
	public class TallenorDressStyleItemInfo
	{
		public string name;
		public string category;
		public string icon;
		public string iconInUiAtlas;
	}

	/// <summary>
	/// A style item of a model pack: its info, the slots it takes, and its model (a child of the
	/// pack's prefab, with its own skeleton and skinned meshes).
	/// </summary>
	public class TallenorDressStyleCategoryItemData
	{
		public TallenorDressStyleCategoryItemData(TallenorDressStyleItemInfo pStyleItemInfo, TallenorDressCategoryItemPackData pPack, GameObject pModel)
		{
			StyleItemInfo = pStyleItemInfo;
			LinkedPack = pPack;
			Model = pModel;
			LinkedSlotItemInfo = new TallenorDressSlotItemInfo();
		}

		public TallenorDressStyleItemInfo StyleItemInfo
		{
			get; private set;
		}

		public TallenorDressCategoryItemPackData LinkedPack
		{
			get; private set;
		}

		public GameObject Model
		{
			get; private set;
		}

		public TallenorDressSlotItemInfo LinkedSlotItemInfo
		{
			get; private set;
		}
	}

	/// <summary>
	/// A model pack: the style items of one style category shipped together (Resources prefab
	/// "model_&lt;category&gt;_&lt;nnn&gt;", one child per item), and the slots its items take.
	/// </summary>
	public class TallenorDressCategoryItemPackData
	{
		public TallenorDressCategoryItemPackData(string pName, string pCategory)
		{
			Name = pName;
			Category = pCategory;
			Items = new List<TallenorDressStyleCategoryItemData>();
			LinkedSlotItemInfo = new TallenorDressSlotItemInfo();
		}

		public string Name
		{
			get; private set;
		}

		public string Category
		{
			get; private set;
		}

		public List<TallenorDressStyleCategoryItemData> Items
		{
			get; private set;
		}

		public TallenorDressSlotItemInfo LinkedSlotItemInfo
		{
			get; private set;
		}
	}
	#endregion

	#region "Icons"
	/// <summary>
	/// One selectable dress icon: the item it shows, the icon pack holding its atlas, the widget
	/// showing it, and the slots the item takes.
	/// </summary>
	public class TallenorDressIconCategoryItemData
	{
		public TallenorDressStyleItemInfo itemInfo;
		public TallenorDressIconPackBundleData linkedIconPackBundleData;
		public ITallenorUIDressIconWidget linkedUiIconItem;
		public TallenorDressSlotItemInfo linkedSlotItemInfo;
	}

	/// <summary>
	/// The UI atlases of an icon pack, loaded on first use and released when the last user lets go.
	/// </summary>
	public class TallenorDressIconPackBundleData
	{
		private Dictionary<string, UIAtlas> mAtlases = new Dictionary<string, UIAtlas>();
		private Dictionary<string, int> mUseCounts = new Dictionary<string, int>();

		public UIAtlas UseUiAtlas(string pAtlasName)
		{
			if (string.IsNullOrEmpty(pAtlasName)) { return null; }

			if (!mUseCounts.ContainsKey(pAtlasName))
			{
				mAtlases[pAtlasName] = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(pAtlasName);
				mUseCounts[pAtlasName] = 0;
			}
			mUseCounts[pAtlasName]++;
			return mAtlases[pAtlasName];
		}

		public void UnuseUiAtlas(string pAtlasName)
		{
			if (string.IsNullOrEmpty(pAtlasName) || !mUseCounts.ContainsKey(pAtlasName)) { return; }

			mUseCounts[pAtlasName]--;
			if (mUseCounts[pAtlasName] <= 0)
			{
				mUseCounts.Remove(pAtlasName);
				mAtlases.Remove(pAtlasName);
			}
		}
	}
	#endregion
}

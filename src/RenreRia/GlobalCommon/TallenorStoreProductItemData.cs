using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// One part of what a store product gives; the game's subclasses keep its state in their own records.
	/// </summary>
	public abstract class TallenorStoreProductItemContentBaseData
	{
		public abstract bool IsObtained();

		/// <summary>
		/// pIsPurchasedNew is true for a purchase made now, false when an earlier one is loaded.
		/// </summary>
		public abstract void Obtain(bool pIsPurchasedNew);
	}

	/// <summary>
	/// A store product and its contents. A purchase is kept in PlayerPrefs the way GameData keeps its own
	/// records: under the hash of its key name, beside a check value, the hash of the prefix joined to the
	/// stored value. A record whose check value does not match is refused.
	/// </summary>
	public class TallenorStoreProductItemData
	{
		#region "Private Members"
		private const int PURCHASED_VALUE = 1;

		private string mPrefix;
		private TallenorStoreProductItemContentBaseData[] mContents;
		#endregion

		#region "Constructors"
		public TallenorStoreProductItemData(string pPrefix, string pBundleId, string pTitle, TallenorUIWidgetData pUiData,
			string pUiPreviewTexture, TallenorStoreProductItemContentBaseData[] pContents)
		{
			this .mPrefix = pPrefix;
			this .BundleId = pBundleId;
			this .Title = pTitle;
			this .UIData = pUiData;
			this .UIPreviewTexture = pUiPreviewTexture;
			this .mContents = pContents;
		}
		#endregion

		#region "Properties"
		public string Name { get; set; }

		/// <summary>
		/// The store's product id; lookups compare it.
		/// </summary>
		public string BundleId { get; private set; }

		/// <summary>
		/// Localization key of the product's title.
		/// </summary>
		public string Title { get; private set; }

		public TallenorUIWidgetData UIData { get; private set; }

		/// <summary>
		/// Resources path of the preview texture; empty for none.
		/// </summary>
		public string UIPreviewTexture { get; private set; }

		/// <summary>
		/// Filled from the store's product infos; empty until then.
		/// </summary>
		public string Price { get; set; }

		public string CurrencySymbol { get; set; }

		public bool IsContentsObtained
		{
			get
			{
				foreach (TallenorStoreProductItemContentBaseData content in this .mContents)
				{
					if (!content.IsObtained())
					{
						return false;
					}
				}
				return true;
			}
		}
		#endregion

		#region "Purchase"
		/// <summary>
		/// Gives every content again when a verified purchase record exists.
		/// </summary>
		public void LoadPurchaseStatus()
		{
			string key = this .PurchaseKey;
			if (!PlayerPrefs.HasKey(key))
			{
				return;
			}
			int storeResult = PlayerPrefs.GetInt(key);
			if (storeResult != PURCHASED_VALUE || PlayerPrefs.GetInt(this .VerificationKey) != this .VerificationValue(storeResult))
			{
				return;
			}
			this .ObtainContents(false);
		}

		/// <summary>
		/// Gives every content and records the purchase; the caller saves the record.
		/// </summary>
		public void Purchase()
		{
			this .ObtainContents(true);

			PlayerPrefs.SetInt(this .PurchaseKey, PURCHASED_VALUE);
			PlayerPrefs.SetInt(this .VerificationKey, this .VerificationValue(PURCHASED_VALUE));
		}
		#endregion

		#region "Private Functions"
		private void ObtainContents(bool pIsPurchasedNew)
		{
			foreach (TallenorStoreProductItemContentBaseData content in this .mContents)
			{
				content.Obtain(pIsPurchasedNew);
			}
		}

		private string PurchaseKeyName
		{
			get { return "store_product_purchased_" + this .BundleId; }
		}

		private string PurchaseKey
		{
			get { return this .PurchaseKeyName.GetHashCode().ToString(); }
		}

		private string VerificationKey
		{
			get { return (this .PurchaseKeyName + "_verification").GetHashCode().ToString(); }
		}

		private int VerificationValue(int pStoreResult)
		{
			return (this .mPrefix + pStoreResult.ToString()).GetHashCode();
		}
		#endregion
	}
}

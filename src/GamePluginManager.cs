using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using RenreRia.GlobalCommon;
using Billing;
using Device;

/// <summary>
/// The game's door to the device: the app store (store kit), alert views, local notifications, the back
/// key and the system language. Created on first access, since GameData asks it for bundle ids before Init.
/// </summary>
public class GamePluginManager : MonoBehaviour
{
	#region "Private Members"
	private const string STORE_PRODUCT_BUNDLE_PREFIX = "com.tallenor.kitty.";

	private static GamePluginManager mShareManager;

	private bool mStoreProductInfoIsUpdated = false;
	#endregion

	/// <summary>
	/// Page opened by "rate now".
	/// </summary>
	public string appLinkUrl = string.Empty;

	public static GamePluginManager ShareManager
	{
		get
		{
			if (mShareManager == null)
			{
				GameObject managerObj = new GameObject("GamePluginManager");
				DontDestroyOnLoad(managerObj);
				mShareManager = managerObj.AddComponent<GamePluginManager>();
			}
			return mShareManager;
		}
	}

	#region "Init / Clean"
	public void Init()
	{
		this .mStoreProductInfoIsUpdated = false;
		AppStore.Connect();
	}

	public void Clean()
	{
		AppStore.Disconnect();
	}

	/// <summary>
	/// Notifications left by an older version of the record are dropped.
	/// </summary>
	public void InitLocalNotifications(bool pRecordVersionIsChanged)
	{
		LocalNotifications.Register();
		if (pRecordVersionIsChanged)
		{
			LocalNotifications.CancelAll();
		}
	}

	/// <summary>
	/// Called when the game comes back to the front.
	/// </summary>
	public void CleanLocalNotifications()
	{
		LocalNotifications.CancelAll();
	}
	#endregion

	#region "Device"
	/// <summary>
	/// The back key went down this frame.
	/// </summary>
	public bool BackKeyIsTouched
	{
		get { return Input.GetKeyDown(KeyCode.Escape); }
	}

	/// <summary>
	/// Low-end devices free unused assets after every scene.
	/// </summary>
	public bool ShouldCleanAssetsAfterSceneExited
	{
		get { return TallenorPlatformSpecialSettings.IsLowEndDevice; }
	}

	public GameLanguage Language
	{
		get
		{
			CultureInfo culture = CultureInfo.CurrentUICulture;
			switch (culture.TwoLetterISOLanguageName)
			{
			case "zh":
				string name = culture.Name;
				if (name.Contains("Hant") || name.EndsWith("TW") || name.EndsWith("HK") || name.EndsWith("MO"))
				{
					return GameLanguage.ChineseTraditional;
				}
				return GameLanguage.ChineseSimplified;
			case "ja":
				return GameLanguage.Japanese;
			case "ko":
				return GameLanguage.Korean;
			case "ru":
				return GameLanguage.Russia;
			default:
				return GameLanguage.English;
			}
		}
	}

	/// <summary>
	/// Shows a native alert and ends when it is dismissed; pOnClosed gets true when the cancel button closed it.
	/// </summary>
	public IEnumerator AlertViewShow(string pTitle, string pMessage, string pCancelButton, string pOtherButton = null, Action<bool> pOnClosed = null)
	{
		bool cancelled = true;
		yield return StartCoroutine(NativeAlertView.Show(pTitle, pMessage, pCancelButton, pOtherButton,
			delegate(int pButtonIndex)
			{
				cancelled = (pButtonIndex == 0);
			}));

		if (pOnClosed != null)
		{
			pOnClosed(cancelled);
		}
	}
	#endregion

	#region "Store Kit"
	public bool StoreKitIsSupported
	{
		get { return AppStore.CanMakePayments; }
	}

	public bool StoreKitCanRestore
	{
		get { return AppStore.CanRestore; }
	}

	/// <summary>
	/// The game shows its own prompts (preview, "already unlocked") around the store.
	/// </summary>
	public bool StoreKitShouldShowPrompt
	{
		get { return true; }
	}

	public bool StoreProductInfoIsUpdated
	{
		get { return this .mStoreProductInfoIsUpdated; }
	}

	public string StoreProductBundleIdentifier(GameStoreProductId pProductId)
	{
		return STORE_PRODUCT_BUNDLE_PREFIX + pProductId.ToString().ToLowerInvariant();
	}

	/// <summary>
	/// Fills Price and CurrencySymbol of the game's products from the store.
	/// </summary>
	public IEnumerator StoreKitUpdateProductInfos()
	{
		List<TallenorStoreProductItemData> products = GameData.SharedData.StoreProductDatas;
		string[] bundleIds = new string[products.Count];
		for (int i = 0; i < products.Count; ++i)
		{
			bundleIds[i] = products[i].BundleId;
		}

		AppStoreProduct[] infos = null;
		yield return StartCoroutine(AppStore.RequestProducts(bundleIds,
			delegate(AppStoreProduct[] pInfos)
			{
				infos = pInfos;
			}));

		foreach (AppStoreProduct info in infos)
		{
			foreach (TallenorStoreProductItemData product in products)
			{
				if (product.BundleId == info.ProductId)
				{
					product.Price = info.Price;
					product.CurrencySymbol = info.CurrencySymbol;
				}
			}
		}
		this .mStoreProductInfoIsUpdated = true;
	}

	/// <summary>
	/// The product's contents are given only when the store answers it paid.
	/// </summary>
	public IEnumerator StoreKitPurchaseProduct(string pBundleId)
	{
		bool paid = false;
		yield return StartCoroutine(AppStore.Purchase(pBundleId,
			delegate(bool pPaid)
			{
				paid = pPaid;
			}));

		if (paid)
		{
			this .ProductsPaid(new string[] { pBundleId });
		}
	}

	/// <summary>
	/// Gives again the contents of every product the store answers paid.
	/// </summary>
	public IEnumerator StoreKitRestore()
	{
		string[] paidBundleIds = null;
		yield return StartCoroutine(AppStore.Restore(
			delegate(string[] pBundleIds)
			{
				paidBundleIds = pBundleIds;
			}));

		this .ProductsPaid(paidBundleIds);
	}

	private void ProductsPaid(string[] pBundleIds)
	{
		if (pBundleIds.Length == 0)
		{
			return;
		}
		foreach (string bundleId in pBundleIds)
		{
			GameData.SharedData.PurchaseStoreProduct(bundleId);
		}
		if (GameMainController.SharedController != null)
		{
			GameMainController.SharedController.UpdateStoreProductItemPriceLabels();
		}
	}
	#endregion
}

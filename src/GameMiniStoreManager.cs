/*
 * Offers one store product in a popup and reports through onMiniStoreFinished how it was left. The
 * caller picks the product with SetSingleStoreProductId before Start runs. Start then finds that
 * product's data by bundle id, hands it to the product buttons and listens to every button. A
 * product tap runs the purchase coroutine, and any other known button maps to a FinishedState;
 * every path ends in Finish, which reports and destroys the object once EndStore agrees.
 */
using UnityEngine;
using System.Collections;
using RenreRia.GlobalCommon;

/// <summary>
/// The mini store (prefab "common_mini_store"): offers one product and reports how it was left. It destroys
/// itself once finished.
/// </summary>
public class GameMiniStoreManager : GameStoreManagerBase
{
	#region "Defines"
	/// <summary>
	/// How the store was left, as passed to onMiniStoreFinished; this class never passes None.
	/// </summary>
	public enum FinishedState
	{
		None = 0,
		Closed,
		EnterMap,
		EnterStore,
		ShowHomePop,
		BuySuccessful,
		BuyFailed,
	}

	public delegate void OnMiniStoreFinished(FinishedState pState);
	#endregion

	#region "Public Members"
	public OnMiniStoreFinished onMiniStoreFinished;

	/// <summary>
	/// Read only in Start, so a change after the first frame does not change the product offered.
	/// </summary>
	public GameStoreProductId singleStoreProductId = GameStoreProductId.Unlock_All;
	#endregion

	#region "Private Members"
	private TallenorStoreProductItemData mProductData;
	#endregion

	/// <summary>
	/// Offers the product that unlocks pSceneId; the full version for any other scene.
	/// </summary>
	public void SetSingleStoreProductId(GameSceneId pSceneId)
	{
		switch (pSceneId)
		{
		case GameSceneId.Photo:
			this .singleStoreProductId = GameStoreProductId.SceneLimitation_Photo;
			break;
		case GameSceneId.Clinic:
			this .singleStoreProductId = GameStoreProductId.SceneLimitation_Clinic;
			break;
		case GameSceneId.Park:
			this .singleStoreProductId = GameStoreProductId.SceneLimitation_Park;
			break;
		case GameSceneId.Bathroom:
			this .singleStoreProductId = GameStoreProductId.SceneLimitation_Bath;
			break;
		default:
			this .singleStoreProductId = GameStoreProductId.Unlock_All;
			break;
		}
	}

	/// <summary>
	/// A purchase is running.
	/// </summary>
	public bool MiniStoreIsProcessing
	{
		get { return this .mIsProcessing; }
	}

	#region "Private Functions"
	void Start()
	{
		// The id is the prefix plus the lowercased enum name, e.g. Unlock_All gives
		// "com.tallenor.kitty.unlock_all"; if no product matches, mProductData stays null and a
		// product tap reports BuyFailed.
		string bundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(this .singleStoreProductId);
		foreach (TallenorStoreProductItemData product in GameData.SharedData.StoreProductDatas)
		{
			if (product.BundleId == bundleId)
			{
				this .mProductData = product;
				break;
			}
		}

		// The home button is offered only in a status scene, which has the home popup.
		bool inStatusScene = GameMainController.SharedController.mCurrSceneManager is GameStatusSceneManagerBase;

		foreach (TallenorUISpriteButton button in GetComponentsInChildren<TallenorUISpriteButton>())
		{
			GameUIStoreProductSpriteButton productButton = button as GameUIStoreProductSpriteButton;
			if (productButton != null && this .mProductData != null)
			{
				productButton.StoreProductData = this .mProductData;
			}
			GameUISpriteIDButton idButton = button as GameUISpriteIDButton;
			if (idButton != null && idButton.buttonId == GameButtonId.Map_Home)
			{
				// The button is hidden rather than skipped, so outside a status scene it is still
				// listened to but cannot be tapped.
				idButton.gameObject.SetActive(inStatusScene);
			}
			this .ListenToButton(button);
		}
	}

	protected override void Close()
	{
		this .Finish(FinishedState.Closed);
	}

	protected override void OnButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if (pButton is GameUIStoreProductSpriteButton)
		{
			StartCoroutine(PurchaseProduct());
			return;
		}

		GameUISpriteIDButton idButton = pButton as GameUISpriteIDButton;
		if (idButton == null)
		{
			return;
		}
		switch (idButton.buttonId)
		{
		case GameButtonId.Common_Map:
			this .Finish(FinishedState.EnterMap);
			break;
		case GameButtonId.Common_Store:
		case GameButtonId.Store_Shop:
			this .Finish(FinishedState.EnterStore);
			break;
		case GameButtonId.Map_Home:
			this .Finish(FinishedState.ShowHomePop);
			break;
		case GameButtonId.Common_Close:
		case GameButtonId.Common_Back:
		case GameButtonId.Store_Close:
			this .Finish(FinishedState.Closed);
			break;
		}
	}

	private IEnumerator PurchaseProduct()
	{
		if (this .mProductData == null)
		{
			this .Finish(FinishedState.BuyFailed);
			yield break;
		}

		this .mIsProcessing = true;
		// mIsProcessing stays true for the whole store exchange; the store coroutine gives the
		// contents only when the store answers paid.
		yield return StartCoroutine(GamePluginManager.ShareManager.StoreKitPurchaseProduct(this .mProductData.BundleId));
		this .mIsProcessing = false;

		// The outcome comes from IsContentsObtained after the exchange, not from the store's
		// answer, so a product already obtained reports BuySuccessful.
		this .Finish(this .mProductData.IsContentsObtained ? FinishedState.BuySuccessful : FinishedState.BuyFailed);
	}

	private void Finish(FinishedState pState)
	{
		// When EndStore returns false, nothing is reported and the object is not destroyed.
		if (!this .EndStore())
		{
			return;
		}
		if (this .onMiniStoreFinished != null)
		{
			this .onMiniStoreFinished(pState);
		}
		// The callback runs before the destroy, while the object still exists.
		Destroy(gameObject);
	}
	#endregion
}

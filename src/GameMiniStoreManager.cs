using UnityEngine;
using System.Collections;
using RenreRia.GlobalCommon;

/// <summary>
/// The mini store (prefab "common_mini_store"): offers one product and reports how it was left. It destroys
/// itself once finished.
/// </summary>
public class GameMiniStoreManager : MonoBehaviour
{
	#region "Defines"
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

	public GameStoreProductId singleStoreProductId = GameStoreProductId.Unlock_All;
	#endregion

	#region "Private Members"
	private TallenorStoreProductItemData mProductData;
	private TallenorUISpriteButton[] mButtons;
	private bool mMiniStoreIsProcessing = false;
	private bool mIsFinished = false;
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
		get { return this .mMiniStoreIsProcessing; }
	}

	/// <summary>
	/// The back key closes the store, unless a purchase is running.
	/// </summary>
	public bool ProcessBackEvent()
	{
		if (!this .mMiniStoreIsProcessing)
		{
			this .Finish(FinishedState.Closed);
		}
		return true;
	}

	#region "Private Functions"
	void Start()
	{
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

		this .mButtons = GetComponentsInChildren<TallenorUISpriteButton>();
		foreach (TallenorUISpriteButton button in this .mButtons)
		{
			GameUIStoreProductSpriteButton productButton = button as GameUIStoreProductSpriteButton;
			if (productButton != null && this .mProductData != null)
			{
				productButton.StoreProductData = this .mProductData;
			}
			GameUISpriteIDButton idButton = button as GameUISpriteIDButton;
			if (idButton != null && idButton.buttonId == GameButtonId.Map_Home)
			{
				idButton.gameObject.SetActive(inStatusScene);
			}
			button.onWidgetClicked += OnButtonClicked;
			button.onWidgetPressed += OnButtonPressed;
		}
	}

	private void OnButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if (this .mMiniStoreIsProcessing || this .mIsFinished)
		{
			return;
		}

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

	private void OnButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
		if (this .mMiniStoreIsProcessing || this .mIsFinished)
		{
			return;
		}
		pButton.Pressed = pIsDown;
	}

	private IEnumerator PurchaseProduct()
	{
		if (this .mProductData == null)
		{
			this .Finish(FinishedState.BuyFailed);
			yield break;
		}

		this .mMiniStoreIsProcessing = true;
		yield return StartCoroutine(GamePluginManager.ShareManager.StoreKitPurchaseProduct(this .mProductData.BundleId));
		this .mMiniStoreIsProcessing = false;

		this .Finish(this .mProductData.IsContentsObtained ? FinishedState.BuySuccessful : FinishedState.BuyFailed);
	}

	private void Finish(FinishedState pState)
	{
		if (this .mIsFinished)
		{
			return;
		}
		this .mIsFinished = true;

		if (this .mButtons != null)
		{
			foreach (TallenorUISpriteButton button in this .mButtons)
			{
				button.onWidgetClicked -= OnButtonClicked;
				button.onWidgetPressed -= OnButtonPressed;
			}
		}

		if (this .onMiniStoreFinished != null)
		{
			this .onMiniStoreFinished(pState);
		}
		Destroy(gameObject);
	}
	#endregion
}

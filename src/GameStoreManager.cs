/*
 * Builds and runs the full store popup. Start walks the child sprite buttons in the order returned
 * by GetComponentsInChildren. It hands each product button the next product and hides any product
 * buttons left over. It hides the restore button when restore is unavailable, and hooks every
 * remaining button to the base class. A click on a product starts a purchase, or shows an alert if
 * the product is already owned. A click on an ID button restores or closes. ProcessStoreKit keeps
 * mIsProcessing set while a store-kit coroutine runs, which makes the base ignore clicks and the
 * back key, and afterwards it refreshes every price label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

/// <summary>
/// The full store shown over a scene (prefab "common_store"). Its product buttons get the game's products in
/// order; onStoreFinished is raised once the store is closed, and the caller destroys it.
/// </summary>
public class GameStoreManager : GameStoreManagerBase
{
	public delegate void OnStoreFinished();
	public OnStoreFinished onStoreFinished;

	#region "Private Members"
	private List<GameUIStoreProductSpriteButton> mProductButtons = new List<GameUIStoreProductSpriteButton>();
	#endregion

	#region "Private Functions"
	void Start()
	{
		List<TallenorStoreProductItemData> products = GameData.SharedData.StoreProductDatas;
		bool canRestore = GamePluginManager.ShareManager.StoreKitCanRestore;

		foreach (TallenorUISpriteButton button in GetComponentsInChildren<TallenorUISpriteButton>())
		{
			GameUIStoreProductSpriteButton productButton = button as GameUIStoreProductSpriteButton;
			if (productButton != null)
			{
				// Product buttons beyond the product count are hidden and never listened to. With
				// 3 products and 5 product buttons, the last 2 are hidden.
				if (this .mProductButtons.Count >= products.Count)
				{
					productButton.gameObject.SetActive(false);
					continue;
				}
				// Count is read before Add, so it serves as the index: the first button found gets
				// products[0], the second gets products[1], and so on.
				productButton.StoreProductData = products[this .mProductButtons.Count];
				this .mProductButtons.Add(productButton);
			}
			GameUISpriteIDButton idButton = button as GameUISpriteIDButton;
			if (idButton != null && idButton.buttonId == GameButtonId.Store_Restore && !canRestore)
			{
				idButton.gameObject.SetActive(false);
				continue;
			}
			this .ListenToButton(button);
		}
	}

	protected override void OnButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		GameUIStoreProductSpriteButton productButton = pButton as GameUIStoreProductSpriteButton;
		if (productButton != null)
		{
			TallenorStoreProductItemData product = productButton.StoreProductData;
			// Owned products skip the purchase and get at most an informational alert.
			if (!product.IsContentsObtained)
			{
				StartCoroutine(this .ProcessStoreKit(GamePluginManager.ShareManager.StoreKitPurchaseProduct(product.BundleId)));
			}
			else if (GamePluginManager.ShareManager.StoreKitShouldShowPrompt)
			{
				StartCoroutine(this .ProcessStoreKit(GamePluginManager.ShareManager.AlertViewShow(Localization.Get("txt_prompt_title_info"),
					Localization.Get("txt_prompt_info_store_unlocked"), Localization.Get("txt_prompt_button_ok"))));
			}
			return;
		}

		GameUISpriteIDButton idButton = pButton as GameUISpriteIDButton;
		if (idButton == null)
		{
			return;
		}
		switch (idButton.buttonId)
		{
		case GameButtonId.Store_Restore:
			StartCoroutine(this .ProcessStoreKit(GamePluginManager.ShareManager.StoreKitRestore()));
			break;
		case GameButtonId.Store_Close:
		case GameButtonId.Common_Close:
		case GameButtonId.Common_Back:
			this .Close();
			break;
		}
	}

	/// <summary>
	/// Runs one store-kit request (or its alert) with the buttons held, then refreshes the price labels.
	/// </summary>
	private IEnumerator ProcessStoreKit(IEnumerator pRequest)
	{
		this .mIsProcessing = true;
		// Yielding on the nested coroutine keeps mIsProcessing true until the request or alert has
		// fully completed.
		yield return StartCoroutine(pRequest);
		this .mIsProcessing = false;

		// A purchase or restore can change a product's obtained state or price, so the labels are
		// rebuilt after each request.
		foreach (GameUIStoreProductSpriteButton productButton in this .mProductButtons)
		{
			productButton.UpdatePriceLabel();
		}
	}

	protected override void Close()
	{
		// EndStore returns false once the store is already finished, so onStoreFinished is raised
		// at most once even if close is triggered again.
		if (!this .EndStore())
		{
			return;
		}
		if (this .onStoreFinished != null)
		{
			this .onStoreFinished();
		}
	}
	#endregion
}

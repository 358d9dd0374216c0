/*
 * Tests in-app purchases against the AppStore test double. Each test starts from cleared records,
 * a reset loop and store, and one listed Clinic product at 0.99. Purchases and restores run as
 * coroutines on the plugin manager, and the test then checks what GameData records.
 */
using System.Collections;
using System.Linq;
using Billing;
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

public class StoreTests
{
	private GamePluginManager mPlugin;
	private string mClinicId;

	/// <summary>
	/// A fresh world with empty records; the store lists the Clinic product, nothing paid.
	/// </summary>
	public StoreTests()
	{
		GameWorld.DeleteRecords();
		EngineLoop.Reset();
		AppStore.Reset();
		GameData.SharedData.Init();
		mPlugin = GamePluginManager.ShareManager;
		mPlugin.Init();
		mClinicId = mPlugin.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Clinic);
		// Only the Clinic product is listed, so every purchase here concerns that id.
		AppStore.AddProduct(mClinicId, "0.99", "$");
	}

	private void Run(IEnumerator pRoutine)
	{
		mPlugin.StartCoroutine(pRoutine);
		// Three frames let the coroutine reach its result before the asserts.
		EngineLoop.Frames(3);
	}

	private TallenorStoreProductItemData Clinic
	{
		// First throws if no product has the Clinic bundle id.
		get { return GameData.SharedData.StoreProductDatas.First(p => p.BundleId == mClinicId); }
	}

	[Fact]
	public void UnpaidPurchaseLeavesProductLocked()
	{
		Run(mPlugin.StoreKitPurchaseProduct(mClinicId));

		Assert.False(Clinic.IsContentsObtained);
		Assert.False(GameData.SharedData.IsSceneAllowEnter(GameSceneId.Clinic));
	}

	[Fact]
	public void PaidPurchaseUnlocksSceneAndSurvivesReload()
	{
		// The product is marked paid before the purchase is run, so the purchase succeeds.
		AppStore.MarkPaidForTest(mClinicId);
		Run(mPlugin.StoreKitPurchaseProduct(mClinicId));
		Assert.True(GameData.SharedData.IsSceneAllowEnter(GameSceneId.Clinic));

		// Resetting and calling Init again reloads from the stored records, so the unlock must
		// have been saved.
		EngineLoop.Reset();
		GameData.SharedData.Init();

		Assert.True(Clinic.IsContentsObtained);
		Assert.True(GameData.SharedData.IsSceneAllowEnter(GameSceneId.Clinic));
	}

	[Fact]
	public void ForgedPurchaseRecordIsRefused()
	{
		string keyName = "store_product_purchased_" + mClinicId;
		// Writes the purchase key and its verification key in their hashed form without a
		// purchase, and Init must still leave the Clinic locked.
		PlayerPrefs.SetInt(keyName.GetHashCode().ToString(), 1);
		PlayerPrefs.SetInt((keyName + "_verification").GetHashCode().ToString(), "1".GetHashCode());

		GameData.SharedData.Init();

		Assert.False(GameData.SharedData.IsSceneAllowEnter(GameSceneId.Clinic));
	}

	[Fact]
	public void RestoreWithNothingPaidChangesNothing()
	{
		bool[] before = GameData.SharedData.StoreProductDatas.Select(p => p.IsContentsObtained).ToArray();

		// With nothing paid, the restore must leave every product's state and the ads flag
		// unchanged.
		Run(mPlugin.StoreKitRestore());

		Assert.Equal(before, GameData.SharedData.StoreProductDatas.Select(p => p.IsContentsObtained).ToArray());
		Assert.False(GameData.SharedData.AdsIsRemoved);
	}

	[Fact]
	public void RemoveAdsButtonIsNotTakenForThePreviewBuyButton()
	{
		// The two button ids must be distinct values, and Store_RemoveAds keeps its own name.
		Assert.NotEqual(GameButtonId.Store_Preview_Buy, GameButtonId.Store_RemoveAds);
		Assert.Equal("Store_RemoveAds", GameButtonId.Store_RemoveAds.ToString());
	}
}

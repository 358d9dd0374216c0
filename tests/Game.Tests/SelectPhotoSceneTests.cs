using System.IO;
using RenreRia.DressOrganization;
using UnityEngine;
using Xunit;

/// <summary>
/// The Select and Photo scenes through their managers as the controller creates them, played by
/// taps on their buttons.
/// </summary>
public class SelectPhotoSceneTests
{
	/// <summary>
	/// The game started with empty records and the prefab pPrefabName carrying one button per id.
	/// Runs until the cover plays.
	/// </summary>
	static GameMainController StartGame(string pPrefabName, params GameButtonId[] pButtonIds)
	{
		GameMainController controller = GameWorld.Start();
		GameWorld.UIPart(pPrefabName, pButtonIds);
		EngineLoop.Frames(30);
		return controller;
	}

	[Fact]
	public void SelectStepsThroughTheKittiesButALockedOneCannotBeChosen()
	{
		GameMainController controller = StartGame("scene_manager_select",
			GameButtonId.Select_Kitty_Left, GameButtonId.Select_Kitty_Right, GameButtonId.Select_Kitty_OK);
		GameObject pack = GameWorld.Asset("model_body_001");
		GameWorld.Child<SkinnedMeshRenderer>(GameWorld.Child(pack, "body_001"), "mesh");
		GameWorld.Child<SkinnedMeshRenderer>(GameWorld.Child(pack, "body_002"), "mesh");
		GameWorld.Enter(GameSceneId.Select);
		GameData data = GameData.SharedData;
		TallenorDressController dress = TallenorDressController.SharedController;
		Assert.Equal(GameKittyId.KittyId_Kitty1, data.KittyID);

		// the second kitty comes in its base dress; it is locked, so OK offers its unlock instead
		GameWorld.Tap(GameButtonId.Select_Kitty_Right, 10);
		Assert.Equal(GameKittyId.KittyId_Kitty2, data.KittyID);
		Assert.True(dress.mDressedSytleItemLinkedRenderers.ContainsKey("body_002"));
		Assert.False(dress.mDressedSytleItemLinkedRenderers.ContainsKey("body_001"));
		GameWorld.Tap(GameButtonId.Select_Kitty_OK, 70);
		Assert.Equal(GameStoreProductId.Unlock_Kittys, UnityEngine.Object.FindObjectOfType<GameMiniStoreManager>().singleStoreProductId);
		Assert.Equal(GameSceneId.Select, controller.CurSceneId);
		Assert.True(data.IsFirstOpenGame);

		// the store closed unbought, Left goes back to the first kitty, which OK takes to the Map
		EngineLoop.KeyDown(KeyCode.Escape);
		EngineLoop.Frames(30);
		GameWorld.Tap(GameButtonId.Select_Kitty_Left, 10);
		Assert.Equal(GameKittyId.KittyId_Kitty1, data.KittyID);
		GameWorld.Tap(GameButtonId.Select_Kitty_OK, 160);
		Assert.Equal(GameSceneId.Map, controller.CurSceneId);
		Assert.False(data.IsFirstOpenGame);
	}

	[Fact]
	public void ShootSavesTheScreenToScreenshotPathAndShowsIt()
	{
		GameMainController controller = StartGame("scene_manager_photo", GameButtonId.Common_Shoot);
		GameObject popup = GameWorld.Asset("Popup - Photo");
		popup.AddComponent<UITexture>();
		popup.AddComponent<GameUIPopupPhotoContent>().photoBackground = GameWorld.Child<UISprite>(popup, "Background").gameObject;
		((GameObject)Resources.Load("scene_manager_photo")).GetComponent<GamePhotoSceneManager>().mPopupPhotoPrefab = popup;
		// the photo studio is sold
		GameData.SharedData.PurchaseStoreProduct(GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Photo));
		File.Delete(controller.ScreenshotPath);
		GameWorld.Enter(GameSceneId.Photo);

		GameWorld.Tap(GameButtonId.Common_Shoot, 10);

		byte[] png = File.ReadAllBytes(controller.ScreenshotPath);
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, new[] { png[0], png[1], png[2], png[3] });
		Texture shot = UnityEngine.Object.FindObjectOfType<GameUIPopupPhotoContent>().GetComponent<UITexture>().mainTexture;
		Assert.Equal(Screen.width, shot.width);
		Assert.Equal(Screen.height, shot.height);
	}
}

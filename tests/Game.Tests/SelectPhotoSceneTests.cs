using System;
using System.IO;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

/// <summary>
/// The Select and Photo scenes through their managers as the controller creates them, played by
/// taps on their buttons.
/// </summary>
public class SelectPhotoSceneTests
{
	#region world

	/// <summary>
	/// The game started as the host starts it, with empty records, and the prefab pPrefabName
	/// carrying a T and a UI part with one button per id, side by side in front of the UI camera.
	/// Runs until the cover plays.
	/// </summary>
	static GameMainController StartGame<T>(string pPrefabName, params GameButtonId[] pButtonIds) where T : GameSceneManagerBase
	{
		string prefsPath = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH");
		File.Delete(string.IsNullOrEmpty(prefsPath) ? "playerprefs.txt" : prefsPath);
		GameMainController controller = GameStart.Setup();
		GameObject prefab = new GameObject(pPrefabName);
		EngineLoop.RegisterResource(pPrefabName, prefab);
		prefab.AddComponent<T>();
		GameObject ui = Child(prefab, "UI");
		for (int i = 0; i < pButtonIds.Length; i++)
		{
			GameObject button = Child(ui, pButtonIds[i].ToString());
			button.transform.localPosition = new Vector3(2f + i * 2f, 0f, 10f);
			button.AddComponent<BoxCollider>();
			button.AddComponent<UISprite>();
			button.AddComponent<GameUISpriteIDButton>().buttonId = pButtonIds[i];
		}
		EngineLoop.Frames(30);
		return controller;
	}

	static GameObject Child(GameObject pParent, string pName)
	{
		GameObject go = new GameObject(pName);
		go.transform.parent = pParent.transform;
		return go;
	}

	static void Enter(GameMainController pController, GameSceneId pSceneId)
	{
		pController.mCurrSceneManager.EnterGameScene(pSceneId);
		EngineLoop.Frames(150);
		Assert.Equal(pSceneId, pController.CurSceneId);
	}

	// a tap on the scene's button with this id
	static void Tap(GameButtonId pButtonId)
	{
		Transform button = GameObject.Find(pButtonId.ToString()).transform;
		Vector2 pos = GameObject.Find("Camera - Main UI").camera.WorldToScreenPoint(button.position);
		EngineLoop.SetTouches(new Touch(0, pos, TouchPhase.Began));
		EngineLoop.Step();
		EngineLoop.SetTouches(new Touch(0, pos, TouchPhase.Ended));
		EngineLoop.Step();
		EngineLoop.SetTouches();
		EngineLoop.Frames(10);
	}

	#endregion

	[Fact]
	public void SelectStepsThroughTheKittiesButALockedOneCannotBeChosen()
	{
		GameMainController controller = StartGame<GameSelectSceneManager>("scene_manager_select",
			GameButtonId.Select_Kitty_Left, GameButtonId.Select_Kitty_Right, GameButtonId.Select_Kitty_OK);
		GameObject pack = new GameObject("model_body_001");
		EngineLoop.RegisterResource(pack.name, pack);
		Child(Child(pack, "body_001"), "mesh").AddComponent<SkinnedMeshRenderer>();
		Child(Child(pack, "body_002"), "mesh").AddComponent<SkinnedMeshRenderer>();
		Enter(controller, GameSceneId.Select);
		GameData data = GameData.SharedData;
		TallenorDressController dress = TallenorDressController.SharedController;
		Assert.Equal(GameKittyId.KittyId_Kitty1, data.KittyID);

		// the second kitty comes in its base dress; it is locked, so OK offers its unlock instead
		Tap(GameButtonId.Select_Kitty_Right);
		Assert.Equal(GameKittyId.KittyId_Kitty2, data.KittyID);
		Assert.True(dress.mDressedSytleItemLinkedRenderers.ContainsKey("body_002"));
		Assert.False(dress.mDressedSytleItemLinkedRenderers.ContainsKey("body_001"));
		Tap(GameButtonId.Select_Kitty_OK);
		EngineLoop.Frames(60);
		Assert.Equal(GameStoreProductId.Unlock_Kittys, UnityEngine.Object.FindObjectOfType<GameMiniStoreManager>().singleStoreProductId);
		Assert.Equal(GameSceneId.Select, controller.CurSceneId);
		Assert.True(data.IsFirstOpenGame);

		// the store closed unbought, Left goes back to the first kitty, which OK takes to the Map
		EngineLoop.KeyDown(KeyCode.Escape);
		EngineLoop.Frames(30);
		Tap(GameButtonId.Select_Kitty_Left);
		Assert.Equal(GameKittyId.KittyId_Kitty1, data.KittyID);
		Tap(GameButtonId.Select_Kitty_OK);
		EngineLoop.Frames(150);
		Assert.Equal(GameSceneId.Map, controller.CurSceneId);
		Assert.False(data.IsFirstOpenGame);
	}

	[Fact]
	public void ShootSavesTheScreenToScreenshotPathAndShowsIt()
	{
		GameMainController controller = StartGame<GamePhotoSceneManager>("scene_manager_photo", GameButtonId.Common_Shoot);
		GameObject popup = new GameObject("Popup - Photo");
		EngineLoop.RegisterResource(popup.name, popup);
		popup.AddComponent<UITexture>();
		popup.AddComponent<GameUIPopupPhotoContent>().photoBackground = Child(popup, "Background");
		popup.GetComponent<GameUIPopupPhotoContent>().photoBackground.AddComponent<UISprite>();
		((GameObject)Resources.Load("scene_manager_photo")).GetComponent<GamePhotoSceneManager>().mPopupPhotoPrefab = popup;
		// the photo studio is sold; the character poses with an idle animation player
		GameData.SharedData.PurchaseStoreProduct(GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Photo));
		if (GameObject.FindWithTag("Player").GetComponent<TallenorRoleIdleAnimationPlayer>() == null)
		{
			GameObject.FindWithTag("Player").AddComponent<TallenorRoleIdleAnimationPlayer>();
		}
		File.Delete(controller.ScreenshotPath);
		Enter(controller, GameSceneId.Photo);

		Tap(GameButtonId.Common_Shoot);

		byte[] png = File.ReadAllBytes(controller.ScreenshotPath);
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, new[] { png[0], png[1], png[2], png[3] });
		Texture shot = UnityEngine.Object.FindObjectOfType<GameUIPopupPhotoContent>().GetComponent<UITexture>().mainTexture;
		Assert.Equal(Screen.width, shot.width);
		Assert.Equal(Screen.height, shot.height);
	}
}

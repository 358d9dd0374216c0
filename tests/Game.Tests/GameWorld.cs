using System;
using System.IO;
using Billing;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests' world: the game started as the host starts it, parts added to its prefabs, scenes
/// entered as a scene's buttons do, and taps through the UI camera.
/// </summary>
public static class GameWorld
{
	#region start

	/// <summary>
	/// The game as the host starts it after its records file is deleted; no frame has run yet, so
	/// parts added to the prefabs now are there when the controller creates the first scene.
	/// </summary>
	public static GameMainController Start()
	{
		DeleteRecords();
		return GameStart.Setup();
	}

	/// <summary>Deletes the PlayerPrefs file; the next EngineLoop.Reset reads empty records.</summary>
	public static void DeleteRecords()
	{
		string tPrefsPath = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH");
		File.Delete(string.IsNullOrEmpty(tPrefsPath) ? "playerprefs.txt" : tPrefsPath);
	}

	/// <summary>
	/// The current scene's way into pSceneId, as a scene button takes it, and time for the switch.
	/// </summary>
	public static void Enter(GameSceneId pSceneId)
	{
		GameMainController.SharedController.mCurrSceneManager.EnterGameScene(pSceneId);
		EngineLoop.Frames(150);
		Assert.Equal(pSceneId, GameMainController.SharedController.CurSceneId);
	}

	/// <summary>Runs until the cover plays; the room pProductId is bought, paid by the store's test-only call.</summary>
	public static void Buy(GameStoreProductId pProductId)
	{
		EngineLoop.Frames(30);
		GamePluginManager tPlugin = GamePluginManager.ShareManager;
		string tBundleId = tPlugin.StoreProductBundleIdentifier(pProductId);
		AppStore.AddProduct(tBundleId, "0.99", "$");
		AppStore.MarkPaidForTest(tBundleId);
		tPlugin.StartCoroutine(tPlugin.StoreKitPurchaseProduct(tBundleId));
		EngineLoop.Frames(3);
	}

	#endregion

	#region objects

	/// <summary>A blank GameObject that Resources.Load(pName) returns.</summary>
	public static GameObject Asset(string pName)
	{
		GameObject tAsset = new GameObject(pName);
		EngineLoop.RegisterResource(pName, tAsset);
		return tAsset;
	}

	/// <summary>A blank child on its parent's layer.</summary>
	public static GameObject Child(GameObject pParent, string pName)
	{
		GameObject tChild = new GameObject(pName);
		tChild.transform.parent = pParent.transform;
		tChild.layer = pParent.layer;
		return tChild;
	}

	public static T Child<T>(GameObject pParent, string pName) where T : Component
	{
		return Child(pParent, pName).AddComponent<T>();
	}

	/// <summary>
	/// The UI part of the prefab pPrefabName (made if missing, on the UI layer), which its scene
	/// manager brings under the UI root; one button per id is added to it, named by its id, side by side in front of the
	/// UI camera.
	/// </summary>
	public static GameObject UIPart(string pPrefabName, params GameButtonId[] pButtonIds)
	{
		GameObject tPrefab = (GameObject)Resources.Load(pPrefabName);
		Transform tUI = tPrefab.transform.Find("UI");
		GameObject tUIObj = (tUI != null) ? tUI.gameObject : Child(tPrefab, "UI");
		tUIObj.layer = (int)GameLayer.UI;
		for (int i = 0; i < pButtonIds.Length; i++)
		{
			UIButton(tUIObj, pButtonIds[i].ToString(), new Vector3(2f + i * 2f, 0f, 10f)).AddComponent<GameUISpriteIDButton>().buttonId = pButtonIds[i];
		}
		return tUIObj;
	}

	/// <summary>A button's object under pParent: a sprite with a collider at pLocalPosition.</summary>
	public static GameObject UIButton(GameObject pParent, string pName, Vector3 pLocalPosition)
	{
		GameObject tButton = Child(pParent, pName);
		tButton.transform.localPosition = pLocalPosition;
		tButton.AddComponent<BoxCollider>();
		tButton.AddComponent<UISprite>();
		return tButton;
	}

	/// <summary>
	/// The room prefab pPrefabName's UI part (see UIPart) with what every room's star meter takes:
	/// the star a used tool drops, the meter it flies to and the Map button; and the effect of a
	/// completed tool.
	/// </summary>
	public static GameObject RoomUIPart(string pPrefabName, params GameButtonId[] pButtonIds)
	{
		GameObject tStar = Asset("StatusValue_Star");
		GameUIStatusValueButton tStarButton = tStar.AddComponent<GameUIStatusValueButton>();
		tStarButton.shineParticle = Child<ParticleSystem>(tStar, "Shine");
		tStarButton.mStatusValueSpr = Child(tStar, "Sprite");
		tStarButton.mPath = Asset("star_path");
		tStarButton.mStrengthStarEffectPerfab = Asset("star_effect");
		GameObject tStarLabel = Child<UILabel>(tStarButton.mStrengthStarEffectPerfab, "Label").gameObject;
		tStarButton.mStrengthStarEffectPerfab.AddComponent<GameStrengthStarEffect>().pLabel = tStarLabel;
		Asset("Particle_star_BigComplete");
		GameObject tUI = UIPart(pPrefabName, pButtonIds);
		Child(tUI, "UI - Sprite Button (Id) - Map");
		Child(tUI, "Status Icon").tag = "Scene_StatusIcon";
		Child(tUI, "Status").tag = "Scene_StatusObj";
		return tUI;
	}

	/// <summary>
	/// A UI camera whose units are screen pixels, and at pPosition in front of it an object with a
	/// sprite and a collider, for a button.
	/// </summary>
	public static GameObject ButtonObject(Vector3 pPosition)
	{
		GameObject tCamera = new GameObject("UI Camera");
		tCamera.AddComponent<Camera>().orthographicSize = Screen.height / 2f;
		tCamera.AddComponent<UICamera>();
		GameObject tButton = new GameObject("Button");
		tButton.transform.position = pPosition;
		tButton.AddComponent<BoxCollider>().size = new Vector3(80f, 40f, 1f);
		tButton.AddComponent<UISprite>();
		return tButton;
	}

	#endregion

	#region touches

	/// <summary>A finger down and up at pScreenPos, one frame each, then none.</summary>
	public static void Tap(Vector2 pScreenPos)
	{
		EngineLoop.SetTouches(new Touch(0, pScreenPos, TouchPhase.Began));
		EngineLoop.Step();
		EngineLoop.SetTouches(new Touch(0, pScreenPos, TouchPhase.Ended));
		EngineLoop.Step();
		EngineLoop.SetTouches();
	}

	/// <summary>
	/// A finger down on the object pItemName where its UI's camera shows it, moved to pTo over ten
	/// frames and lifted there.
	/// </summary>
	public static void Drag(string pItemName, Vector2 pTo)
	{
		Vector2 tFrom = OnScreen(GameObject.Find(pItemName).transform);
		EngineLoop.SetTouches(new Touch(0, tFrom, TouchPhase.Began));
		EngineLoop.Step();
		for (int i = 1; i <= 10; i++)
		{
			EngineLoop.SetTouches(new Touch(0, tFrom + (pTo - tFrom) * (i / 10f), TouchPhase.Moved));
			EngineLoop.Step();
		}
		EngineLoop.SetTouches(new Touch(0, pTo, TouchPhase.Ended));
		EngineLoop.Step();
		EngineLoop.SetTouches();
	}

	/// <summary>A tap on the scene's button with this id, where the UI camera shows it, then pFrames frames.</summary>
	public static void Tap(GameButtonId pButtonId, int pFrames)
	{
		Tap(pButtonId.ToString(), pFrames);
	}

	/// <summary>A tap on the object named pName, where its UI's camera shows it, then pFrames frames.</summary>
	public static void Tap(string pName, int pFrames)
	{
		Tap(OnScreen(GameObject.Find(pName).transform));
		EngineLoop.Frames(pFrames);
	}

	/// <summary>Where the camera of pTrans's UI (the scenes' or the screen's) shows it.</summary>
	static Vector2 OnScreen(Transform pTrans)
	{
		return pTrans.root.GetComponentInChildren<Camera>().WorldToScreenPoint(pTrans.position);
	}

	#endregion
}

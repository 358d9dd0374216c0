// The start: what Unity's start scene and Resources folder would hold, built as blank objects that carry
// the components the game's code looks up. No art: engine scenes are not written.
using System;
using UnityEngine;
using RenreRia.GlobalCommon;

public static class GameStart
{
	#region Setup

	/// <summary>
	/// A new world with the start scene's objects and the registered prefabs. The controller starts on
	/// the first frame, as in Unity; the host and the tests step the loop from here.
	/// </summary>
	public static GameMainController Setup()
	{
		EngineLoop.Reset();
		RegisterPrefabs();

		// NGUI's 2D UIs on their own layer, each a root with its camera (drawing that layer alone,
		// orthographic size 1, as NGUI makes it): the screen's (popups, tips and the mask), set apart
		// so that neither camera meets the other's widgets, and the scenes', with the UI under its camera.
		GameObject screenRoot = Tagged("Screen Root", "Screen_Root", null);
		screenRoot.transform.position = new Vector3(100f, 0f, 0f);
		UICameraOf(screenRoot, "Camera - Screen");
		GameObject maskObj = new GameObject("Screen Mask");
		maskObj.transform.parent = screenRoot.transform;
		maskObj.AddComponent<UISprite>();
		maskObj.AddComponent<BoxCollider>();
		maskObj.AddComponent<TallenorUIScreenMask>();

		GameObject uiRoot = new GameObject("UI Root (2D)");
		Camera uiCamera = UICameraOf(uiRoot, "Camera - Main UI");
		Tagged("UI", "UI_Root", uiCamera.transform);
		Tagged("UIPanel - GestureIcon", "UIPanel_GestureIcon", uiCamera.transform).AddComponent<GameGesturePanel>();
		OnUILayer(screenRoot);
		OnUILayer(uiRoot);

		GameObject sceneRoot = Tagged("Scene Root", "Scene_Root", null);
		Tagged("Scene Content", "Scene_Content_Root", sceneRoot.transform);
		Tagged("Scene Background", "Scene_Background_Root", sceneRoot.transform);
		GameObject characterRoot = Tagged("Scene Character", "Scene_Character_Root", sceneRoot.transform);
		// The pet's tap collider, which the rooms switch off and on.
		characterRoot.AddComponent<CapsuleCollider>();
		GameObject player = Tagged("Character", "Player", characterRoot.transform);
		player.AddComponent<Animation>();
		player.AddComponent<TallenorRoleIdleAnimationPlayer>();
		new GameObject("Bip001 Pelvis").transform.parent = player.transform;
		new GameObject("Shadow").AddComponent<TallenorSceneObjectShadow>().transform.parent = player.transform;
		Tagged("Character Effect", "Scene_Character_ParticleEffect", characterRoot.transform).AddComponent<ParticleSystem>();
		// The main camera stands back from the pet, looking at it, and draws all but the UI.
		GameObject mainCamera = Tagged("Camera - Main", "MainCamera", sceneRoot.transform);
		mainCamera.transform.position = new Vector3(0f, 10f, -10f);
		mainCamera.transform.LookAt(characterRoot.transform);
		mainCamera.AddComponent<Camera>().cullingMask = ~(1 << (int)GameLayer.UI);

		GameObject controllerObj = new GameObject("Game Main Controller");
		controllerObj.AddComponent<AudioSource>();
		new GameObject("FingerGestures").AddComponent<FingerGestures>().transform.parent = controllerObj.transform;
		return controllerObj.AddComponent<GameMainController>();
	}

	private static Camera UICameraOf(GameObject pRoot, string pName)
	{
		pRoot.AddComponent<UIRoot>();
		Camera camera = new GameObject(pName).AddComponent<Camera>();
		camera.transform.parent = pRoot.transform;
		camera.transform.localPosition = Vector3.zero;
		camera.orthographicSize = 1f;
		camera.nearClipPlane = -10f;
		camera.cullingMask = 1 << (int)GameLayer.UI;
		camera.gameObject.AddComponent<UICamera>();
		return camera;
	}

	private static void OnUILayer(GameObject pObject)
	{
		foreach (Transform trans in pObject.GetComponentsInChildren<Transform>(true))
		{
			trans.gameObject.layer = (int)GameLayer.UI;
		}
	}

	private static GameObject Tagged(string pName, string pTag, Transform pParent)
	{
		GameObject go = new GameObject(pName);
		go.tag = pTag;
		go.transform.parent = pParent;
		return go;
	}

	#endregion

	#region Prefabs

	/// <summary>Each prefab the code loads by name, as a blank object with the component taken from it.</summary>
	private static void RegisterPrefabs()
	{
		Prefab<GameMainSceneManager>("scene_manager_main");
		Prefab<GameMapSceneManager>("scene_manager_map");
		Prefab<GameDressSceneManager>("scene_manager_dress");
		Prefab<GamePhotoSceneManager>("scene_manager_photo");
		Prefab<GameFeedSceneManager>("scene_manager_feed");
		Prefab<GameBedroomSceneManager>("scene_manager_bedroom");
		Prefab<GameBathroomSceneManager>("scene_manager_bathroom");
		Prefab<GameClinicSceneManager>("scene_manager_clinic");
		Prefab<GameParkSceneManager>("scene_manager_park");
		Prefab<GameRaceSceneManager>("scene_manager_race");
		Prefab<GameStoreSceneManager>("scene_manager_store");
		Prefab<GameSelectSceneManager>("scene_manager_select");
		Prefab<GameSceneLockMask>("common_scene_lock_mask");
		Prefab<GameMiniStoreManager>("common_mini_store");
		Prefab<GameStoreManager>("common_store");
		Prefab<GameTicketEffect>("Ticket_Effect");

		GameObject transition = Prefab<UIRoot>("UI Root (2D) - Transition").gameObject;
		Child<UISlider>(transition, "Slider");
		Child<UILabel>(transition, "Label");
		GameObject tip = Prefab<UIPanel>("Popup - Obj - GameTip").gameObject;
		Child<GameDialogController>(tip, "Dialog");
		OnUILayer(tip);
	}

	private static T Prefab<T>(string pName) where T : Component
	{
		GameObject go = new GameObject(pName);
		EngineLoop.RegisterResource(pName, go);
		return go.AddComponent<T>();
	}

	private static void Child<T>(GameObject pParent, string pName) where T : Component
	{
		GameObject go = new GameObject(pName);
		go.transform.parent = pParent.transform;
		go.AddComponent<T>();
	}

	#endregion
}

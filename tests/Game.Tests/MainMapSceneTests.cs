using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The cover and the map as the controller creates them from their prefabs, played by taps on
/// their buttons.
/// </summary>
public class MainMapSceneTests
{
	#region world

	// a scene that is only entered
	class EnteredSceneManager : GameSceneManagerBase
	{
	}

	/// <summary>
	/// The game started as the host starts it, with empty records; the cover and the map carry one
	/// button each, in front of the UI camera. Runs until the cover plays.
	/// </summary>
	static GameMainController StartGame(GameButtonId pMainButton, GameButtonId pMapButton)
	{
		string prefsPath = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH");
		File.Delete(string.IsNullOrEmpty(prefsPath) ? "playerprefs.txt" : prefsPath);
		GameMainController controller = GameStart.Setup();
		AddButton("scene_manager_main", pMainButton);
		AddButton("scene_manager_map", pMapButton);
		if (Resources.Load("scene_manager_select") == null)
		{
			GameObject select = new GameObject("scene_manager_select");
			EngineLoop.RegisterResource(select.name, select);
			select.AddComponent<EnteredSceneManager>();
		}
		EngineLoop.Frames(60);
		return controller;
	}

	// the button sits in the prefab's UI part, which the manager brings under the UI root
	static void AddButton(string pPrefabName, GameButtonId pButtonId)
	{
		GameObject ui = new GameObject("UI");
		ui.transform.parent = ((GameObject)Resources.Load(pPrefabName)).transform;
		GameObject button = new GameObject("UI - Sprite Button");
		button.transform.parent = ui.transform;
		button.transform.localPosition = new Vector3(0f, 0f, 10f);
		button.AddComponent<BoxCollider>().size = new Vector3(80f, 40f, 1f);
		button.AddComponent<UISprite>();
		button.AddComponent<GameUISpriteIDButton>().buttonId = pButtonId;
	}

	// a tap on the button, then time for the scene switch
	static void TapButton()
	{
		Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		EngineLoop.SetTouches(new Touch(0, centre, TouchPhase.Began));
		EngineLoop.Step();
		EngineLoop.SetTouches(new Touch(0, centre, TouchPhase.Ended));
		EngineLoop.Step();
		EngineLoop.SetTouches();
		EngineLoop.Frames(150);
	}

	#endregion

	[Fact]
	public void MainStartLeadsToSelectOnFirstOpenThenToMap()
	{
		GameMainController controller = StartGame(GameButtonId.Main_Start, GameButtonId.Common_SelectKitty);
		Assert.Equal(GameSceneId.Main, controller.CurSceneId);
		TapButton();
		Assert.Equal(GameSceneId.Select, controller.CurSceneId);

		StartGame(GameButtonId.Main_Start, GameButtonId.Common_SelectKitty);
		GameData.SharedData.IsFirstOpenGame = false;
		TapButton();
		Assert.Equal(GameSceneId.Map, GameMainController.SharedController.CurSceneId);
	}

	[Fact]
	public void MapButtonEntersItsSceneAndRaceWithoutTicketsTipsFeed()
	{
		GameMainController controller = StartGame(GameButtonId.Main_Start, GameButtonId.Map_Feed);
		GameData.SharedData.IsFirstOpenGame = false;
		TapButton();
		TapButton();
		Assert.Equal(GameSceneId.Feed, controller.CurSceneId);

		controller = StartGame(GameButtonId.Main_Start, GameButtonId.Map_Race);
		GameData.SharedData.IsFirstOpenGame = false;
		TapButton();
		TapButton();
		Assert.Equal(GameSceneId.Map, controller.CurSceneId);
		Assert.True(controller.IsTipShow);
		Assert.Equal(GameSceneId.Feed, controller.TipTargetId);
	}
}

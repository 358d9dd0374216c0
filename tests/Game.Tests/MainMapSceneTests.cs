using UnityEngine;
using Xunit;

/// <summary>
/// The cover and the map as the controller creates them from their prefabs, played by taps on
/// their buttons.
/// </summary>
public class MainMapSceneTests
{
	/// <summary>
	/// The game started with empty records; the cover carries its Start button and the map one
	/// button per id. Runs until the cover plays.
	/// </summary>
	static GameMainController StartGame(params GameButtonId[] pMapButtons)
	{
		GameMainController controller = GameWorld.Start();
		GameWorld.UIPart("scene_manager_main", GameButtonId.Main_Start);
		GameWorld.UIPart("scene_manager_map", pMapButtons);
		EngineLoop.Frames(60);
		return controller;
	}

	/// <summary>As StartGame, on a later opening of the game, then Start tapped on the cover.</summary>
	static GameMainController StartLaterOpening(params GameButtonId[] pMapButtons)
	{
		GameMainController controller = StartGame(pMapButtons);
		GameData.SharedData.IsFirstOpenGame = false;
		GameWorld.Tap(GameButtonId.Main_Start, 150);
		return controller;
	}

	[Fact]
	public void MainStartLeadsToSelectOnFirstOpenThenToMap()
	{
		GameMainController controller = StartGame();
		Assert.Equal(GameSceneId.Main, controller.CurSceneId);
		GameWorld.Tap(GameButtonId.Main_Start, 150);
		Assert.Equal(GameSceneId.Select, controller.CurSceneId);

		Assert.Equal(GameSceneId.Map, StartLaterOpening().CurSceneId);
	}

	/// <summary>The tip popup's parts: its Go and Close buttons, the puppy sprite, the text and the kitty behind.</summary>
	static void TipParts()
	{
		GameObject tDialog = ((GameObject)Resources.Load("Popup - Obj - GameTip")).transform.Find("Dialog").gameObject;
		GameDialogController tController = tDialog.GetComponent<GameDialogController>();
		tController.buttonOkObj = GameWorld.UIButton(tDialog, "Go", new Vector3(2f, -2f, 10f));
		tController.buttonCancleObj = GameWorld.UIButton(tDialog, "Close", new Vector3(4f, -2f, 10f));
		tController.targetPuppySprite = GameWorld.Child<UISprite>(tDialog, "Sprite - Puppy");
		tController.targetTipLabel = GameWorld.Child<UILabel>(tDialog, "Label - Tip");
		GameWorld.Child<UISprite>(tDialog, "Sprite - BGKitty");
	}

	[Fact]
	public void MapButtonEntersItsSceneAndRaceWithoutTicketsTipsFeed()
	{
		GameMainController controller = StartLaterOpening(GameButtonId.Map_Feed);
		GameWorld.Tap(GameButtonId.Map_Feed, 150);
		Assert.Equal(GameSceneId.Feed, controller.CurSceneId);

		controller = StartGame(GameButtonId.Map_Race);
		TipParts();
		GameData.SharedData.IsFirstOpenGame = false;
		GameWorld.Tap(GameButtonId.Main_Start, 150);
		GameWorld.Tap(GameButtonId.Map_Race, 30);
		Assert.True(controller.IsTipShow);
		Assert.Equal(GameSceneId.Feed, controller.TipTargetId);
		Assert.Equal("txt_tip_ticket_race_notfull", GameObject.Find("Label - Tip").GetComponent<UILabel>().text);

		GameWorld.Tap("Close", 60);
		Assert.False(controller.IsTipShow);
		Assert.Equal(GameSceneId.Map, controller.CurSceneId);

		GameWorld.Tap(GameButtonId.Map_Race, 30);
		GameWorld.Tap("Go", 150);
		Assert.Equal(GameSceneId.Feed, controller.CurSceneId);
	}
}

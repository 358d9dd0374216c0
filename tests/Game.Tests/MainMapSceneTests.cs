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

	[Fact]
	public void MapButtonEntersItsSceneAndRaceWithoutTicketsTipsFeed()
	{
		GameMainController controller = StartLaterOpening(GameButtonId.Map_Feed);
		GameWorld.Tap(GameButtonId.Map_Feed, 150);
		Assert.Equal(GameSceneId.Feed, controller.CurSceneId);

		controller = StartLaterOpening(GameButtonId.Map_Race);
		GameWorld.Tap(GameButtonId.Map_Race, 150);
		Assert.Equal(GameSceneId.Map, controller.CurSceneId);
		Assert.True(controller.IsTipShow);
		Assert.Equal(GameSceneId.Feed, controller.TipTargetId);
	}
}

/*
 * Tests the game as GameWorld.Start boots it and 30 frames bring up the cover. One test checks the
 * main scene and its playing BGM_001 music. Another switches to the Store and comes back with the
 * Escape key. A third checks that a record survives a fresh GameStart.Setup, and the last checks
 * the per-minute duration counter.
 */
using UnityEngine;
using Xunit;

/// <summary>The start as the host runs it: the first scene, scene switches, the back key and the records.</summary>
public class StartTests
{
	static GameMainController Start()
	{
		GameMainController controller = GameWorld.Start();
		// Thirty frames are enough for the cover scene to be current and playing.
		EngineLoop.Frames(30);
		return controller;
	}

	[Fact]
	public void StartReachesMainWithItsMusic()
	{
		GameMainController controller = Start();

		Assert.IsType<GameMainSceneManager>(controller.mCurrSceneManager);
		Assert.Equal("BGM_001", controller.GetComponent<AudioSource>().clip.name);
		Assert.True(controller.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void SceneSwitchRunsTheTransitionAndTheBackKeyReturnsThroughTheHistory()
	{
		GameMainController controller = Start();
		// the store's product grids and product button, parts of its prefab
		GameObject product = GameWorld.Asset("product");
		product.AddComponent<UISprite>();
		product.AddComponent<GameUIStoreProductSpriteButton>();
		GameStoreSceneManager store = ((GameObject)Resources.Load("scene_manager_store")).GetComponent<GameStoreSceneManager>();
		store.uiDressStoreProductBigItemObjectPrefab = product;
		store.uiDressStoreProductSmallItemObjectPrefab = product;
		GameObject storeUI = GameWorld.UIPart("scene_manager_store");
		// The store's UI prefab needs these three grids before it is entered.
		foreach (string grid in new[] { "smallup", "smallmiddle", "smalldown" })
		{
			GameWorld.Child<UIGrid>(storeUI, grid);
		}
		GameWorld.Enter(GameSceneId.Store);

		// After Enter the transition has finished, its clone is gone, the main scene is destroyed
		// and Main is recorded as the previous scene.
		Assert.True(controller.SceneSwitchTransitionFinished);
		Assert.Null(GameObject.Find("UI Root (2D) - Transition(Clone)"));
		Assert.Null(GameObject.Find("scene_manager_main"));
		Assert.Equal(GameSceneId.Main, controller.PreSceneID);

		EngineLoop.KeyDown(KeyCode.Escape);
		// Escape walks back through the scene history; 150 frames cover the whole transition back.
		EngineLoop.Frames(150);

		Assert.IsType<GameMainSceneManager>(controller.mCurrSceneManager);
	}

	[Fact]
	public void ARecordWrittenBeforeARestartIsReadAfterIt()
	{
		Start();
		GameData.SharedData.GameDuration = 7;
		// The loop is paused before the second Setup boots the game again and reads its records
		// back.
		EngineLoop.Pause(true);

		GameStart.Setup();
		EngineLoop.Frames(30);

		Assert.Equal(7, GameData.SharedData.GameDuration);
	}

	[Fact]
	public void GameDurationGrowsOncePerMinuteOfGameTime()
	{
		Start();
		float before = GameData.SharedData.GameDuration;

		// Taken as 125 seconds at 30 frames a second, this is two full minutes and five seconds,
		// so the duration grows by exactly 2.
		EngineLoop.Frames(30 * 125);

		Assert.Equal(before + 2, GameData.SharedData.GameDuration);
	}
}

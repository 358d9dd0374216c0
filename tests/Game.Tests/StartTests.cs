using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start as the host runs it: the first scene, scene switches, the back key and the records.</summary>
public class StartTests
{
	static GameMainController Start()
	{
		GameMainController controller = GameStart.Setup();
		EngineLoop.Frames(30);
		return controller;
	}

	static void Enter(GameMainController pController, GameSceneId pSceneId)
	{
		pController.mCurrSceneManager.EnterGameScene(pSceneId);
		EngineLoop.Frames(150);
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
		GameObject store = (GameObject)Resources.Load("scene_manager_store");
		GameObject product = new GameObject("product");
		EngineLoop.RegisterResource("product", product);
		product.AddComponent<UISprite>();
		product.AddComponent<GameUIStoreProductSpriteButton>();
		store.GetComponent<GameStoreSceneManager>().uiDressStoreProductBigItemObjectPrefab = product;
		store.GetComponent<GameStoreSceneManager>().uiDressStoreProductSmallItemObjectPrefab = product;
		Transform storeUI = new GameObject("UI").transform;
		storeUI.parent = store.transform;
		foreach (string grid in new[] { "smallup", "smallmiddle", "smalldown" })
		{
			GameObject gridObj = new GameObject(grid);
			gridObj.transform.parent = storeUI;
			gridObj.AddComponent<UIGrid>();
		}
		Enter(controller, GameSceneId.Store);

		Assert.IsType<GameStoreSceneManager>(controller.mCurrSceneManager);
		Assert.True(controller.SceneSwitchTransitionFinished);
		Assert.Null(GameObject.Find("UI Root (2D) - Transition(Clone)"));
		Assert.Null(GameObject.Find("scene_manager_main"));
		Assert.Equal(GameSceneId.Main, controller.PreSceneID);

		EngineLoop.KeyDown(KeyCode.Escape);
		EngineLoop.Frames(150);

		Assert.IsType<GameMainSceneManager>(controller.mCurrSceneManager);
	}

	[Fact]
	public void ARecordWrittenBeforeARestartIsReadAfterIt()
	{
		Start();
		GameData.SharedData.GameDuration = 7;
		EngineLoop.Pause(true);

		Start();

		Assert.Equal(7, GameData.SharedData.GameDuration);
	}

	[Fact]
	public void GameDurationGrowsOncePerMinuteOfGameTime()
	{
		Start();
		float before = GameData.SharedData.GameDuration;

		EngineLoop.Frames(30 * 125);

		Assert.Equal(before + 2, GameData.SharedData.GameDuration);
	}
}

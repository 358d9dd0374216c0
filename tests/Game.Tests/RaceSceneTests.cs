/*
 * Builds a minimal Race scene into the race prefab before the first frame, then plays races
 * through the scene switch, obstacle triggers, taps and the back key. StartGame provides the
 * objects the race manager, its popups and its finish popup reach by tag, by name or through
 * fields. One test wins a race and leaves the finish popup with Escape, then checks that the gifts
 * are added anyway. The other pauses while the loading transition is still running and checks that
 * Continue restores the time scale and lets the race start.
 */
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

/// <summary>
/// The Race as the controller creates it from its prefab: the track, the AI puppies, the pause
/// popup and the finish popup.
/// </summary>
public class RaceSceneTests
{
	#region world

	/// <summary>An object with a legacy animation that has the clip pClipName.</summary>
	static Animation Animated(GameObject pObject, string pClipName)
	{
		// The clip is empty; a clip only has to exist under the name the race code plays.
		Animation animation = pObject.AddComponent<Animation>();
		animation.AddClip(new AnimationClip(), pClipName);
		return animation;
	}

	/// <summary>
	/// The game started with empty records and the Race prefab with its track, its UI, the AI
	/// puppy and the popups; runs until the cover plays.
	/// </summary>
	static GameMainController StartGame()
	{
		GameMainController controller = GameWorld.Start();
		// The player's Animation, found by its tag in the started game, needs a "run" clip for the
		// race.
		GameObject.FindWithTag("Player").GetComponent<Animation>().AddClip(new AnimationClip(), "run");
		GameObject prefab = (GameObject)Resources.Load("scene_manager_race");
		GameRaceSceneManager manager = prefab.GetComponent<GameRaceSceneManager>();
		manager.mFireWorkPrefab = GameWorld.Asset("firework");
		manager.mCongratulationPrefab = GameWorld.Asset("congratulation");
		manager.mPuppyPrefab = GameWorld.Asset("puppy");
		// The AI puppy needs both a run and a standby clip.
		Animated(manager.mPuppyPrefab, "run").AddClip(new AnimationClip(), "standby");
		GameWorld.Child(manager.mPuppyPrefab, "Bip001 Pelvis");
		GameWorld.Child<TallenorSceneObjectShadow>(manager.mPuppyPrefab, "Shadow").gameObject.AddComponent<SkinnedMeshRenderer>();
		manager.mPopupRaceReadyGOPrefab = GameWorld.Asset("ready_go");
		manager.mPopupRaceReadyGOPrefab.AddComponent<UIPlayTween>();
		manager.mPopupRaceReadyGOPrefab.AddComponent<GameUIRaceReadyGO>().mNumberSprObj = GameWorld.Child<UISprite>(manager.mPopupRaceReadyGOPrefab, "Number");
		manager.mPopupRacePausePrefab = GameWorld.Asset("pause");
		// The pause popup is put on the UI layer so the UI camera's tap can reach its Continue
		// button.
		manager.mPopupRacePausePrefab.layer = (int)GameLayer.UI;
		GameWorld.UIButton(manager.mPopupRacePausePrefab, "Continue", new Vector3(-2f, 0f, -1f)).AddComponent<GameUISpriteIDButton>().buttonId = GameButtonId.Race_Pause_Continue;

		GameObject content = GameWorld.Child(prefab, "Content");
		// These tags and the camera names below are how the race finds its track, sky and cameras.
		GameWorld.Child<RaceCurvedTool>(content, "Speedway").gameObject.tag = "Race_SpeedWay";
		GameWorld.Child(content, "Sky").tag = "Race_Sky";
		foreach (string camera in new[] { "Race_CameraStart", "Race_CameraEnd" })
		{
			// Each race camera has a clip and a tag named after itself, plus "_Pos" and "_Focus"
			// objects with matching tags.
			Animated(GameWorld.Child(content, camera), camera).gameObject.tag = camera;
			GameWorld.Child(content, camera + "_Pos").tag = camera + "_Pos";
			GameWorld.Child(content, camera + "_Focus").tag = camera + "_Focus";
		}

		GameObject ui = GameWorld.UIPart("scene_manager_race", GameButtonId.Race_Pause);
		foreach (string name in new[] { "TopTip - Obj", "BottomTip - Obj", "LeftTip - Obj", "RightTip - Obj", "UI - Texture - Mask",
			"UI - Sprite - Puppy - Thumbnail", "UI - Sprite - AI1 - Thumbnail", "UI - Sprite - AI2 - Thumbnail", "Anchor (Center)", "Anchor (Top)" })
		{
			// Blank children under the names the race UI looks up.
			GameWorld.Child(ui, name);
		}
		GameWorld.Child<UISprite>(ui, "UI - Sprite - Puppy - Order");
		GameWorld.Child<UILabel>(ui, "Bones").gameObject.tag = "Race_Play_BoneNum";
		GameObject finish = GameWorld.Child(ui, "Popup - Obj - RaceFinish");
		GameUIRaceFinishePopup popup = finish.AddComponent<GameUIRaceFinishePopup>();
		popup.TitleBGObj = GameWorld.Child<UISprite>(finish, "Title BG");
		popup.TitleObj = GameWorld.Child<UISprite>(finish, "Title");
		popup.TitleObj.gameObject.AddComponent<UILocalize>();
		popup.BoneNumObj = GameWorld.Child<UILabel>(finish, "Bones");
		popup.BoneUnitObj = GameWorld.Child<UILabel>(finish, "Unit");
		popup.GiftNumObj = GameWorld.Child<UILabel>(finish, "Gifts");
		popup.mGiftIcon = GameWorld.Child(finish, "Gift Icon");
		// Reset, OK and Close sit side by side at x -2, 0 and 2, so each has its own spot on
		// screen.
		popup.mFinalResetObj = GameWorld.UIButton(finish, "Reset", new Vector3(-2f, -2f, 10f));
		popup.mFinalResetObj.AddComponent<GameUISpriteIDButton>().buttonId = GameButtonId.Race_Finish_Reset;
		popup.mFinalOKUiObj = GameWorld.UIButton(finish, "OK", new Vector3(0f, -2f, 10f));
		popup.mFinalOKUiObj.AddComponent<GameUISpriteIDButton>().buttonId = GameButtonId.Race_Finish_OK;
		popup.mFinalCloseUiObj = GameWorld.UIButton(finish, "Close", new Vector3(2f, -2f, 10f));
		popup.mFinalCloseUiObj.AddComponent<GameUISpriteIDButton>().buttonId = GameButtonId.Race_Finish_Close;
		popup.mGiftObj = Animated(GameWorld.Child(finish, "Gift"), "UI_Race_GetGift").gameObject;
		popup.mGiftParticle = GameWorld.Child<ParticleSystem>(finish, "Gift Particle");

		// Sixty frames bring the game to the cover with all parts in place.
		EngineLoop.Frames(60);
		return controller;
	}

	#endregion

	[Fact]
	public void BackKeyOnTheFinishPopupKeepsTheGifts()
	{
		GameMainController controller = StartGame();
		GameWorld.Enter(GameSceneId.Race);
		// The extra 300 frames take the race past its start.
		EngineLoop.Frames(300);
		int gifts = GameData.SharedData.GiftCount;

		// the AI puppies stay at the start in a first race: a win, 90 fish make three gifts of 30 bones
		for (int i = 0; i < 90; i++)
		{
			// Each fish counts as one collected item; 90 of them make three gifts at 30 bones
			// each.
			GameRaceObstacle.onTriggerPuppy(GameRaceObstacleId.Obstacle_Fish);
		}
		GameRaceObstacle.onTriggerPuppy(GameRaceObstacleId.Obstacle_Finished);
		EngineLoop.Frames(600);
		// The popup has not added the gifts itself, so the Escape path below has to add them.
		Assert.False(GameObject.Find("Popup - Obj - RaceFinish").GetComponent<GameUIRaceFinishePopup>().mIsAddGiftNum);

		EngineLoop.KeyDown(KeyCode.Escape);
		EngineLoop.Frames(150);

		Assert.Equal(GameSceneId.Map, controller.CurSceneId);
		// 90 fish divided by 30 gives the three gifts.
		Assert.Equal(gifts + 3, GameData.SharedData.GiftCount);
	}

	[Fact]
	public void PauseWhileTheRaceLoadsAndContinueStartsIt()
	{
		GameMainController controller = StartGame();
		// The manager is called directly instead of through GameWorld.Enter, so the test can act
		// while the switch is still running.
		controller.mCurrSceneManager.EnterGameScene(GameSceneId.Race);
		while (!(controller.mCurrSceneManager is GameRaceSceneManager))
		{
			// Steps until the race manager has replaced the previous scene's manager.
			EngineLoop.Step();
		}
		// the loading bar still runs, and the race waits for it before its start
		EngineLoop.Frames(5);
		Assert.False(controller.SceneSwitchTransitionFinished);

		GameWorld.Tap(GameButtonId.Race_Pause, 60);
		// Continue follows the pause tap; both are done before the loading transition ends.
		GameWorld.Tap("Continue", 60);
		EngineLoop.Frames(300);

		// After Continue time runs at normal speed again, and the transition then finishes.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(controller.SceneSwitchTransitionFinished);
	}
}

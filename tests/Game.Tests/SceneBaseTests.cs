using System.Collections.Generic;
using RenreRia.SceneManagement;
using UnityEngine;
using Xunit;

/// <summary>
/// The scene base's lifecycle and gesture gating, and the screen mask's fade.
/// </summary>
public class SceneBaseTests
{
	#region scenes

	/// <summary>
	/// The game's cover scene, logging each step of its lifecycle as the main controller drives it.
	/// </summary>
	class LoggedMainScene : GameMainSceneManager
	{
		public static readonly List<string> log = new List<string>();
		bool updated;

		public void Leave() { EnterGameScene(GameSceneId.Map); }

		protected override void Init() { log.Add("Init"); base.Init(); }
		protected override void InitSceneElementTypes() { log.Add("ElementTypes"); base.InitSceneElementTypes(); }
		protected override void InitSceneGestureTypes() { log.Add("GestureTypes"); base.InitSceneGestureTypes(); }
		protected override void InitSceneGestureMaps() { log.Add("GestureMaps"); base.InitSceneGestureMaps(); }
		protected override void InitContent() { log.Add("InitContent"); base.InitContent(); }
		protected override void InitUI() { log.Add("InitUI"); base.InitUI(); }
		protected override void ProcessWhenSceneInited() { log.Add("Inited"); base.ProcessWhenSceneInited(); }
		protected override void PlayStart() { log.Add("PlayStart"); base.PlayStart(); }
		protected override void PlayUpdate() { if (!updated) log.Add("PlayUpdate"); updated = true; base.PlayUpdate(); }
		protected override void PlayEnd() { log.Add("PlayEnd"); base.PlayEnd(); }
		protected override void CleanUI() { log.Add("CleanUI"); base.CleanUI(); }
		protected override void CleanContent() { log.Add("CleanContent"); base.CleanContent(); }
		protected override void Clean() { log.Add("Clean"); base.Clean(); }
	}

	/// <summary>
	/// The cover scene taking taps and one- and two-finger drags, not presses, and ranking a pinch
	/// over a two-finger drag.
	/// </summary>
	class GestureMainScene : GameMainSceneManager
	{
		public static readonly List<string> log = new List<string>();
		public bool touchAllowed = true;

		protected override void InitSceneGestureTypes()
		{
			mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.TwoFingerDrag;
		}
		protected override void InitSceneGestureMaps()
		{
			mInferiorityGestureMaps.Add(TallenorGestureType.Pinch, new[] { TallenorGestureType.TwoFingerDrag });
		}
		protected override bool AllowSceneTouch { get { return touchAllowed && base.AllowSceneTouch; } }
		protected override bool ProcessSceneTapAfterBase(TapGesture pGesture) { log.Add("Tap"); return false; }
		protected override bool ProcessSceneDragAfterBase(DragGesture pGesture) { log.Add("Drag"); return false; }
		protected override bool ProcessScenePress(FingerDownEvent pEvent) { log.Add("Press"); return false; }
	}

	/// <summary>
	/// The cover scene taking taps and presses, not drags.
	/// </summary>
	class PressMainScene : GameMainSceneManager
	{
		public static readonly List<string> log = new List<string>();

		protected override void InitSceneGestureTypes()
		{
			mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Down;
		}
		protected override bool ProcessSceneDragAfterBase(DragGesture pGesture) { log.Add("Drag"); return false; }
		protected override bool ProcessScenePress(FingerDownEvent pEvent) { log.Add("Press"); return false; }
	}

	#endregion

	#region helpers

	/// <summary>
	/// One frame with fingers at the given x,y pairs (none: all lifted).
	/// </summary>
	static void Fingers(params float[] pXYs)
	{
		Touch[] tTouches = new Touch[pXYs.Length / 2];
		for (int i = 0; i < tTouches.Length; i++)
		{
			tTouches[i] = new Touch(i, new Vector2(pXYs[2 * i], pXYs[2 * i + 1]), TouchPhase.Moved);
		}
		EngineLoop.SetTouches(tTouches);
		EngineLoop.Step();
	}

	#endregion

	[Fact]
	public void SceneInitsPlaysAndExitsInOrderAndOnlyOnce()
	{
		GameMainController tController = GameWorld.Start();
		GameWorld.Asset("scene_manager_main").AddComponent<LoggedMainScene>();
		LoggedMainScene.log.Clear();
		EngineLoop.Frames(30);
		LoggedMainScene tScene = (LoggedMainScene)tController.mCurrSceneManager;

		tScene.Leave();
		tScene.Leave();
		EngineLoop.Frames(20);
		Assert.DoesNotContain("CleanUI", LoggedMainScene.log);
		EngineLoop.Frames(130);

		Assert.Equal("Init ElementTypes GestureTypes GestureMaps InitContent InitUI Inited PlayStart PlayUpdate"
			+ " PlayEnd PlayEnd CleanUI CleanContent Clean",
			string.Join(" ", LoggedMainScene.log));
		Assert.IsType<GameMapSceneManager>(tController.mCurrSceneManager);
		Assert.False(tScene);
	}

	[Fact]
	public void SceneGesturesPassOnlyWhenAllowedValidAndNotOutranked()
	{
		GameMainController tController = GameWorld.Start();
		GameWorld.Asset("scene_manager_main").AddComponent<GestureMainScene>();
		EngineLoop.Frames(30);
		GestureMainScene tScene = (GestureMainScene)tController.mCurrSceneManager;
		List<string> tLog = GestureMainScene.log;

		// A tap passes; its finger-down is not a valid gesture here.
		tLog.Clear();
		Fingers(100, 100);
		Fingers();
		Assert.Equal(new[] { "Tap" }, tLog);

		// Two fingers moving together make a two-finger drag (start and end).
		tLog.Clear();
		Fingers(100, 100, 200, 100);
		Fingers(150, 100, 250, 100);
		Fingers();
		Assert.Equal(new[] { "Drag", "Drag" }, tLog);

		// Once they pinch, the pinch outranks the two-finger drag.
		tLog.Clear();
		Fingers(100, 100, 200, 100);
		Fingers(50, 100, 250, 100);
		Fingers(100, 100, 300, 100);
		Fingers();
		Assert.Empty(tLog);

		// A scene that allows no touch takes no tap.
		tScene.touchAllowed = false;
		Fingers(100, 100);
		Fingers();
		Assert.Empty(tLog);
	}

	[Fact]
	public void SceneTakingPressesTakesNoDrag()
	{
		GameWorld.Start();
		GameWorld.Asset("scene_manager_main").AddComponent<PressMainScene>();
		EngineLoop.Frames(30);
		PressMainScene.log.Clear();

		Fingers(100, 100);
		Fingers(150, 100);
		Fingers(200, 100);
		Fingers();
		Assert.Equal(new[] { "Press" }, PressMainScene.log);
	}

	[Fact]
	public void ScreenMaskFadeReachesItsColourWhileTheGameIsPaused()
	{
		GameMainController tController = GameWorld.Start();
		EngineLoop.Frames(30);
		UIWidget tMaskWidget = tController.MainScreenMask.GetComponent<UIWidget>();
		Time.timeScale = 0f;
		Color tTarget = new Color(0f, 0f, 0f, 0.5f);

		tController.ShowScreenMask(true);
		EngineLoop.Step();
		Assert.NotEqual(tTarget, tMaskWidget.color);
		Assert.NotEqual(Color.clear, tMaskWidget.color);

		EngineLoop.Frames(10);
		Assert.Equal(tTarget, tMaskWidget.color);
	}
}

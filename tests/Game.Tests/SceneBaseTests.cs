using System.Collections.Generic;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using UnityEngine;
using Xunit;

/// <summary>
/// The scene base's lifecycle and gesture gating, and the screen mask's fade.
/// </summary>
public class SceneBaseTests
{
	#region fakes

	/// <summary>
	/// Stands for the main controller: logs its callbacks, hides the scene on did-exit as the game's
	/// controller does, and carries the gesture recognizers.
	/// </summary>
	class Controller : MonoBehaviour, ITallenorSceneManagerController
	{
		public List<string> log;
		public bool readyForPlay = true;
		public bool readyForExit = true;
		public TapRecognizer tap;
		public DragRecognizer drag;
		public DragRecognizer twoFingerDrag;
		public PinchRecognizer pinch;
		public FingerDownDetector fingerDown;

		public void OnSceneWillEnter(TallenorSceneManagerBase pScene) { log.Add("WillEnter"); }
		public void OnSceneDidEnter(TallenorSceneManagerBase pScene) { log.Add("DidEnter"); }
		public void OnSceneWillExit(TallenorSceneManagerBase pScene) { log.Add("WillExit"); }
		public void OnSceneDidExit(TallenorSceneManagerBase pScene) { log.Add("DidExit"); pScene.gameObject.SetActive(false); }
		public void OnSceneCleanEnd(TallenorSceneManagerBase pScene) { log.Add("CleanEnd"); }
		public TapRecognizer GestureTapRecognizer { get { return tap; } }
		public DragRecognizer GestureDragRecognizer { get { return drag; } }
		public PinchRecognizer GesturePinchRecognizer { get { return pinch; } }
		public SwipeRecognizer GestureSwipeRecognizer { get { return null; } }
		public DragRecognizer GestureTwoFingerDragRecognizer { get { return twoFingerDrag; } }
		public FingerDownDetector GestureFingerDownRecognizer { get { return fingerDown; } }
		public FingerUpDetector GestureFingerUpRecognizer { get { return null; } }
		public Transform SceneContentRootTrans { get { return transform; } }
		public Transform SceneBackgroundRootTrans { get { return transform; } }
		public Transform SceneUIRootTrans { get { return transform; } }
		public Camera SceneMainCamera { get { return null; } }
		public Camera SceneUICamera { get { return null; } }
		public bool IsReadyForSceneInit { get { return true; } }
		public bool IsReadyForScenePlay { get { return readyForPlay; } }
		public bool IsReadyForSceneExit { get { return readyForExit; } }
		public bool MusicIsOn { get; set; }
	}

	/// <summary>
	/// Logs each step; takes taps and one- and two-finger drags, not presses, and ranks a pinch
	/// over a two-finger drag.
	/// </summary>
	class Scene : TallenorSceneManagerBase
	{
		public List<string> log;
		public bool touchAllowed = true;
		bool updated;

		public void Leave() { PlayEnd(); }

		protected override void Init() { log.Add("Init"); base.Init(); }
		protected override void InitSceneElementTypes() { log.Add("ElementTypes"); }
		protected override void InitSceneGestureTypes()
		{
			log.Add("GestureTypes");
			mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.TwoFingerDrag;
		}
		protected override void InitSceneGestureMaps()
		{
			log.Add("GestureMaps");
			mInferiorityGestureMaps.Add(TallenorGestureType.Pinch, new[] { TallenorGestureType.TwoFingerDrag });
		}
		protected override void InitContent() { log.Add("InitContent"); }
		protected override void InitUI() { log.Add("InitUI"); }
		protected override void ProcessWhenSceneInited() { log.Add("Inited"); }
		protected override void PlayStart() { log.Add("PlayStart"); }
		protected override void PlayUpdate() { if (!updated) log.Add("PlayUpdate"); updated = true; }
		protected override void PlayEnd() { log.Add("PlayEnd"); base.PlayEnd(); }
		protected override void CleanUI() { log.Add("CleanUI"); }
		protected override void CleanContent() { log.Add("CleanContent"); }
		protected override void Clean() { log.Add("Clean"); base.Clean(); }
		protected override bool AllowSceneTouch { get { return touchAllowed && base.AllowSceneTouch; } }
		protected override bool ProcessSceneTapAfterBase(TapGesture pGesture) { log.Add("Tap"); return false; }
		protected override bool ProcessSceneDragAfterBase(DragGesture pGesture) { log.Add("Drag"); return false; }
		protected override bool ProcessScenePress(FingerDownEvent pEvent) { log.Add("Press"); return false; }
	}

	#endregion


	#region helpers

	static Scene CreateScene(List<string> pLog, out Controller pController)
	{
		GameObject tControllerObject = new GameObject("controller");
		pController = tControllerObject.AddComponent<Controller>();
		pController.log = pLog;
		pController.tap = tControllerObject.AddComponent<TapRecognizer>();
		pController.tap.IsExclusive = true;
		pController.drag = tControllerObject.AddComponent<DragRecognizer>();
		pController.drag.IsExclusive = true;
		pController.twoFingerDrag = tControllerObject.AddComponent<DragRecognizer>();
		pController.twoFingerDrag.RequiredFingerCount = 2;
		pController.twoFingerDrag.IsExclusive = true;
		pController.pinch = tControllerObject.AddComponent<PinchRecognizer>();
		pController.pinch.IsExclusive = true;
		pController.fingerDown = tControllerObject.AddComponent<FingerDownDetector>();

		GameObject tSceneObject = new GameObject("scene");
		tSceneObject.transform.parent = tControllerObject.transform;
		Scene tScene = tSceneObject.AddComponent<Scene>();
		tScene.log = pLog;
		tScene.MainController = pController;
		return tScene;
	}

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
		EngineLoop.Reset();
		List<string> tLog = new List<string>();
		Controller tController;
		Scene tScene = CreateScene(tLog, out tController);
		tController.readyForPlay = false;
		EngineLoop.Frames(3);
		tController.readyForPlay = true;
		EngineLoop.Frames(2);

		tController.readyForExit = false;
		tScene.Leave();
		tScene.Leave();
		EngineLoop.Frames(2);
		tController.readyForExit = true;
		EngineLoop.Frames(2);

		Assert.Equal("Init ElementTypes GestureTypes GestureMaps InitContent InitUI Inited WillEnter"
			+ " PlayStart DidEnter PlayUpdate PlayEnd WillExit PlayEnd CleanUI CleanContent Clean DidExit CleanEnd",
			string.Join(" ", tLog));
	}

	[Fact]
	public void SceneGesturesPassOnlyWhenAllowedValidAndNotOutranked()
	{
		EngineLoop.Reset();
		List<string> tLog = new List<string>();
		Controller tController;
		Scene tScene = CreateScene(tLog, out tController);
		EngineLoop.Frames(2);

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
	public void ScreenMaskFadeReachesItsColourOnRealTime()
	{
		EngineLoop.Reset();
		GameObject tMaskObject = new GameObject("mask");
		UITexture tTexture = tMaskObject.AddComponent<UITexture>();
		tMaskObject.AddComponent<BoxCollider>();
		TallenorUIScreenMask tMask = tMaskObject.AddComponent<TallenorUIScreenMask>();
		tMask.MaskColor = Color.white;
		Time.timeScale = 0f;
		Color tTarget = new Color(0f, 0f, 0f, 0.5f);

		tMask.StartFadeMask(tTarget, 0.3f);
		EngineLoop.Step();
		Assert.NotEqual(tTarget, tTexture.color);
		Assert.NotEqual(Color.white, tTexture.color);

		EngineLoop.Frames(10);
		Assert.Equal(tTarget, tTexture.color);
		Assert.Equal(tTarget, tMask.MaskColor);
	}
}

using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

/// <summary>
/// The Clinic, bought, as the controller creates it from its prefab: the two tool sets on a tray
/// that slides, the idle hint, and the tools dragged onto their check spots.
/// </summary>
public class ClinicSceneTests
{
	#region world

	/// <summary>
	/// The game started with empty records and the Clinic bought; its prefab carries the tray
	/// with the tool pItemId (and its ClinicAnimationBtnManager T), the hint panel and the
	/// kitty doll. Runs until the cover plays; returns the prefab's UI.
	/// </summary>
	static GameObject StartGame<T>(GameItemId pItemId) where T : ClinicAnimationBtnManager
	{
		// Start deletes the records and runs no frame, so everything added to the prefab below is
		// in place when the controller first builds the Clinic.
		GameWorld.Start();
		GameObject prefab = (GameObject)Resources.Load("scene_manager_clinic");
		GameClinicSceneManager manager = prefab.GetComponent<GameClinicSceneManager>();
		manager.mPuppyDollPrefab = GameWorld.Asset("kitty_doll");
		manager.mPuppyDollPrefab.AddComponent<TallenorRoleIdleAnimationPlayer>();
		Animation dollAnimation = manager.mPuppyDollPrefab.AddComponent<Animation>();
		dollAnimation.AddClip(new AnimationClip(), "stand");
		dollAnimation.AddClip(new AnimationClip(), "touch");
		manager.mFireWorkPrefab = GameWorld.Asset("firework");
		GameWorld.Child<ParticleSystem>(GameWorld.Child(prefab, "Content"), "FinishedParticle");
		GameObject ui = GameWorld.RoomUIPart("scene_manager_clinic", GameButtonId.Main_Start);
		ui.transform.Find(GameButtonId.Main_Start.ToString()).gameObject.AddComponent<Animation>();
		GameWorld.Child(ui, "ToolsShield").AddComponent<BoxCollider>();
		GameWorld.Child<UISprite>(ui, "Sprite_Plate");
		GameCheckListControl checkList = GameWorld.Child<GameCheckListControl>(ui, "Checklist");
		checkList.targetProgressSlider = GameWorld.Child<UISlider>(ui, "Progress");
		checkList.targetProgressLabel = GameWorld.Child<UILabel>(ui, "Percent");
		checkList.targetListParentObj = GameWorld.Child(ui, "List");
		GameWorld.Child<UITexture>(GameWorld.Child(ui, "FingerTip"), "Finger");
		GameObject promptPanel = GameWorld.Child(ui, "Prompt Panel");
		promptPanel.tag = "UIPanel_FeedPrompt";
		GameWorld.Child<GamePrompt>(promptPanel, "Prompt").categorySprite = GameWorld.Child<UISprite>(promptPanel, "Category");

		GameWorld.Child(ui, "Sprite_top");
		GameObject slot = GameWorld.Child(GameWorld.Child(ui, "UI - Obj - Foods"), "Slot");
		slot.AddComponent<UIPlayTween>();
		GameObject tool = GameWorld.Child(slot, pItemId.ToString());
		tool.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
		tool.AddComponent<UISprite>();
		GameUIDragDropItem item = tool.AddComponent<GameUIDragDropItem>();
		item.mItemId = pItemId;
		item.childEffectObj = GameWorld.Child(tool, "Effect");
		item.selfEffectUISlicder = GameWorld.Child<UISlider>(tool, "Slider");
		tool.AddComponent<GameFeedButtonData>().mConsumeID = pItemId;
		tool.AddComponent<GameUIChangeWidgetDepth>();
		tool.AddComponent<GameClinicTipController>();
		tool.AddComponent<T>();

		// Buy runs the frames up to the cover first, so every part above must be added before this
		// call.
		GameWorld.Buy(GameStoreProductId.SceneLimitation_Clinic);
		return ui;
	}

	#endregion

	[Fact]
	public void HintOnASecondSetToolSlidesTheTrayUp()
	{
		StartGame<ClinicAnimationThermometer>(GameItemId.Clinic_Thermometer);
		GameWorld.Enter(GameSceneId.Clinic);
		Transform tray = GameObject.Find("UI - Obj - Foods").transform;

		// The idle hint is expected to have picked the only tool within 300 frames of entering.
		EngineLoop.Frames(300);
		GamePrompt prompt = GameObject.FindWithTag("UIPanel_FeedPrompt").GetComponentInChildren<GamePrompt>();
		Assert.Equal(GameItemId.Clinic_Thermometer, prompt.mCurItem.mItemId);
		prompt.onFeedPromptClicked();
		EngineLoop.Frames(60);

		// The tray must end at 768, compared to one decimal place, 60 frames after the hint's tap.
		Assert.Equal(768f, tray.localPosition.y, 1);
	}

	[Fact]
	public void ThermometerOnItsCheckSpotStopsTheTouchForTheStandby()
	{
		GameObject ui = StartGame<ClinicAnimationThermometer>(GameItemId.Clinic_Thermometer);
		GameObject spot = GameWorld.Child(ui, "Thermometer Spot");
		spot.transform.localPosition = new Vector3(200f, 100f, 0f);
		spot.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
		spot.AddComponent<GameClinicSickItemData>().selfItemType = PlayCheckItemType.Clinic_ThermometerCheck;
		GameWorld.Enter(GameSceneId.Clinic);
		TallenorRoleIdleAnimationPlayer doll = GameObject.Find("kitty_doll(Clone)").GetComponent<TallenorRoleIdleAnimationPlayer>();
		// The doll must already be playing touch, so the assert after the drag shows the drop
		// replacing it with stand.
		doll.StartCoroutine(doll.InsertTargetAnimations(GameData.SharedData.mCharacterAnimData_Clinic_Touch));
		EngineLoop.Step();
		Assert.True(doll.animation.IsPlaying("touch"));

		// the thermometer's tip, up and left of it, dragged onto the spot
		Transform uiTrans = GameObject.Find("Thermometer Spot").transform.parent;
		// The drop point lies outside the spot's box (x 150 to 250, y 50 to 150 in the UI's
		// space), so only the tool's tip can land the tool on it.
		GameWorld.Drag("Clinic_Thermometer", uiTrans.root.GetComponentInChildren<Camera>().WorldToScreenPoint(uiTrans.TransformPoint(new Vector3(260f, 40f, 0f))));

		Assert.True(doll.animation.IsPlaying("stand"));
		EngineLoop.Frames(600);
		// With empty records, the Clinic's count after 600 frames is exactly the thermometer's
		// Profit.
		Assert.Equal(GameData.SharedData.getConsumeItemData(GameItemId.Clinic_Thermometer).Profit, GameData.SharedData.GetStatusCount(GameSceneId.Clinic));
	}

	[Fact]
	public void OpenMagnifierDestroysEachCaptureItReplaces()
	{
		GameWorld.Start();
		EngineLoop.Frames(30);
		GameObject magnifier = new GameObject("Magnifier");
		GameClinicMaginifierData data = magnifier.AddComponent<GameClinicMaginifierData>();
		data.targetMagUiTex = GameWorld.Child<UITexture>(magnifier, "Lens");
		data.targetMagDefaultTex = GameWorld.Child<UITexture>(magnifier, "Capture");
		// Opening the lens must produce a capture within two frames.
		data.isMagnifierOpen = true;
		EngineLoop.Frames(2);
		Texture first = data.targetMagDefaultTex.mainTexture;
		Assert.NotNull(first);

		EngineLoop.Frames(30);

		Assert.NotSame(first, data.targetMagDefaultTex.mainTexture);
		// A destroyed object compares equal to null, so this shows the old capture was destroyed
		// and not only dropped.
		Assert.True(first == null);
	}
}

using System;
using System.IO;
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

/// <summary>
/// The rooms' shared rules (GameStatusSceneManagerBase) through the Bedroom as the controller
/// creates it: the star meter, the room tabs and the Map button, and the idle hint.
/// </summary>
public class StatusSceneTests
{
	#region world

	static readonly GameItemId[] sTools =
	{
		GameItemId.Bedroom_Radio, GameItemId.Bedroom_Nipple, GameItemId.Bedroom_Clock, GameItemId.Bedroom_Blankets,
		GameItemId.Bedroom_Cubs, GameItemId.Bedroom_Radio_2, GameItemId.Bedroom_Blankets_2, GameItemId.Bedroom_Cubs_2,
	};

	static GameObject Child(GameObject pParent, string pName)
	{
		GameObject go = new GameObject(pName);
		go.transform.parent = pParent.transform;
		return go;
	}

	static GameObject Asset(string pName)
	{
		GameObject go = new GameObject(pName);
		EngineLoop.RegisterResource(pName, go);
		return go;
	}

	/// <summary>
	/// The game started as the host starts it, with empty records and a pet that plays idle
	/// animations; the Bedroom prefab carries the tools, one button (pButtonId) in front of the UI
	/// camera, the star meter, the hint panel and the Map button. Runs until the cover plays.
	/// </summary>
	static GameMainController StartGame(GameButtonId pButtonId)
	{
		string prefsPath = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH");
		File.Delete(string.IsNullOrEmpty(prefsPath) ? "playerprefs.txt" : prefsPath);
		GameMainController controller = GameStart.Setup();
		GameObject player = GameObject.FindWithTag("Player");
		player.AddComponent<TallenorRoleIdleAnimationPlayer>();
		Child(player, "Shadow").AddComponent<TallenorSceneObjectShadow>();

		GameObject star = Asset("StatusValue_Star");
		GameUIStatusValueButton starButton = star.AddComponent<GameUIStatusValueButton>();
		starButton.shineParticle = Child(star, "Shine").AddComponent<ParticleSystem>();
		starButton.mStatusValueSpr = Child(star, "Sprite");
		starButton.mPath = Asset("star_path");
		starButton.mStrengthStarEffectPerfab = Asset("star_effect");
		GameObject starLabel = Child(starButton.mStrengthStarEffectPerfab, "Label");
		starLabel.AddComponent<UILabel>();
		starButton.mStrengthStarEffectPerfab.AddComponent<GameStrengthStarEffect>().pLabel = starLabel;

		GameObject bedroom = (GameObject)Resources.Load("scene_manager_bedroom");
		bedroom.GetComponent<GameBedroomSceneManager>().mFireWorkPrefab = Asset("firework");
		GameObject ui = Child(bedroom, "UI");
		Child(ui, "Bedroom_Sprite_ToolShield");
		Child(ui, "GiftPanel");
		Child(ui, "UI - Sprite Button (Id) - Map");
		Child(ui, "Tip").AddComponent<GameTipController>();
		Child(ui, "Status Icon").tag = "Scene_StatusIcon";
		Child(ui, "Status").tag = "Scene_StatusObj";
		GameObject promptPanel = Child(ui, "Prompt Panel");
		promptPanel.tag = "UIPanel_FeedPrompt";
		Child(promptPanel, "Prompt").AddComponent<GamePrompt>().categorySprite = Child(promptPanel, "Category").AddComponent<UISprite>();
		foreach (GameItemId toolId in sTools)
		{
			GameObject tool = Child(Child(ui, "Slot"), toolId.ToString());
			tool.AddComponent<UISprite>().spriteName = toolId.ToString();
			tool.AddComponent<GameUIDragDropItem>().mItemId = toolId;
			tool.AddComponent<GameButtonAnimationManager>();
		}
		GameObject button = Child(ui, "UI - Sprite Button");
		button.transform.localPosition = new Vector3(0f, 0f, 10f);
		button.AddComponent<BoxCollider>().size = new Vector3(80f, 40f, 1f);
		button.AddComponent<UISprite>();
		button.AddComponent<GameUISpriteIDButton>().buttonId = pButtonId;
		button.AddComponent<GameUISlectSceneButton>();

		GameData.SharedData.GetProcessData(GameSceneId.Bedroom).clear();
		EngineLoop.Frames(60);
		return controller;
	}

	static void EnterBedroom(GameMainController pController)
	{
		pController.mCurrSceneManager.EnterGameScene(GameSceneId.Bedroom);
		EngineLoop.Frames(150);
	}

	#endregion

	[Fact]
	public void FullStarMeterCompletesTheRoomOnce()
	{
		EngineLoop.Reset();
		GameMainController controller = StartGame(GameButtonId.Common_Scene_Bedroom);
		EnterBedroom(controller);
		Assert.Equal(GameSceneId.Bedroom, controller.CurSceneId);

		// every tool used once: 118 points in stars
		foreach (GameButtonAnimationManager tool in GameObject.FindWithTag("UI_Root").GetComponentsInChildren<GameButtonAnimationManager>())
		{
			tool.PlayEnd();
		}
		EngineLoop.Frames(1200);

		Assert.Equal(1, GameTicketManger.Instance().GetTicketNum(GameItemId.Ticket_Race));
		Assert.Equal(GameSceneId.Map, controller.CurSceneId);
		Assert.Equal(0, GameData.SharedData.GetStatusCount(GameSceneId.Bedroom));
	}

	[Theory]
	[InlineData(GameButtonId.Common_Scene_Feed, GameSceneId.Feed)]
	[InlineData(GameButtonId.Common_Map, GameSceneId.Map)]
	public void RoomTabOrMapButtonLeavesForItsScene(GameButtonId pButtonId, GameSceneId pSceneId)
	{
		EngineLoop.Reset();
		GameMainController controller = StartGame(pButtonId);
		EnterBedroom(controller);

		Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		EngineLoop.SetTouches(new Touch(0, centre, TouchPhase.Began));
		EngineLoop.Step();
		EngineLoop.SetTouches(new Touch(0, centre, TouchPhase.Ended));
		EngineLoop.Step();
		EngineLoop.SetTouches();
		EngineLoop.Frames(150);

		Assert.Equal(pSceneId, controller.CurSceneId);
	}

	[Fact]
	public void IdleHintPointsAtAnUnfinishedTool()
	{
		EngineLoop.Reset();
		GameMainController controller = StartGame(GameButtonId.Common_Scene_Bedroom);
		// every tool but the clock was finished on an earlier visit
		foreach (GameItemId toolId in sTools)
		{
			if (toolId != GameItemId.Bedroom_Clock)
			{
				GameData.SharedData.GetProcessData(GameSceneId.Bedroom).AddFinishedItem(toolId);
			}
		}
		EnterBedroom(controller);
		GamePrompt prompt = GameObject.FindWithTag("UIPanel_FeedPrompt").GetComponentInChildren<GamePrompt>();
		Assert.Null(prompt);

		EngineLoop.Frames(150);

		prompt = GameObject.FindWithTag("UIPanel_FeedPrompt").GetComponentInChildren<GamePrompt>();
		Assert.Equal(GameItemId.Bedroom_Clock, prompt.mCurItem.mItemId);
		Assert.Equal("Bedroom_Clock", prompt.categorySprite.spriteName);
	}
}

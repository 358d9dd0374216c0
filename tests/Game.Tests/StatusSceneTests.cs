/*
 * Tests the rules all rooms share, played through the Bedroom. StartGame fills the Bedroom prefab
 * with the eight tools in sTools, one button, the star meter, the Map button and a tagged hint
 * panel. It then clears the room's finished-tool record. Each test may then change that record or
 * a tool before GameWorld.Enter builds the room. The tests cover completing the room once, leaving
 * by a tab or the Map button, opening the store once for a locked tool, and the idle hint.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The rooms' shared rules (GameStatusSceneManagerBase) through the Bedroom as the controller
/// creates it: the star meter, the room tabs and the Map button, and the idle hint.
/// </summary>
public class StatusSceneTests
{
	#region world

	/// <summary>
	/// Base tools and their second, locked versions; IdleHintPointsAtAnUnfinishedTool marks all but
	/// the clock as finished.
	/// </summary>
	static readonly GameItemId[] sTools =
	{
		GameItemId.Bedroom_Radio, GameItemId.Bedroom_Nipple, GameItemId.Bedroom_Clock, GameItemId.Bedroom_Blankets,
		GameItemId.Bedroom_Cubs, GameItemId.Bedroom_Radio_2, GameItemId.Bedroom_Blankets_2, GameItemId.Bedroom_Cubs_2,
	};

	/// <summary>
	/// The game started with empty records; the Bedroom prefab carries the tools, one button
	/// (pButtonId), the star meter and Map button (RoomUIPart) and the hint panel. Runs until the
	/// cover plays.
	/// </summary>
	static GameMainController StartGame(GameButtonId pButtonId)
	{
		GameMainController controller = GameWorld.Start();
		((GameObject)Resources.Load("scene_manager_bedroom")).GetComponent<GameBedroomSceneManager>().mFireWorkPrefab = GameWorld.Asset("firework");
		GameObject ui = GameWorld.RoomUIPart("scene_manager_bedroom", pButtonId);
		// The tapped button also gets the scene-select component, so a tap can lead to another
		// scene.
		ui.transform.Find(pButtonId.ToString()).gameObject.AddComponent<GameUISlectSceneButton>();
		GameWorld.Child(ui, "Bedroom_Sprite_ToolShield");
		GameWorld.Child(ui, "GiftPanel");
		GameWorld.Child<GameTipController>(ui, "Tip").fingerObj = GameWorld.Child(ui, "Finger");
		GameObject promptPanel = GameWorld.Child(ui, "Prompt Panel");
		// IdleHintPointsAtAnUnfinishedTool finds the panel through this tag.
		promptPanel.tag = "UIPanel_FeedPrompt";
		GameWorld.Child<GamePrompt>(promptPanel, "Prompt").categorySprite = GameWorld.Child<UISprite>(promptPanel, "Category");
		foreach (GameItemId toolId in sTools)
		{
			GameObject tool = GameWorld.Child(GameWorld.Child(ui, "Slot"), toolId.ToString());
			tool.AddComponent<UISprite>().spriteName = toolId.ToString();
			tool.AddComponent<GameUIDragDropItem>().mItemId = toolId;
			// The animation manager is what FullStarMeterCompletesTheRoomOnce ends, to count each
			// tool as used.
			tool.AddComponent<GameButtonAnimationManager>();
		}

		// Clearing the process data leaves no tool marked as finished from an earlier test.
		GameData.SharedData.GetProcessData(GameSceneId.Bedroom).clear();
		EngineLoop.Frames(60);
		return controller;
	}

	#endregion

	[Fact]
	public void FullStarMeterCompletesTheRoomOnce()
	{
		GameMainController controller = StartGame(GameButtonId.Common_Scene_Bedroom);
		GameWorld.Enter(GameSceneId.Bedroom);

		// every tool used once: 118 points in stars
		foreach (GameButtonAnimationManager tool in GameObject.FindWithTag("UI_Root").GetComponentsInChildren<GameButtonAnimationManager>())
		{
			// Ending each tool's animation counts it as one use.
			tool.PlayEnd();
		}
		// 1200 frames leave time for the stars to land, the room to complete and the switch to the
		// Map.
		EngineLoop.Frames(1200);

		Assert.Equal(1, GameTicketManger.Instance().GetTicketNum(GameItemId.Ticket_Race));
		Assert.Equal(GameSceneId.Map, controller.CurSceneId);
		// After completion the Bedroom's count is back at 0, so the ticket is paid once, not on
		// every later frame.
		Assert.Equal(0, GameData.SharedData.GetStatusCount(GameSceneId.Bedroom));
	}

	[Theory]
	[InlineData(GameButtonId.Common_Scene_Feed, GameSceneId.Feed)]
	[InlineData(GameButtonId.Common_Map, GameSceneId.Map)]
	public void RoomTabOrMapButtonLeavesForItsScene(GameButtonId pButtonId, GameSceneId pSceneId)
	{
		GameMainController controller = StartGame(pButtonId);
		GameWorld.Enter(GameSceneId.Bedroom);

		// 150 frames cover the tap and the scene transition that follows it.
		GameWorld.Tap(pButtonId, 150);

		Assert.Equal(pSceneId, controller.CurSceneId);
	}

	[Fact]
	public void LockedToolDraggedOpensTheStoreOnce()
	{
		StartGame(GameButtonId.Common_Scene_Bedroom);
		// the second radio, locked until bought, low on the left of the UI
		foreach (GameUIDragDropItem tool in ((GameObject)Resources.Load("scene_manager_bedroom")).GetComponentsInChildren<GameUIDragDropItem>())
		{
			if (tool.mItemId == GameItemId.Bedroom_Radio_2)
			{
				// Moves the radio's parent, not the radio, to the low left, as ToolBar does for
				// the bar.
				tool.transform.parent.localPosition = new Vector3(-400f, -250f, 0f);
				tool.gameObject.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
				GameFeedButtonData data = tool.gameObject.AddComponent<GameFeedButtonData>();
				data.mConsumeID = tool.mItemId;
				// The lock and free sprites are the parts the feed data shows for a locked item.
				data.mSpriteLock = GameWorld.Child<UISprite>(tool.gameObject, "Lock");
				data.mSpriteGetFree = GameWorld.Child<UISprite>(tool.gameObject, "Free");
			}
		}
		GameWorld.Enter(GameSceneId.Bedroom);

		TextWriter console = System.Console.Out;
		StringWriter log = new StringWriter();
		// The store opening is seen only as the text it writes to the console, so output is
		// captured here.
		System.Console.SetOut(log);
		try
		{
			GameWorld.Drag("Bedroom_Radio_2", new Vector2(Screen.width / 2f, Screen.height / 2f));
			EngineLoop.Frames(30);
		}
		finally
		{
			// Restored in finally so a failed drag cannot leave the console redirected for later
			// tests.
			System.Console.SetOut(console);
		}

		// Exactly one Got_to_Store line means the store was opened once for the whole drag, not
		// once per frame.
		Assert.Single(Regex.Matches(log.ToString(), "Got_to_Store"));
	}

	[Fact]
	public void IdleHintPointsAtAnUnfinishedTool()
	{
		StartGame(GameButtonId.Common_Scene_Bedroom);
		// every tool but the clock was finished on an earlier visit
		foreach (GameItemId toolId in sTools)
		{
			if (toolId != GameItemId.Bedroom_Clock)
			{
				// Only the clock is left unfinished, so the hint has just one tool to point at.
				GameData.SharedData.GetProcessData(GameSceneId.Bedroom).AddFinishedItem(toolId);
			}
		}
		GameWorld.Enter(GameSceneId.Bedroom);
		GamePrompt prompt = GameObject.FindWithTag("UIPanel_FeedPrompt").GetComponentInChildren<GamePrompt>();
		// Right after entering, no prompt exists yet.
		Assert.Null(prompt);

		EngineLoop.Frames(150);

		prompt = GameObject.FindWithTag("UIPanel_FeedPrompt").GetComponentInChildren<GamePrompt>();
		Assert.Equal(GameItemId.Bedroom_Clock, prompt.mCurItem.mItemId);
		// The prompt's category sprite is named after the tool's item id.
		Assert.Equal("Bedroom_Clock", prompt.categorySprite.spriteName);
	}
}

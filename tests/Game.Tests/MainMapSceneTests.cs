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

	/// <summary>The map's guide to Select, whose popup holds a button that plays its show animation.</summary>
	static void GuideParts()
	{
		GameObject tPopup = GameWorld.Asset("Popup - Guide");
		tPopup.layer = (int)GameLayer.UI;
		GameObject tButton = GameWorld.UIButton(tPopup, "Guide_Select", new Vector3(2f, -2f, 10f));
		tButton.AddComponent<GameUISpriteIDButton>();
		tButton.AddComponent<Animation>().AddClip(new AnimationClip(), "FirstSelectButtonShow");
		GameObject tGuide = GameWorld.Asset("Guide");
		tGuide.AddComponent<GameSelectFaceGuide>().mPopupObjectPrefabs = tPopup;
		((GameObject)Resources.Load("scene_manager_map")).GetComponent<GameMapSceneManager>().selectFaceGuideObjectPrefab = tGuide;
	}

	/// <summary>The map's ticket count and its invitation to the park, with a button to put it off.</summary>
	static void InvitationParts(GameObject pMapUI)
	{
		GameWorld.Child<UISprite>(pMapUI, "Ticke01");
		GameWorld.Child<UISprite>(pMapUI, "Ticke02");
		GameWorld.Child<UISprite>(pMapUI, "Ticke03");
		GameWorld.Child<UILabel>(pMapUI, "Label - TickeNum");
		GameWorld.Child(pMapUI, "Panel - Sprite Buttons");
		GameWorld.Child(GameWorld.Child<UILabel>(GameWorld.Asset("InvatationPrefab"), "Label_Invitation_Time").gameObject, "Sprite");
		GameObject tPopup = GameWorld.Asset("Popup - Invitation");
		GameWorld.UIButton(tPopup, "Later", new Vector3(2f, -2f, 10f)).AddComponent<GameUISpriteIDButton>().buttonId = GameButtonId.Race_Pause_Close;
		GameObject tInvitation = GameWorld.Asset("Invitation");
		tInvitation.AddComponent<GameInvitationController>().mPopupObjectPrefabs = tPopup;
		((GameObject)Resources.Load("scene_manager_map")).GetComponent<GameMapSceneManager>().invitationObjectPrefab = tInvitation;
		GameTicketManger.needShowTicketAnim = false;
	}

	[Fact]
	public void FirstOpenMainStartLeadsToTheMapWhoseGuideLeadsToSelect()
	{
		GameMainController controller = StartGame();
		GuideParts();
		GameWorld.Tap(GameButtonId.Main_Start, 80);
		Assert.Equal(GameSceneId.Map, controller.CurSceneId);
		Assert.NotNull(GameObject.Find("Guide_Select"));
		EngineLoop.Frames(60);
		Assert.Equal(GameSceneId.Select, controller.CurSceneId);

		controller = StartGame();
		GuideParts();
		GameWorld.Tap(GameButtonId.Main_Start, 80);
		// a tap goes before the animation's end
		GameWorld.Tap("Guide_Select", 2);
		Assert.Null(GameObject.Find("Guide_Select"));

		// once Select's OK has ended the first open: the map with no guide; a day's invitation, granted
		// on the first visit, shows on the next, and the back key closes it
		controller = StartGame();
		GuideParts();
		InvitationParts(GameWorld.UIPart("scene_manager_map"));
		GameData.SharedData.IsFirstOpenGame = false;
		GameWorld.Tap(GameButtonId.Main_Start, 150);
		Assert.Equal(GameSceneId.Map, controller.CurSceneId);
		Assert.Null(GameObject.Find("Guide_Select"));
		GameWorld.Enter(GameSceneId.Dress);
		GameWorld.Enter(GameSceneId.Map);
		Assert.NotNull(GameObject.Find("Later"));
		EngineLoop.KeyDown(KeyCode.Escape);
		EngineLoop.Frames(30);
		Assert.Null(GameObject.Find("Later"));
		Assert.Equal(GameSceneId.Map, controller.CurSceneId);
	}

	[Fact]
	public void GuideWithoutAButtonStillLeadsToSelect()
	{
		GameMainController controller = StartGame();
		GameObject tPopup = GameWorld.Asset("Popup - Guide");
		tPopup.layer = (int)GameLayer.UI;
		GameObject tGuide = GameWorld.Asset("Guide");
		tGuide.AddComponent<GameSelectFaceGuide>().mPopupObjectPrefabs = tPopup;
		((GameObject)Resources.Load("scene_manager_map")).GetComponent<GameMapSceneManager>().selectFaceGuideObjectPrefab = tGuide;
		GameWorld.Tap(GameButtonId.Main_Start, 140);
		Assert.Equal(GameSceneId.Select, controller.CurSceneId);
	}

	[Fact]
	public void InvitationCountdownShowsAgainOnceTheInvitationsAreUsedUp()
	{
		StartGame();
		InvitationParts(GameWorld.UIPart("scene_manager_map"));
		GameData.SharedData.IsFirstOpenGame = false;
		GameWorld.Tap(GameButtonId.Main_Start, 150);
		GameObject tLabel = GameObject.Find("Panel - Sprite Buttons").GetComponentsInChildren<UILabel>(true)[0].gameObject;

		// the day's invitation, granted on the map, hides the countdown; once used up, as the park does, it shows again
		Assert.False(tLabel.activeSelf);
		GameData.SharedData.InvitationAddRemainingTimes(-1);
		EngineLoop.Frames(2);
		Assert.True(tLabel.activeSelf);
		Assert.NotEqual(string.Empty, tLabel.GetComponent<UILabel>().text);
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

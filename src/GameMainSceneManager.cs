using UnityEngine;
using System.Collections;

/// <summary>
/// The cover, the first scene: Start leads to the Map, the app shelf
/// shows, and the back key ends the game.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Main")]
public class GameMainSceneManager : GameUISceneManagerBase
{
	#region lifecycle
	protected override void PlayStart()
	{
		base.PlayStart();
		mGameMainController.ShowOrHideAppShelf(true);
	}

	protected override void PlayEnd()
	{
		mGameMainController.ShowOrHideAppShelf(false);
		base.PlayEnd();
	}

	// the cover is the last scene: back quits
	public override bool ProcessBackEvent()
	{
		if (!base.ProcessBackEvent())
		{
			mGameMainController.WantEndGame();
		}
		return true;
	}
	#endregion

	#region buttons
	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		switch (pButton.ButtonId)
		{
		case GameButtonId.Main_Start:
			// on a first open the map guides the player to Select
			EnterGameScene(GameSceneId.Map);
			return true;
		default:
			return base.ProcessButtonClick(pButton);
		}
	}
	#endregion
}

using UnityEngine;
using RenreRia.GlobalCommon;

/// <summary>
/// The home popup, where the player picks a room (opened by the Map and by the rooms): it lies over
/// the screen under the screen mask, and a tap on one of its buttons closes it and hands the button
/// to its opener.
/// </summary>
public class GameHomePopup
{
	private const string PREFAB_NAME = "Popup - Obj - SelectScene";

	#region members
	private GameObject mPopupObject;
	private System.Action<GameButtonId> mOnButtonClicked;
	#endregion

	/// <summary>
	/// The room that a room button (of the popup, or a room's tab) leads to, or Non.
	/// </summary>
	public static GameSceneId RoomOfButton(GameButtonId pButtonId)
	{
		switch (pButtonId)
		{
		case GameButtonId.Common_Scene_Feed:
			return GameSceneId.Feed;
		case GameButtonId.Common_Scene_Bedroom:
			return GameSceneId.Bedroom;
		case GameButtonId.Common_Scene_Bathroom:
			return GameSceneId.Bathroom;
		default:
			return GameSceneId.Non;
		}
	}

	public bool IsOpen
	{
		get { return this .mPopupObject != null; }
	}

	/// <summary>
	/// Opens the popup; false when its prefab is missing.
	/// </summary>
	public bool Open(System.Action<GameButtonId> pOnButtonClicked)
	{
		GameObject popupPrefab = Resources.Load(PREFAB_NAME) as GameObject;
		if (popupPrefab == null)
		{
			return false;
		}

		this .mOnButtonClicked = pOnButtonClicked;
		// Instantiate keeps the "(Clone)" name that Feed looks for while the popup is up.
		this .mPopupObject = Object.Instantiate(popupPrefab) as GameObject;
		Transform popupTrans = this .mPopupObject.transform;
		popupTrans.parent = GameMainController.SharedController.ScreenRootTrans;
		popupTrans.localPosition = Vector3.zero;
		popupTrans.localScale = Vector3.one;
		foreach (GameUISpriteIDButton button in this .mPopupObject.GetComponentsInChildren<GameUISpriteIDButton>())
		{
			button.onWidgetClicked += OnButtonClicked;
			button.onWidgetPressed += OnButtonPressed;
		}
		GameMainController.SharedController.ShowScreenMask(true);
		return true;
	}

	public void Close()
	{
		Object.Destroy(this .mPopupObject);
		this .mPopupObject = null;
		GameMainController.SharedController.ShowScreenMask(false);
	}

	private void OnButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		this .Close();
		this .mOnButtonClicked(((IGameUIButtonIdentifier)pButton).ButtonId);
	}

	private void OnButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
		pButton.Pressed = pIsDown;
	}
}

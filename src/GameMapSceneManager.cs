using UnityEngine;
using System.Collections;

/// <summary>
/// The map: its buttons lead to the scenes (the race with three tickets only), the home popup to
/// the rooms. On entry it shows the guide to Select on a first open; else the race tickets, then
/// the invitation to the park and the rate popup. The map pans and zooms under the fingers unless a popup or tip holds it.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Map")]
public class GameMapSceneManager : GameUISceneManagerBase
{
	private const int RACE_TICKETS_NEEDED = 3;

	#region members
	// the pan/zoom root; the map's own UI when the prefab names none
	public Transform mFingerGestureTrans;
	// the invitation widget and the rate popup
	public GameObject invitationObjectPrefab;
	public GameObject rateUsObjectPrefab;
	// the first open's guide to Select
	public GameObject selectFaceGuideObjectPrefab;

	// pan and zoom are held while popups or tips are up
	private static bool mMapGestureActive = true;

	private GameHomePopup mHomePopup = new GameHomePopup();
	// the invitation or the rate popup, while it shows
	private GamePopupBase mShownPopup;
	#endregion

	#region lifecycle
	protected override void InitUI()
	{
		base.InitUI();
		if (mFingerGestureTrans == null)
		{
			mFingerGestureTrans = mUiRootTrans;
		}
	}

	protected override void CleanUI()
	{
		if (mHomePopup.IsOpen)
		{
			CloseHomePopup();
		}
		base.CleanUI();
	}

	protected override void PlayStart()
	{
		base.PlayStart();
		SetMapGestureActive(true);
		mGameMainController.ShowOrHideAppShelf(true);
		StartCoroutine(ShowMapWidgets());
	}

	protected override void PlayEnd()
	{
		mGameMainController.ShowOrHideAppShelf(false);
		base.PlayEnd();
	}

	public override bool ProcessBackEvent()
	{
		if (mHomePopup.IsOpen)
		{
			CloseHomePopup();
			return true;
		}
		if (mShownPopup != null && mShownPopup.PopupIsProcessing)
		{
			mShownPopup.ProcessBackEvent();
			return true;
		}
		return base.ProcessBackEvent();
	}
	#endregion

	#region buttons
	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		GameSceneId sceneId = SceneOfButton(pButton.ButtonId);
		if (sceneId != GameSceneId.Non)
		{
			EnterGameScene(sceneId);
			return true;
		}

		switch (pButton.ButtonId)
		{
		case GameButtonId.Map_Race:
			// the race takes three tickets; without them the tip sends the player to earn them
			if (GameTicketManger.Instance().GetTicketNum(GameItemId.Ticket_Race) >= RACE_TICKETS_NEEDED)
			{
				EnterGameScene(GameSceneId.Race);
			}
			else
			{
				StartCoroutine(EnterNextSceneOnTip(GameSceneId.Feed));
			}
			return true;
		case GameButtonId.Map_Store:
			mGameMainController.EnterStore();
			return true;
		case GameButtonId.Map_Home:
			ShowHomePopup();
			return true;
		default:
			return base.ProcessButtonClick(pButton);
		}
	}

	// the scene a map button or a home popup room leads to, or Non
	private static GameSceneId SceneOfButton(GameButtonId pButtonId)
	{
		switch (pButtonId)
		{
		case GameButtonId.Map_Dressup:
			return GameSceneId.Dress;
		case GameButtonId.Map_Photo:
			return GameSceneId.Photo;
		case GameButtonId.Map_Feed:
			return GameSceneId.Feed;
		case GameButtonId.Map_Bedroom:
			return GameSceneId.Bedroom;
		case GameButtonId.Map_Bathroom:
			return GameSceneId.Bathroom;
		case GameButtonId.Map_Clinic:
			return GameSceneId.Clinic;
		case GameButtonId.Map_Park:
			return GameSceneId.Park;
		case GameButtonId.Common_SelectKitty:
			return GameSceneId.Select;
		default:
			return GameHomePopup.RoomOfButton(pButtonId);
		}
	}
	#endregion

	#region widgets
	// after the transition: on a first open the guide to Select; else the ticket count and a new
	// ticket's flight, then the invitation and the rate popup, one after the other
	private IEnumerator ShowMapWidgets()
	{
		while (!mGameMainController.SceneSwitchTransitionFinished)
		{
			yield return new WaitForEndOfFrame();
		}

		if (GameData.SharedData.IsFirstOpenGame)
		{
			GameSelectFaceGuide guide = AddDynamicChildObject<GameSelectFaceGuide>(mUiRootTrans.gameObject, selectFaceGuideObjectPrefab);
			if (guide != null)
			{
				// the popup's Start resets it, so it shows from the next frame
				yield return null;
				guide.StartCoroutine(guide.ShowPopup());
				yield break;
			}
		}

		GameTicketManger ticketManager = GameTicketManger.Instance();
		ticketManager.InitTicketNum();
		if (GameTicketManger.needShowTicketAnim)
		{
			GameTicketManger.needShowTicketAnim = false;
			yield return StartCoroutine(ticketManager.RaceTicketAnim());
		}

		// the invitation widget counts down to the next invitation while the map is up
		GameInvitationController invitation = AddDynamicChildObject<GameInvitationController>(mUiRootTrans.gameObject, invitationObjectPrefab);
		if (invitation != null)
		{
			invitation.InitInvitationData();
			if (invitation.IsInvitationEnable)
			{
				mShownPopup = invitation;
				bool popupShowing = true;
				invitation.onPopupFinished += delegate() { popupShowing = false; };
				SetMapGestureActive(false);
				invitation.StartCoroutine(invitation.ShowPopup());
				while (popupShowing)
				{
					yield return new WaitForEndOfFrame();
				}
				if (invitation.NeedGoPark)
				{
					EnterGameScene(GameSceneId.Park);
					yield break;
				}
			}
		}

		// the rate popup shows itself unless the player asked not to see it again
		if (GameData.SharedData.CanShowRetausPopup)
		{
			GameRetaus rateUs = AddDynamicChildObject<GameRetaus>(mUiRootTrans.gameObject, rateUsObjectPrefab);
			if (rateUs != null)
			{
				mShownPopup = rateUs;
				mGameMainController.mHaveShowedRateUs = true;
				SetMapGestureActive(false);
				rateUs.onPopupFinished += delegate() { SetMapGestureActive(true); };
			}
		}
	}
	#endregion

	#region home popup
	// the rooms of the home: picking one enters it, any other button closes the popup
	private void ShowHomePopup()
	{
		if (!mHomePopup.IsOpen && mHomePopup.Open(OnHomePopupButtonClicked))
		{
			SetMapGestureActive(false);
		}
	}

	// the popup has closed itself
	private void OnHomePopupButtonClicked(GameButtonId pButtonId)
	{
		SetMapGestureActive(true);
		GameSceneId roomId = SceneOfButton(pButtonId);
		if (roomId != GameSceneId.Non)
		{
			EnterGameScene(roomId);
		}
	}

	private void CloseHomePopup()
	{
		mHomePopup.Close();
		SetMapGestureActive(true);
	}
	#endregion

	#region gesture
	/// <summary>
	/// Holds (false) or frees (true) the map's pan and zoom; safe in any scene.
	/// </summary>
	public static void SetMapGestureActive(bool pActive)
	{
		mMapGestureActive = pActive;
	}

	/// <summary>
	/// Moves the map by pDeltaPosition screen pixels and scales it to pScale. The map is as large as
	/// the screen at scale 1, so at scale s it may move (s - 1) / 2 of the screen each way and still
	/// cover it; smaller than the screen, it stays centred.
	/// </summary>
	public void UpdateFingerGestureTransform(Vector3 pDeltaPosition, float pScale)
	{
		if (!mMapGestureActive)
		{
			return;
		}
		// UISize holds the UI height in x and its width in y
		Vector2 uiSize = mGameMainController.UISize;
		Vector3 position = mFingerGestureTrans.localPosition + pDeltaPosition * (uiSize.x / Screen.height);
		float limitX = Mathf.Max(0f, uiSize.y * (pScale - 1f) * 0.5f);
		float limitY = Mathf.Max(0f, uiSize.x * (pScale - 1f) * 0.5f);
		position.x = Mathf.Clamp(position.x, -limitX, limitX);
		position.y = Mathf.Clamp(position.y, -limitY, limitY);
		mFingerGestureTrans.localPosition = position;
		mFingerGestureTrans.localScale = new Vector3(pScale, pScale, 1f);
	}
	#endregion
}

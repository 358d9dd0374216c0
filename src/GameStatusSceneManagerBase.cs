using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

/// <summary>
/// Base of the rooms where the pet is looked after (Feed, Bedroom, Bathroom, Clinic, Park): the
/// star meter that fills from 0 to 100 as tools are used and completes the room once, the idle hint
/// that suggests a tool, the room tabs, the Map button and the home popup.
/// </summary>
public abstract class GameStatusSceneManagerBase : GameSceneManagerBase
{
	protected enum PlayStatus
	{
		None,
		Play,
		Complete,
	}

	private const int STATUS_VALUE_FULL = 100;
	// seconds without a touch before the hint shows
	private const float PROMPT_IDLE_TIME = 5.0f;
	private const string STATUS_VALUE_STAR_PREFAB_NAME = "StatusValue_Star";

	#region members
	protected GameData mData;
	protected Transform mCharacterRootTrans;
	protected Transform mCharacterTrans;
	protected TallenorDressController mDressController;
	protected TallenorRoleIdleAnimationPlayer mCharacterAnimPlayer;

	protected PlayStatus mPlayStatus = PlayStatus.None;
	protected GameUIDragDropItem mCurSelectItem;
	protected GameUISlectSceneButton mCurSelectSceneBtn;
	protected GameCheckListControl mCheckListControl;
	// every tool of the room
	protected List<GameUIDragDropItem> mButtonList;

	// the star meter, 0..100
	protected int mCurStatusValue;
	protected bool addGift = false;

	// idle hint
	protected GameObject mUiPromptPanel;
	protected bool AllowShowPrompt
	{
		get;
		set;
	}
	private GamePrompt mGamePrompt;
	private float mPromptIdleTime;

	// stars waiting to be collected, one per slot of GameData.StatusValueObjsPos
	private bool[] mStarSlotUsed;

	// home popup
	private GameHomePopup mHomePopup = new GameHomePopup();
	private System.Action mOnHomePopupFinished;
	#endregion

	#region lifecycle
	// the room brings its own UI and content
	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content;
	}

	protected override void InitContent()
	{
		base.InitContent();
		mCharacterAnimPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
	}

	protected override void InitUI()
	{
		base.InitUI();

		// tools finished on an earlier visit stay finished
		GameProcessData processData = mData.GetProcessData(SceneId);
		mButtonList = new List<GameUIDragDropItem>(mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>());
		foreach (GameUIDragDropItem item in mButtonList)
		{
			if (processData.isItemFinished(item.mItemId))
			{
				item.IsCompleted = true;
				GameFeedButtonData buttonData = item.GetComponent<GameFeedButtonData>();
				if (buttonData != null)
				{
					buttonData.SetCompleteState(false);
				}
			}
		}

		// the meter goes on from the last visit; Feed keeps its own count, which a race empties
		mCurStatusValue = (SceneId == GameSceneId.Feed) ? mData.mFeedStarCount : mData.GetStatusCount(SceneId);
		mStarSlotUsed = new bool[mData.StatusValueObjsPos.Length];
		GameUIStatusValueButton.sendStatusValue += OnStatusValueSent;

		mUiPromptPanel = GameObject.FindWithTag("UIPanel_FeedPrompt");
		if (mUiPromptPanel != null)
		{
			mGamePrompt = mUiPromptPanel.GetComponentInChildren<GamePrompt>();
			if (mGamePrompt != null)
			{
				mGamePrompt.onFeedPromptClicked += OnPromptClicked;
				mGamePrompt.gameObject.SetActive(false);
			}
		}
	}

	protected override void CleanUI()
	{
		GameUIStatusValueButton.sendStatusValue -= OnStatusValueSent;
		if (mGamePrompt != null)
		{
			mGamePrompt.onFeedPromptClicked -= OnPromptClicked;
			mGamePrompt = null;
		}
		mUiPromptPanel = null;
		if (mHomePopup.IsOpen)
		{
			mHomePopup.Close();
		}

		// a completed room starts over on the next visit
		if (mCurStatusValue >= STATUS_VALUE_FULL)
		{
			mData.GetProcessData(SceneId).clear();
		}
		else
		{
			mData.SetStatusCount(SceneId, mCurStatusValue);
		}

		base.CleanUI();
	}

	protected override void PlayStart()
	{
		base.PlayStart();
		mPlayStatus = PlayStatus.Play;
		AllowShowPrompt = true;
	}

	protected override void PlayUpdate()
	{
		base.PlayUpdate();
		UpdatePrompt();
	}

	public override bool ProcessBackEvent()
	{
		// the home popup lies over everything else, the lock mask included
		if (mHomePopup.IsOpen)
		{
			mHomePopup.Close();
			OnHomePopupClosed(GameSceneId.Non);
			return true;
		}
		return base.ProcessBackEvent();
	}
	#endregion

	#region buttons
	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		GameSceneId roomId = GameHomePopup.RoomOfButton(pButton.ButtonId);
		if (roomId != GameSceneId.Non)
		{
			if (roomId != SceneId)
			{
				EnterGameScene(roomId);
			}
			return true;
		}

		switch (pButton.ButtonId)
		{
		case GameButtonId.Common_Map:
			EnterGameScene(GameSceneId.Map);
			return true;
		case GameButtonId.Map_Home:
			showHomePopup(null);
			return true;
		default:
			return base.ProcessButtonClick(pButton);
		}
	}
	#endregion

	#region home popup
	/// <summary>
	/// Opens the home popup, where the player picks a room. Closing it without a new room calls
	/// pOnFinished.
	/// </summary>
	public void showHomePopup(System.Action pOnFinished)
	{
		if (mHomePopup.IsOpen)
		{
			return;
		}
		if (mHomePopup.Open(OnHomePopupButtonClicked))
		{
			mOnHomePopupFinished = pOnFinished;
		}
		else if (pOnFinished != null)
		{
			pOnFinished();
		}
	}

	private void OnHomePopupButtonClicked(GameButtonId pButtonId)
	{
		OnHomePopupClosed(GameHomePopup.RoomOfButton(pButtonId));
	}

	// pRoomId: the room picked, or Non when the popup is just closed
	private void OnHomePopupClosed(GameSceneId pRoomId)
	{
		System.Action onFinished = mOnHomePopupFinished;
		mOnHomePopupFinished = null;
		if (pRoomId != GameSceneId.Non && pRoomId != SceneId)
		{
			EnterGameScene(pRoomId);
		}
		else if (onFinished != null)
		{
			onFinished();
		}
	}
	#endregion

	#region star meter
	// a star worth pProfit drops into the star row
	protected void PlayStarAnimation(int pProfit)
	{
		StartCoroutine(PlayStar(pProfit));
	}

	// drops a star worth pProfit once a slot of the star row is free; the value counts when the
	// star reaches the meter
	protected IEnumerator PlayStar(int pProfit)
	{
		int slot = FindFreeStarSlot();
		while (slot < 0)
		{
			yield return new WaitForEndOfFrame();
			slot = FindFreeStarSlot();
		}

		GameObject starPrefab = Resources.Load(STATUS_VALUE_STAR_PREFAB_NAME) as GameObject;
		GameUIStatusValueButton star = AddDynamicChildObject<GameUIStatusValueButton>(mUiRootTrans.gameObject, starPrefab);
		if (star == null)
		{
			yield break;
		}
		mStarSlotUsed[slot] = true;
		Vector3 slotPos = mData.StatusValueObjsPos[slot];
		star.init(Vector3.zero, slotPos, slotPos, Vector3.zero, pProfit);
	}

	private int FindFreeStarSlot()
	{
		for (int i = 0; i < mStarSlotUsed.Length; i++)
		{
			if (!mStarSlotUsed[i])
			{
				return i;
			}
		}
		return -1;
	}

	// a star reached the meter (pKey: its slot); a removed star counts nothing
	private void OnStatusValueSent(int pValue, Vector3 pKey, bool pIsRemoved)
	{
		Vector3[] slots = mData.StatusValueObjsPos;
		for (int i = 0; i < slots.Length; i++)
		{
			if (slots[i] == pKey)
			{
				mStarSlotUsed[i] = false;
			}
		}

		if (pIsRemoved || mCurStatusValue >= STATUS_VALUE_FULL)
		{
			return;
		}
		CCAudioPlayer.PlayAudio(GameAudioType.Button_StarTouch);
		mCurStatusValue = Mathf.Min(mCurStatusValue + pValue, STATUS_VALUE_FULL);
		mData.SetStatusCount(SceneId, mCurStatusValue);
		if (mCurStatusValue >= STATUS_VALUE_FULL)
		{
			OnStarCompleted();
		}
	}

	// the meter is full: the room is done
	protected virtual void OnStarCompleted()
	{
		mPlayStatus = PlayStatus.Complete;
		AllowShowPrompt = false;
	}
	#endregion

	#region tools
	// the tools that have been completed
	protected List<GameItemId> GetFinishedItem()
	{
		List<GameItemId> finishedItems = new List<GameItemId>();
		foreach (GameUIDragDropItem item in mButtonList)
		{
			if (item.IsCompleted)
			{
				finishedItems.Add(item.mItemId);
			}
		}
		return finishedItems;
	}

	protected void OnItemDragDropStart(GameUIDragDropItem pItem)
	{
		mCurSelectItem = pItem;
		AllowShowPrompt = false;
		StartCoroutine(HidePrompt());
	}

	// an object of Resources placed at pLocalPos in the scene content
	protected GameObject InstantiateItemObj(string pResName, Vector3 pLocalPos)
	{
		return CCTool.LoadGameObject(pResName, mMainController.SceneContentRootTrans, pLocalPos);
	}
	#endregion

	#region idle hint
	// the tools the hint may suggest: those not completed yet
	protected virtual List<GameUIDragDropItem> GetGameUIDragDropItems()
	{
		return mButtonList.FindAll(pItem => !pItem.IsCompleted);
	}

	// brings pItem into view; returns the seconds to wait before it is there
	protected virtual float MoveToButton(GameUIDragDropItem pItem)
	{
		return 0;
	}

	private void UpdatePrompt()
	{
		if (mGamePrompt == null)
		{
			return;
		}
		if (!AllowShowPrompt || !AllowUITouch || mGamePrompt.gameObject.activeSelf || Input.GetMouseButtonDown(0))
		{
			mPromptIdleTime = 0;
			return;
		}
		mPromptIdleTime += Time.deltaTime;
		if (mPromptIdleTime < PROMPT_IDLE_TIME)
		{
			return;
		}
		mPromptIdleTime = 0;

		List<GameUIDragDropItem> items = GetGameUIDragDropItems();
		if (items.Count > 0)
		{
			mGamePrompt.gameObject.SetActive(true);
			mGamePrompt.SetPromptSprite(items);
		}
	}

	protected IEnumerator HidePrompt()
	{
		mPromptIdleTime = 0;
		if (mGamePrompt != null)
		{
			mGamePrompt.gameObject.SetActive(false);
		}
		yield break;
	}

	// the hint was tapped: show the tool it suggests
	private void OnPromptClicked()
	{
		GameUIDragDropItem item = mGamePrompt.mCurItem;
		StartCoroutine(HidePrompt());
		if (item != null)
		{
			StartCoroutine(PointAtItem(item));
		}
	}

	private IEnumerator PointAtItem(GameUIDragDropItem pItem)
	{
		float waitTime = MoveToButton(pItem);
		if (waitTime > 0)
		{
			yield return new WaitForSeconds(waitTime);
		}
		iTween.PunchPosition(pItem.gameObject, new Vector3(0f, 0.05f, 0f), 1.0f);
	}
	#endregion
}

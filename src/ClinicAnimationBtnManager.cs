/*
 * Base behaviour for a draggable clinic tool button. Start reads the button's item id, looks up
 * the item and animation data and the character's idle animation player, then calls the virtual
 * Init. Subclasses extend the virtual press, drag-start, drag-move, release and drag-back hooks,
 * test for hits on GameClinicSickItemData targets there, and call PlayCompleted when their task is
 * done. Listeners subscribe to the public delegates to show or stop tips and to learn that a tool
 * has completed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClinicAnimationBtnManager : MonoBehaviour
{

	public delegate void OnCompleted(GameUIDragDropItem pItem);
	public OnCompleted mOnCompleted;

	public delegate void OnFinished();
	public OnFinished mOnFinished;

	public delegate void OnStartTip(GameUIDragDropItem pItem, bool pCompleted);
	public OnStartTip mStartTip;

	public delegate void OnStopTip();
	public OnStopTip mStopTip;

	public delegate void OnPlayStar(int profit);
	public OnPlayStar mOnPlayStar;


	protected GameData mGameData;
	protected Camera mUICamera;
	protected ConsumeItemData mItemData;
	protected CCBedroomAniData mButtonAniData;
	protected GameItemId mItemID;
	protected GameUIDragDropItem mStartButton;
	protected PlayCheckItemType mCheckType;
	protected List<Collider> mColliderList;
	public RenreRia.GlobalCommon.TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;
	public GameClinicSceneManager mSceneManager;

	protected float mEffectDuration = 0;
	protected float mOperatDuration = 0;
	protected bool IsCompleted { get; set; }
	private int targetUIDepths = 11;
	private int resumeUIDepths = 6;

	void Start()
	{
		mColliderList = new List<Collider>();
		mStartButton = gameObject.GetComponent<GameUIDragDropItem>();

		if(mStartButton != null)
			mItemID = mStartButton.mItemId;

		mGameData = GameData.SharedData;
		mUICamera = GameMainController.SharedController.SceneUICamera;
		mItemData = mGameData.getConsumeItemData(mItemID);
		mButtonAniData = mGameData.GetBedroomButtonAniData(mItemID);

		var pCharacterPlayerTrans = GameMainController.SharedController.SceneCharacterTrans;
		mCharacterAnimationPlayer = pCharacterPlayerTrans.GetComponent<RenreRia.GlobalCommon.TallenorRoleIdleAnimationPlayer>();

		// Init runs last so that overrides can rely on every field set above.
		Init();
	}


	public virtual void Init()
	{
		// Completion state comes from the button, and a completed button gets its tooltip
		// controller disabled.
		IsCompleted = mStartButton.IsCompleted;
		if(mStartButton.SelfToolTipController != null)
		{
			mStartButton.SelfToolTipController.enabled = !IsCompleted;
		}
	}

	public virtual void LoadInitResource()
	{
	}


	public virtual void OnItemPressed(bool pIsPress)
	{
		if(pIsPress)
		{
			// A press enlarges the button to 110% and passes the button and its completion state
			// to the tip listener; a release restores the scale and stops tips.
			this.transform.localScale = Vector3.one * 1.1f;
			if(mStartTip != null)
				mStartTip(mStartButton,IsCompleted);
		}
		else
		{
			this.transform.localScale = Vector3.one;
			if(mStopTip != null)
				mStopTip();
		}

	}

	public virtual void OnItemDragStart()
	{
		// Raises the button's UI depth for the drag; OnItemDragRelease lowers it again.
		mStartButton.SelfChangeUIDepth.ChangeUIDepth(true);
	}


	public virtual void OnItemDragMove()
	{
	}


	public virtual void OnItemDragRelease()
	{
		mStartButton.SelfChangeUIDepth.ChangeUIDepth(false);
	}



	public virtual void onItemDragBack()
	{
	}



	public virtual bool ProcessBackEvent()
	{
		return false;
	}


	/// <summary>
	/// After this, IsCompleted is true, and the subclasses' drag-move hooks use that to stop hit
	/// testing.
	/// </summary>
	public virtual void PlayCompleted()
	{
		mStartButton.IsUsing = false;
		IsCompleted = true;
		if(mOnCompleted != null)
		{
			mOnCompleted(mStartButton);
		}
	}



	/// <summary>
	/// Collects the colliders of every sick item under the UI camera whose type matches; a repeat
	/// call appends again without clearing earlier entries.
	/// </summary>
	public void SetCheckType(PlayCheckItemType pType)
	{
		mCheckType = pType;
		GameClinicSickItemData[] pItemDatas = GameMainController.SharedController.SceneUICamera.GetComponentsInChildren<GameClinicSickItemData>();
		foreach(GameClinicSickItemData pItemData in pItemDatas)
		{
			if (pItemData.selfItemType == mCheckType)
			{
				Collider pCollider = pItemData.gameObject.GetComponent<Collider>();
				if (pCollider != null)
				{
					mColliderList.Add(pCollider);
				}
			}
		}
	}


	/// <summary>
	/// Casts the mouse ray from the UI camera against each stored collider, up to 100 units, and
	/// returns the data of the first one hit; it returns null when nothing is hit or the list is
	/// empty.
	/// </summary>
	protected GameClinicSickItemData GetCheckData()
	{
		foreach(Collider checkCollider in mColliderList)
		{
			Ray ray = GameMainController.SharedController.SceneUICamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(checkCollider.Raycast(ray,out hit,100f))
			{
				return checkCollider.gameObject.GetComponent<GameClinicSickItemData>();
			}
		}
		return null;
	}



	protected void SetColliderEnable(PlayCheckItemType pType)
	{
		// Acts only on an already completed tool: every sick item of the given type under the root
		// UI is then deactivated.
		if (!IsCompleted)
			return;

		GameMainController mainController = GameMainController.SharedController;
		GameClinicSickItemData[] pItemDatas = mainController.RootUITrans.GetComponentsInChildren<GameClinicSickItemData>();
		foreach (GameClinicSickItemData pItemData in pItemDatas)
		{
			if (pItemData.selfItemType == pType)
			{
				pItemData.gameObject.SetActive(false);
			}
		}
	}

}

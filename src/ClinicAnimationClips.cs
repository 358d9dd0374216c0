/*
 * Thorn-clipping tool. Dragging the clip over a thorn picks the thorn up and slides a plate in.
 * Dragging the loaded clip onto the plate drops the thorn there and slides the plate out carrying
 * it. A small touch-state machine tracks the step, and the third thorn delivered completes the
 * tool.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

public class ClinicAnimationClips : ClinicAnimationBtnManager
{
	private GameClinicSickItemData mCurThornSickItem;
	private GameObject mClinicPlateObj;
	private int mClipCompleteNum = 0;
	/// <summary>
	/// Touch_None waits for a thorn and Touch_Thorn holds one; Touch_Plate is set only briefly,
	/// because CollidePlate returns the state to Touch_None.
	/// </summary>
	private ClipTouchState mTouchState;

	public enum ClipTouchState
	{
		Touch_None = 0,
		Touch_Thorn,
		Touch_Plate
	}

	public override void Init()
	{
		base.Init();

		mClinicPlateObj = GameObject.Find("Sprite_Plate");
		SetColliderEnable(PlayCheckItemType.Clinic_ThornCheck);
	}



	public override void OnItemPressed(bool pIsPress)
	{
		base.OnItemPressed(pIsPress);
	}



	public override void OnItemDragStart()
	{
		base.OnItemDragStart();
	}



	public override void OnItemDragMove()
	{
		if(IsCompleted)
			return ;

		base.OnItemDragMove();

		RaycastHit hit;
		// Hit test along the clip's local z axis, from a point offset (-20, -50) in its local
		// space.
		Vector3 rayStartPos = transform.TransformPoint(new Vector3(-20f, -50f, -1f));
		Vector3 rayEndPos = transform.TransformPoint(new Vector3(-20f, -50f, 1f));
		if (Physics.Linecast(rayStartPos, rayEndPos, out hit))
		{
			GameClinicSickItemData checkData = hit.transform.GetComponent<GameClinicSickItemData>();
			if (checkData == null)
				return;
			// A thorn is accepted only when nothing is held, and the plate only while a thorn is
			// held; other hits are ignored.
			if (mTouchState == ClipTouchState.Touch_None && checkData.selfItemType == PlayCheckItemType.Clinic_ThornCheck)
			{
				mTouchState = ClipTouchState.Touch_Thorn;
				CollideThorn(checkData);
			}
			else if (mTouchState == ClipTouchState.Touch_Thorn && checkData.selfItemType == PlayCheckItemType.Clinic_PlateCheck)
			{
				mTouchState = ClipTouchState.Touch_Plate;
				CollidePlate();
			}
		}
	}



	public override void OnItemDragRelease()
	{
		base.OnItemDragRelease();
		// Releasing while still holding a thorn puts it back: the sprite is reset, the thorn is
		// shown with its collider on, the state is cleared and the plate is hidden.
		if (mTouchState == ClipTouchState.Touch_Thorn)
		{
			mStartButton.SelfUISprite.spriteName = "kitty_clinic_btn_clip";
			mCurThornSickItem.gameObject.SetActive(true);
			mCurThornSickItem.collider.enabled = true;
			mTouchState = ClipTouchState.Touch_None;
			ShowOrHidePlate(false);
		}
	}


	public override void onItemDragBack()
	{
		base.OnItemDragRelease();
	}


	public void ShowOrHidePlate(bool pIsShow, GameObject pChildObj = null)
	{
		// Showing moves the plate to local (150, 190) with an overshooting ease, and hiding moves
		// it to (-150, 190); both take 0.3 s. A given child object is sent to the hidden position
		// too.
		Vector3 pToPos = pIsShow ? new Vector3(150f, 190f, 0f) : new Vector3(-150f, 190f, 0f);
		iTween.EaseType pEaseType = pIsShow ?
			iTween.EaseType.easeOutBack : iTween.EaseType.easeInBack;
			iTween.MoveTo(mClinicPlateObj,iTween.Hash(
				"position",pToPos,
				"islocal",true,
				"time",0.3f,
				"easetype",pEaseType));
			if(pChildObj!=null)
			{
				iTween.MoveTo(pChildObj,
				              iTween.Hash("position",new Vector3(-150f,190f,0f),
				            "islocal",true,
				            "time",0.3f,
				            "easetype",iTween.EaseType.easeInBack));
			}

			
	}

	void CollideThorn(GameClinicSickItemData pItemData)
	{
		mCurThornSickItem = pItemData;
		ShowOrHidePlate(true);
		StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharaterAni_Clinic_Pain_02));

		CCAudioPlayer.PlayAudio(GameAudioType.Clinic_ClipThorn);


		// The clip sprite switches to the variant numbered by the thorn's sprite index, and the
		// thorn is hidden and made untouchable while it is carried.
		mStartButton.SelfUISprite.spriteName = "kitty_clinic_btn_clip_0" + mCurThornSickItem.targetSpriteIndex.ToString();
		mCurThornSickItem.collider.enabled = false;
		mCurThornSickItem.gameObject.SetActive(false);

		StopTips();
	}

	void CollidePlate()
	{
		StopTips();
		mStartButton.SelfUISprite.spriteName = "kitty_clinic_btn_clip";
		mTouchState = ClipTouchState.Touch_None;

		CCAudioPlayer.PlayAudio(GameAudioType.Clinic_ThornDrop);
		// The thorn is reparented beside the plate and placed on it, then moved out together with
		// the plate.
		mCurThornSickItem.isNeedResetPosition=false;
		mCurThornSickItem.gameObject.SetActive(true);
		mCurThornSickItem.transform.parent = mClinicPlateObj.transform.parent;
		mCurThornSickItem.transform.position = mClinicPlateObj.transform.position;


		ShowOrHidePlate(false,mCurThornSickItem.gameObject);
		mClipCompleteNum++;
		// Only the third delivered thorn completes the tool; after that, OnItemDragMove stops
		// detecting.
		if (mClipCompleteNum == 3)
		{
			PlayCompleted();
		}
	}


	private void StopTips()
	{
		// Tips are stopped only if the controller exists and is enabled.
		if(mStartButton.SelfToolTipController != null && mStartButton.SelfToolTipController.enabled)
		{
			mStartButton.SelfToolTipController.ShowOrStopTips(false);
		}
	}


}

/*
 * Runs the X-ray step. Dragging the button carries an X-ray machine whose position steers the clip
 * window of the bones panel, so bones show only under it. Over a splice check item it flashes a
 * light four times, then scales in a splice-bone mini game loaded for one of three randomly chosen
 * breaks. Each splice controller reports completion through AddCompleteNum. After three, or when
 * the back event closes the game, HideSpliceBoneGameProcess either completes the step or
 * re-enables the item for another try, and SharedControl returns the instance that last ran Init.
 */
using UnityEngine;
using System.Collections;

public class ClinicAnimationXrayMachine : ClinicAnimationBtnManager  {		
	
	
	static ClinicAnimationXrayMachine mClinicAnimationXrayMachine = null;
	public static ClinicAnimationXrayMachine SharedControl
	{
		get
		{						
			return mClinicAnimationXrayMachine;
		}
	}
	/// <summary>
	/// Set in LoadInitResource to the index actually shown.
	/// </summary>
	int mRandomBreakBoneIndex;
	Transform mXRayMachineTrans;
	UIPanel mXRayBonesPanel;
	GameObject mSpliceBoneGameParentObj;
	int xRayCompleteNum = 0;
	GameClinicSickItemData mCheckData;

	public override void Init ()
	{
		base.Init ();	
		mXRayMachineTrans = GameObject.Find("XRayMachineParent").transform;
		mXRayBonesPanel = GameObject.Find("Panel_Bones").GetComponent<UIPanel>();
		mClinicAnimationXrayMachine = this;
	}
	
	public override void LoadInitResource ()
	{
		// The int Random.Range excludes 3, so the break is 0, 1 or 2; the other two break sprites
		// are hidden by name and the matching "SpliceBonesParent_" prefab is loaded.
		int pRandomBreakIndex = Random.Range(0, 3);
		for(int i = 0; i < 3; ++i)
		{
			if(i != pRandomBreakIndex)
			{
				GameObject.Find("Sprite_BreakBone_" + i.ToString()).SetActive(false);
			}
		}
		
		mRandomBreakBoneIndex = pRandomBreakIndex;
		string pPath = "SpliceBonesParent_"+pRandomBreakIndex.ToString();
		mSpliceBoneGameParentObj = Instantiate(Resources.Load(pPath,typeof(GameObject))) as GameObject;		
		GameObject pUIParentObj = GameObject.Find("StateUIParent");
		mSpliceBoneGameParentObj.transform.parent = pUIParentObj.transform;		
		mSpliceBoneGameParentObj.transform.localPosition = Vector3.zero;
		mSpliceBoneGameParentObj.transform.localScale = Vector3.one;
		
		GameClinicSpliceBoneController[] pControllers = mSpliceBoneGameParentObj.GetComponentsInChildren<GameClinicSpliceBoneController>();
		foreach(GameClinicSpliceBoneController pController in pControllers)
		{
			// Every splice controller in the prefab reports its completion here, feeding
			// xRayCompleteNum.
			pController.mOnComplete+=this.AddCompleteNum;
		}	
		
		mSpliceBoneGameParentObj.SetActive(false);		
		SetColliderEnable(PlayCheckItemType.Clinic_SpliceCheck);
	}


	public override void OnItemPressed (bool pIsPress)
	{
		base.OnItemPressed (pIsPress);
	}

	public override void OnItemDragStart ()
	{
		base.OnItemDragStart ();

		mStartButton.SelfUISprite.enabled = false;
		mStartButton.IsBackImmediately = true;
		mXRayMachineTrans.gameObject.SetActive(true);
		mXRayMachineTrans.position = transform.position;
		// Copying the machine's local x and y into clipOffset moves the panel's clip window with
		// the machine.
		mXRayBonesPanel.clipOffset = new Vector2(mXRayMachineTrans.localPosition.x, mXRayMachineTrans.localPosition.y);
		CCAudioPlayer.PlayAudio(gameObject, GameAudioType.Clinic_XRayWork, true);	//循环机器声音	
	}

	public override void OnItemDragMove ()
	{
		base.OnItemDragMove ();

		// The machine and clip window follow the drag before the completion check, so the machine
		// keeps working as a viewer after the step is done.
		mXRayMachineTrans.position = mStartButton.transform.position;		
		mXRayBonesPanel.clipOffset = new Vector2(mXRayMachineTrans.localPosition.x, mXRayMachineTrans.localPosition.y);
		if (IsCompleted)
			return;			

		Vector3 rayStartPos = transform.TransformPoint (new Vector3 (0, 0, -20));
		// Casts 40 units along world +z from a point 20 units in front of the tool in its local
		// space; every splice check item among the hits starts a check.
		RaycastHit[] hits = Physics.RaycastAll (rayStartPos, new Vector3(0,0,1), 40f);
		if (hits == null || hits.Length == 0)
			return;
		
		foreach (RaycastHit hit in hits) {
			GameClinicSickItemData checkData = hit.transform.GetComponent<GameClinicSickItemData> ();
				if (checkData != null && checkData.selfItemType == PlayCheckItemType.Clinic_SpliceCheck) {
					mCheckData = checkData;
				mStartButton.IsUsing = true;
				StartCoroutine (XRayCheckProgress (mStartButton, checkData));
			}
		}
	}

	public override void OnItemDragRelease ()
	{
		base.OnItemDragRelease ();
		MoveBackXRayMachine ();
		CCAudioPlayer.StopAudio(gameObject);	//暂停播放声音
	}
	
	public override void onItemDragBack ()
	{
		base.OnItemDragRelease ();
		mStartButton.SelfUISprite.enabled = true;
	}

	public override bool ProcessBackEvent ()
	{
		// Returns true when the open splice game consumed the back event by closing.
		if (mSpliceBoneGameParentObj.activeSelf)
		{
			HideSpliceBoneGame();
			return true;
		}
		return false;
	}

	IEnumerator XRayCheckProgress (GameUIDragDropItem pToolItem, GameClinicSickItemData pItemData)
	{
		// Disabled before the first yield so later drag moves cannot start this again for the same
		// item.
		pItemData.collider.enabled = false;
		CCAudioPlayer.StopAudio(gameObject);	//暂停播放声音
		iTween.MoveTo (pToolItem.gameObject, iTween.Hash (
			"position", pItemData.transform.position,
			"time", 0.2f));
		yield return new WaitForSeconds (0.2f);

		UISprite pLightSprite = GameObject.Find("Sprite_ light").GetComponent<UISprite>();
		int pFlashNum = 0;	
		// Four flashes of 0.1 s on and 0.1 s off, 0.8 s in all, each with a tip sound.
		while(pFlashNum < 4)
		{
			CCAudioPlayer.PlayAudio(GameAudioType.Clinic_XRayTip);
			pLightSprite.spriteName = "kitty_clinic_btn_xray_03";
			yield return new WaitForSeconds (0.1f);
			pLightSprite.spriteName = "kitty_clinic_btn_xray_04";
			yield return new WaitForSeconds (0.1f);
			++pFlashNum;
		}
		
		ShowSpliceBoneGame();
		yield return new WaitForEndOfFrame ();	
		MoveBackXRayMachine();		
	}
	
	void MoveBackXRayMachine()
	{
		// Parks the machine and the clip window far off at (1000, 1000) so no bones show while
		// hidden.
		mXRayMachineTrans.localPosition = new Vector3(1000,1000,0);
		mXRayMachineTrans.gameObject.SetActive(false);
		mXRayBonesPanel.clipOffset = new Vector2(1000,1000);
	}
	
	void ShowSpliceBoneGame()
	{
		mSpliceBoneGameParentObj.SetActive(true);
		mSpliceBoneGameParentObj.transform.localScale = Vector3.one*0.01f;
		iTween.ScaleTo(mSpliceBoneGameParentObj, iTween.Hash(
			"scale",Vector3.one, 
			"time",0.3f,
			"easetype", iTween.EaseType.easeOutBack));				
	}
	
	public void HideSpliceBoneGame()
	{	
		StartCoroutine( HideSpliceBoneGameProcess() );
	}
	
	IEnumerator HideSpliceBoneGameProcess()
	{		
		mStartButton.StopDraging();
		iTween.ScaleTo(mSpliceBoneGameParentObj, iTween.Hash(
			"scale",Vector3.one*0.01f, 
			"time",0.3f,
			"easetype", iTween.EaseType.easeInBack));
		yield return new WaitForSeconds(0.3f);
		mSpliceBoneGameParentObj.SetActive(false);
 
		// Only three completions finish the step; otherwise the item's collider comes back on so
		// the player can X-ray it again.
		if(xRayCompleteNum == 3)
		{
			mCheckData.gameObject.SetActive(false);
			PlayCompleted();
		} 
		else
		{
			mCheckData.collider.enabled = true;
		}
	}
	
	public void AddCompleteNum()
	{
		++xRayCompleteNum;
		if(xRayCompleteNum == 3)
		{
			HideSpliceBoneGame();
		}
	}
}

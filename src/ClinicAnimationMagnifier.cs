/*
 * Magnifier tool with a bug-hunt panel. While the tool is dragged, a lens object and a lens camera
 * follow it, with the camera aimed through the main camera at the same screen point. A raycast
 * from the lens finds the magnifier target, which flashes four times and then opens the bug panel.
 * Each bug reports through AddCompleteNum, and the fifth closes the panel and completes the tool.
 * Closing the panel earlier re-enables the target so it can be found again. SharedControl returns
 * the instance whose Init ran last.
 */
using UnityEngine;
using System.Collections;

public class ClinicAnimationMagnifier : ClinicAnimationBtnManager
{
	private Transform mMagnifierTrans;
	private Transform mMagnifierCameraTrans;
	private GameObject mMagnifierPlateParentObj;
	private GameClinicSickItemData mCheckData;

	private static ClinicAnimationMagnifier mClinicAnimationMagnifier = null;

	public static ClinicAnimationMagnifier SharedControl
	{
		get {
			return mClinicAnimationMagnifier;
		}
	}

	public GameObject[] Magcheck;


	private int mCompleteNum = 0;


	public override void LoadInitResource()
	{
		base.LoadInitResource();
		// Integer Range(0, 3) yields 0, 1 or 2. The chosen entry is activated only if Magcheck has
		// that index, so with two entries an index of 2 activates none.
		int pRandomIndex = UnityEngine.Random.Range(0,3);
		if(pRandomIndex >= 0 && pRandomIndex < Magcheck.Length)
		{
			Magcheck[pRandomIndex].SetActive(true);
		}
	}


	public override void Init()
	{
		// Set before base.Init, so SharedControl is available from the start of initialisation.
		mClinicAnimationMagnifier = this;

		base.Init();

		mMagnifierTrans = GameObject.Find("Magnifier_Parent").transform;
		mMagnifierCameraTrans = GameObject.Find("CameraMagnifier").transform;
		mMagnifierPlateParentObj = GameObject.Find("magnigier_Bugs_parent");

		GameClinicBugData[] pGameClinicBugDatas = mMagnifierPlateParentObj.GetComponentsInChildren<GameClinicBugData>();
		foreach (GameClinicBugData pBug in pGameClinicBugDatas)
		{
			pBug.mOnComplete += AddCompleteNum;
		}

		this.SetSkinColor();
		mMagnifierTrans.gameObject.SetActive(false);
		mMagnifierCameraTrans.gameObject.SetActive(false);
		mMagnifierPlateParentObj.SetActive(false);
		SetColliderEnable(PlayCheckItemType.Clinic_MagnifierCheck);
	}


	private void SetSkinColor()
	{
		Color pCharaterSkinColor;
		pCharaterSkinColor = new Color();
		// Each kitty id maps to a fixed tint given as byte values over 255; an id not listed keeps
		// the default Color, with all channels zero.
		switch(GameData.SharedData.KittyID)
			{
			case GameKittyId.KittyId_Kitty1:
				pCharaterSkinColor = new Color(1f, 1f, 1f);
				break;
			case GameKittyId.KittyId_Kitty2:
				pCharaterSkinColor = new Color((float)0xF3/(float)0xFF, (float)0xC7/(float)0xFF, (float)0x76/(float)0xFF);
				break;
			case GameKittyId.KittyId_Kitty3:
				pCharaterSkinColor = new Color((float)0xF4/(float)0xFF, (float)0xE5/(float)0xFF, (float)0xCE/(float)0xFF);
				break;
			case GameKittyId.KittyId_Kitty4:
				pCharaterSkinColor = new Color(1f, (float)0xE4/(float)0xFF, (float)0x85/(float)0xFF);
				break;
			case GameKittyId.KittyId_Kitty5:
				pCharaterSkinColor = new Color((float)0xF9/(float)0xFF, (float)0x89/(float)0xFF, (float)0xCC/(float)0xFF);
				break;
			case GameKittyId.KittyId_Kitty6:
				pCharaterSkinColor = new Color((float)0x58/(float)0xFF, (float)0x39/(float)0xFF, (float)0x44/(float)0xFF);
				break;
			}
		UITexture pBg= GameObject.Find("Texture_Skin").GetComponentInChildren<UITexture>();
		pBg.color = pCharaterSkinColor;
	}



	public override void OnItemPressed(bool pIsPress)
	{
		base.OnItemPressed(pIsPress);
	}



	public override void OnItemDragStart()
	{
		base.OnItemDragStart();
		mStartButton.IsBackImmediately = true;
		mStartButton.SelfUISprite.enabled = false;
		mMagnifierTrans.gameObject.SetActive(true);
		// The lens appears at offset (-50, 50) from the tool, but during OnItemDragMove it follows
		// at (-24, 20).
		mMagnifierTrans.position = mStartButton.transform.TransformPoint(new Vector3(-50f,50f,0f));
		mMagnifierCameraTrans.gameObject.SetActive(true);
		SetMagnifierCameraTrans(mMagnifierTrans.position);
	}
	
	
	
	public override void OnItemDragMove()
	{
		
		base.OnItemDragMove();
		mMagnifierTrans.position = mStartButton.transform.TransformPoint(new Vector3(-24f,20f,0f));
		SetMagnifierCameraTrans(mMagnifierTrans.position);

		// The lens keeps following after completion; only the search stops.
		if(IsCompleted)
			return ;

		Vector3 rayStartPos = mMagnifierTrans.TransformPoint(new Vector3(0f,0f,-20f));
		// Casts along world +z for 40 units, starting 20 units behind the lens, so items just in
		// front of the lens and just behind it are both found.
		RaycastHit[] hits =  Physics.RaycastAll(rayStartPos,new Vector3(0f,0f,1f),40);
		
		if(hits == null || hits.Length == 0)
			return ;

		foreach(RaycastHit hit in hits)
		{
			GameClinicSickItemData checkData = hit.transform.GetComponent<GameClinicSickItemData>();
			if (checkData != null && checkData.selfItemType == PlayCheckItemType.Clinic_MagnifierCheck)
			{
				// MagnifierCheckProgress disables the item's collider first, so later frames do
				// not start it again.
				StartCoroutine(MagnifierCheckProgress(mMagnifierTrans,checkData));
			}
		}
	}


	



	public override void OnItemDragRelease()
	{
		mStartButton.SelfUISprite.spriteName = "kitty_clinic_btn_magnifier";
		// Parks the lens and its camera at local (1000, 1000) and hides them.
		mMagnifierTrans.localPosition = new Vector3(1000f,1000f,0);
		mMagnifierTrans.gameObject.SetActive(false);
		mMagnifierCameraTrans.localPosition = new Vector3(1000f,1000f,0);
		mMagnifierCameraTrans.gameObject.SetActive(false);
	}
	
	
	
	
	
	
	public override void onItemDragBack()
	{
		base.onItemDragBack();
		mStartButton.SelfUISprite.enabled = true;
	}


	public override bool ProcessBackEvent()
	{
		// Takes the back action only while the bug panel is open, and closes the panel.
		if (mMagnifierPlateParentObj.activeSelf)
		{
			HideKillBugGame();
			return true;
		}
		return false;
	}


	private void SetMagnifierCameraTrans(Vector3 targetPos)
	{
		Vector3 pScreenPos = mUICamera.WorldToScreenPoint(targetPos);
		Ray pScreenRay = Camera.main.ScreenPointToRay(pScreenPos);
		mMagnifierCameraTrans.forward = pScreenRay.direction;
		// The depth from the UI camera plus 1.3 becomes the distance from the main camera at which
		// the lens camera is placed, facing along the main camera's ray through that screen point.
		pScreenPos += new Vector3(0f,0f,1.3f);
		mMagnifierCameraTrans.position = Camera.main.ScreenToWorldPoint(pScreenPos);
	}


	private IEnumerator MagnifierCheckProgress(Transform pToolItem,GameClinicSickItemData pItemData)
	{
		mStartButton.IsUsing = true;
		pItemData.collider.enabled = false;
		mCheckData = pItemData;
		iTween.MoveTo(pToolItem.gameObject,
		              iTween.Hash("position", pItemData.transform.position,
		            "time", 0.2f));
		yield return new WaitForSeconds(0.2f);
		
		UISprite pLightSprite = GameObject.Find("Sprite_findBug").GetComponent<UISprite>();
		pLightSprite.transform.position = pItemData.transform.position;
		// The flash sprite is put on the item, then shifted by (-30, 30) in its parent's space.
		pLightSprite.transform.localPosition += new Vector3(-30,30,0);

		
		int pFlashNum = 0;
		// Four flashes, each 0.14 s on and 0.14 s off with a tip sound, last 1.12 s before the
		// panel opens.
		while(pFlashNum < 4)
		{
			CCAudioPlayer.PlayAudio(GameAudioType.Clinic_XRayTip);
			pLightSprite.alpha = 1;
			yield return new WaitForSeconds(0.14f);
			pLightSprite.alpha = 0;
			yield return new WaitForSeconds(0.14f);
			pFlashNum++;
		}

		ShowKillBugGame();
		yield return new WaitForEndOfFrame();
		mMagnifierTrans.localPosition = new Vector3(1000f,1000f,0);
		mMagnifierTrans.gameObject.SetActive(false);
		mMagnifierCameraTrans.localPosition = new Vector3(1000f,1000f,0);
		mMagnifierCameraTrans.gameObject.SetActive(false);
	}

	
	private void ShowKillBugGame()
	{
		mMagnifierPlateParentObj.SetActive(true);
		// The panel grows from 1% to full size over 0.3 s.
		mMagnifierPlateParentObj.transform.localScale = Vector3.one * 0.01f;
		iTween.ScaleTo(mMagnifierPlateParentObj, iTween.Hash(
		"scale", Vector3.one,
		"time", 0.3f,
		"easetype",iTween.EaseType.easeOutBack));
	}
	
	public void HideKillBugGame()
	{
		StartCoroutine(HideKillBugGameProcess());
	}
	
	
	private IEnumerator HideKillBugGameProcess()
	{
		// Ends the drag, then shrinks the panel over 0.3 s and deactivates it.
		mStartButton.StopDraging();
		iTween.ScaleTo(mMagnifierPlateParentObj, iTween.Hash(
		"scale", Vector3.one * 0.01f,
		"time", 0.3f,
		"easetype",iTween.EaseType.easeInBack));
		
		yield return new WaitForSeconds(0.3f);
		mMagnifierPlateParentObj.SetActive(false);

		// With all five bugs cleared, the found item is hidden and the tool completes. Otherwise
		// the item's collider is re-enabled so the lens can detect the item again.
		if (mCompleteNum == 5)
		{
			mCheckData.gameObject.SetActive(false);
			PlayCompleted();
		}
		else if(mCheckData != null)
		{
			mCheckData.collider.enabled = true;
		}
	}


	public void AddCompleteNum()
	{
		mCompleteNum++;
		// Only the fifth completion closes the panel on its own.
		if (mCompleteNum == 5)
		{
			HideKillBugGame();
		}
	}

}

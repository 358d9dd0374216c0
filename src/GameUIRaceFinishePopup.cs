/*
 * End-of-race results popup. setFinishPopup records the outcome and bone counts, picks the title
 * and replay sprites, hides the controls and starts showPopupEffect. That coroutine drops in the
 * title, then runs GetBoneEffect, which counts bones up one at a time and launches GetGiftEffect
 * at every multiple of the bone unit. Once counting ends, the buttons appear and an ad impression
 * event is logged. Sounds are requested through onPlayAudio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUIRaceFinishePopup : MonoBehaviour {

	public System.Action<GameAudioType,bool> onPlayAudio;

	public UISprite TitleBGObj;
	public UISprite TitleObj;
	public UILabel BoneNumObj;
	public UILabel BoneUnitObj;
    public UILabel GiftNumObj;

    public GameObject mGiftIcon;

	public GameObject mFinalResetObj;
	public GameObject mFinalOKUiObj;
	public GameObject mFinalCloseUiObj;
	public GameObject mGiftObj;
    public ParticleSystem mGiftParticle;

	private bool mIsWin;
	private int mBoneUnit;
	private int mBoneNum;
	public int mGifeNum;
	private int mCurBoneNum;
	public bool mIsAddGiftNum;
	public bool mIsCanReset;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setFinishPopup(bool pIsWin,int pBoneUnit,int pBoneNum,int pGiftNum)
	{
        // Replay is enabled when a rewarded ad is ready, and it is also enabled whenever all
        // contents are already obtained.
        mIsCanReset = TallenorAdRewardController.SharedController.IsAdReady();

        if(GameData.SharedData.IsAllContentsObtained() == true)
        {
            mIsCanReset = true;
        }
        
        
        
        

		// showPopupEffect waits on this flag, and GetBoneEffect clears it when counting ends.
		mIsAddGiftNum = true;
		mIsWin = pIsWin;
		mBoneUnit = pBoneUnit;
		mBoneNum = pBoneNum; 
		if(mIsWin)
		{
			TitleBGObj.spriteName = "kitty_race_js_uis_bg_win";
            
            TitleObj.gameObject.GetComponent<UILocalize>().key = "uisprite_race_win";
		}
		else
		{
			TitleBGObj.spriteName = "kitty_race_js_uis_bg_fail";
            
            TitleObj.gameObject.GetComponent<UILocalize>().key = "uisprite_race_fail";
		}
		
		if(mIsCanReset)
		{
			mFinalResetObj.GetComponent<GameUISpriteIDButton>().contentData.normalSprite = "kitty_race_btn_replay";
			mFinalResetObj.GetComponent<UISprite>().spriteName = "kitty_race_btn_replay";
		}
		else
		{
			mFinalResetObj.GetComponent<GameUISpriteIDButton>().contentData.normalSprite = "kitty_race_btn_replay_disble";
			mFinalResetObj.GetComponent<UISprite>().spriteName = "kitty_race_btn_replay_disble";
		}

		mFinalResetObj.SetActive(false);
		mFinalOKUiObj.SetActive(false);
		mFinalCloseUiObj.SetActive(false);
		mGiftObj.SetActive(false);
		TitleBGObj.gameObject.SetActive(false);

		// Counting starts from mCurBoneNum as it stands, which is zero on a fresh instance, and
		// GetBoneEffect continues from there.
		BoneNumObj.text = mCurBoneNum.ToString();
		BoneUnitObj.text = mBoneUnit.ToString();
		// The gift count shown starts from mGifeNum, which is set from outside.
		GiftNumObj.text = mGifeNum.ToString();
		
		StartCoroutine(showPopupEffect());
	}

	IEnumerator showPopupEffect()
	{
		// Timing: after 1 s the title scales down from 3× with a bounce over 1 s. The sound plays
		// 0.6 s into that, and bone counting begins about 0.4 s later.
		yield return new WaitForSeconds(1);
		TitleBGObj.gameObject.SetActive(true);
		iTween.ScaleFrom(TitleBGObj.gameObject,iTween.Hash(
											"scale",Vector3.one *3.0f,
											"time",1.0f,
											"easetype",iTween.EaseType.easeOutBounce
											));
		yield return new WaitForSeconds(0.6f);

		if(onPlayAudio != null)
		{
			onPlayAudio(GameAudioType.Race_CollideObstacle,true);
		}
		yield return new WaitForSeconds(0.4f);
		
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine(GetBoneEffect());
		yield return new WaitForEndOfFrame();
		// GetBoneEffect has already cleared the flag by the time it returns, so this passes at
		// once, while gift animations started near the end may still be playing.
		while(mIsAddGiftNum)
		{
			yield return new WaitForEndOfFrame();
		}
		mFinalResetObj.SetActive(true);
        if (mIsCanReset)
		{
		    Dictionary<string, string> impressionEvent = new Dictionary<string, string>();
		    // The event is keyed by the race scene's name with the value "Race_Reset". Only the
		    // event name differs, depending on whether replay is available.
		    impressionEvent.Add(GameData.SharedData.mSceneName[GameSceneId.Race], "Race_Reset");
		    TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Available_Impression", impressionEvent);
		}
        else
        {
            Dictionary<string, string> impressionEvent = new Dictionary<string, string>();
            impressionEvent.Add(GameData.SharedData.mSceneName[GameSceneId.Race], "Race_Reset");
            TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Not_Available_Impression", impressionEvent);
        }
        mFinalOKUiObj.SetActive(true);
		mFinalCloseUiObj.SetActive(true);
	}

	IEnumerator GetBoneEffect()
	{
		while(mCurBoneNum < mBoneNum)
		{
			
			mCurBoneNum ++;
			
			if(onPlayAudio != null)
			{
				onPlayAudio(GameAudioType.Race_SocreAdding,false);
			}
			BoneNumObj.text = mCurBoneNum.ToString();
			// mBoneUnit must be nonzero or the modulo throws. With a unit of 10 and 25 bones,
			// gifts are triggered at 10 and 20.
			if(mCurBoneNum > 0 && mCurBoneNum % mBoneUnit == 0)
			{	
				StartCoroutine(GetGiftEffect());
			}
			// Each bone takes 0.03 s, so 25 bones count up in about 0.75 s.
			yield return new WaitForSeconds(0.03f);
		}
		mIsAddGiftNum = false;
	}

	/// <summary>
	/// Runs alongside the bone count. It raises the gift number 0.1 s into the gift animation,
	/// hides the gift object after another 0.8 s, then plays particles and pulses the gift icon to
	/// 1.2× and back over 0.5 s.
	/// </summary>
	IEnumerator GetGiftEffect()
	{
		mGiftObj.SetActive(true);

		mGiftObj.animation.Play("UI_Race_GetGift");
		
		yield return new WaitForSeconds(0.1f);
		mGifeNum ++;
		GiftNumObj.text = mGifeNum.ToString();
		yield return new WaitForSeconds(0.8f);

		mGiftObj.animation.Stop();
		mGiftObj.SetActive(false);

		mGiftParticle.Play();

		if(onPlayAudio != null)
		{
			onPlayAudio(GameAudioType.Race_GetGift,true);
		}

		iTween.ScaleTo(mGiftIcon,iTween.Hash(
											"scale",Vector3.one *1.2f,
											"time",0.25f,
											"easetype",iTween.EaseType.easeOutBounce
											));
		yield return new WaitForSeconds(0.25f);
		iTween.ScaleTo(mGiftIcon,iTween.Hash(
											"scale",Vector3.one *1.0f,
											"time",0.25f,
											"easetype",iTween.EaseType.easeOutBounce
											));

	}
}

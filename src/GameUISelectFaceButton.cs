/*
 * Button that opens a face-selection popup. The show coroutine instantiates the popup under the
 * screen root at the button's position and zero scale, then grows and moves it to the centre. It
 * wires handlers to the popup's buttons and then idles until mSelectFacePopupIsShowing becomes
 * false. The hide coroutine shrinks the popup back toward the button and clears that flag. The
 * show coroutine then unwires the handlers, removes the screen mask, raises
 * onSelectFacePopupFinished and destroys the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.DressOrganization;

using RenreRia.GlobalCommon;

public class GameUISelectFaceButton : GameUISpriteIDButton 
{
    public delegate void OnSelectFacePopupFinished();
    public GameObject PopupSelectFace;
	public event OnSelectFacePopupFinished onSelectFacePopupFinished;

	private GameMainController mMainController;
    private GameData mData;

    private GameObject mSelectFacePopupObject;
    private bool mSelectFacePopupIsShowing;
    private Vector3 mPopupOriginPosition;
    private Dictionary<GameSelectFaceType,string> mFaceTypeSpriteNames;
	private bool mHasSelectFace;
	private GameUISpriteIDButton mCurSelectUISpriteIDButton;
	private TallenorDressController mDressController;

    /// <summary>
    /// The same 0.3 s duration is used for both the open and the close tweens.
    /// </summary>
    private float mTweenTime = 0.3f;

	void Start () {
		onWidgetClicked += OnClickButton;
        
		mMainController = GameMainController.SharedController;
        mData = GameData.SharedData;
        mDressController = TallenorDressController.SharedController;

        // Shows the button sprite for the kitty at the current position in the kitty order.
        gameObject.GetComponent<UISprite>().spriteName = mData.SelectKittyButtonNames[mData.KittysOrder[mData.CurSelectKittyIndex]];

		
        

	}
	
	// Update is called once per frame
	void Update () {
	
	}
    
    private void OnClickButton(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {

    }
    
    
    public void ShowSelectFacePopup()
	{                
		StartCoroutine(StartShowSelectFacePopup());
    }     
    
    /// <summary>
    /// The default delay of 0 starts shrinking immediately.
    /// </summary>
    public void HideSelectFacePopup(float pDelay = 0)
    {
        StartCoroutine(StartHideSelectFacePopup(pDelay));
    }
	
	/// <summary>
	/// Returns true when back closed an open popup, so the caller can treat the event as handled.
	/// </summary>
	public bool ProcessBackEvent()
    {
        if(mSelectFacePopupIsShowing)
        {
            HideSelectFacePopup(0);
            return true;
        }
        return false;
    }

    IEnumerator StartShowSelectFacePopup()
    {
        // Prevents a second popup while one is already open.
        if(mSelectFacePopupIsShowing == true) yield break;
        
        mSelectFacePopupIsShowing = true;
        mMainController.ShowScreenMask(true);
		mHasSelectFace = false;
        

        mSelectFacePopupObject = TallenorGlobalDefs.AddChild(mMainController.ScreenRootTrans.gameObject, PopupSelectFace);
            
        Camera uiScreenCamera = NGUITools.FindCameraForLayer(mSelectFacePopupObject.layer);
        Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        // The button's world position is converted to screen space with its own camera, then back
        // to world space with the popup layer's camera. This lets the popup appear to grow out of
        // the button even when the two layers use different cameras.
        Vector3 screenPos = uiCamera.WorldToScreenPoint(transform.position);
        mPopupOriginPosition = uiScreenCamera.ScreenToWorldPoint(screenPos);

        mSelectFacePopupObject.transform.localScale = Vector3.zero;
        mSelectFacePopupObject.transform.position = mPopupOriginPosition;

        bool tSound = TallenorGlobalDefs.Settings_MusicIsOn;
        CCPlaySound[] tButtonUIPlaySounds = mSelectFacePopupObject.GetComponentsInChildren<CCPlaySound>();
        // Popup button sounds are enabled only when music is switched on.
        foreach(CCPlaySound tUIPlaySound in tButtonUIPlaySounds) tUIPlaySound.enabled = tSound;

        yield return new WaitForEndOfFrame();	

		GameUISpriteIDButton[] buttons = mSelectFacePopupObject.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach(GameUISpriteIDButton button in buttons)
		{
			button.onWidgetClicked += OnSpriteButtonClicked;
			button.onWidgetPressed += OnSpriteButtonPressed;
		}
        
        // Local zero centres the popup under the screen root.
        Vector3 targetPos = Vector3.zero;
		
		
        iTween.ScaleTo(mSelectFacePopupObject, Vector3.one, mTweenTime);
		iTween.MoveTo(mSelectFacePopupObject,iTween.Hash(
													"position",targetPos,
													"islocal",true,
													"time",mTweenTime,
													"easetype",iTween.EaseType.easeInOutSine
													));
		// After opening, this coroutine only polls the flag; closing is driven by
		// StartHideSelectFacePopup.
		yield return new WaitForSeconds(mTweenTime);

        while(mSelectFacePopupIsShowing) yield return new WaitForEndOfFrame();

		foreach(GameUISpriteIDButton button in buttons)
		{
			button.onWidgetClicked -= OnSpriteButtonClicked;
			button.onWidgetPressed -= OnSpriteButtonPressed;
		}
		
        mMainController.ShowScreenMask(false);

        if(onSelectFacePopupFinished != null)
        {
            onSelectFacePopupFinished();
        }
        
        Destroy(mSelectFacePopupObject);
    }


    IEnumerator StartHideSelectFacePopup(float pDelay)
    {
        if(pDelay > 0) yield return new WaitForSeconds(pDelay);

        // Unity's overloaded equality makes a destroyed popup compare as null, so a late hide
        // after destruction does nothing.
        if(mSelectFacePopupObject == null) yield break;
		
        // The popup moves back to the world position it opened from, which is why "islocal" is not
        // set here.
        iTween.ScaleTo(mSelectFacePopupObject, Vector3.zero, mTweenTime);
		iTween.MoveTo(mSelectFacePopupObject,iTween.Hash(
													"position",mPopupOriginPosition,
													"time",mTweenTime,
													"easetype",iTween.EaseType.easeInOutSine
													));
		
        
        yield return new WaitForSeconds(mTweenTime);


		// The flag is cleared only after the close tween, so the popup finishes shrinking before
		// the show coroutine destroys it.
		mSelectFacePopupIsShowing = false;
    }

	void UpdateFaceSprite()
	{
        target.spriteName = mFaceTypeSpriteNames[mData.SelectedFaceType];
	}

	 IEnumerator  ChangePuppy()
    {
		Debug.LogWarning("ChangePuppy  ******************");

		// Prepares the current kitty's base dress, resets the style data, waits each frame until
		// every queued style item is ready, applies them and then closes the popup.
		mDressController.PrepareDesignStyleItems(mData.KittyBaseDress[mData.KittysOrder[mData.CurSelectKittyIndex]]);

		mDressController.ResetStyleItemDatas();
        while(!mDressController.AllWillAddedStyleItemsIsReady) yield return new WaitForEndOfFrame();
        mDressController.UpdateStyleItems(false,false,true);

		HideSelectFacePopup();
    }



	
	private void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		IGameUIButtonIdentifier tButtonIdentifier = (IGameUIButtonIdentifier) pButton;

		switch(tButtonIdentifier.ButtonId)
		{

		default:
			break;
		}

		
	}
	
	private void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
		// The pressed look follows the finger directly, down or up.
		pButton.Pressed = pIsDown;
	}
}

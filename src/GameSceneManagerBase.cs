/*
 * An abstract base for game scenes. It blocks UI and scene touches while the scene is locked or a
 * store-limit check is pending, and it sends back presses through a fixed priority chain. It also
 * reports play-time and click events, tagging each scene name as locked or unlocked. PlayStart
 * runs a lock check that, once the scene transition finishes, creates a lock mask; the mask's
 * finish callback may unlock the scene, switch scenes or open the store. The store and mini store
 * coroutines create prefabs, set processing flags that the back handler reads, and poll each frame
 * until the store's finish callback clears its flag. Spawned child objects are tracked so that
 * Clean can destroy them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;

using TabTale.Plugins.PSDK;

/// <summary>
/// Subclasses set SceneId and override the virtual hooks. The touch handlers, back handling and
/// play-time reporting all read the shared lock and processing flags declared below.
/// </summary>
public abstract class GameSceneManagerBase : TallenorSceneManagerBase
{
	// ====================================== members =======================================
	// scene ids
	public GameSceneId SceneId
	{
		get;
		set;
	}
	
	// scene manager
	protected GameMainController mGameMainController;	// main controller
	// scene lock mask
	protected string sceneLockMaskObjectPrefabName = "common_scene_lock_mask";
	/// <summary>
	/// Non-null while a lock mask exists. CheckCreateSceneLockMask will not create a second mask
	/// while it is set, and OnSceneLockMaskProcessFinished clears it.
	/// </summary>
	public GameSceneLockMask mGameSceneLockMask;
	
	// miniStore scene manager
	public string miniStoreObjectPrefabName = "common_mini_store";
	/// <summary>
	/// Used as scratch space: PlayUpdate, PlayEnd and the lock-mask handler each overwrite it with
	/// a base name from GameData plus a "_duration_locked" or "_duration_unlocked" suffix.
	/// </summary>
	public string mSceneName;
	private GameMiniStoreManager mMiniStoreManager;	
	/// <summary>
	/// True from the moment the mini store coroutine commits to showing until the mini store's
	/// finish callback fires. While true it stops a second mini store from opening and makes
	/// ProcessBackEvent forward back presses to the mini store.
	/// </summary>
	private bool mMiniStoreIsProcessing = false;
    /// <summary>
    /// Set during a store-limit check so AllowUITouch rejects button input until the check's
    /// callback has returned.
    /// </summary>
    protected bool waitSceneLockStatus = false;
	
	// Store scene manager
	public string mStoreObjectPrefabName = "common_store";
	private GameStoreManager mStoreManager;	
	/// <summary>
	/// Plays the same role as the mini store flag, for the full store opened by
	/// UpdateProductInfosAndEnterStore.
	/// </summary>
	private bool mStoreIsProcessing = false;	

	// scene lock
	protected bool mSceneIsLocking = false;
	// record play time
	private bool mRecordedActivitiesTimeCount = false;
	
	// scene UI Touch
    protected virtual bool AllowUITouch
	{
		// UI buttons are refused both while the scene is locked and while a store-limit check is
		// pending. Scene touches, below, only look at the lock.
		get
        {
		    if (mSceneIsLocking)
            {
                return false;
            }
            if (waitSceneLockStatus)
                return false;
            return true;
		}
	}
	
	// scene objects touch
    protected override bool AllowSceneTouch
	{
		get
        {
            // A locked scene refuses object touches whatever the base class allows; an unlocked
            // scene defers to the base.
            if (mSceneIsLocking)
            {
                return false;
            }
            return base.AllowSceneTouch;
		}
		
	}

    protected virtual bool ShouldLockScene
    {
        get
        {
            // The scene is locked when shared game data does not allow entering SceneId. This is
            // read once per CheckCreateSceneLockMask run and cached in mSceneIsLocking.
            return !GameData.SharedData.IsSceneAllowEnter(SceneId);
        }
    }
	
    // scene if is locking
	protected virtual bool SceneIsLocking
	{
		get
		{
			return mSceneIsLocking;
		}
	}
	
	// dynamic sub objects
	private List<GameObject> mDynamicGenerateObjects;
	
	// ============================= MonoBehaviour function =================================
	protected GameSceneManagerBase()
		: base()
	{
		
	}
	
	// Use this for initialization
	protected override void Init()
	{
		base.Init();
		// MainController must already be set to a GameMainController, or mGameMainController is
		// still null at this point.
		mGameMainController.CopyDressStartPrepared = true;
		// init statistics status
		mRecordedActivitiesTimeCount = false;
        // Clears any store-check gate left from an earlier run so that UI touch starts enabled.
        waitSceneLockStatus = false;

	}


	
	protected override void Clean()
	{
		// clean dynamic objects
		CleanDynamicChildObjects();
		
		// Dynamic children are destroyed before the base cleanup runs.
		base.Clean();
	}

    public override ITallenorSceneManagerController MainController
    {
        set
        {
            base.MainController = value;
			
			// The typed reference is updated only when the new controller is a GameMainController;
			// any other value leaves the previous typed reference in place.
			if ((mMainController != null) && (mMainController is GameMainController))
			{
			    mGameMainController = (GameMainController)mMainController;
			}
        }
    }
	
    
    #region touch functions
	protected virtual void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		// check UI scene lock
		if (!AllowUITouch)
		{
			return;
		}
		
		// Only widgets that also implement IGameUIButtonIdentifier carry a ButtonId. Other widgets
		// are ignored once the lock check passes.
		if (pButton is IGameUIButtonIdentifier)
		{
			ProcessButtonClick((IGameUIButtonIdentifier)pButton);
		}
	}
	
	protected virtual void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
		// check UI scene lock
		if (!AllowUITouch)
		{
			return;
		}
		if (pButton is IGameUIButtonIdentifier)
		{
			ProcessButtonPress((IGameUIButtonIdentifier)pButton, pIsDown);
		}
		// The pressed visual state is updated for every widget that passes the lock check, even if
		// it has no identifier or ProcessButtonPress did not handle it.
		pButton.Pressed = pIsDown;		
	}
	
	protected virtual void OnSwitchSpriteButtonClicked(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton)
	{
		// check UI scene lock
		if (!AllowUITouch)
		{
			return;
		}
		
		if (pButton is IGameUIButtonIdentifier)
		{
			ProcessButtonClick((IGameUIButtonIdentifier)pButton);
		}
    }
	
	protected virtual void OnSwitchSpriteButtonPressed(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton, bool pIsDown)
	{
        Debug.LogWarning("OnSwitchSpriteButtonPressed 1111");
		// check UI scene lock
		if (!AllowUITouch)
		{
			return;
		}
        Debug.LogWarning("OnSwitchSpriteButtonPressed 2222");
		// Switch buttons only have their pressed state set. No press dispatch happens for them.
		pButton.Pressed = pIsDown;
	}
	
	// virtual process
	protected virtual bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		// Returns true when this level handled the id, so an override can call base and handle its
		// own ids when the result is false.
		bool res = true;
        Dictionary<string, string> clickEvent;		
		GameButtonId buttonId = pButton.ButtonId;
		switch (buttonId)
		{
			
		case GameButtonId.Common_Music:
			// Music is toggled before the label is chosen, so the report reflects the new state:
			// switching music on reports "Sound_On".
			mMainController.MusicIsOn = !mMainController.MusicIsOn;
			  string clickName = "Sound_Off";
                if (mMainController.MusicIsOn)
                {
                    clickName = "Sound_On";
                }
                // The event name stays "Map" for every scene except Main.
                string eventName = "Map";
                switch (mGameMainController.CurSceneId)
                {
                    case GameSceneId.Main:
                        eventName = "Cover_Page";
                        break;
                    case GameSceneId.Map:
                        eventName = "Map";
                        break;
                    default:
                        break;
                }
                  clickEvent = new Dictionary<string, string>();
                clickEvent.Add("Clicks", clickName);
                TallenorAdRewardController.SharedController.ActivitiesNumberCount(eventName, clickEvent);

			break;
		default:
			res = false;
			break;
		}
		return res;
	}
	
	protected virtual bool ProcessButtonPress(IGameUIButtonIdentifier pButton, bool pIsPressDown)
	{
		// This level handles no press ids and always returns false, leaving every case to
		// subclasses.
		bool res = true;

		GameButtonId buttonId = pButton.ButtonId;
		switch (buttonId)
		{
		default:
			res = false;
			break;
		}
		return res;
	}
	protected bool IsUIButtonClick { get; set; }

    #endregion
	
	// ================================ virtual functions =========================================
	public override bool ProcessBackEvent()
	{
		// The first matching condition consumes the back press and returns true, so the order of
		// these checks decides which overlay receives it. On Android the platform SDK gets the
		// first chance.
		if (Application.platform == RuntimePlatform.Android && PSDKMgr.Instance.OnBackPressed())
		{
			return true;
		}

		// check controller's SceneSwitchTransitionFinished flag
		if (!mGameMainController.SceneSwitchTransitionFinished)
		{
			// During a scene transition the back press is swallowed and nothing else runs.
			return true;
		}
		
		// check current scene if is processing
		if ((mGameSceneLockMask != null) && mGameSceneLockMask.SceneLockMaskIsProcessing)
		{
			// The lock mask takes precedence over the tip, the store and the mini store.
			mGameSceneLockMask.ProcessBackEvent();
			return true;
		}
		

		if (mGameMainController.IsTipShow)
		{
			mGameMainController.Controller.ProcessBackEvent();
			return true;
		}

		// process flags
		if (mStoreIsProcessing)
		{
			// Store scene manager is ProcessBackEvent 
			if (mStoreManager != null)
			{
				mStoreManager.ProcessBackEvent();
			}
			// Returns true even when the store manager is already null, so back is consumed for as
			// long as the flag is set.
			return true;
		}
		
		// process flags
		if (mMiniStoreIsProcessing)
		{
			// miniStore scene manager is ProcessBackEvent 
			if (mMiniStoreManager != null)
			{
				mMiniStoreManager.ProcessBackEvent();
			}
			return true;
		}
		
		// call base
		return base.ProcessBackEvent();
	}
	
    // play start
    protected override void PlayStart()
	{		
		// Music and the lock check start only after the base start. This lock check lets the mask
		// auto-show the mini store.
		base.PlayStart();
		
		// play sound
		GameMainController.SharedController.PlayBgMusic();
        
		// check scene lock
		StartCoroutine(CheckCreateSceneLockMask());
	}
	
    // play update
    protected override void PlayUpdate()
	{
		base.PlayUpdate();
		
		// Play-time reporting starts once after each Init, on the first update. If PlayStart has
		// already run, mSceneIsLocking holds the check result, because a coroutine's code up to
		// its first yield runs inside StartCoroutine.
		if (!mRecordedActivitiesTimeCount)
		{
			mRecordedActivitiesTimeCount = true;
			if (GameData.SharedData.mSceneName.ContainsKey(SceneId))
			{
                mSceneName = GameData.SharedData.mSceneName[SceneId];
    
                if (!string.IsNullOrEmpty(mSceneName))
                {
				    // For a base name N, a locked scene starts the timer "N_duration_locked" and
				    // an unlocked one starts "N_duration_unlocked".
				    if (mSceneIsLocking)
				    {
					    mSceneName = mSceneName+"_duration_locked";
				    }
				    else
				    {
					    mSceneName = mSceneName+"_duration_unlocked";
				    }
				    Debug.LogWarning("playUpdate -> "+ mSceneName);
				    TallenorAdRewardController.SharedController.ActivitiesTimeCountNotWithPara(mSceneName);
                }
			}
		}
	}
	
    // play end
    protected override void PlayEnd()
	{
		base.PlayEnd();
		
		// Ends the timer whose suffix matches the current lock state. After an in-scene purchase
		// this is the unlocked timer started by the lock-mask handler.
		if (GameData.SharedData.mSceneName.ContainsKey(SceneId))
		{
			mSceneName = GameData.SharedData.mSceneName[SceneId];
            if (mSceneName != string.Empty)
            {
			    if (mSceneIsLocking)
			    {
				    mSceneName = mSceneName+"_duration_locked";
			    }
			    else
			    {
				    mSceneName = mSceneName+"_duration_unlocked";
			    }
			    Debug.LogWarning("playEnd -> "+ mSceneName);
			    TallenorAdRewardController.SharedController.EndActivitiesTimeCountNotWithPara(mSceneName);
            }
		}
	}
	
	/// <summary>
	/// bAutoShowMiniStore is passed to the mask. PlayStart uses the default of true, while the
	/// paths that return from the store pass false.
	/// </summary>
	private IEnumerator CheckCreateSceneLockMask(bool bAutoShowMiniStore = true)
	{
		// check scene if is locking
		mSceneIsLocking = ShouldLockScene;

        // The lock flag is refreshed before this exit, so running the check again after the data
        // changes can clear the lock. An unlocked scene never creates a mask.
        if (!mSceneIsLocking)
		{
			yield break;
		}
		
		// check scene lock mask
		if (mGameSceneLockMask != null)
		{
			// Only one mask may exist at a time.
			yield break;
		}

        GameObject sceneLockMaskObject;
		
		// wait for scene transition
		while (!mGameMainController.SceneSwitchTransitionFinished)
		{
			// Polls once per frame so the mask is never created during a scene transition.
			yield return new WaitForEndOfFrame();
		}
		
		// create a scene lock mask object
		sceneLockMaskObject = Instantiate(Resources.Load(sceneLockMaskObjectPrefabName)) as GameObject;
        // If the prefab does not instantiate, no mask is stored and mSceneIsLocking stays as
        // computed.
        if(sceneLockMaskObject != null)
		{
			mGameSceneLockMask = sceneLockMaskObject.GetComponent<GameSceneLockMask>();
			mGameSceneLockMask.OwenerSceneId = SceneId;
			// This callback is the only place that clears mGameSceneLockMask and acts on the
			// button that closed the mask.
			mGameSceneLockMask.onSceneLockMaskProcessFinished += OnSceneLockMaskProcessFinished;
			mGameSceneLockMask.AutoShowMiniStore = bAutoShowMiniStore;
		}
    }
    
	protected virtual void OnSceneLockMaskProcessFinished(GameButtonId pButtonId)
	{
		// Cleared first so that a later lock check can create a fresh mask.
		mGameSceneLockMask = null;
		
		// ask main controller clean assets
		mGameMainController.RequestCleanAssets();

        switch (pButtonId)
        {
            case GameButtonId.Common_Map:
                EnterGameScene(GameSceneId.Map);
				break;
            case GameButtonId.Map_Home:
				break;
            case GameButtonId.Common_Store:
                // The store coroutine is started on, and runs against, the current scene manager
                // held by the shared controller, which may differ from this instance.
                GameMainController.SharedController.mCurrSceneManager.StartCoroutine(GameMainController.SharedController.mCurrSceneManager.UpdateProductInfosAndEnterStore());
                GameMainController.ActivitiesNumberCount("Got_to_Store", "Source", GameMainController.SharedController.CurSceneName + "_Mini_Store_Got_to_Store");
                break;
            case GameButtonId.Store_Mini_BuySucceed:    // set SceneStatus
				// A purchase made from the mini store unlocks the scene in place. The locked timer
				// is ended and an unlocked timer is started under the same base name, so PlayEnd
				// later ends the unlocked one.
				mSceneIsLocking = false;
                OnStoreSuccessful();
			    // TryGetValue leaves mSceneName null when SceneId has no entry, and the check
			    // below then skips both timers.
			    GameData.SharedData.mSceneName.TryGetValue(SceneId, out mSceneName);
			    if (!string.IsNullOrEmpty(mSceneName))
			    {
				    mSceneName = GameData.SharedData.mSceneName[SceneId]+"_duration_locked";
                    TallenorAdRewardController.SharedController.EndActivitiesTimeCountNotWithPara(mSceneName);
				    mSceneName = GameData.SharedData.mSceneName[SceneId]+"_duration_unlocked";
                    TallenorAdRewardController.SharedController.ActivitiesTimeCountNotWithPara(mSceneName);
                }
                break;
            default:
                break;
		}
	}
    
	public virtual void EnterGameScene(GameSceneId pSceneId)
	{
		// ask main controller switch to next scene
		GameMainController.SharedController.WillSwitchNextScene(pSceneId);

		// PlayEnd runs after the switch request so this scene's timer ends as it is left. The
		// animated variant below performs the same two steps as a separately overridable entry
		// point.
		PlayEnd();
	}
	public virtual void EnterGameSceneWithAnimation(GameSceneId pSceneId)
	{
		// ask main controller switch to next scene
		GameMainController.SharedController.WillSwitchNextScene(pSceneId);
		PlayEnd();
	}
	
	// ================================= dynamic object functions ===================================
	protected T AddDynamicChildObject<T>(GameObject pParent, GameObject pPrefab) where T : Component
	{
		// A null prefab logs an error and returns null without recording anything.
		if (pPrefab == null)
		{
            Debug.LogError("Dynamic Object Prefab is null");
			return null;
		}
		
        if (mDynamicGenerateObjects == null)
		{
            mDynamicGenerateObjects = new List<GameObject>();
        }

        // The child is recorded before the component lookup, so it is still tracked and destroyed
        // later even when it has no T and null is returned.
        GameObject childObject = TallenorGlobalDefs.AddChild(pParent, null, pPrefab);
        mDynamicGenerateObjects.Add(childObject);
        
        return childObject.GetComponent<T>();
    }
    
    protected void RemoveDynamicChildObject(GameObject pObject)
	{
		if (pObject == null)
		{
			return;
		}
        
        if (mDynamicGenerateObjects == null)
		{
			return;
		}
        
        // Only objects created through AddDynamicChildObject are destroyed here; any other object
        // is left alone.
        if (!mDynamicGenerateObjects.Contains(pObject))
		{
			return;
		}

		mDynamicGenerateObjects.Remove(pObject);
        Destroy(pObject);
    }
    
    protected void CleanDynamicChildObjects()
	{
		if (mDynamicGenerateObjects == null)
		{
			return;
		}
		
		// Destroy does not modify this list, so the list can be iterated while its objects are
		// destroyed. Clear then empties the record.
		foreach (GameObject childObject in mDynamicGenerateObjects)
		{
			Destroy(childObject);
		}
        mDynamicGenerateObjects.Clear();
    }
    
    // ==================================== others functions ======================================
	
	// mirror background
	public GameObject sceneLeftMirrorBackgroundPrefab;
	public GameObject sceneRightMirrorBackgroundPrefab;
	
    /// <summary>
    /// Builds a mirrored background strip under the background root, half the width of pScale, and
    /// returns its UITexture, or null if the prefab, the object or the component is missing.
    /// </summary>
    protected UITexture GenerateMirrorBackgroundUiTexture(Vector3 pScale,
	                                                      int pDepth = 0,
	                                                      bool pLeft = true,
	                                                      string pTextureResName = null)
	{
        // prepare resource
        GameObject bgMirrorPrefab = pLeft ? sceneLeftMirrorBackgroundPrefab : sceneRightMirrorBackgroundPrefab;
        if (bgMirrorPrefab == null)
        {
            return null;
        }
		GameObject mirrorBackgroundObject = TallenorGlobalDefs.AddChild(mBackgroundRootTrans.gameObject,
		                                                                           bgMirrorPrefab);
        if (!mirrorBackgroundObject)
        {
            return null;
        }
        
		// Right strips get a negative x scale, which flips them horizontally. For example, pScale
		// (4,2,1) on the right becomes x -4 and a localScale of (-2,2,1).
		pScale.x *= pLeft ? 1.0f : -1.0f;
        mirrorBackgroundObject.transform.localScale = new Vector3(pScale.x / 2.0f, pScale.y, pScale.z);
		
        UITexture returnMirrorBackgroundTexture = mirrorBackgroundObject.GetComponent<UITexture>();
        if (!returnMirrorBackgroundTexture)
        {
            return null;
        }
        // The texture is cleared first, so the strip has no texture unless the named resource
        // loads below.
        returnMirrorBackgroundTexture.mainTexture = null;
        returnMirrorBackgroundTexture.depth = pDepth;
        // The texture has a 2x2 base size, so its visible size comes entirely from localScale.
        returnMirrorBackgroundTexture.width = 2;
		returnMirrorBackgroundTexture.height = 2;
		
		if (!string.IsNullOrEmpty(pTextureResName))
		{
        	Texture bgTexture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture>(pTextureResName);
			if (bgTexture != null)
			{
				returnMirrorBackgroundTexture.mainTexture = bgTexture;
				returnMirrorBackgroundTexture.NormalizeUITextureUVRect(false);
				// center move
				float xOffset = (pScale.x / 1.0f) * -0.5f;
				// Offset is -0.5 times the signed x. With width 4, a left strip moves to -2 and a
				// right strip to +2, so the two strips sit on opposite sides.
				returnMirrorBackgroundTexture.transform.localPosition = new Vector3(xOffset, 0.0f, 0.0f);
			}
		}
		
		return returnMirrorBackgroundTexture;
	}
	
	
    
	public IEnumerator UpdateProductInfosAndShowMiniStore(GameStoreProductId pProductId, System.Action pFailureAction = null)
	{
        // Blocks UI touch for the length of the store-limit check.
        waitSceneLockStatus = true;
        bool canEntered = false;
		// Waits for the lock mask's static store-limit check. Its callback sets canEntered only
		// when the result is true.
		yield return StartCoroutine(
			GameSceneLockMask.CheckStoreLimit(
		delegate(bool pResult)
		{
			if (pResult)
			{
                canEntered = true;
			}	
		}));
        waitSceneLockStatus = false;
        if (canEntered)
		{
			// A second request while a mini store is open exits quietly, without calling
			// pFailureAction.
			if (mMiniStoreIsProcessing)
			{
				yield break;
			}
			mMiniStoreIsProcessing = true;
			// Waits for any other popup to close, then claims the shared popup flag so that other
			// popups wait in turn.
			while (mGameMainController.ScreenPopupIsShowing)
			{
			    yield return new WaitForEndOfFrame();
			}
			mGameMainController.ScreenPopupIsShowing = true;
			mGameMainController.MainScreenMask.ColliderEnabled = true;
			// switch main screen mask pos
			Vector3 savedScreenMaskPos = mGameMainController.MainScreenMask.transform.localPosition;
			// The main mask moves to the origin at z 0.01 while the popup shows; its saved
			// position is restored afterwards.
			mGameMainController.MainScreenMask.transform.localPosition = new Vector3(0.0f, 0.0f, 0.01f);
			
			// Fades to 50% black over 0.3, matching ShowDarkMask.
			mGameMainController.ScreenFadeMask(new Color(0.0f, 0.0f, 0.0f, 0.5f), 0.3f);
			GameMiniStoreManager.FinishedState closeState = GameMiniStoreManager.FinishedState.None;
			
			GameObject miniStoreObject = null;
			//show miniStore
			miniStoreObject = Instantiate(Resources.Load(miniStoreObjectPrefabName)) as GameObject;
			if (miniStoreObject != null)
			{
				mMiniStoreManager = miniStoreObject.GetComponent<GameMiniStoreManager>();
				mMiniStoreManager.singleStoreProductId = pProductId;
				// The callback records how the mini store closed and clears the flag that ends the
				// wait loop below.
				mMiniStoreManager.onMiniStoreFinished += 
				delegate(GameMiniStoreManager.FinishedState pState)
				{
				    // get closed state
				    closeState = pState;
					
					// miniStore has been closed
				    mMiniStoreIsProcessing = false;
			    };		
			}
			
			// check miniStore if is showing
			while (mMiniStoreIsProcessing)
			{
			    yield return new WaitForEndOfFrame();
			}
			
			// The overlay is undone before OnMiniStoreFinished runs, so the handler sees the popup
			// flag already cleared.
			mGameMainController.ScreenFadeMask(Color.clear, 0.3f);
			mGameMainController.ScreenPopupIsShowing = false;
			mGameMainController.MainScreenMask.ColliderEnabled = false;
			// reset main screen mask pos
			mGameMainController.MainScreenMask.transform.localPosition = savedScreenMaskPos;
            OnMiniStoreFinished(closeState);
			// The mini store object is destroyed only after the handler runs.
			Destroy(miniStoreObject);
			mMiniStoreManager = null;
			
		}
		else
		{
			// pFailureAction runs only when the store-limit check fails.
			if (pFailureAction != null)
			{
				pFailureAction();
			}			
		}
		
	}
	
	public  IEnumerator UpdateProductInfosAndEnterStore(System.Action pFailureAction = null)
	{
        waitSceneLockStatus = true;
		// The screen mask stays up for the whole flow and is hidden at the end on both the success
		// and failure paths.
		mGameMainController.ShowScreenMask(true);
		// enter store
		bool canEntered = false;
        yield return StartCoroutine(
			GameSceneLockMask.CheckStoreLimit(
		delegate(bool pResult)
		{
			if (pResult)
			{
				canEntered = true;
			}	
		}));
        waitSceneLockStatus = false;
        if (canEntered)
		{
			mStoreIsProcessing = true;
			mGameMainController.ScreenPopupIsShowing = true;
            GameObject storeManagerObj;
			
			storeManagerObj = Instantiate(Resources.Load(mStoreObjectPrefabName)) as GameObject;
			mStoreManager = storeManagerObj.GetComponent<GameStoreManager>();
			if (mStoreManager)
			{
				// Closing the store clears the flag and ends the polling loop below.
				mStoreManager.onStoreFinished += 
				delegate()
				{
					mStoreIsProcessing = false;
				};
			}
			
			// check store if is showing
			while (mStoreIsProcessing)
			{
			    yield return new WaitForEndOfFrame();
			}

			Destroy(storeManagerObj);
			mStoreManager = null;
		}
		else
		{
			if (pFailureAction != null)
			{
				pFailureAction();
			}
		}
		
		// After leaving the store the lock is checked again, with auto-show off. A purchase that
		// made the scene enterable leaves it unlocked; otherwise a mask is created that does not
		// pop the mini store.
		mGameMainController.ShowScreenMask(false);
		
		// check if need to create a scene lock screen mask
		StartCoroutine(CheckCreateSceneLockMask(false));
	}

	
	public virtual void OnMiniStoreFinished(GameMiniStoreManager.FinishedState pState)
	{
		// Maps how the mini store closed to a follow-up action. Closed, BuyFailed and any other
		// state do nothing.
		switch (pState)
		{
		case GameMiniStoreManager.FinishedState.EnterMap:
			// go_to_map
			EnterGameScene(GameSceneId.Map);
			break;
		case GameMiniStoreManager.FinishedState.ShowHomePop:
            // This cast requires the current scene manager to be a GameStatusSceneManagerBase; any
            // other type throws InvalidCastException.
            GameStatusSceneManagerBase sceneManager = (GameStatusSceneManagerBase)GameMainController.SharedController.mCurrSceneManager;
            sceneManager.showHomePopup(null);
			break;
			
		case GameMiniStoreManager.FinishedState.EnterStore:
			// Opens the store the same way as the lock mask's store button, on the current scene
			// manager, and reports where the store was reached from.
			GameMainController.SharedController.mCurrSceneManager.StartCoroutine(GameMainController.SharedController.mCurrSceneManager.UpdateProductInfosAndEnterStore());
                GameMainController.ActivitiesNumberCount("Got_to_Store", "Source", GameMainController.SharedController.CurSceneName+"_Mini_Store_Got_to_Store");
			break;
		case GameMiniStoreManager.FinishedState.BuySuccessful:
			// Only calls the hook; unlike the lock-mask purchase path, it does not change
			// mSceneIsLocking or the timers.
			OnStoreSuccessful();
			break;
		
		case GameMiniStoreManager.FinishedState.Closed:
		case GameMiniStoreManager.FinishedState.BuyFailed:
			// do nothing
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// An empty hook for subclasses; both purchase paths call it.
	/// </summary>
	public virtual void OnStoreSuccessful()
	{
	}
	
	public virtual void OnStoreFinished()
	{
		// Checks the lock again without auto-showing the mini store.
		StartCoroutine(CheckCreateSceneLockMask(false));
	}
	
	

	// ============================= status ========================
	
    protected IEnumerator EnterNextSceneOnTip(GameSceneId pTargetSceneId = GameSceneId.Non)
    {
		// no enter scene
		if (pTargetSceneId == GameSceneId.Non)
		{
			// The int overload of Random.Range excludes its maximum, so it yields 1 to 4 with
			// equal chance and the default case is never reached.
			int targetSceneIndex = Random.Range(1, 5);
			switch (targetSceneIndex)
			{
			case 1:
				pTargetSceneId = GameSceneId.Bathroom;
				break;
			case 2:
				pTargetSceneId = GameSceneId.Bedroom;
				break;
			case 3:
				pTargetSceneId = GameSceneId.Clinic;
				break;
			case 4:
				pTargetSceneId = GameSceneId.Feed;
				break;
			default:
				break;
			}		
		}
		
		// update tip label
		switch (pTargetSceneId)
		{
		case GameSceneId.Feed:
			// The Feed text depends on IsEnterRace, which is reset to false further down.
			if (GameMainController.SharedController.IsEnterRace)
			{
				mGameMainController.tipLabel = Localization.Get("txt_tip_goFeed");
			}
			else
			{
				mGameMainController.tipLabel = Localization.Get("txt_tip_ticket_race_notfull");
			}
			Dictionary<string, string> raceToFeedEvent = new Dictionary<string, string>();
			raceToFeedEvent.Add("Clicks", "Popup_Opened");
			// Each tip reports "Popup_Opened" under its event name; the same event name later
			// reports "Go" or "Close".
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceClick_to_Feeding", raceToFeedEvent);
			break;
		case GameSceneId.Clinic:
			mGameMainController.tipLabel = Localization.Get("txt_tip_goClinic");
			Dictionary<string, string> raceEndToDoctorEvent = new Dictionary<string, string>();
			raceEndToDoctorEvent.Add("Clicks", "Popup_Opened");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceEnd_to_Doctor", raceEndToDoctorEvent);
			break;
		case GameSceneId.Bathroom:
			mGameMainController.tipLabel = Localization.Get("txt_tip_goSpa");
			Dictionary<string, string> raceEndToShowerEvent = new Dictionary<string, string>();
			raceEndToShowerEvent.Add("Clicks", "Popup_Opened");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceEnd_to_Shower", raceEndToShowerEvent);
			break;
		case GameSceneId.Bedroom:
			mGameMainController.tipLabel = Localization.Get("txt_tip_goBedroom");
			Dictionary<string, string> raceEndToBedRoomEvent = new Dictionary<string, string>();
			raceEndToBedRoomEvent.Add("Clicks", "Popup_Opened");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceEnd_to_BedRoom", raceEndToBedRoomEvent);
			break;
		case GameSceneId.Race:
			mGameMainController.tipLabel = Localization.Get("txt_tip_goRace");
			Dictionary<string, string> feedEndToRaceEvent = new Dictionary<string, string>();
			feedEndToRaceEvent.Add("Clicks", "Popup_Opened");
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_FeedingEnd_to_Race", feedEndToRaceEvent);
			break;
		case GameSceneId.Dress:
			mGameMainController.tipLabel = Localization.Get("txt_novice_teach_tip01");
			break;
		default:
			break;
		}
		// TipTargetId is set before the tip is shown.
		mGameMainController.TipTargetId = pTargetSceneId;
		// Waits for the show step itself to complete.
		yield return StartCoroutine(mGameMainController.ShowOrHideTip(true, true, null));

		// For a Feed tip outside a race entry, the named sprite is changed, flipped by a -180
		// degree y rotation and resized to its pixel size.
		if (pTargetSceneId == GameSceneId.Feed && !GameMainController.SharedController.IsEnterRace)
		{
			GameObject kittyToTicketPlane = GameObject.Find("Sprite - BGKitty");
			kittyToTicketPlane.GetComponent<UISprite>().spriteName = "kitty_common_ticket";
			kittyToTicketPlane.transform.localEulerAngles = new Vector3(0, -180, 0);
			kittyToTicketPlane.GetComponent<UISprite>().MakePixelPerfect();
		}

        mGameMainController.IsEnterRace = false;
        // wait for tip finished
		while (mGameMainController.IsTipShow)
		{
			// Polls each frame until the tip is hidden.
			yield return new WaitForEndOfFrame();
		}
        string buttonName = "Close";
        // check if need enter target scene
        if (mGameMainController.ShouldGoNewScene)
        {
            // The "Go" label is reported only when the controller says to switch scenes.
            buttonName = "Go";
            mGameMainController.ShowOrHideAppShelf(false);
			
			// play enter next scene animation
            EnterGameSceneWithAnimation(pTargetSceneId);
		
        }
		// Dress and unlisted targets report no close event.
		switch (pTargetSceneId)
		{
		case GameSceneId.Feed:
			Dictionary<string, string> raceToFeedEvent = new Dictionary<string, string>();
			raceToFeedEvent.Add("Clicks", buttonName);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceClick_to_Feeding", raceToFeedEvent);
    		break;
    	case GameSceneId.Clinic:
			Dictionary<string, string> raceEndToDoctorEvent = new Dictionary<string, string>();
			raceEndToDoctorEvent.Add("Clicks", buttonName);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceEnd_to_Doctor", raceEndToDoctorEvent);
    		break;
    	case GameSceneId.Bathroom:
			Dictionary<string, string> raceEndToShowerEvent = new Dictionary<string, string>();
			raceEndToShowerEvent.Add("Clicks", buttonName);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceEnd_to_Shower", raceEndToShowerEvent);
    		break;
    	case GameSceneId.Bedroom:
			Dictionary<string, string> raceEndToBedRoomEvent = new Dictionary<string, string>();
			raceEndToBedRoomEvent.Add("Clicks", buttonName);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_RaceEnd_to_BedRoom", raceEndToBedRoomEvent);
    		break;
    	case GameSceneId.Race:
			Dictionary<string, string> feedEndToRaceEvent = new Dictionary<string, string>();
			feedEndToRaceEvent.Add("Clicks", buttonName);
			TallenorAdRewardController.SharedController.ActivitiesNumberCount("Popup_FeedingEnd_to_Race", feedEndToRaceEvent);
    		break;
    	case GameSceneId.Dress:
		default:
    		break;
    	}
    }	
	// novice guide
	public void ShowDarkMask()
	{
		// Uses the same overlay as the mini store: the collider blocks touches and the screen
		// fades to 50% black over 0.3. HideDarkMask reverses both.
		mGameMainController.MainScreenMask.ColliderEnabled = true;
		mGameMainController.ScreenFadeMask(new Color(0.0f, 0.0f, 0.0f, 0.5f), 0.3f);
	}
	public void HideDarkMask()
	{
		mGameMainController.MainScreenMask.ColliderEnabled = false;
		mGameMainController.ScreenFadeMask(Color.clear, 0.3f);
	}
	public virtual void UpdateButtonState()
	{
		// Scans every drag item under the UI root and refreshes those that carry
		// GameFeedButtonData.
		GameUIDragDropItem[] dragItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
		foreach(GameUIDragDropItem item in dragItems)
		{
			GameFeedButtonData itemData = item.gameObject.GetComponent<GameFeedButtonData>();
			if(itemData!=null)
			{
				itemData.updateStatus();
			}
		}
	}
}

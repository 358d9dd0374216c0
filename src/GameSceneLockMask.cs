/*
 * Locks a scene behind a mask popup and reports how the user left it. Start launches ShowLockMask,
 * which waits until no other screen popup is showing and then claims ScreenPopupIsShowing. It
 * builds the mask prefab, wires its ID buttons and dims the screen, and if AutoShowMiniStore is
 * set it opens the mini store after half a second. The coroutine then waits until
 * mSceneLockMaskIsProcessing turns false, which happens through the map button, the back key,
 * store results or the midnight countdown, each first storing the button id to report. Teardown
 * restores the shared screen mask, destroys the mask and this object, and passes that id to
 * onSceneLockMaskProcessFinished.
 */
using UnityEngine;
using System;
using System.Collections;
using RenreRia.GlobalCommon;

public class GameSceneLockMask : MonoBehaviour 
{
	public delegate void OnSceneLockMaskProcessFinished(GameButtonId pButtonId);
	public OnSceneLockMaskProcessFinished onSceneLockMaskProcessFinished;
	
	public GameObject lockMaskObjectPrefab;

	/// <summary>
	/// Stays true while the lock is shown; clearing it makes ShowLockMask tear everything down.
	/// </summary>
	private bool mSceneLockMaskIsProcessing = false;

	private GameMainController mMainController = null;

	/// <summary>
	/// Holds the id that is reported to onSceneLockMaskProcessFinished; whichever path ends the
	/// lock sets it.
	/// </summary>
	private GameButtonId mClickedButtonId = GameButtonId.None;

	private GameObject mLockMasktObj;

	private GameMiniStoreManager mMiniStoreManager;
	
	/// <summary>
	/// True while a store check runs or the mini store is open; it blocks mask buttons and sends
	/// the back key to the store.
	/// </summary>
	private bool mMiniStoreIsProcessing = false;
	
	public string miniStoreObjectPrefabName = "common_mini_store";
	
	private bool mAutoShowMiniStore = true;

	public bool AutoShowMiniStore
	{
		get
		{
			return mAutoShowMiniStore;
		}
		set
		{
			mAutoShowMiniStore = value;
		}
	}

	void Start()
	{	
		mMainController = GameMainController.SharedController;
		mClickedButtonId = GameButtonId.None;
		mSceneLockMaskIsProcessing = false;
		mMiniStoreIsProcessing = false;
		
		StartCoroutine(ShowLockMask());
	}

	void Update () 
	{
	}

	private IEnumerator ShowLockMask()
	{
		yield return new WaitForEndOfFrame();

		// Only one screen popup is shown at a time: this waits until the current one clears the
		// shared flag, then claims it.
		while(mMainController.ScreenPopupIsShowing)
		{
			yield return new WaitForEndOfFrame();
		}

		mMainController.ScreenPopupIsShowing = true;

		mSceneLockMaskIsProcessing = true;

		if (mLockMasktObj != null)
		{
			Destroy(mLockMasktObj);
		}

		mLockMasktObj = TallenorGlobalDefs.AddChild(mMainController.ScreenRootTrans.gameObject, lockMaskObjectPrefab);
		
		GameUISpriteIDButton reaminingTimeIDButton = null;

		GameUISpriteIDButton[] buttons = mLockMasktObj.GetComponentsInChildren<GameUISpriteIDButton>();

		foreach (GameUISpriteIDButton button in buttons)
		{
			if (button.buttonId == GameButtonId.SceneLock_LeftTime)
			{
				reaminingTimeIDButton = button;
			}
			
			button.onWidgetClicked += OnSpriteButtonClicked;
			button.onWidgetPressed += OnSpriteButtonPressed;
			
			// The home map button appears only in the bathroom, feed and bedroom scenes.
			if(button.buttonId == GameButtonId.Map_Home)
			{
				if(GameMainController.SharedController.CurSceneId == GameSceneId.Bathroom || 
				   GameMainController.SharedController.CurSceneId == GameSceneId.Feed ||
				   GameMainController.SharedController.CurSceneId == GameSceneId.Bedroom)
				{
					button.gameObject.SetActive(true);
				}
				else
				{
					button.gameObject.SetActive(false);
				}
			}
		}

		if (reaminingTimeIDButton != null)
		{
			// The countdown button is shown only when this lock belongs to the scene allowed by
			// invitation.
			if (OwenerSceneId == GameData.SharedData.InvitationAllowSceneId)
			{
				reaminingTimeIDButton.gameObject.SetActive(true);

				UILabel remainingTimeLabel = reaminingTimeIDButton.GetComponentInChildren<UILabel>();

				StartCoroutine(UpdateRemainingTimeLabel(remainingTimeLabel));
			}
			else
			{
				reaminingTimeIDButton.gameObject.SetActive(false);
			}
		}

		mMainController.MainScreenMask.ColliderEnabled = true;
		
		// 修改layser，保证1.lockmask在游戏打开过程中统一遮挡在游戏之上，2.保证lockmask的popup在ministore之下
		Vector3 savedScreenMaskPos = mMainController.MainScreenMask.transform.localPosition;
		mMainController.MainScreenMask.transform.localPosition = new Vector3(0f, 0f, 0.01f);
		
		mMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0.5f), 0.3f);
		
		if (AutoShowMiniStore)
		{
			// Set before the delay, so mask buttons are ignored while the store is about to open.
			mMiniStoreIsProcessing = true;
			
			yield return new WaitForSeconds(0.5f);

			StartCoroutine(UpdateProductInfosAndEnterStore());
		}

		// Waits here until one of the exit paths clears the flag.
		while (mSceneLockMaskIsProcessing)
		{
			yield return new WaitForEndOfFrame();
		}

		foreach (GameUISpriteIDButton button in buttons)
		{
			button.onWidgetClicked -= OnSpriteButtonClicked;
			button.onWidgetPressed -= OnSpriteButtonPressed;
		}

		mMainController.ScreenFadeMask(Color.clear, 0.3f);
		
		mMainController.ScreenPopupIsShowing = false;

		mMainController.MainScreenMask.ColliderEnabled = false;
		
		// Restores the position saved before the mask was moved to a depth of 0.01.
		mMainController.MainScreenMask.transform.localPosition = savedScreenMaskPos;

		// Unity carries out Destroy at the end of the frame, so the finish callback below still
		// runs.
		Destroy(mLockMasktObj);

		Destroy(gameObject);
		
		if (onSceneLockMaskProcessFinished != null)
		{
			onSceneLockMaskProcessFinished(mClickedButtonId);
		}
		
		mClickedButtonId = GameButtonId.None;
	}

	private IEnumerator UpdateRemainingTimeLabel(UILabel pRemainingTimeLabel)
	{
		yield return new WaitForEndOfFrame();

		if (pRemainingTimeLabel == null)
		{
			yield break;
		}

		// Counts down to local midnight. For example, at 22:30:15 the label shows 01:29:45.
		DateTime tomorrowZeroTime = DateTime.Today.AddDays(1);

		TimeSpan remainingTime = tomorrowZeroTime - DateTime.Now;

		while (remainingTime.TotalSeconds > 0)
		{
			string timeText = string.Format("{0:D2}:{1:D2}:{2:D2}", remainingTime.Hours, remainingTime.Minutes, remainingTime.Seconds);
			
			pRemainingTimeLabel.text = timeText;

			yield return new WaitForSeconds(1f);

			remainingTime = tomorrowZeroTime - DateTime.Now;
		}
	
		// At midnight the label is hidden and the lock ends as if the map button had been pressed.
		pRemainingTimeLabel.gameObject.SetActive(false);
		
		mClickedButtonId = GameButtonId.Common_Map;
		
		mSceneLockMaskIsProcessing = false;
	}

	private void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
	{
		// Clicks are dropped while the mini store is open or being opened, and after the lock has
		// ended.
		if (mMiniStoreManager != null && mMiniStoreManager.MiniStoreIsProcessing)
		{
			return;
		}
		
		if (mMiniStoreIsProcessing)
		{
			return;
		}

		if (!mSceneLockMaskIsProcessing)
		{
			return;
		}
		
		GameUISpriteIDButton button = (GameUISpriteIDButton)pItem;

		switch (button.buttonId)
		{
		case GameButtonId.Common_Map:
			mClickedButtonId = GameButtonId.Common_Map;
			mSceneLockMaskIsProcessing = false;
			break;
		case GameButtonId.Map_Home:
			ShowMapPopUp();
			break;
		case GameButtonId.SceneLock_UnLock:
		case GameButtonId.SceneLock_LeftTime:
			// The unlock button and the countdown button both try to open the mini store.
			StartCoroutine(UpdateProductInfosAndEnterStore());
			break;
		}
	}

	/// <summary>
	/// Runs CheckStoreLimit. If the store may be entered, it loads the prefab named by
	/// miniStoreObjectPrefabName from Resources, limits it to this scene's product and hides the
	/// mask until OnMiniStoreFinished. Otherwise it clears the store flag and calls pFailureAction.
	/// </summary>
	public IEnumerator UpdateProductInfosAndEnterStore(Action pFailureAction = null)
	{
		mMiniStoreIsProcessing = true;

		bool canEntered = false;

		// Waits for CheckStoreLimit to finish; the lambda copies its result into canEntered.
		yield return StartCoroutine(CheckStoreLimit(pResult => {
			
			if (pResult)
			{
				canEntered = true;
			}
		}));

	
		if (canEntered)
		{
			GameObject miniStoreObject = Instantiate(Resources.Load(miniStoreObjectPrefabName)) as GameObject;

			if (miniStoreObject != null)
			{
				mMiniStoreManager = miniStoreObject.GetComponent<GameMiniStoreManager>();
				
				mMiniStoreManager.SetSingleStoreProductId(OwenerSceneId);
				
				mMiniStoreManager.onMiniStoreFinished += OnMiniStoreFinished;

				mLockMasktObj.SetActive(false);
			}
		}
		else
		{
			mMiniStoreIsProcessing = false;
			
			if (pFailureAction != null)
			{
				pFailureAction();
			}
		}

		yield return null;
	}

	private void ShowMapPopUp()
	{
		GameStatusSceneManagerBase sceneManager =(GameStatusSceneManagerBase)GameMainController.SharedController.mCurrSceneManager;
		sceneManager.showHomePopup(OnHomeMapFinished);
		// The mask is hidden while the home popup is up; OnHomeMapFinished shows it again.
		mLockMasktObj.SetActive(false);
	}

	private void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
	{
		if (!mSceneLockMaskIsProcessing)
		{
			return;
		}

		pItem.Pressed = pIsDown;
	}
	
	public bool SceneLockMaskIsProcessing
	{
		get
		{
			return mSceneLockMaskIsProcessing;
		}
	}

	/// <summary>
	/// The getter is private. The value is read in ShowLockMask after the first frame and when the
	/// store opens, so it must be set by then.
	/// </summary>
	public GameSceneId OwenerSceneId
	{
		private get;
		set;
	}
	
	public void OnMiniStoreFinished(GameMiniStoreManager.FinishedState pState)
	{
		bool LockMaskShow = true;
		// Entering the store or map, or a completed purchase, ends the lock with a matching id.
		// ShowHomePop hands over to the home popup. Closed and BuyFailed leave the lock running
		// and show the mask again.
		switch (pState)
		{
		case GameMiniStoreManager.FinishedState.EnterStore:
			mClickedButtonId = GameButtonId.Common_Store;
			mSceneLockMaskIsProcessing = false;
			LockMaskShow = false;
			break;
		case GameMiniStoreManager.FinishedState.EnterMap:
			mClickedButtonId = GameButtonId.Common_Map;
			mSceneLockMaskIsProcessing = false;
			LockMaskShow = false;
			break;
		case GameMiniStoreManager.FinishedState.ShowHomePop:
			ShowMapPopUp();
			LockMaskShow = false;
			break;
		case GameMiniStoreManager.FinishedState.BuySuccessful:
			mClickedButtonId = GameButtonId.Store_Mini_BuySucceed;
			mSceneLockMaskIsProcessing = false;
			LockMaskShow = false;
			break;
		case GameMiniStoreManager.FinishedState.Closed:
		case GameMiniStoreManager.FinishedState.BuyFailed:
			break;
		default:
			break;
		}
		mLockMasktObj.SetActive(LockMaskShow);
		mMiniStoreIsProcessing = false;
	}
	public void OnHomeMapFinished()
	{
		mLockMasktObj.SetActive(true);
		GameMainController.SharedController.ShowScreenMask(true);
	}
	
	// 后退键调用
	public void ProcessBackEvent()
	{
		// While the store is up, the back key goes to the store; otherwise it ends the lock with
		// the map id.
		if (mMiniStoreIsProcessing)
		{
			if (mMiniStoreManager != null)
			{
				mMiniStoreManager.ProcessBackEvent();
			}
			return;
		}		
		
		mClickedButtonId = GameButtonId.Common_Map;
		
		mSceneLockMaskIsProcessing = false;
	}
	
	/// <summary>
	/// Passes true to pAction only when StoreKit is supported, refreshing product info first if it
	/// is not yet updated. On unsupported devices it shows an info alert and passes false once the
	/// alert coroutine finishes.
	/// </summary>
	public static IEnumerator CheckStoreLimit(Action<bool> pAction)
	{
		bool canEntered = false;
		
		GamePluginManager pluginManager = GamePluginManager.ShareManager;

		if (!pluginManager.StoreKitIsSupported)
		{
			yield return pluginManager.StartCoroutine(
				pluginManager.AlertViewShow(
					Localization.Get("txt_prompt_title_info"),
					Localization.Get("txt_prompt_info_store_not_supported"),
					Localization.Get("txt_prompt_button_ok")));
		}
		else
		{
			if (!pluginManager.StoreProductInfoIsUpdated)
			{
				yield return pluginManager.StartCoroutine(pluginManager.StoreKitUpdateProductInfos());
			}

			canEntered = true;
		}

		if (pAction != null)
		{
			pAction(canEntered);
		}
	}
}

/*
 * Runs the game as a single persistent controller that boots the app, owns the shared scene roots,
 * cameras and gesture recognizers, and moves the player between scene managers. Start gathers
 * tagged scene objects, and the first Update runs the one-time setup: it builds the scene table,
 * adds the recognizers, initialises game data and plugins, creates the Main scene manager directly
 * and enters Play. Later switches are driven by the scene managers through the
 * ITallenorSceneManagerController callbacks. OnSceneWillExit starts SceneSwitchTransition, which
 * waits on flags raised by the other callbacks, parks or destroys the old manager, activates the
 * target chosen earlier through WillSwitchNextScene or WillReturnPrevScene, may show an
 * interstitial and animates a loading bar. The class also holds background music, the screen mask,
 * the tip popup, the app shelf and store entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using RenreRia.DressOrganization;

[AddComponentMenu("Game/Main Controller")]
public class GameMainController : MonoBehaviour , ITallenorSceneManagerController
{
	#region Initial screen parameters

	/// <summary>
	/// Only Init, Prepare and Play are assigned in this class. Update runs the setup while the
	/// status is Init, and the readiness properties test Prepare and Play.
	/// </summary>
	private enum GameStatus
	{
		Non ,
		Init ,
		Prepare ,
		SwitchScene ,
		Play ,
	}

	#endregion


	#region game status

	/// <summary>
	/// Starts as Non, the first member, so Update does nothing until Start sets Init.
	/// </summary>
	private GameStatus mGameStatus;

	#region game data

	private GameData mData;

	#endregion

	#region plugin manager

	private GamePluginManager mPluginManager;

	#endregion

	#region dress controller

	private TallenorDressController mDressController;

	#endregion


	#region game music

	#region basic parameters

	/// <summary>
	/// False until the first scene switch runs the dress preparation; it is set before that work
	/// starts, so the preparation happens once per InitDataConfigurations.
	/// </summary>
	private bool mBasicDressStartPrepared;
	/// <summary>
	/// Name of the clip currently loaded into the AudioSource; PlayBgMusic compares it to decide
	/// between changing looping and loading a new clip.
	/// </summary>
	private string mCurrBgMusicName;

	/// <summary>
	/// Last info passed to PlayBgMusic with a new name; ResumeBgMusic replays it.
	/// </summary>
	private GameBgMusicContentInfo mGameBgMusicContentInfo;
	#endregion

	#endregion

	#endregion

	#region game commands

	/// <summary>
	/// Set by WantEndGame so repeated quit requests are ignored; a cancelled quit prompt clears it.
	/// </summary>
	private bool mGameQuitIsProcessing;

	#endregion

	#region scene infomation

	#region common scene parts

	private Transform mScreenRootTrans;
	private Transform mUIRootTrans;
	private Transform mSceneRootTrans;
	
	private Transform mSceneContentRootTrans;
	
	private Transform mSceneCharacterMainBoneTrans;
	private Transform mSceneBackgroundRootTrans;
	private Transform mSceneCharacterRootTrans;
	private Transform mSceneMainCharacterTrans;

	private Camera mSceneMainCamera;
	private Camera mSceneUICamera;
	private Camera mSceneScreenCamera;
	private ParticleSystem mSceneMainCharacterSuitEffect;

	#endregion

	#region scene switch

	private GameGesturePanel mGesturePanel;
	private TallenorUIScreenMask mScreenMask;

	// recognizers
	private TapRecognizer mTapRecognizer;
	private DragRecognizer mDragRecognizer;
	private DragRecognizer mTwoFingerDragRecognizer;
	private PinchRecognizer mPinchRecognizer;
	private SwipeRecognizer mSwipeRecognizer;
	private LongPressRecognizer mPressRecognizer;
	private FingerDownDetector mFingerDown;
	private FingerUpDetector mFingerUp;

	#endregion
	
	#endregion

	#region scene switch infomations

	/// <summary>
	/// Scene id to resource name and additive flag, filled once by InitSceneDatas;
	/// ActivateWillEnteredScene indexes it, so every target id must be present.
	/// </summary>
	private Dictionary<GameSceneId , GameSceneData> mSceneManagerDatas;
	/// <summary>
	/// Deactivated managers kept for re-entry, keyed by scene id; an entry is removed when it is
	/// reactivated or when its id is cut from the navigation stack.
	/// </summary>
	private Dictionary<GameSceneId , GameSceneManagerBase> mRetainedSceneManagers;
	/// <summary>
	/// Navigation stack of visited scene ids, oldest first; ActivateWillEnteredScene pushes a new
	/// id or truncates back to an existing one.
	/// </summary>
	private List<GameSceneId> mPassedSceneIds;

	#endregion

	#region scene current status

	/// <summary>
	/// Target of the next switch. It is reset to Non only after a manager is created from
	/// resources.
	/// </summary>
	private GameSceneId mWillEnteredSceneId;
	
	/// <summary>
	/// Null between the old scene's teardown and the new scene's activation inside
	/// SceneSwitchTransition.
	/// </summary>
	public GameSceneManagerBase mCurrSceneManager;

	/// <summary>
	/// mCurSceneID and mPreSceneID change when a switch is requested, not when it completes.
	/// </summary>
	private GameSceneId mCurSceneID;
	private GameSceneId mPreSceneID;

	public bool mHaveShowedRateUs = false;
	/// <summary>
	/// Counts switches whose previous scene is not Main, Map, Store or InitPosition, stopping at 3;
	/// it feeds the rate popup decision.
	/// </summary>
	private int mEnterSceneCount;
	#endregion

	#region scene switch transition flags

	/// <summary>
	/// True while either loading-bar animation runs; IsReadyForScenePlay and IsReadyForSceneExit
	/// report false then.
	/// </summary>
	private bool mSceneTransitionIsPlaying;

	/// <summary>
	/// Raised by OnSceneDidExit and OnSceneCleanEnd for the current manager and consumed by
	/// SceneSwitchTransition.
	/// </summary>
	private bool mOldSceneDidExit;
	private bool mOldSceneCleanEnd;
	/// <summary>
	/// Raised by OnSceneWillEnter and OnSceneDidEnter for the new manager; ActivateWillEnteredScene
	/// clears both before activation so that stale values are not read.
	/// </summary>
	private bool mNewSceneWillEnter;
	private bool mNewSceneDidEnter;
	private bool mTransitionIsRunning;

	// Newmore App
	private GameObject mNewMoreAppObj;

	/// <summary>
	/// Time of the last counted minute. Start seeds it with Time.deltaTime, a small value, so the
	/// first minute is counted about 60 seconds after start.
	/// </summary>
	private float mGameTime;
	private int mCurTransitionNum;
	/// <summary>
	/// slider and mLabel point into the current transition UI instance and are written by
	/// transitionNum.
	/// </summary>
	private UISlider slider;
	private UILabel mLabel;

	/// <summary>
	/// First instance created; Awake removes any later copy of this component.
	/// </summary>
	static private GameMainController mSharedController = null;

	/// <summary>
	/// The ITallenorSceneManagerController callbacks only raise flags. SceneSwitchTransition polls
	/// these flags frame by frame to step through a switch.
	/// </summary>
	void ITallenorSceneManagerController.OnSceneWillEnter (TallenorSceneManagerBase pSceneManager)
	{
		this .mNewSceneWillEnter = true;
	}
	void ITallenorSceneManagerController.OnSceneDidEnter (TallenorSceneManagerBase pSceneManager)
	{
		this .mNewSceneDidEnter = true;
	}
	/// <summary>
	/// Reports from managers other than the current one are ignored. The exiting manager is
	/// retained only when the target scene is additive; with the table built here every entry is
	/// false, so it is destroyed. Both exit flags are cleared before the transition coroutine
	/// starts polling them.
	/// </summary>
	void ITallenorSceneManagerController.OnSceneWillExit (TallenorSceneManagerBase pSceneManager)
	{
		if (pSceneManager != this .mCurrSceneManager) {
			return;
		}
		if (this .mSceneManagerDatas.ContainsKey (this .mWillEnteredSceneId)) {
			this .mCurrSceneManager.IsSceneRetained = this .mSceneManagerDatas [this .mWillEnteredSceneId].isAdditive;
		}
		this .mOldSceneDidExit = false;
		this .mOldSceneCleanEnd = false;
		StartCoroutine (this .SceneSwitchTransition ());
	}
	void ITallenorSceneManagerController.OnSceneDidExit (TallenorSceneManagerBase pSceneManager)
	{
		// Every exiting manager is hidden. A manager that is no longer current has no transition
		// waiting on it, so it is destroyed at once.
		pSceneManager.gameObject.SetActive (false);
		if (pSceneManager != this .mCurrSceneManager) {
			GameObject.Destroy (pSceneManager.gameObject);
			return;
		}
		this .mOldSceneDidExit = true;
	}
	void ITallenorSceneManagerController.OnSceneCleanEnd (TallenorSceneManagerBase pSceneManager)
	{
		this .mOldSceneCleanEnd = true;
	}
	TapRecognizer ITallenorSceneManagerController.GestureTapRecognizer {
		get{ return this .mTapRecognizer; }
	}
	DragRecognizer ITallenorSceneManagerController.GestureDragRecognizer {
		get{ return this .mDragRecognizer; }
	}
	PinchRecognizer ITallenorSceneManagerController.GesturePinchRecognizer {
		get{ return this .mPinchRecognizer; }
	}
	SwipeRecognizer ITallenorSceneManagerController.GestureSwipeRecognizer {
		get{ return this .mSwipeRecognizer; }
	}
	DragRecognizer ITallenorSceneManagerController.GestureTwoFingerDragRecognizer {
	get{ return this .mTwoFingerDragRecognizer; }
	}
	FingerDownDetector ITallenorSceneManagerController.GestureFingerDownRecognizer {
		get{ return this .mFingerDown; }
	}
	FingerUpDetector ITallenorSceneManagerController.GestureFingerUpRecognizer {
		get{ return this .mFingerUp; }
	}
	
	Transform ITallenorSceneManagerController.SceneContentRootTrans {
		get{ return this .mSceneContentRootTrans; }
	}
	Transform ITallenorSceneManagerController.SceneBackgroundRootTrans {
		get{ return this .mSceneBackgroundRootTrans; }
	}
	Transform ITallenorSceneManagerController.SceneUIRootTrans {
		get{ return this .mUIRootTrans; }
	}
	bool ITallenorSceneManagerController.IsReadyForSceneInit {
		get {
			// Prepare counts as ready because the Main scene manager is created during the Init
			// step, before the status reaches Play.
			return mGameStatus == GameStatus.Play || mGameStatus == GameStatus.Prepare;
		}
	}
	bool ITallenorSceneManagerController.IsReadyForScenePlay {
		get { return this .mGameStatus == GameStatus.Play && !this .mSceneTransitionIsPlaying; }
	}
	bool ITallenorSceneManagerController.IsReadyForSceneExit {
		get { return this .mGameStatus == GameStatus.Play && !this .mSceneTransitionIsPlaying; }
	}
	#endregion


	#region Unity events

	public GameSceneId PreSceneID
	{
		get{ return mPreSceneID; }
	}

	void Awake()
	{
		// A second controller destroys only this component, not its GameObject, and leaves the
		// first instance in place. The volume here is replaced by each clip's volume in
		// PlayBgMusic.
		if (mSharedController) {
			GameObject.Destroy( this );
			return;
		}
		GameObject.DontDestroyOnLoad( this );
		mSharedController = this;
		audio.volume = 0.7f;
	}
	// Use this for initialization
	void Start()
	{
		// References must be gathered first because mScreenMask is assigned there and used on the
		// next lines. The white mask with its collider enabled covers the screen and blocks input
		// until PrepareGamePlay fades it out.
		this.InitGlobalRefences();
		this.mScreenMask.MaskColor = Color.white;
		this.mScreenMask.ColliderEnabled = true;
		this.mGameStatus = GameStatus.Init;
		mGameTime = Time.deltaTime;
	}
	
	void OnApplicationPause( bool pPause )
	{
		// Going to background saves the record; returning clears pending local notifications.
		if (pPause) {
			if( this.mData != null )
				mData.SaveRecord();
		} else {
			if (this.mPluginManager != null) {
				this.mPluginManager.CleanLocalNotifications();
			}
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		switch (this .mGameStatus) {
		case GameStatus.Init:
			{
				// Runs once, because the status becomes Prepare and then Play in the same frame.
				// Scene data must exist before ActivateWillEnteredScene, and data setup must run
				// before the minute counter below touches mData.
				this .InitSceneDatas ();
				this .InitGestureRecognizers ();
				this .InitDataConfigurations ();

				
				this .mWillEnteredSceneId = GameSceneId.Main;
				this .mCurSceneID = GameSceneId.Main;
				// The first scene is created directly, without SceneSwitchTransition or its
				// loading bar.
				this .ActivateWillEnteredScene ();
				
				this .mGameStatus = GameStatus.Prepare;
				this .PrepareGamePlay ("Main");
				
				break;
			}
		}
		if (mPluginManager != null && this.mPluginManager.BackKeyIsTouched ) {
			this.ProcessBackKeyEvent();
		}

		// Play time is counted in whole minutes. For example, with mGameTime at 0.02, the frame at
		// Time.time 60.05 adds 1 and moves the stamp to 60.05, so the next minute counts after
		// 120.05.
		if( Time.time - mGameTime > 60.0f )
		{
			mGameTime = Time.time;
			mData.GameDuration += 1.0f;
		}
	}

	#endregion


	#region global access
	static public GameMainController SharedController {
		get{ return mSharedController; }
	}

	public GameSceneId CurSceneId
	{
		// Read from the live manager, so this must not be used while mCurrSceneManager is null in
		// the middle of a switch.
		get{ return mCurrSceneManager.SceneId;}
	}
	public Transform ScreenRootTrans
	{
		get{ return mScreenRootTrans; }
	}
	public Transform SceneRootTrans
	{
		get{ return mSceneRootTrans; }
	}
	public Transform RootUITrans
	{
		get{ return mUIRootTrans; }
	}			
	
	public Transform SceneCharacterRootTrans {
		get{ return mSceneCharacterRootTrans; }
	}
	public Transform SceneCharacterMainBoneTrans
	{
		get{ return mSceneCharacterMainBoneTrans; }
	}
	public Transform SceneCharacterTrans
	{
		get{ return mSceneMainCharacterTrans; }
	}
	
	public TallenorUIScreenMask MainScreenMask
	{
		get{ return mScreenMask; }
	}
	
	public float SceneContentScaleMaxRatio
	{
		get { return 2.0f; }
	}
	
	public string ScreenshotPath {
		get {
			// Temporary cache path, with the file extension taken from the platform's default
			// image format.
			return Application.temporaryCachePath + "/Zenmenia." + TallenorPlatformSpecialSettings.DefaultImageFormat;
		}
	}

	public bool ShouldCheckDailyPresent {
		get;
		set;
	}

	public bool ScreenPopupIsShowing{
		get;
		set;
	}
	
	public bool SceneSwitchTransitionFinished
	{
		get;
		set;
	}
	
	public bool IsLowEndDevice {
		get;
		set;
	}
	public bool IsHighEndDevice {
		get;
		set;
	}

	public bool IsEnterRace{
		get; set;
	}

	public bool HaveUsedMiniGameTip{
		// True once the key exists, whatever value is stored.
		get{return PlayerPrefs.HasKey("haveUsedTip");}
	}

	public float RoleHairColorValue {
		get;
		set;
	}

	public Vector2 UISize
	{
		get{
			Vector2 uiSize = new Vector2();
			// Scales screen pixels to the UIRoot's active height. With activeHeight 640 and a
			// 1136x640 screen the ratio is 1, giving x = 640 from Screen.height and y = 1136 from
			// Screen.width.
			UIRoot uiRoot = mUIRootTrans.GetComponentInParent<UIRoot>();
			var heightNormalRatio = (float)uiRoot.activeHeight / (float)Screen.height;
			uiSize.x = Mathf.CeilToInt( Screen.height * heightNormalRatio );
			uiSize.y = Mathf.CeilToInt( Screen.width * heightNormalRatio);
			return uiSize;
		}
	}
	#endregion
	
	#region initial work
	private void PrepareGamePlay(string pLocation)
	{
		// Fades the white startup mask to transparent over one second and releases its input block
		// before entering Play.
		this.mScreenMask.StartFadeMask( new Color(1,1,1,0), 1.0f );
		this.mScreenMask.ColliderEnabled = false;
		mGameStatus = GameStatus.Play;
		
	}
	
	private void InitGlobalRefences()
	{
		// Every tagged or named object looked up here must exist in the loaded scene, because the
		// code reads .transform or .camera straight from the result.
		mScreenRootTrans = GameObject.FindWithTag("Screen_Root").transform;
		mUIRootTrans = GameObject.FindWithTag("UI_Root").transform;
		mSceneRootTrans = GameObject.FindWithTag("Scene_Root").transform;
		mSceneContentRootTrans = GameObject.FindWithTag("Scene_Content_Root").transform;
		mSceneBackgroundRootTrans = GameObject.FindWithTag("Scene_Background_Root").transform;
		mSceneCharacterRootTrans = GameObject.FindWithTag ("Scene_Character_Root").transform;
		mSceneMainCharacterTrans = GameObject.FindWithTag ("Player").transform;
		this.mSceneMainCharacterTrans.animation.playAutomatically = true;
		mSceneCharacterMainBoneTrans = GameObject.Find( "Bip001 Pelvis").transform;

		mSceneMainCamera = Camera.main;
		mSceneUICamera = GameObject.Find("Camera - Main UI").camera;
		mSceneScreenCamera = GameObject.Find("Camera - Screen").camera;

		mSceneMainCharacterSuitEffect
			= GameObject.FindWithTag("Scene_Character_ParticleEffect").particleSystem;
		
		mGesturePanel
			= GameObject.FindWithTag("UIPanel_GestureIcon").GetComponent<GameGesturePanel>();
		IsLowEndDevice = TallenorPlatformSpecialSettings.IsLowEndDevice;
		IsHighEndDevice = TallenorPlatformSpecialSettings.IsHighEndDevice;
		this.SceneSwitchTransitionFinished = true;
		mNewMoreAppObj = GameObject.FindWithTag("MoreApps_AppShelf");
		GameObject moreAppObj = GameObject.Find("Texture_MoreApp");
		if(moreAppObj != null)
			UIEventListener.Get(moreAppObj).onClick = OnAppShelfButtonClicked;
		mScreenMask = mScreenRootTrans.GetComponentInChildren<TallenorUIScreenMask>();

		// The roots of these hierarchies are kept across level loads together with this
		// controller.
		GameObject.DontDestroyOnLoad (mScreenRootTrans.root);
		GameObject.DontDestroyOnLoad (mUIRootTrans.root);
		GameObject.DontDestroyOnLoad (mSceneRootTrans.root);
		
		// Low-end devices drop the antialiasing post effect from the main camera.
		if( IsLowEndDevice ) {
			AntialiasingAsPostEffect mAntialiasingAsPostEffect
				= this.mSceneMainCamera.GetComponent<AntialiasingAsPostEffect>();
			if( mAntialiasingAsPostEffect != null ) {
				GameObject.Destroy( mAntialiasingAsPostEffect );
			}
		}
	}
	
	
	private void InitGestureRecognizers()
	{
		// Recognizers are added to the object that holds FingerGestures under this controller.
		// They are exclusive and do not use SendMessage, so scene managers reach them through the
		// interface properties above.
		mGesturePanel.ResetShowedGestureTypes(null);
		FingerGestures mFingerGestures
			= GetComponentInChildren<FingerGestures>();
		GameObject MainGO = mFingerGestures.gameObject;
			
		this.mTapRecognizer = MainGO.AddComponent<TapRecognizer>();
		this.mTapRecognizer.UseSendMessage = false;
		this.mTapRecognizer.IsExclusive = true;
		
		this.mDragRecognizer = MainGO.AddComponent<DragRecognizer>();
		this.mDragRecognizer.UseSendMessage = false;
		this.mDragRecognizer.IsExclusive = true;

		this.mTwoFingerDragRecognizer = MainGO.AddComponent<DragRecognizer>();
		// The second drag recognizer is told apart from the first only by needing two fingers.
		this.mTwoFingerDragRecognizer.RequiredFingerCount = 2;
		this.mTwoFingerDragRecognizer.UseSendMessage = false;
		this.mTwoFingerDragRecognizer.IsExclusive = true;

		this.mPinchRecognizer = MainGO.AddComponent<PinchRecognizer>();
		this.mPinchRecognizer.UseSendMessage = false;
		this.mPinchRecognizer.IsExclusive = true;
		
		this.mSwipeRecognizer = MainGO.AddComponent<SwipeRecognizer>();
		this.mSwipeRecognizer.UseSendMessage = false;
		this.mSwipeRecognizer.IsExclusive = true;
		
		this.mPressRecognizer = MainGO.AddComponent<LongPressRecognizer>();
		this.mPressRecognizer.UseSendMessage = false;
		this.mPressRecognizer.IsExclusive = true;
		
		this.mFingerDown = MainGO.AddComponent<FingerDownDetector>();
		this.mFingerUp = MainGO.AddComponent<FingerUpDetector>();
	}
	
	private void InitDataConfigurations()
	{
		TallenorGlobalDefs.Settings_MusicIsOn = true;
		ScreenPopupIsShowing = false;


		mGameQuitIsProcessing = false;

		// Game data is initialised before the plugin manager because InitLocalNotifications reads
		// RecordVersionIsChanged from it.
		mData = GameData.SharedData;
		mData.Init();
		TallenorAdRewardController.SharedController.InitAdReward();

		mPluginManager = GamePluginManager.ShareManager;
		mPluginManager.Init();
		mPluginManager.InitLocalNotifications( this.mData.RecordVersionIsChanged );
	
		
		this.mDressController = TallenorDressController.SharedController;
		// Hands the suit particle effect found in InitGlobalRefences to the shared dress
		// controller.
		this.mDressController.MainCharacterSuitEffect = this.mSceneMainCharacterSuitEffect;
		this.mBasicDressStartPrepared = false;
	
	}
	
	private void InitSceneDatas()
	{
		// Twelve scenes are registered, each with its resource name and none additive.
		// Dictionary.Add throws if an id is added twice.
		mSceneManagerDatas
			= new Dictionary<GameSceneId, GameSceneData>();
		GameSceneData mSceneData;
		
		mSceneData = new GameSceneData(GameSceneId.Main, "scene_manager_main", false);
		mSceneManagerDatas.Add( mSceneData.sceneId, mSceneData );
		
		mSceneData = new GameSceneData(GameSceneId.Map, "scene_manager_map", false);
		mSceneManagerDatas.Add( mSceneData.sceneId, mSceneData );
		
		mSceneData = new GameSceneData(GameSceneId.Dress, "scene_manager_dress", false);
		mSceneManagerDatas.Add( mSceneData.sceneId, mSceneData );
		
		mSceneData = new GameSceneData(GameSceneId.Photo, "scene_manager_photo", false);
		mSceneManagerDatas.Add( mSceneData.sceneId, mSceneData );
		
		mSceneData = new GameSceneData(GameSceneId.Feed, "scene_manager_feed", false);
		mSceneManagerDatas.Add( mSceneData.sceneId, mSceneData );
		
		mSceneData = new GameSceneData(GameSceneId.Bedroom, "scene_manager_bedroom", false);
		mSceneManagerDatas.Add( mSceneData.sceneId, mSceneData );
		
		mSceneData = new GameSceneData(GameSceneId.Bathroom, "scene_manager_bathroom", false);
		mSceneManagerDatas.Add( mSceneData.sceneId, mSceneData );
		
		mSceneData = new GameSceneData(GameSceneId.Clinic, "scene_manager_clinic", false);
		mSceneManagerDatas.Add( mSceneData.sceneId, mSceneData );
		
		mSceneData = new GameSceneData(GameSceneId.Park, "scene_manager_park", false);
		mSceneManagerDatas.Add( mSceneData.sceneId, mSceneData );
		
		mSceneData = new GameSceneData(GameSceneId.Race, "scene_manager_race", false);
		mSceneManagerDatas.Add( mSceneData.sceneId, mSceneData );
		
		mSceneData = new GameSceneData(GameSceneId.Store, "scene_manager_store", false);
		mSceneManagerDatas.Add( mSceneData.sceneId, mSceneData );
		
		mSceneData = new GameSceneData(GameSceneId.Select, "scene_manager_select", false);
		mSceneManagerDatas.Add( mSceneData.sceneId, mSceneData );
		
		this.mRetainedSceneManagers
			= new Dictionary<GameSceneId, GameSceneManagerBase>();
		this.mPassedSceneIds
			= new List<GameSceneId>();
		
		// Clears the navigation state; the Init step in Update then sets Main as the target.
		this.mWillEnteredSceneId = GameSceneId.Non;
		this.mCurrSceneManager = null;
	}
	#endregion

	#region did go to some scene

	public void WillSwitchNextScene(GameSceneId pSceneId)
	{
		// Only records the target. The switch itself starts when the current manager exits and
		// calls OnSceneWillExit.
		this.mWillEnteredSceneId = pSceneId;
		// While the current id is InitPosition, the previous id keeps its older value.
		if (mCurSceneID != GameSceneId.InitPosition)
		{
			this.mPreSceneID = this.mCurSceneID;
		}
		this.mCurSceneID = pSceneId;
		if (mPreSceneID != GameSceneId.Main && mPreSceneID != GameSceneId.Map 
		    && mPreSceneID != GameSceneId.Store
		    && mPreSceneID != GameSceneId.InitPosition
		    && mEnterSceneCount < 3)
		{
			mEnterSceneCount ++;
		}
		// Decides the rate popup when Map is entered. Returning from Race allows it unless this is
		// the first open. Otherwise it needs two counted scenes and no popup shown yet. Example:
		// Map, Dress, Map gives a count of 1 and no popup; then Park and back to Map gives a count
		// of 2 and the popup.
		if (mCurSceneID == GameSceneId.Map)
		{
			if(mData.IsFirstOpenGame == false && mPreSceneID == GameSceneId.Race)
			{
				GameData.SharedData.CanShowRetausPopup = true;
			}
			else
			{
				if (mEnterSceneCount >= 2 && mHaveShowedRateUs == false)
				{
					GameData.SharedData.CanShowRetausPopup = true;
				}
				else
				{
					GameData.SharedData.CanShowRetausPopup = false;
				}
			}
		}
	}
	
	public void WillReturnPrevScene()
	{
		// Pops the current scene and targets the new top. From [Main, Map, Dress] the target
		// becomes Map, and ActivateWillEnteredScene then finds Map already last. With one entry or
		// none, the stack is cleared and Map is targeted.
		if (this.mPassedSceneIds.Count > 1)
		{
			this.mPassedSceneIds.RemoveAt( this.mPassedSceneIds.Count - 1 );
			this.WillSwitchNextScene( this.mPassedSceneIds[this.mPassedSceneIds.Count - 1] );
		}
		else
		{
			this.mPassedSceneIds.Clear();
			this.WillSwitchNextScene( GameSceneId.Map );
		}
	}

	private void ActivateWillEnteredScene()
	{
		// Example: with [Main, Map, Dress, Photo] and Map as target, depth is 1, so Photo and
		// Dress are removed and any retained managers for them are destroyed, leaving [Main, Map].
		// A target not yet on the stack is pushed.
		int depth = this.mPassedSceneIds.IndexOf( this.mWillEnteredSceneId );
		if (depth < 0)
		{
			this.mPassedSceneIds.Add(this.mWillEnteredSceneId);
		}
		else if (depth < this.mPassedSceneIds.Count - 1)
		{
			for (var i = this.mPassedSceneIds.Count - 1; i > depth; --i)
			{
				GameSceneId sceneToBeRemoved = this.mPassedSceneIds[i];
				if (this.mRetainedSceneManagers.ContainsKey(sceneToBeRemoved))
				{
					var sceneManager = this.mRetainedSceneManagers[sceneToBeRemoved];
					this.mRetainedSceneManagers.Remove(sceneToBeRemoved);
					GameObject.Destroy( sceneManager.gameObject );
				}
			}
			this.mPassedSceneIds.RemoveRange(depth + 1, this.mPassedSceneIds.Count - depth - 1);
		}
		this.mNewSceneWillEnter = false;
		this.mNewSceneDidEnter = false;
		// A retained manager is reactivated and removed from the pool; otherwise a new one is
		// built from the resource named in the scene table.
		if (this.mRetainedSceneManagers.ContainsKey(this.mWillEnteredSceneId))
		{
			this.mCurrSceneManager = this.mRetainedSceneManagers[this.mWillEnteredSceneId];
			this.mRetainedSceneManagers.Remove(this.mWillEnteredSceneId);
			this.mCurrSceneManager.gameObject.SetActive(true);
			Debug.Log( Time.frameCount + " activate existed scene :" + this.mCurrSceneManager.SceneId );
		}
		else
		{
			string mManagerName = this.mSceneManagerDatas[this.mWillEnteredSceneId].managerNameInResources;
			GameObject mSceneManagerGO
				= TallenorGlobalDefs.AddChild( gameObject, mManagerName , Resources.Load( mManagerName ) as GameObject );
			// If creation yields no object, mCurrSceneManager keeps its previous value.
			if( mSceneManagerGO == null )
			{
				return;
			}
			this.mCurrSceneManager
				= mSceneManagerGO.GetComponent<GameSceneManagerBase>();
		
			// The new manager gets this controller, which receives its callbacks, and its scene id
			// before anything else reads them.
			this.mCurrSceneManager.MainController = this;
			this.mCurrSceneManager.SceneId = this.mWillEnteredSceneId;
			this.mWillEnteredSceneId = GameSceneId.Non;
			Debug.Log( Time.frameCount + " create new scene :" + this.mCurrSceneManager.SceneId );
		}
		
	}
	#endregion
	
	#region common scene behaviors
	public Camera SceneMainCamera
	{
		get{ return this.mSceneMainCamera; }
	}
	public Camera SceneUICamera
	{
		get{ return this.mSceneUICamera; }
	}
	public Camera SceneScreenCamera
	{
		get{ return this.mSceneScreenCamera; }
	}
	#endregion
	
	#region scene switch
	
	public bool MusicIsOn
	{
		get{ return TallenorGlobalDefs.Settings_MusicIsOn; }
		set {
			// Setting the same value does nothing. A change also mutes or unmutes dress sound
			// effects, starts or stops the music and tells the current scene.
			if( TallenorGlobalDefs.Settings_MusicIsOn == value )
				return;
			TallenorGlobalDefs.Settings_MusicIsOn = value;
			this.mDressController.DressSoundEffectDisabled
				= !TallenorGlobalDefs.Settings_MusicIsOn;
			if( this.audio != null )
			{
				if( TallenorGlobalDefs.Settings_MusicIsOn )
				{
					this.audio.Play();
				}
				else
				{
					this.audio.Stop();
				}
			}

			if( this.mCurrSceneManager != null )
			{
				this.mCurrSceneManager.SwitchSceneSound(
					TallenorGlobalDefs.Settings_MusicIsOn );
			}
		}
	}
	
	private void transitionNum(int pCurNum)
	{
		// Callback for the loading-bar tween. It maps 0–100 onto the slider, for example 73
		// becomes 0.73 and the label "73%".
		this.slider.value = pCurNum / 100.0f;
		this.mLabel.text = pCurNum + "%";
	}
	private IEnumerator SceneSwitchTransition()
	{
		this.SceneSwitchTransitionFinished = false;
		GameObject transitionObj = null;
		bool animsIsPlaying = true;
		
		// The loading UI is kept across level loads until the end of this coroutine destroys it.
		transitionObj = Instantiate (Resources.Load ("UI Root (2D) - Transition")) as GameObject;
		GameObject.DontDestroyOnLoad(transitionObj);
		this.slider = transitionObj.GetComponentInChildren<UISlider>();
		this.mLabel = transitionObj.GetComponentInChildren<UILabel>();
		mCurTransitionNum = 0;

		// mCurSceneID already holds the target, so the new scene's music starts while loading.
		SharedController.PlayBgMusic ();
		this.mSceneTransitionIsPlaying = true;
		// The first phase animates the bar from 0 to a random 50–89 over one second; the 1.1
		// second wait lets the tween finish.
		int mRanTransitionNum = Random.Range(50, 90);
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", mRanTransitionNum, "time", 1.0f, "onupdate", "transitionNum"));
		yield return new WaitForSeconds(1.1f);
		// Clearing the flag makes IsReadyForSceneExit true again so the old manager can finish
		// exiting and raise mOldSceneDidExit.
		this.mSceneTransitionIsPlaying = false;
		while (this.mOldSceneDidExit == false )
		{
			yield return new WaitForEndOfFrame();
		}
		this.mOldSceneDidExit = false;
		// A retained manager is pooled by id, and Add throws if that id is already pooled. Any
		// other manager is destroyed.
		if( this.mCurrSceneManager.IsSceneRetained )
		{
			this.mRetainedSceneManagers.Add(this.mCurrSceneManager.SceneId , this.mCurrSceneManager );
		}
		else
		{
			GameObject.Destroy( this.mCurrSceneManager.gameObject );
		}
		this.mCurrSceneManager = null;

		if( this.mPluginManager.ShouldCleanAssetsAfterSceneExited )
		{
			yield return StartCoroutine( TallenorGlobalDefs.CleanUnusedAssets() );
		}
		
		// Only the first switch prepares dress data, then binds the character, then prepares the
		// basic dress, waiting for each step to report ready.
		if( this.mBasicDressStartPrepared == false )
		{
			this.mBasicDressStartPrepared = true;
			this.mDressController.PrepareDressDatas();
			while( this.mDressController.AllsDressDataPrepareIsReady == false )
			{
				yield return new WaitForEndOfFrame();
			}
			
			this.mDressController.SetDressCharacter(
				this.mSceneMainCharacterTrans, this.mData.CharacterRootBoneName );
			this.mDressController.PrepareBasicDress();
			while( this.mDressController.AllBasicDressPrepareIsReady == false )
			{
				yield return new WaitForEndOfFrame();
			}
		}

		this.mScreenMask.MaskColor = Color.clear;
		this.mGesturePanel.ResetShowedGestureTypes(null);
		// Waits at most one frame for the clean-end report and clears the flag either way.
		if (false == this.mOldSceneCleanEnd)
		{
			yield return new WaitForEndOfFrame();
		}
		this.mOldSceneCleanEnd = false;
		
		// Activates the target, then waits for its OnSceneWillEnter callback.
		this.ActivateWillEnteredScene();
		while( this.mNewSceneWillEnter == false )
		{
			yield return new WaitForEndOfFrame();
		}
		this.mNewSceneWillEnter = false;
		
		// Other code can set CopyDressStartPrepared to false to hold the switch here until it is
		// set to true again.
		while( this.mCopyDressStartPrepared == false )
		{
			yield return new WaitForEndOfFrame();
		}

		// Music is silenced through MusicIsOn, which also tells the scene, while an interstitial
		// may show; the earlier setting is restored afterwards.
		bool tMusicIsOn = MusicIsOn;
		MusicIsOn = false;
		// An interstitial is offered when entering Map from Select, or when entering one of eight
		// activity scenes, unless ads are removed. The end flag is reset before waiting so an
		// earlier ad's result is not reused.
		if (CurSceneId == GameSceneId.Map && PreSceneID == GameSceneId.Select)
		{
			if(mData.AdsIsRemoved == false)
			{
				if(TallenorAdRewardController.SharedController.InterstitialShow("interstitial"))
				{
					TallenorAdRewardController.SharedController.mInterstitialEnd = false;
					while (TallenorAdRewardController.SharedController.mInterstitialEnd == false)
					{
						yield return new WaitForEndOfFrame();
					}
				}
			}
		}
		else
		{
			switch (CurSceneId)
			{
			case GameSceneId.Dress:
			case GameSceneId.Photo:
			case GameSceneId.Feed:
			case GameSceneId.Bedroom:
			case GameSceneId.Bathroom:
			case GameSceneId.Clinic:
			case GameSceneId.Race:
			case GameSceneId.Park:
				if(mData.AdsIsRemoved == false)
				{
					if(TallenorAdRewardController.SharedController.InterstitialShow("interstitial"))
					{
						TallenorAdRewardController.SharedController.mInterstitialEnd = false;
						while (TallenorAdRewardController.SharedController.mInterstitialEnd == false)
						{
							yield return new WaitForEndOfFrame();
						}
					}
				}
				break;
			}
		}

		MusicIsOn = tMusicIsOn;


		// The second phase runs the bar from the random value to 100, and then the loading UI is
		// destroyed.
		this.mSceneTransitionIsPlaying = true;
		
		//transition-over(loading last few)
		iTween.ValueTo(this.gameObject, iTween.Hash("from", mRanTransitionNum, "to", 100, "time", 1.0f, "onupdate", "transitionNum"));
		yield return new WaitForSeconds (1.1f);
		Destroy(transitionObj);
		transitionObj = null;

		this.mSceneTransitionIsPlaying = false;

		// The switch counts as finished only after any level load and the new scene's
		// OnSceneDidEnter, followed by an asset cleanup.
		while (Application.isLoadingLevel)
		{
			yield return new WaitForEndOfFrame();
		}
		while( this.mNewSceneDidEnter == false )
		{
			yield return new WaitForEndOfFrame();
		}
		this.mNewSceneDidEnter = false;
		yield return StartCoroutine( TallenorGlobalDefs.CleanUnusedAssets() );
		this.SceneSwitchTransitionFinished = true;
	}
	
	/// <summary>
	/// True by default, so the wait in SceneSwitchTransition passes unless other code sets it to
	/// false.
	/// </summary>
	private bool mCopyDressStartPrepared = true;
	public bool CopyDressStartPrepared {
		set{ 
			this.mCopyDressStartPrepared = value;
		}
	}
	public void RequestCleanAssets()
	{
		// Coroutines cannot start on an inactive object, so the request is skipped then.
		if( this.gameObject.activeInHierarchy )
		{
			StartCoroutine( TallenorGlobalDefs.CleanUnusedAssets() );
		}
	}
	#endregion
	
	#region Game actions
	
	public void ScreenFadeMask(Color pToColor, float pDuration)
	{
		this.mScreenMask.StartFadeMask( pToColor, pDuration);
	}
	public void ShowScreenMask()
	{
		// Blocks input and fades to half-transparent black over 0.3 seconds.
		this.MainScreenMask.ColliderEnabled = true;
		this.ScreenFadeMask( new Color(0,0,0,0.5f), 0.3f );
	}
	
	public void HideScreenMask()
	{
		this.MainScreenMask.ColliderEnabled = false;
		// The bool overload fades the mask to clear and also resets its depth, position and popup
		// flag.
		this.ShowScreenMask(false);
	}
	
	public void LoadGameObjectModel( GameObject pGo, string pModelResName )
	{
		if (pGo == null)
		{
			return;
		}
		if( string.IsNullOrEmpty( pModelResName ) )
		{
			return;
		}
		// The model prefab is instantiated only as a source of skinned meshes. Each mesh's bones
		// are matched by name to transforms under pGo, skipping transforms that carry a renderer
		// themselves, and a bone with no match is left out of the new array.
		GameObject modelObj
			= Instantiate( Resources.Load( pModelResName, typeof(GameObject) ) ) as GameObject;
		if( modelObj == null )
		{
			return;
		}
		SkinnedMeshRenderer[] childSmrs
			= modelObj.GetComponentsInChildren<SkinnedMeshRenderer>();
		if( childSmrs == null
	   		|| childSmrs.Length <= 0 )
		{
			return;
		}
	
		Transform[] bodyTransforms = pGo.GetComponentsInChildren<Transform>();
		List<Transform> newBoneList
			= new List<Transform>( bodyTransforms.Length );
		foreach( var smr in childSmrs )
		{
			foreach( var bone in smr.bones )
			{
				foreach( var origBone in bodyTransforms )
				{
					if( origBone.name == bone.name
					   && origBone.GetComponent<SkinnedMeshRenderer>() == null )
					{
						newBoneList.Add( origBone );
						break;
					}
				}
			}
			smr.bones = newBoneList.ToArray();
			// The list is reused for each mesh, so it is emptied after every assignment.
			newBoneList.Clear();
			
			// Meshes are moved under pGo before the leftover instance is destroyed, so they
			// survive that Destroy.
			smr.transform.parent = pGo.transform;
			smr.gameObject.layer = pGo.layer;
			smr.updateWhenOffscreen = true;				
		}

		Destroy( modelObj );
	}
	
	public void UnloadGameObjectModel( GameObject pGo )
	{
		if (pGo == null)
		{
			return;
		}
		SkinnedMeshRenderer[] childSmrs
			= pGo.GetComponentsInChildren<SkinnedMeshRenderer>();
		if( childSmrs == null || childSmrs.Length <= 0 )
		{
			return;
		}
		foreach( var smr in childSmrs )
		{
			Destroy( smr.gameObject );
		}
	}
	
	public void MuteBgMusic(bool isMute = false)
	{
		if (this.audio == null)
		{
			return;
		}
		// Called with no argument, this unmutes.
		this.audio.mute = isMute;
	}
	
	public void PlayBgMusic()
	{
		// Plays the music mapped to the current scene id, looped.
		this .PlayBgMusic( GameData.SharedData.BgMusicResourceBySceneID( this.mCurSceneID ), true );
	}
	public void PlayBgMusic(GameBgMusicContentInfo pGameBgMusicContentInfo, bool pIsLooped = true) {
		if (this.audio == null || pGameBgMusicContentInfo == null || string.IsNullOrEmpty (pGameBgMusicContentInfo.BgMusicName)) {
			return;
		}
		if (this.audio.enabled == false)
		{
			return;
		}
		// The volume is applied before the name check, so it changes even when the clip is kept.
		this.audio.volume = pGameBgMusicContentInfo.BgMusicVolum;
		// Same clip: a looping clip asked to loop only resumes if stopped and music is on. A
		// looping clip asked not to loop just stops looping and plays to its end. A clip that was
		// not looping is set to loop and resumed.
		if (this.mCurrBgMusicName == pGameBgMusicContentInfo.BgMusicName) {
			if( this.audio.loop && pIsLooped )
			{
				if( ! this.audio.isPlaying && this.MusicIsOn )
				{
					this.audio.Play();
				}
				return;
			}
			else if( this.audio.loop )
			{
				this.audio.loop = false;
			}
			else
			{
				this.audio.loop = true;
				if( ! this.audio.isPlaying && this.MusicIsOn )
				{
					this.audio.Play();
				}
			}
		}
		else
		{
			if (this.audio.clip)
			{
				// The old clip is unloaded before loading the new one. If the new load fails, the
				// name is still recorded and no clip is set.
				Resources.UnloadAsset(this.audio.clip);
				this.audio.clip = null;
			}
			mGameBgMusicContentInfo = pGameBgMusicContentInfo;
			this .mCurrBgMusicName = pGameBgMusicContentInfo.BgMusicName;
			AudioClip mClip
				= Resources.Load( this.mCurrBgMusicName , typeof( AudioClip ) ) as AudioClip;
			if( mClip != null )
			{
				this.audio.loop = pIsLooped;
				this.audio.clip = mClip;
				if( this.MusicIsOn )
				{
					this.audio.Play();
				}
			}
		}
	}
	
	public void StopBgMusic()
	{
		if (this.audio == null)
		{
			return;
		}
		this.audio.Stop();
	}
	
	public void PauseBgMusic()
	{
		if (this.audio == null)
		{
			return;
		}
		this.audio.Pause();
	}
	public void ResumeBgMusic()
	{
		// Replays the last info looped; before any music was set, the info is null and PlayBgMusic
		// returns.
		PlayBgMusic(mGameBgMusicContentInfo, true);
	}
	public GameBgMusicContentInfo BgMusicName
	{
		get { return mGameBgMusicContentInfo; }
	}
	public bool BgMusicIsPlaying(GameBgMusicContentInfo pBgMusicName)
	{
		if (this.audio == null)
		{
			return false;
		}
		// Matches by clip name, so a different or missing clip reports false.
		if(this.audio.clip == null || this.audio.clip.name != pBgMusicName.BgMusicName)
		{
			return false;
		}
		return audio.isPlaying;
	}

	public void GesturePromptResetIcons(
			GameSceneId pSceneId
			, params TallenorGestureType[] pGestureTypes )
	{
		// Used gesture types are replaced with None in the caller's array, so only unused prompts
		// are shown; a null array is passed on unchanged.
		if( pGestureTypes != null )
		{
			for( int i = 0; i < pGestureTypes.Length; ++i )
			{
				if( mData.GestureIconIsUsed( pSceneId, pGestureTypes[ i ] ) )
				{
					pGestureTypes[ i ] = TallenorGestureType.None;
				}
			}
		}
		this.mGesturePanel.ResetShowedGestureTypes( pGestureTypes );
	}
	
	public void GesturePromptGestureUsed(
			GameSceneId pSceneId
			, TallenorGestureType pGestureType )
	{
		// Hides the icon and records it as used, so later resets skip it for this scene.
		this.mGesturePanel.HideGestureIcon( pGestureType );
		this.mData.GestureIconUsed( pSceneId, pGestureType );
	}

	public void UpdateStoreProductItemPriceLabels()
	{
		if (this.mCurrSceneManager == null)
		{
			return;
		}
		// Does nothing unless the current scene is the store.
		if (mCurrSceneManager as GameStoreSceneManager == null)
		{
			return;
		}
		GameStoreSceneManager mStoreManager
			= (GameStoreSceneManager)mCurrSceneManager;
		
		mStoreManager.UpdateStoreProductItemPriceLabels();
	}
	public GameSceneId EnterStoreFromScene{
		get;
		set;
	}
	#endregion

	private void ProcessBackKeyEvent()
	{
		// The back key is forwarded to the scene only in Play.
		switch( mGameStatus ) {
		case GameStatus.Play:
		{
			if( this.mCurrSceneManager != null )
			{
				this.mCurrSceneManager.ProcessBackEvent();
			}
			
			break;
		}
		}
	}
	
	public void WantEndGame()
	{
		// Saves the record, cleans up plugins and quits; later calls are ignored once quitting has
		// begun.
		if( mGameQuitIsProcessing )
		{
			return;
		}
		if (this.mData != null)
		{
			this.mData.SaveRecord();
		}
		mGameQuitIsProcessing = true;
		mPluginManager.Clean();
		Application.Quit();
	}
	
	private void AskForGameQuitPromptFinished( bool pQuitCancelled )
	{
		// A cancelled prompt clears the flag so a later quit request works again.
		if( pQuitCancelled )
		{
			mGameQuitIsProcessing = false;
			return;
		}
		mPluginManager.Clean();
		Application.Quit();
	}

	#region ads utils
	
	private void OnAppShelfButtonClicked(GameObject pObj)
	{
		Debug.LogWarning("app shelf app shelf app shelf app shelf");
		// Analytics location label: Main reports "Cover_Page"; every other scene reports "Map".
		string scene = "Map";
		switch (this .CurSceneId)
		{
		case GameSceneId.Main:
			scene = "Cover_Page";
			break;
		case GameSceneId.Map:
			scene = "Map";
			break;
		default:
			break;
		}
		Dictionary<string, string> clickEvent = new Dictionary<string, string>();
		clickEvent.Add("Clicks", "More_Apps");
		TallenorAdRewardController.SharedController.ActivitiesNumberCount(scene, clickEvent);
		if(TallenorAdRewardController.SharedController.AppShelfLocationIsReady("moreApps"))
		{
			TallenorAdRewardController.SharedController.AppShelfShow("moreApps");
		}
	}
	
	public void ShowOrHideAppShelf(bool pIsShowAppShelf = true)
	{
		if(mNewMoreAppObj == null)
		{
			return;
		}
		if(pIsShowAppShelf)
		{
			// Started by name so the hide branch can stop it with StopCoroutine by name before
			// sliding the shelf down to local y -100.
			StartCoroutine("ShowAppShelfProgress");
		}
		else
		{
			StopCoroutine("ShowAppShelfProgress");
			iTween.MoveTo(mNewMoreAppObj, iTween.Hash("position", new Vector3(-62, -100, 0), "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
		}
	}
	
	private IEnumerator ShowAppShelfProgress()
	{

		yield return new WaitForEndOfFrame();
		// Waits until the ad controller reports the shelf location, then slides the shelf up to
		// local y 50.
		while (TallenorAdRewardController.SharedController.IsAppShelfLocationSucceed == false)
		{
			yield return new WaitForEndOfFrame();
		}
		iTween.MoveTo(mNewMoreAppObj, iTween.Hash("position", new Vector3(-62, 50, 0), "islocal", true, "time", 1f, "easetype", iTween.EaseType.easeOutElastic));
	}
	
	public void ShowScreenMask( bool pShow )
	{
		if (pShow)
		{
			// Showing moves the mask slightly forward, raises its depth to 13 and marks a popup as
			// showing; hiding restores position, depth 0 and the flag.
			this.MainScreenMask.ColliderEnabled = true;
			this.MainScreenMask.transform.localPosition = new Vector3(0,0,0.01f);
			this.MainScreenMask.GetComponent<UIWidget>().depth = 13;
			this.ScreenFadeMask( new Color(0,0,0,0.5f), 0.3f );
			this.ScreenPopupIsShowing = true;
		}
		else
		{
			this.ScreenFadeMask( Color.clear, 0.3f );
			this.ScreenPopupIsShowing = false;
			this.MainScreenMask.ColliderEnabled = false;
			this.MainScreenMask.transform.localPosition = Vector3.zero;
			this.MainScreenMask.GetComponent<UIWidget>().depth = 0;

		}
	}
	
	#endregion

	#region short cut for tip using

	public GameSceneId TipTargetId{
		get;
		set;
	}
	public bool IsTipShow{
		get;
		set;
	}
	public string tipLabel{
		get;
		set;
	}
	public bool ShouldGoNewScene{
		get;
		set;
	}

	public GameDialogController Controller{
		get;
		set;
	}

	public IEnumerator ShowOrHideTip(bool pIsShowTip, bool pIsGoNewScene = true, GameObject pTargetObj = null)
	{
		// Showing disables map gestures, adds the tip popup under Screen_Root at 1% scale, masks
		// the screen, waits one frame, passes tipLabel and scales the popup to full size over 0.5
		// seconds.
		if (pIsShowTip)
		{
			GameMapSceneManager.SetMapGestureActive(false);
			GameObject tipObj = Instantiate(Resources.Load("Popup - Obj - GameTip", typeof(GameObject))) as GameObject;
			this.Controller = tipObj.GetComponentInChildren<GameDialogController>();
			tipObj.transform.parent = GameObject.FindGameObjectWithTag("Screen_Root").transform;
			tipObj.transform.localPosition = Vector3.zero;
			tipObj.transform.localScale = new Vector3(0.01f, 0.01f, 1.0f);
			this.IsTipShow = true;
			this .ShowScreenMask (true);
			yield return new WaitForEndOfFrame();
			this.Controller.SetTargetData(this.tipLabel);
			iTween.ScaleTo(tipObj, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));
		}
		else
		{
			// Hiding needs the popup object. It shrinks the popup over 0.5 seconds, then
			// deactivates and destroys it, and clears the tip state and target.
			GameMapSceneManager.SetMapGestureActive(true);
			this.ShouldGoNewScene = pIsGoNewScene;
			iTween.ScaleTo(pTargetObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack));
			yield return new WaitForSeconds(0.5f);
			pTargetObj.SetActive(false);
			this.IsTipShow = false;
			this	.ShowScreenMask (false);
			Destroy(pTargetObj, 0.1f);
			this.Controller = null;
			this.TipTargetId = GameSceneId.Non;
			this.tipLabel = null;
		}
	}

	#endregion

	#region check colling limit
	public static IEnumerator CheckStoreLimit(System.Action<bool> pAction)
	{
		bool canEntered = false;

		// Without store support an alert is shown and the callback gets false; otherwise product
		// infos are refreshed if needed and it gets true. A null callback is skipped.
		GamePluginManager pluginManager = GamePluginManager.ShareManager;
		if( ! pluginManager.StoreKitIsSupported )
		{
			yield return pluginManager.StartCoroutine(
				pluginManager.AlertViewShow(
				Localization.Get( "txt_prompt_title_info" )
				, Localization.Get( "txt_prompt_info_store_not_supported" )
				, Localization.Get( "txt_prompt_button_ok" )
				, null
				, null
					)
				);
		}
		else
		{
			if( ! pluginManager.StoreProductInfoIsUpdated )
			{
				yield return pluginManager.StartCoroutine(
					pluginManager.StoreKitUpdateProductInfos());
			}
			canEntered = true;
		}
		if (pAction != null)
		{
			pAction(canEntered);
		}

	}
	#endregion
	
	public void EnterMap()
	{
		// Asks the current manager to switch, which leads to OnSceneWillExit and the transition.
		this.mCurrSceneManager.EnterGameScene( GameSceneId.Map );
	}
	public void EnterStore()
	{
		StartCoroutine( UpdateProductInfosAndEnterStore() );
	}
	public IEnumerator UpdateProductInfosAndEnterStore()
	{
		bool mStoreProductInfoIsProcessing = true;
		bool canEntered = false;
		canEntered = true;
		yield return StartCoroutine (GameSceneLockMask.CheckStoreLimit(
			delegate(bool pResult)
				{
				if (pResult){
					canEntered = true;
				}
			}));
		mStoreProductInfoIsProcessing = false;
		if( canEntered )
		{
			// The source scene is recorded before the store is entered so it can be read back
			// through EnterStoreFromScene.
			this.EnterStoreFromScene = this.mCurrSceneManager.SceneId;
			this.mCurrSceneManager.EnterGameScene( GameSceneId.Store );
		}
		yield return null;
	}

	//keyValueDictionary
	public static void ActivitiesNumberCount(string pKey, string pEventStr, string pValueStr)
	{
		// Wraps a single event/value pair into the dictionary the ad controller expects.
		Dictionary<string, string> clickEvent = new Dictionary<string, string>();
		clickEvent.Add(pEventStr, pValueStr);
		TallenorAdRewardController.SharedController.ActivitiesNumberCount(pKey, clickEvent);
	}

	public string CurSceneName
	{
		// Looks up the name through CurSceneId, so the same mid-switch rule applies.
		get{ return GameData.SharedData.mSceneName[this.CurSceneId]; }
	}

}

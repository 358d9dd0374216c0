/*
 * Runs the race mini-game: it takes over the shared player character and camera, spawns two AI
 * puppies dressed in random base outfits, plays an intro camera and a ready-go countdown, then
 * moves the player down the track each frame while AI controllers race alongside. Init loads the
 * race level, InitContent rigs the character and starts CreateRole, which waits for dresses and
 * the scene transition before StartRace switches mPlayStatus to Race_Play. During play, PlayUpdate
 * advances the character, bends the track and moves the progress thumbnails, while drag gestures
 * change lane or jump and obstacle trigger events change bones, speed, tutorials and the finish
 * state. The finish trigger runs GameOverEffect and then a finish popup whose closing credits
 * gifts and switches to the map. Pausing sets Time.timeScale to 0, and resuming mid-race goes back
 * through the countdown. mPlayStatus is the shared state that gates scene touch, per-frame
 * movement and back-button handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;


using RenreRia.DressOrganization;

[AddComponentMenu("Game/Global/Scene Manager - Race")]
public class GameRaceSceneManager : GameSceneManagerBase
{
	/// <summary>
	/// The run animation plays at rate 1 when mRealSpeed equals this value; at mRealSpeed 200 its
	/// rate is 200 / 115, about 1.74.
	/// </summary>
	public const float Normal_Speed = 115.0f;
	/// <summary>
	/// Z distance that scales the progress thumbnails: a puppy at z 3250 sits halfway up, and
	/// anything past 6500 is clamped to the top.
	/// </summary>
	public const float TrackLengh = 6500.0f;
	/// <summary>
	/// Starting value of mMaxSpeed, the target that setSpeed eases mCurSpeed toward; GameOverEffect
	/// lowers the target to 0.
	/// </summary>
	public const float Max_Speed = 200.0f;
	/// <summary>
	/// Swipe direction passed to ChangeLine, BounceBack and getChangeLineType; the lane logic
	/// branches on Left and Right.
	/// </summary>
	private enum OperatDir
	{
		Left = 0,
		Right,
		Up,
	};
	
	/// <summary>
	/// Lifecycle of a run: None until CreateRole finishes, Race_Start during the intro camera,
	/// Race_Play while racing, Race_Finish after the finish trigger, and back to None in PlayEnd.
	/// </summary>
	private enum PlayStatus
	{
		None = 0,
		Race_Init,
		Race_Start,
		Race_Play,
		Race_Finish,
	}
	
	/// <summary>
	/// The three lanes, whose local X targets in SetPuppyTransform are -26, 0 and 26.
	/// </summary>
	private enum TrackType
	{
		LeftTrack = 0,
		CenterTrack,
		RightTrack,
	}
	
	/// <summary>
	/// Pairs the surface under the player with the surface one lane over, as worked out by
	/// getChangeLineType: Ground means no bridge hit, LowBridge is race_bridge_002 and Bridge is
	/// race_bridge_001.
	/// </summary>
	private enum ChangeLinType
	{
		GroundToGround = 0,
		GroundToLowBridge,
		GroundToBridge,
		LowBridgeToGround,
		LowBridgeToLowBridge,
		LowBridgeToBridge,
		BridgeToGround,
		BridgeToLowBridge,
		BridgeToBridge,
	};
	
	/// <summary>
	/// Number of AI puppies; ChangeThumbnail reads AI indexes 0 and 1 directly and has one
	/// thumbnail for each.
	/// </summary>
	private const int RoleNum = 2;
	/// <summary>
	/// UI distance a thumbnail travels between the start and the end of the track.
	/// </summary>
	private const float ThumbnailLengh = 400.0f;
	
	
	/// <summary>
	/// Bones needed per gift, with integer division: 95 bones in first place gives 95 / 30 = 3
	/// gifts, and 95 bones in any other place gives 95 / 50 = 1.
	/// </summary>
	private const int BoneUnit_Win = 30;
	private const int BoneUnit_Lost = 50;
	private const float Min_Speed = 0.0f;
	/// <summary>
	/// Starting value of mCurSpeed, and also the local Y height that Jump and SlowDown raise the
	/// character to.
	/// </summary>
	private const float Init_Speed = 30.0f;
	private const int CurveNum = 4;
	private const float CurveAngle = 1.0f;
	
	/// <summary>
	/// Yaw impulse in degrees applied on a lane change; HighJump also uses it as its jump height of
	/// 60.
	/// </summary>
	private const float mChangeLineRot = 60.0f;

	public GameObject mFireWorkPrefab;

	/// <summary>
	/// Read by PlayUpdate, AllowSceneTouch, the back button and the pause handlers, so setting it
	/// out of order changes what runs each frame.
	/// </summary>
	private PlayStatus mPlayStatus = GameRaceSceneManager.PlayStatus.None;
	private bool mPause = false;
	
	private Vector3 mOldMainCameraPos = Vector3.zero;
	private Vector3 mOldMainCameraAng = Vector3.zero;
	
	/// <summary>
	/// Race camera pose; the pose saved in mOldMainCameraPos and mOldMainCameraAng is put back in
	/// CleanContent.
	/// </summary>
	private Vector3 mCurMainCameraPos = new Vector3(0f, 40.0f, -100.0f);
	private Vector3 mCurMainCameraAng = new Vector3(15.0f, 0f, 0f);
	
	/// <summary>
	/// Target speed, eased toward mMaxSpeed; mRealSpeed is then eased toward it and is what
	/// actually moves the character.
	/// </summary>
	private float mCurSpeed = Init_Speed;
	private float mMaxSpeed = Max_Speed;
	private TrackType mCurTrackType = TrackType.CenterTrack;
	
	private Transform mCharacterRootTrans = null;
	private Transform mCharacterTrans = null;
	
	private GameData mData = null;
	private TallenorDressController mDressController = null;
	
	public string RaceLevelName =  string.Empty;
	public GameObject mPuppyPrefab;
	
	/// <summary>
	/// Forward distance per second added to the root Z. It is also passed to an AI that is bumped
	/// from behind and is halved or zeroed by obstacles.
	/// </summary>
	private float mRealSpeed;
	private float mIncreaseSpeed;
	private GameObject[] mCurRaceObstacleModels = null;
	private TallenorRoleIdleAnimationPlayer mCharacterAnimPlayer;
	private float mCurCharacterTransEulY = 0.0f;
	private float mCurCharacterRootTransEulY = 0.0f;

	/// <summary>
	/// Allows one lane change or jump per drag: it is cleared when a swipe acts and set again when
	/// the drag ends.
	/// </summary>
	private bool mIsCanDrag = false;
	private int mBoneNum = 0;
	private UILabel mPlayBoneNumObj;

	private GameObject mRacePauseObj;
	public GameObject mPopupRacePausePrefab;

	private GameObject mRaceReadyGOObj;
	public GameObject mPopupRaceReadyGOPrefab;

	private GameObject mPuppyThumbnailObj;
	private GameObject mAI1ThumbnailObj;
	private GameObject mAI2ThumbnailObj;
	private GameObject mPuppyOrderObj;
	/// <summary>
	/// Rank from 1 to 3, updated only in Race_Play, so the rank at the finish trigger is the one
	/// that decides the win. While it is still 0 it counts as a loss.
	/// </summary>
	private int mCurPuppyOrder;

	private GameObject mRaceFinishObj;
	public GameObject mPopupRaceFinishPrefab;
	
	
	private GameAIPlayerController[] mAIController;
	private RaceCurvedTool mRaceCurvedTool;
	/// <summary>
	/// Change in the track bend per unit of distance travelled; ChangeRaceCurved flips its sign
	/// when the bend passes ±1.
	/// </summary>
	private float mAddAngle;
	private float mCurRaceCurvedX;
	private CapsuleCollider mCharacterCapsuleCollider;
	private Rigidbody mCharacterRigidbody;
	private bool mIsLimitSpeed = false;
	private bool mIsJumping = false;
	private bool mIsSlowDown = false;
	private bool mIsOnBridge = false;
	private string mCurBridge = string.Empty;
	private Dictionary<GameAudioType, AudioClip> mRaceAudioClipDatas;
	public GameObject mCongratulationPrefab;
	/// <summary>
	/// Local X target of the character inside its root; BounceBack sets it briefly to a small
	/// offset and then back to 0.
	/// </summary>
	private float mCharacterPosX = 0.0f;
	private GameObject mSky;
	private GameObject mMaskObj;
	private GameObject mTopTipObj;
	private GameObject mBottomTipObj;
	private GameObject mLeftTipObj;
	private GameObject mRightTipObj;
	private TallenorSceneObjectShadow mShadow = null;
	/// <summary>
	/// Set by the tutorial obstacles, each of which stops the puppy until the matching swipe or
	/// press clears the flag.
	/// </summary>
	private bool mTutorial_01 = false;
	private bool mTutorial_02 = false;
	private bool mTutorial_03 = false;
	private bool mTutorial_04 = false;
	/// <summary>
	/// Root Y at the end of the previous frame, which isOnBridgeJump uses to lower the puppy
	/// gradually after it leaves a higher surface.
	/// </summary>
	private float mLastRootPosY = 0.0f;
	#region Properties

	/// <summary>
	/// Single live instance; Init destroys any later instance's component before this field can be
	/// overwritten.
	/// </summary>
	private static GameRaceSceneManager mSharedRaceController = null;

	public static GameRaceSceneManager SharedRaceController
	{
		get { return GameRaceSceneManager.mSharedRaceController; }
	}
	
	#endregion
	
	#region TallenorSceneManagerBase
	
	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		
		// Adds UI and Content so that the base class calls InitUI and InitContent, and their Clean
		// counterparts, for this scene.
		mOwnedSceneElementTypes |= TallenorSceneManagerBase.SceneElementType.UI | TallenorSceneManagerBase.SceneElementType.Content;
	}
	
	/// <summary>
	/// Takes over the shared character and dress controller, then loads the race level.
	/// CopyDressStartPrepared stays false until CreateRole has dressed both AI puppies.
	/// </summary>
	protected override void Init()
	{
		base.Init();
		
		if (GameRaceSceneManager.mSharedRaceController != null)
		{
			Destroy(this);
			return;
		}

		GameRaceSceneManager.mSharedRaceController = this;
		mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
		mCharacterTrans = mGameMainController.SceneCharacterTrans;
		mDressController = TallenorDressController.SharedController;
		mData = GameData.SharedData;

		mGameMainController.CopyDressStartPrepared = false;
		Application.LoadLevel(RaceLevelName);
	}
	
	protected override void Clean()
	{
		base.Clean();
	}
	
	protected override void InitContent()
	{
		base.InitContent();

		// Removes the character's audio source for the race; CleanContent removes any AudioSource
		// again on exit.
		if (mCharacterTrans.audio != null)
		{
			Destroy(mCharacterTrans.audio);
		}

		// Saves the camera pose before overwriting it so that CleanContent can restore it.
		mOldMainCameraPos = mMainCamera.transform.position;
		mMainCamera.transform.position = mCurMainCameraPos;
		mOldMainCameraAng = mMainCamera.transform.localEulerAngles;
		mMainCamera.transform.localEulerAngles = mCurMainCameraAng;
		mCharacterRootTrans.gameObject.SetActive(true);
		mCharacterTrans.gameObject.SetActive(true);
		mCharacterTrans.localPosition = Vector3.zero;
		mCharacterTrans.localEulerAngles = Vector3.zero;
		mDressController.UpdateStyleItems(true, true, true);
		mDressController.StopCharacterIdleAnimation(false);
		
		// The root collider is turned off and a trigger capsule is added to the character. The
		// Rigidbody is there because Unity reports trigger contacts only when a Rigidbody is
		// involved, and gravity is off so it does not pull the character down.
		mCharacterRootTrans.collider.enabled = false;
		mCharacterCapsuleCollider = mCharacterTrans.gameObject.AddComponent<CapsuleCollider>();
		mCharacterCapsuleCollider.center = new Vector3(0, 6, 0);
		mCharacterCapsuleCollider.isTrigger = true;
		mCharacterCapsuleCollider.radius = 12;
		mCharacterCapsuleCollider.height = 0;
		mCharacterRigidbody = mCharacterTrans.gameObject.AddComponent<Rigidbody>();
		mCharacterRigidbody.useGravity = false;
		
		mCharacterAnimPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
		// Allocated here so that CreateRole can fill it and CleanContent can null-check its
		// entries.
		mAIController = new GameAIPlayerController[RoleNum];

		mCharacterAnimPlayer.StopAnimation();
		mCharacterAnimPlayer.enabled = true;
		StartCoroutine(CreateRole());
		
			
		mGameMainController.IsEnterRace = true;
		// Takes 3 race tickets when the race is entered.
		GameTicketManger.Instance().AddTicket(GameItemId.Ticket_Race, -3);
		mMainCamera.nearClipPlane = 1f;
	}

	/// <summary>
	/// Builds each AI puppy in turn: a root with a trigger capsule and Rigidbody, a prefab instance
	/// as its child, and a GameAIPlayerController. The shared dress controller is pointed at each
	/// puppy, which is why each puppy's dress has to finish loading before the loop moves on.
	/// </summary>
	private IEnumerator CreateRole()
	{
		for (int i = 0; i < RoleNum; i++)
		{
			// i = 0 gives x = 26 (right lane) and i = 1 gives x = -26 (left lane).
			float tX = 26f - i * 52;
			GameObject tRootObj = new GameObject("AI_Puppy_Root_" + i);
			CapsuleCollider tCapCollider = tRootObj.AddComponent<CapsuleCollider>();
			tCapCollider.center = new Vector3(0, 6, 5);
			tCapCollider.isTrigger = true;
			tCapCollider.radius = 12;
			tCapCollider.height = 0;
			Rigidbody tRoleRigidbody = tRootObj.AddComponent<Rigidbody>();
			tRoleRigidbody.useGravity = false;
			
			GameObject tRoleObj = Instantiate(mPuppyPrefab) as GameObject;
			tRoleObj.name = "puppy " + i;		
			tRoleObj.transform.parent = tRootObj.transform;
			tRoleObj.transform.position = new Vector3(tX, 0, 0);
			
			GameAIPlayerController tAIPlayerController = tRootObj.AddComponent<GameAIPlayerController>();
			tAIPlayerController.init(tRoleObj);
			mAIController[i] = tAIPlayerController;
			mAIController[i].onTriggerPuppy += OnPuppyTriggerAI;
			
			mDressController.SetDressCharacter(mAIController[i].AIPlayer.transform, mData.CharacterRootBoneName);
			mDressController.PrepareRandomStyleItems(false);

			// Random index in [0, KittyBaseDress.Count). The switch maps 0 to 5 onto kitty 1 to 6;
			// any larger index keeps Kitty6.
			int tRan = UnityEngine.Random.Range(0, mData.KittyBaseDress.Count);
			GameKittyId tKittyId = GameKittyId.KittyId_Kitty6;
			switch(tRan)
			{
			case 0:
				tKittyId = GameKittyId.KittyId_Kitty1;
				break;
			case 1:
				tKittyId = GameKittyId.KittyId_Kitty2;
				break;
			case 2:
				tKittyId = GameKittyId.KittyId_Kitty3;
				break;
			case 3:
				tKittyId = GameKittyId.KittyId_Kitty4;
				break;
			case 4:
				tKittyId = GameKittyId.KittyId_Kitty5;
				break;
			case 5:
				tKittyId = GameKittyId.KittyId_Kitty6;
				break;
			}
			mDressController.PrepareDesignStyleItems(mData.KittyBaseDress[tKittyId]);
			
			// Yields until every queued style item is loaded, because UpdateStyleItems applies
			// only items that are ready.
			while (!mDressController.AllWillAddedStyleItemsIsReady)
			{
				yield return new WaitForEndOfFrame();
			}
			
			mDressController.UpdateStyleItems(false, true, true);
		}


		yield return new WaitForEndOfFrame();
		// Signals that the dress copy can start, then waits for the scene switch transition to
		// finish before touching objects in the race level.
		mGameMainController.CopyDressStartPrepared = true;

		while (!mGameMainController.SceneSwitchTransitionFinished)
		{
			yield return new WaitForEndOfFrame();
		}

		// Objects in the race level, such as the speedway and the sky, exist only after the level
		// load and the transition.
		mRaceCurvedTool = GameObject.FindWithTag("Race_SpeedWay").GetComponent<RaceCurvedTool>();
		// Points the shared dress controller back at the player after it was used for the AI
		// puppies.
		mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);
		mRaceCurvedTool.SetOffsetY(-1);
		// The bend changes by 0.0006153846 per unit of distance, so at 115 units per second the
		// offset moves by about 0.07 each second.
		mAddAngle = 0.0006153846f;
		for (int i = 0; i < RoleNum; i++)
		{
			float tX = 26f - i * 52;
			// Moves the AI under the speedway root so that it bends with the track; initDress
			// receives the tool's QOffset.
			mAIController[i].AIPlayer.transform.position = Vector3.zero;
			mAIController[i].transform.parent = mRaceCurvedTool.transform;
			mAIController[i].transform.position = new Vector3(tX, 0, 0);
			mAIController[i].initDress(mRaceCurvedTool.QOffset);
		}
		// Turns off the shadow's own updating; isOnBridgeJump sets the shadow's height by hand
		// each frame.
		mShadow = mCharacterTrans.GetComponentInChildren<TallenorSceneObjectShadow>();
		mShadow.NeedUpdate = false;
		mPlayStatus = GameRaceSceneManager.PlayStatus.Race_Start;
		StartCoroutine(StartRace());
	}
	
	/// <summary>
	/// Undoes InitContent: restores the shadow, camera, colliders and character, releases the AI
	/// puppies and their dresses, then unloads the race level by loading "Empty".
	/// </summary>
	protected override void CleanContent()
	{
		if (mShadow != null)
		{
			mShadow.NeedUpdate = true;
			mShadow.transform.localPosition = Vector3.zero;
		}

		mMainCamera.transform.position = mOldMainCameraPos;
		mMainCamera.transform.localEulerAngles = mOldMainCameraAng;
		
		if (mCharacterRootTrans != null)
		{
			mCharacterRootTrans.localPosition = Vector3.zero;
			mCharacterRootTrans.localEulerAngles = Vector3.zero;
			
			mCharacterRootTrans.gameObject.SetActive(false);
			mCharacterRootTrans.collider.enabled = true;
		}
		
		if (mCharacterTrans != null)
		{
			mCharacterTrans.localPosition = Vector3.zero;
			mCharacterTrans.localEulerAngles = Vector3.zero;
			
			mCharacterTrans.gameObject.SetActive(false);
		}
		
		if(mRaceReadyGOObj != null)
		{
			Destroy(mRaceReadyGOObj);
			mRaceReadyGOObj = null;
		}

		
		if (mCharacterCapsuleCollider != null)
		{
			Destroy(mCharacterCapsuleCollider);
		}
		
		if (mCharacterRigidbody != null)
		{
			Destroy(mCharacterRigidbody);
		}
		
		if (mDressController != null)
		{
			mDressController.StopCharacterIdleAnimation(true);
		}
		
		if (mAIController != null)
		{
			for (int i = 0; i < RoleNum; i++)
			{
				// An AI puppy not yet created when the scene is left has no entry.
				if (mAIController[i] == null) { continue; }
				// Stops each AI and unhooks its event before its dress is cleaned and its puppy
				// object destroyed.
				mAIController[i].endRace();
				mAIController[i].onTriggerPuppy -= OnPuppyTriggerAI;
				if (TallenorDressController.SharedController != null)
				{
					TallenorDressController.SharedController.CleanDressCharacter(mAIController[i].AIPlayer.transform);
				}
				Destroy(mAIController[i].AIPlayer);
			}
			
			mAIController = null;
		}
		
		if (mCharacterAnimPlayer != null)
		{
			mCharacterAnimPlayer.enabled = true;
		}
		
		if (mCharacterTrans.GetComponent<AudioSource>() != null)
		{
			Destroy(mCharacterTrans.GetComponent<AudioSource>());
		}
		mFireWorkPrefab = null;
		if (mData != null)
		{
			// Clears mFeedStarCount in GameData when the race scene closes.
			mData.mFeedStarCount = 0;
		}
		
		Application.LoadLevel("Empty");
		// Restores the near clip plane that InitContent raised to 1.
		mMainCamera.nearClipPlane = 0.01f;
		base.CleanContent();
	}
	
	/// <summary>
	/// Looks up the race UI by object name and tag, so renaming those objects in the level breaks
	/// this step. It also subscribes to buttons and to the static obstacle event.
	/// </summary>
	protected override void InitUI()
	{
		base.InitUI();
		
		mTopTipObj = GameObject.Find("TopTip - Obj");
		mBottomTipObj = GameObject.Find("BottomTip - Obj");
		mLeftTipObj = GameObject.Find("LeftTip - Obj");
		mRightTipObj = GameObject.Find("RightTip - Obj");
		mMaskObj = GameObject.Find("UI - Texture - Mask");
		mSky = GameObject.FindWithTag("Race_Sky");
		mRaceFinishObj = GameObject.Find("Popup - Obj - RaceFinish");
		
		mPuppyThumbnailObj = GameObject.Find("UI - Sprite - Puppy - Thumbnail");
		mAI1ThumbnailObj = GameObject.Find("UI - Sprite - AI1 - Thumbnail");
		mAI2ThumbnailObj = GameObject.Find("UI - Sprite - AI2 - Thumbnail");
		mPuppyOrderObj = GameObject.Find("UI - Sprite - Puppy - Order");
		mPuppyOrderObj.SetActive(false);
		
		mPlayBoneNumObj = GameObject.FindWithTag("Race_Play_BoneNum").GetComponent<UILabel>();
		mPlayBoneNumObj.text = mBoneNum.ToString();
		
		
		GameUISpriteIDButton[] tSpriteIdButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		
		foreach (GameUISpriteIDButton tSpriteIdButton in tSpriteIdButtons)
		{
			tSpriteIdButton.onWidgetClicked += OnSpriteButtonClicked;
			tSpriteIdButton.onWidgetPressed += OnSpriteButtonPressed;
		}

		// The event is static, so it holds this manager until CleanUI unsubscribes.
		GameRaceObstacle.onTriggerPuppy += OnPuppyTriggerObstacle;

		mMaskObj.SetActive(false);
		mRaceFinishObj.SetActive(false);
		
		mTopTipObj.SetActive(false);
		mBottomTipObj.SetActive(false);
		mLeftTipObj.SetActive(false);
		mRightTipObj.SetActive(false);
	}
	
	protected override void CleanUI()
	{
		if (mUiRootTrans != null)
		{
			GameUISpriteIDButton[] tSpriteIdButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
			
			foreach (GameUISpriteIDButton tSpriteIdButton in tSpriteIdButtons)
			{
				tSpriteIdButton.onWidgetClicked -= OnSpriteButtonClicked;
				tSpriteIdButton.onWidgetPressed -= OnSpriteButtonPressed;
			}
		}

		GameRaceObstacle.onTriggerPuppy -= OnPuppyTriggerObstacle;

		base.CleanUI();
	}
	
	protected override void PlayStart()
	{
		base.PlayStart();
		
		// The idle animation plays until StartRace switches to the run animation.
		StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Race_Idle));
	}
	
	protected override void PlayUpdate()
	{
		base.PlayUpdate();
		// Pressing Z plays the win animation in any play state.
		if(Input.GetKeyDown(KeyCode.Z))
		{
			StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Race_Win));
		}

		switch (mPlayStatus)
		{
		case PlayStatus.Race_Play:
			// Order per frame: move the puppy, bend the track, update the ranks and thumbnails,
			// then keep the sky level with the puppy.
			SetPuppyTransform();
			ChangeRaceCurved();
			ChangeThumbnail();
			mSky.transform.localPosition = new Vector3(mSky.transform.localPosition.x, mSky.transform.localPosition.y, mCharacterRootTrans.localPosition.z);
			break;
			
		// After the finish the puppy keeps running straight on with decaying speed. Lane and
		// bridge handling stop here, and showEndCamera drives the camera.
		case PlayStatus.Race_Finish:
			mCharacterTrans.animation["run"].speed = mRealSpeed / Normal_Speed;
			mCharacterRootTrans.localPosition += new Vector3(0.0f, 0.0f, mRealSpeed * Time.deltaTime);
			ChangeThumbnail();
			mSky.transform.localPosition = new Vector3(mSky.transform.localPosition.x, mSky.transform.localPosition.y, mCharacterRootTrans.localPosition.z);
			break;
		}
	}

	/// <summary>
	/// The range is checked before the step, so the offset can pass ±1 by one step before it
	/// reverses. At 1.0 with a step of +0.01 it reaches 1.01, and the next frame flips the sign and
	/// returns it to 1.0.
	/// </summary>
	private void ChangeRaceCurved()
	{
		if (mCurRaceCurvedX < -1f || mCurRaceCurvedX > 1f)
		{
			mAddAngle = -mAddAngle;
		}
		mCurRaceCurvedX += mAddAngle * (mRealSpeed * Time.deltaTime);
		mRaceCurvedTool.SetOffsetX(mCurRaceCurvedX);
	}

	/// <summary>
	/// Ranks the player by Z against the two AIs and places each thumbnail in proportion to its
	/// distance along the track.
	/// </summary>
	private void ChangeThumbnail()
	{
		if (!mPuppyOrderObj.activeSelf)
		{
			mPuppyOrderObj.SetActive(true);
		}

		// Index 0 is the player and indexes 1 and 2 are the AIs; the thumbnails below use the same
		// order.
		float[] tPosZs = new float[] { mCharacterRootTrans.localPosition.z, mAIController[0].transform.localPosition.z, mAIController[1].transform.localPosition.z };

		if (mPlayStatus == PlayStatus.Race_Play)
		{
			// If the player ties for the furthest Z, it ranks 1, because the maximum is checked
			// before the minimum.
			if (Mathf.Max(tPosZs) == tPosZs[0])
			{
				mCurPuppyOrder = 1;
			}
			else if (Mathf.Min(tPosZs) == tPosZs[0])
			{
				mCurPuppyOrder = 3;
			}
			else
			{
				mCurPuppyOrder = 2;
			}

			switch (mCurPuppyOrder)
			{
			case 1:
				mPuppyOrderObj.GetComponent<UISprite>().spriteName = "puppy_race_number_1";
				break;
			case 2:
				mPuppyOrderObj.GetComponent<UISprite>().spriteName = "puppy_race_number_2";
				break;
			case 3:
				mPuppyOrderObj.GetComponent<UISprite>().spriteName = "puppy_race_number_3";
				break;
			}
		}

		// Example: at z 1625 the thumbnail Y is 1625 / 6500 × 400 = 100.
		mPuppyThumbnailObj.transform.localPosition = new Vector3(mPuppyThumbnailObj.transform.localPosition.x, (tPosZs[0] / TrackLengh > 1f ? 1f : tPosZs[0] / TrackLengh) * ThumbnailLengh, mPuppyThumbnailObj.transform.localPosition.z);
		mAI1ThumbnailObj.transform.localPosition = new Vector3(mAI1ThumbnailObj.transform.localPosition.x, (tPosZs[1] / TrackLengh > 1f ? 1f : tPosZs[1] / TrackLengh) * ThumbnailLengh, mAI1ThumbnailObj.transform.localPosition.z);
		mAI2ThumbnailObj.transform.localPosition = new Vector3(mAI2ThumbnailObj.transform.localPosition.x, (tPosZs[2] / TrackLengh > 1f ? 1f : tPosZs[2] / TrackLengh) * ThumbnailLengh, mAI2ThumbnailObj.transform.localPosition.z);
	}
	
	protected override void PlayEnd()
	{
		mPlayStatus = GameRaceSceneManager.PlayStatus.None;
		
		base.PlayEnd();
	}
	
	/// <summary>
	/// Returns true on every path. After the base handler, the back button closes the finish popup
	/// (unless its gift count is being added), then closes an open pause popup, and otherwise opens
	/// the pause popup when the race has not finished.
	/// </summary>
	public override bool ProcessBackEvent()
	{
		Debug.LogWarning("ProcessBackEvent");
		if(base.ProcessBackEvent())
			return true;

		if (mPlayStatus == PlayStatus.Race_Finish && mRaceFinishObj.activeSelf && !mRaceFinishObj.GetComponent<GameUIRaceFinishePopup>().mIsAddGiftNum)
		{
			hideFinishPopup ();
			return true;
		}
		
		if (mRacePauseObj != null)
		{
			hidePausePopup (false);
			return true;
		}
		
		if (mPlayStatus != PlayStatus.Race_Finish)
		{
			showPausePopup ();
		}
		return true;
	}
	

	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		bool tResult = true;
		switch (pButton.ButtonId)
		{
		case GameButtonId.Common_Map:
		
			GameMainController.SharedController.WillSwitchNextScene(
				GameSceneId.Map);
			
			PlayEnd();
			break;
		case GameButtonId.Race_Pause:
			if (mPlayStatus != PlayStatus.Race_Finish)
			{
				showPausePopup ();
			}
			break;
		case GameButtonId.Race_Pause_Continue:
			hidePausePopup (false);
			break;
		case GameButtonId.Race_Pause_Map:
			hidePausePopup (true);
			break;
		case GameButtonId.Race_Pause_Close:
			hidePausePopup (false);
			break;
		case GameButtonId.Race_Finish_Close:
			// Both Close and OK leave for the map; the popup's gift count is credited once the
			// popup has shrunk.
			hideFinishPopup ();
			break;
		case GameButtonId.Race_Finish_OK:
			hideFinishPopup ();
			break;
		// Restarts the race at once when all content is obtained. Otherwise it logs the click and,
		// if the popup allows a reset, plays a reward video and restarts only when the video
		// reports success.
		case GameButtonId.Race_Finish_Reset:
			if(mData.IsAllContentsObtained())
			{
				GameMainController.SharedController.WillSwitchNextScene(
					GameSceneId.Race);
				PlayEnd();
			}
			else
			{
				GameUIRaceFinishePopup tFinishPopup = mRaceFinishObj.GetComponent<GameUIRaceFinishePopup>();
				if(!tFinishPopup.mIsCanReset)
				{
					Dictionary<string, string> tClickEvent = new Dictionary<string, string>();
					tClickEvent.Add(mData.mSceneName[GameSceneId.Race], "Race_Reset");
					TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Not_Available_Clicked",tClickEvent);
				}
				else
				{
					Dictionary<string, string> tClickEvent = new Dictionary<string, string>();
					tClickEvent.Add(mData.mSceneName[GameSceneId.Race], "Race_Reset");
					TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Available_Clicked",tClickEvent);
				
					StartCoroutine(TallenorAdRewardController.SharedController.PlayRewardVideo((bool pVideoResult) =>
					{
						if (pVideoResult)
						{
							GameMainController.SharedController.WillSwitchNextScene(
								GameSceneId.Race);
							
							PlayEnd();
						}
					}));
				}
			}
			break;
		default:
			tResult = false;
			break;
		}

		if (!tResult)
		{
			tResult = base.ProcessButtonClick(pButton);
		}

		return tResult;
	}

	/// <summary>
	/// Clears the pause and jump state, removes the pause popup, hides the finish popup and puts
	/// the root back at the origin.
	/// </summary>
	private void reset()
	{
		mPause = false;
		mIsJumping = false;
		mIsSlowDown = false;
		
		if (mRacePauseObj != null)
		{
			Destroy(mRacePauseObj);
			mRacePauseObj = null;
		}
		
		mRaceFinishObj.SetActive(false);
		mCharacterRootTrans.localPosition = Vector3.zero;
	}

	/// <summary>
	/// When the app comes back to the foreground mid-race, the pause popup opens.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (mPlayStatus == GameRaceSceneManager.PlayStatus.Race_Play && !paused)
		{
			showPausePopup();
		}
	}

	/// <summary>
	/// Shows the finish popup with the win flag, bones per gift, bone count and the gift count from
	/// integer division, then bounces it in from almost zero scale.
	/// </summary>
	private void showFinishPopup()
	{
		mMaskObj.SetActive(true);
		
		CCAudioPlayer.PlayAudio(GameAudioType.Race_ShowPopup);

		mRaceFinishObj.SetActive(true);
		GameUIRaceFinishePopup tPopup = mRaceFinishObj.GetComponent<GameUIRaceFinishePopup>();
		tPopup.onPlayAudio += PlayAddScoreAudio;

		int tUnit = 0;
		
		if (mCurPuppyOrder == 1)
		{
			tUnit = BoneUnit_Win;
		}
		else
		{
			tUnit = BoneUnit_Lost;
		}
		
		int tGiftNum = mBoneNum / tUnit;
		tPopup.setFinishPopup(mCurPuppyOrder == 1, tUnit, mBoneNum, tGiftNum);
		
		iTween.ScaleFrom(mRaceFinishObj, iTween.Hash("scale", Vector3.one*0.01f
		                                                    , "time", 1f
		                                                    , "easetype", iTween.EaseType.easeOutBounce));
	}
	
	private void hideFinishPopup()
	{		
		GameUIRaceFinishePopup tPopup = mRaceFinishObj.GetComponent<GameUIRaceFinishePopup>();
		// Unhooks the score sound before the popup shrinks away.
		tPopup.onPlayAudio -= PlayAddScoreAudio;
		
		// "HideFinishPopupComplete" is called by name when the shrink ends, and it always credits
		// the gifts and leaves for the map.
		iTween.ScaleTo(mRaceFinishObj, iTween.Hash("scale", Vector3.one*0.01f
		                                                  , "time", 0.5f
		                                                  , "easetype", iTween.EaseType.easeInBack
		                                                  , "oncomplete", "HideFinishPopupComplete"
		                                                  , "oncompletetarget",  gameObject));
	}
	
	private void HideFinishPopupComplete() 
	{
		// Adds the popup's mGifeNum, which may differ from the number computed in showFinishPopup.
		mData.GiftAdd(mRaceFinishObj.GetComponent<GameUIRaceFinishePopup>().mGifeNum);
		mMaskObj.SetActive(false);
		mRaceFinishObj.SetActive(false);
	
		GameMainController.SharedController.WillSwitchNextScene(
			GameSceneId.Map);
	
		PlayEnd();
	}

	/// <summary>
	/// pIsStart is true for the opening countdown and false for the countdown after a pause.
	/// </summary>
	private void showReadyGOPopup(bool pIsStart)
	{
		mRaceReadyGOObj = TallenorGlobalDefs.AddChild(GameMainController.SharedController.ScreenRootTrans.gameObject, mPopupRaceReadyGOPrefab);
		GameUIRaceReadyGO tPopup = mRaceReadyGOObj.GetComponent<GameUIRaceReadyGO>();
		tPopup.init ();
		tPopup.onReadyGoFinish += ReadyGOFinish;
		tPopup.onPlayAudio += PlayReadyGOAudio;
		tPopup.ShowReadyGO(pIsStart);
	}
	
	private void PlayReadyGOAudio(GameAudioType pAudioType)
	{
		CCAudioPlayer.PlayAudio(pAudioType);
	}
	
	private void PlayAddScoreAudio(GameAudioType pAudioType, bool pOneShot)
	{
		CCAudioPlayer.PlayAudio(pAudioType);
	}
	
	/// <summary>
	/// Unhooks and destroys the countdown. It brings time back only in Race_Play, which is the case
	/// on resume after a pause, where timeScale is still 0.
	/// </summary>
	private void ReadyGOFinish()
	{
		GameUIRaceReadyGO tPopup = mRaceReadyGOObj.GetComponent<GameUIRaceReadyGO>();
		tPopup.onReadyGoFinish -= ReadyGOFinish;
		tPopup.onPlayAudio -= PlayReadyGOAudio;
		if(mRaceReadyGOObj != null)
		{
			Destroy(mRaceReadyGOObj);
			mRaceReadyGOObj = null;
		}
		if(mPlayStatus == PlayStatus.Race_Play)
			Time.timeScale = 1.0f;
	}

	/// <summary>
	/// Does nothing while already paused. If a countdown is running mid-race it is stopped and
	/// destroyed, so that resuming creates a new one.
	/// </summary>
	private void showPausePopup()
	{
		
		if (mPause)
			return;

		if(mPlayStatus == PlayStatus.Race_Play && mRaceReadyGOObj != null)
		{
			GameUIRaceReadyGO tReadyGO = mRaceReadyGOObj.GetComponent<GameUIRaceReadyGO>();

			tReadyGO.StopReadyGO(false);
			Destroy(mRaceReadyGOObj);
			mRaceReadyGOObj = null;
		}

		mPause = true;

		CCAudioPlayer.PlayAudio(GameAudioType.Race_ShowPopup);
		mRacePauseObj = TallenorGlobalDefs.AddChild(GameMainController.SharedController.ScreenRootTrans.gameObject, mPopupRacePausePrefab);
		// The bounce ignores time scale because timeScale is set to 0 at the end of this method.
		iTween.ScaleFrom(mRacePauseObj, iTween.Hash("scale", Vector3.one*0.01f
		                                                    , "time", 1f
		                                                    , "easetype", iTween.EaseType.easeOutBounce
		                                                    , "ignoretimescale", true));

		GameUISpriteIDButton[] tSpriteIdButtons = mRacePauseObj.GetComponentsInChildren<GameUISpriteIDButton>();
		
		foreach (GameUISpriteIDButton tSpriteIdButton in tSpriteIdButtons)
		{
			tSpriteIdButton.onWidgetClicked += OnSpriteButtonClicked;
			tSpriteIdButton.onWidgetPressed += OnSpriteButtonPressed ;
		}
		if(mGameMainController != null)
		{
			mGameMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0.5f), 0.3f);
			// Turns on the screen mask's collider, which blocks touches behind the popup.
			mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		// Stops physics, WaitForSeconds waits and iTween tweens that do not ignore time scale.
		Time.timeScale = 0;
	}
	
	/// <summary>
	/// Shrinks the pause popup and then calls HidePausePopupComplete with pIsGoMap; the shrink must
	/// ignore time scale because time is still stopped.
	/// </summary>
	private void hidePausePopup(bool pIsGoMap)
	{
		iTween.ScaleTo(mRacePauseObj, iTween.Hash("scale", Vector3.one*0.01f
		                                                  , "time", 0.5f
		                                                  , "easetype", iTween.EaseType.easeInBack
		                                                  , "oncomplete", "HidePausePopupComplete"
		                                                  , "oncompletetarget",  gameObject
		                                                  , "oncompleteparams", pIsGoMap
		                                                  , "ignoretimescale", true));
	}
	
	private void HidePausePopupComplete(bool pIsGoMap) 
	{
		if (mRacePauseObj != null)
		{
			Destroy(mRacePauseObj);
			mRacePauseObj = null;
		}
		mPause = false;
		if(mGameMainController != null)
		{
			mGameMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0f), 0f);
			mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		if (pIsGoMap)
	    {
			if(mGameMainController != null)
			{
				mGameMainController.ScreenFadeMask(new Color(0f, 0f, 0f, 0f), 0f);
				mGameMainController.MainScreenMask.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
		
			Time.timeScale = 1;
			GameMainController.SharedController.WillSwitchNextScene(
				GameSceneId.Map);
			
			PlayEnd();
		}
		else
		{
			
			// In Race_Play, time stays stopped until the countdown's ReadyGOFinish sets it back to
			// 1.
			if(mPlayStatus == PlayStatus.Race_Play)
			{
				showReadyGOPopup(false);
			}
			else
			{
				Time.timeScale = 1;
			}
		}
	}

	#endregion

	#region TallenorSceneGestureManagerBase
	
	protected override bool AllowUITouch
	{
		get
		{
			//如果要限制UI操作条件，在这里修改（注意：UI操作事件是直接形成Gesture事件，不需要转化，所以要在Gesture事件之外单独过滤）
			return base.AllowUITouch;
		}
	}

	protected override void InitSceneGestureTypes()
	{
		base.InitSceneGestureTypes();
		
		// Turns on the tap, drag, down and up gestures that the press and drag handlers below rely
		// on.
		mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.Down | TallenorGestureType.Up;
	}

	protected override void InitSceneGestureMaps()
	{
		base.InitSceneGestureMaps();
		
		// Registers TwoFingerDrag as inferior to Pinch in mInferiorityGestureMaps.
		mInferiorityGestureMaps.Add(TallenorGestureType.Pinch, new TallenorGestureType[] { TallenorGestureType.TwoFingerDrag });
	}

	protected override bool AllowSceneTouch
	{
		get
		{
			// Touch on the scene is ignored outside Race_Play, so swipes during the intro or after
			// the finish do nothing.
			if (mPlayStatus!=PlayStatus.Race_Play)
				return false;

			//如果要限制主场景操作条件，在这里修改（注意：场景操作事件是直接形成Gesture事件，不需要转化，所以要在Gesture事件之外单独过滤）
			return base.AllowSceneTouch;
		}
	}
	
	/// <summary>
	/// A press clears the fourth tutorial, restores speed and stores that the first race is done.
	/// </summary>
	protected override bool ProcessScenePress(FingerDownEvent pDownEvent)
	{
		if (!AllowSceneTouch) return false;
		
		
		if (mTutorial_04)
		{
			mBottomTipObj.SetActive(false);
			mTutorial_04 = false;
			mIsLimitSpeed = false;
			mData.IsFristEnterRace = 0;
			mData.saveFristRace();
		}
		
		return true;
	}
	
	protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
	{
		if (!AllowSceneTouch) return false;
		
		if (base.ProcessSceneDragAfterBase(pDragGesture)) return true;
			
		switch (pDragGesture.Phase)
		{
			case ContinuousGesturePhase.Started:
			
				break;
			
			case ContinuousGesturePhase.Updated:
				{
					if (!mIsCanDrag) return true;
					
					// Offsets from the drag start: when |tX| > |tY| the swipe counts as
					// horizontal, and the sign of tX gives its side.
					float tX = (pDragGesture.Position.x - pDragGesture.StartPosition.x);
					float tY = (pDragGesture.Position.y - pDragGesture.StartPosition.y);
					float tDis = Mathf.Sqrt(Mathf.Pow(tX, 2) + Mathf.Pow(tY, 2));
					if(mTutorial_01)
					{
						float tDirY = (Mathf.Abs(tX) - Mathf.Abs(tY));
						// The first tutorial clears only on a left swipe, the second only on a
						// right swipe and the third only on an upward swipe.
						if(tDis > 0 && tDirY > 0 && tX < 0)
						{
							mLeftTipObj.SetActive(false);
							mTutorial_01 = false;
							mIsLimitSpeed = false;
							ChangeLine(OperatDir.Left);
							
						}
					}
					else if(mTutorial_02)
					{
						float tDirY = (Mathf.Abs(tX) - Mathf.Abs(tY));
						if(tDis > 0 && tDirY > 0 && tX > 0)
						{
							mRightTipObj.SetActive(false);
							mTutorial_02 = false;
							mIsLimitSpeed = false;
							ChangeLine(OperatDir.Right);
						}
					}
					else if(mTutorial_03)
					{
						float tDirY = (Mathf.Abs(tX) - Mathf.Abs(tY));
						if(tDis > 0 && tDirY < 0 && tY > 0)
						{
							mTopTipObj.SetActive(false);
							mTutorial_03 = false;
							mIsLimitSpeed = false;
							StartCoroutine(Jump ());
						}
					}
					else if(mTutorial_04)
					{
						break;
					}
					else
					{
						// During the first race, swipes made outside a tutorial step are ignored.
						if(mData.IsFristEnterRace == 1)
							break;
					if (tDis > 0)
					{
						// Takes the first movement of the drag and ignores the rest until
						// ContinuousGesturePhase.Ended sets the flag again.
						mIsCanDrag = false;
						float tDirY = (Mathf.Abs(tX) - Mathf.Abs(tY));
						if (tDirY > 0)
						{
							if (tX > 0)
							{
								switch(getChangeLineType(OperatDir.Right))
								{
								case ChangeLinType.GroundToGround:
								case ChangeLinType.LowBridgeToGround:
								case ChangeLinType.LowBridgeToLowBridge:
								case ChangeLinType.BridgeToGround:
								case ChangeLinType.BridgeToLowBridge:
								case ChangeLinType.BridgeToBridge:
									if(mData.IsFristEnterRace == 1)
										break;
									ChangeLine(OperatDir.Right);
									break;
								// Sideways onto the high bridge from the ground is blocked and
								// bounces back.
								case ChangeLinType.GroundToBridge:
									StartCoroutine(BounceBack(OperatDir.Right));
									break;
								case ChangeLinType.GroundToLowBridge:
								case ChangeLinType.LowBridgeToBridge:
									// Onto the low bridge, or from the low bridge up to the high
									// one, works only mid-jump with the character at least 0.3
									// above its root; otherwise it bounces back.
									if(mIsJumping && mCharacterTrans.localPosition.y >= 0.3f)
									{
										if(mData.IsFristEnterRace == 1)
											break;
										ChangeLine(OperatDir.Right);
									}
									else
										StartCoroutine(BounceBack(OperatDir.Right));
									break;
								}
							}
							else if (tX < 0)
							{
								// On left swipes, any case not listed, such as the low-bridge
								// ones, causes no movement.
								switch(getChangeLineType(OperatDir.Left))
								{
								case ChangeLinType.BridgeToLowBridge:
								
									break;
								case ChangeLinType.GroundToGround:
									ChangeLine(OperatDir.Left);
									break;
								case ChangeLinType.GroundToBridge:
									StartCoroutine(BounceBack(OperatDir.Left));
									break;
								case ChangeLinType.BridgeToGround:
									ChangeLine(OperatDir.Left);
									break;
								case ChangeLinType.BridgeToBridge:
									ChangeLine(OperatDir.Left);
									break;
								}
								
							}
						}
						else if (tY > 0)
						{
							// Vertical swipes jump only when upward; downward swipes do nothing.
							StartCoroutine(Jump ());
						}
					}
					}
					break;
				}
			case ContinuousGesturePhase.Ended:
				mIsCanDrag = true;
				break;
		}
		
		
		
		return true;
	}
	
	#endregion
	/// <summary>
	/// Plays the intro camera animation and keeps the main camera on its moving mount, looking at
	/// the focus point. After the animation it starts the run animation and the AIs and enters
	/// Race_Play.
	/// </summary>
	private IEnumerator StartRace()
	{
		Transform tCameraStartTrans = GameObject.FindWithTag("Race_CameraStart").transform;
		Transform tCameraStartPosTrans = GameObject.FindWithTag("Race_CameraStart_Pos").transform;
		Transform tCameraStartFocusTrans = GameObject.FindWithTag("Race_CameraStart_Focus").transform;

		tCameraStartTrans.animation.Play();
		yield return new WaitForEndOfFrame();
		
		// The countdown is shown one frame after the camera animation starts, and the two then run
		// together.
		showReadyGOPopup(true);
		
		while (tCameraStartTrans.animation.isPlaying)
		{
			mMainCamera.transform.position = tCameraStartPosTrans.position;
			mMainCamera.transform.LookAt(tCameraStartFocusTrans);
			
			yield return new WaitForEndOfFrame();
		}
		
		mCharacterTrans.animation["run"].speed = 1;
		StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Race_Run));
		mIsCanDrag = true;
		
		for (int i = 0; i < RoleNum; i++)
		{
			mAIController[i].startRace();
		}
		
		mPlayStatus = PlayStatus.Race_Play;
	}
	
	/// <summary>
	/// Sets the new lane and a yaw impulse that SetPuppyTransform eases off. A move past an edge
	/// lane keeps the lane but still plays the jump sound.
	/// </summary>
	private void ChangeLine(OperatDir pDire)
	{
		CCAudioPlayer.PlayAudio(GameAudioType.Race_Jump);
		switch (mCurTrackType)
		{
		case TrackType.LeftTrack:
			if (pDire == OperatDir.Right)
			{
				mCurCharacterRootTransEulY = mChangeLineRot;
				mCurTrackType = TrackType.CenterTrack;
			}
			break;
			
		case TrackType.CenterTrack:
			if (pDire == OperatDir.Left)
			{
				mCurCharacterRootTransEulY = -mChangeLineRot;
				mCurTrackType = TrackType.LeftTrack;
			}
			else if (pDire == OperatDir.Right)
			{
				mCurCharacterRootTransEulY = mChangeLineRot;
				mCurTrackType = TrackType.RightTrack;
			}
			break;
			
		case TrackType.RightTrack:
			if (pDire == OperatDir.Left)
			{
				mCurCharacterRootTransEulY = -mChangeLineRot;
				mCurTrackType = TrackType.CenterTrack;
			}
			break;
		}
	}

	private void setSpeed()
	{
		if (!mIsLimitSpeed)
		{
			// Mathf.Lerp clamps t to 1, so any frame with deltaTime ≥ 0.01 snaps straight to the
			// target. With deltaTime 0.005, t is 0.5, and mCurSpeed goes from 30 to 115 on the way
			// to 200.
			mCurSpeed = Mathf.Lerp(mCurSpeed,mMaxSpeed, Time.deltaTime * 100);
			mRealSpeed = Mathf.Lerp(mRealSpeed, mCurSpeed, Time.deltaTime * 100);
		}
	}

	/// <summary>
	/// Casts a vertical line through the root onto the Obstacle layer. It moves the root Y onto, or
	/// gradually down from, a bridge and places the shadow. It returns true only while jumping over
	/// a bridge.
	/// </summary>
	private bool isOnBridgeJump()
	{
		RaycastHit hitInfo;
		
		Vector3 tTop = new Vector3(mCharacterRootTrans.position.x, 800, mCharacterRootTrans.position.z);
		Vector3 tBottom = new Vector3(mCharacterRootTrans.position.x, -800, mCharacterRootTrans.position.z);
		Debug.DrawLine(tTop, tBottom, Color.red);
		
		if (Physics.Linecast(tTop, tBottom, out hitInfo, 1 << LayerMask.NameToLayer("Obstacle")))
		{
			if (hitInfo.transform.name == "race_bridge_001" || hitInfo.transform.name == "race_bridge_002")
			{
				mIsOnBridge = true;
				mCurBridge = hitInfo.transform.name;
				if(!mIsJumping)
				{
					// When more than 3 above the bridge surface and not jumping, the root drops by
					// 80 per second on the low bridge or 150 per second otherwise, and never below
					// 0. With deltaTime 0.02 that is 1.6 or 3 units per frame.
					if(mLastRootPosY - hitInfo.point.y  + 0.01f > 3)
					{
						float result = mLastRootPosY;
						if(mCurBridge == "race_bridge_002")
						{
							result = result -  80* Time.deltaTime > 0 ? result -  80 *Time.deltaTime : 0;
						}
						else
						{
							result = result -  150* Time.deltaTime > 0 ? result -  150 *Time.deltaTime : 0;
						}
						mCharacterRootTrans.localPosition = new Vector3(mCharacterRootTrans.localPosition.x, result, mCharacterRootTrans.localPosition.z);
					}
					else
					{
						mCharacterRootTrans.localPosition = new Vector3(mCharacterRootTrans.localPosition.x, hitInfo.point.y + 0.01f, mCharacterRootTrans.localPosition.z);
					}
				}
				else
				{
					
					// Mid-jump, the jump height is added to the root, and the root is lifted just
					// enough to keep the puppy above the bridge surface.
					if(mCharacterRootTrans.localPosition.y + mCharacterTrans.localPosition.y < hitInfo.point.y + 0.01f)
					{
						mCharacterRootTrans.localPosition = new Vector3(mCharacterRootTrans.localPosition.x, hitInfo.point.y + 0.01f - mCharacterTrans.localPosition.y, mCharacterRootTrans.localPosition.z);
					}
					else
					{
						mCharacterRootTrans.localPosition = new Vector3(mCharacterRootTrans.localPosition.x, mCharacterRootTrans.localPosition.y, mCharacterRootTrans.localPosition.z);
					}
					return true;
				}
				
				mShadow.transform.position = new Vector3(mShadow.transform.position.x, hitInfo.point.y +0.01f, mShadow.transform.position.z);
				return false;
			}
		}

		// Leaves bridge mode once the combined height is below 0.1; otherwise, when not jumping,
		// it keeps lowering the root at the speed set for the last bridge.
		if (mIsOnBridge && mCharacterRootTrans.localPosition.y + mCharacterTrans.localPosition.y < 0.1f)
		{
			mIsOnBridge = false;
		}
		else if (mIsOnBridge && mIsJumping)
		{
			mCharacterRootTrans.localPosition = new Vector3(mCharacterRootTrans.localPosition.x, mCharacterRootTrans.localPosition.y, mCharacterRootTrans.localPosition.z);
		}
		else
		{
			float result = mCharacterRootTrans.localPosition.y;
			if(mCurBridge == "race_bridge_002")
			{
				result = result -  80* Time.deltaTime > 0 ? result -  80 *Time.deltaTime : 0;
			}
			else
			{
				result = result -  150* Time.deltaTime > 0 ? result -  150 *Time.deltaTime : 0;
			}
			mCharacterRootTrans.localPosition = new Vector3(mCharacterRootTrans.localPosition.x, result, mCharacterRootTrans.localPosition.z);
		}
		mShadow.transform.position = new Vector3(mShadow.transform.position.x, 0, mShadow.transform.position.z);
		
		return false;
	}

	/// <summary>
	/// The first linecast reads the surface under the player, and the next ones read the lane 26 to
	/// the side. A bridge is told apart only by its object name, and the high bridge is checked
	/// before the low one.
	/// </summary>
	private ChangeLinType getChangeLineType(OperatDir pDir)
	{
		RaycastHit hitInfo;
		string tCharacterTrackType = string.Empty;
		
		Vector3 tStart = new Vector3(mCharacterRootTrans.position.x, mCharacterRootTrans.position.y - 100, mCharacterRootTrans.position.z);
		Vector3 tEnd = new Vector3(mCharacterRootTrans.position.x, mCharacterRootTrans.position.y + 100, mCharacterRootTrans.position.z);
		if (Physics.Linecast(tStart, tEnd, out hitInfo, 1 << LayerMask.NameToLayer("Obstacle")))
		{
			tCharacterTrackType = hitInfo.transform.name;
		}
		
		if (pDir == OperatDir.Left)
		{
			tStart = new Vector3(mCharacterRootTrans.position.x - 26, mCharacterRootTrans.position.y - 100, mCharacterRootTrans.position.z);
			tEnd = new Vector3(mCharacterRootTrans.position.x - 26, mCharacterRootTrans.position.y + 100, mCharacterRootTrans.position.z);
		}
		else if (pDir == OperatDir.Right)
		{
			tStart = new Vector3(mCharacterRootTrans.position.x + 26, mCharacterRootTrans.position.y - 100, mCharacterRootTrans.position.z);
			tEnd = new Vector3(mCharacterRootTrans.position.x + 26 , mCharacterRootTrans.position.y + 100, mCharacterRootTrans.position.z);
		}
		if (Physics.Linecast(tStart, tEnd, out hitInfo, 1 << LayerMask.NameToLayer("Obstacle")))
		{
			if (hitInfo.transform.name == "race_bridge_001")
			{
				if(tCharacterTrackType == "race_bridge_001")
					return ChangeLinType.BridgeToBridge;
				else if(tCharacterTrackType == "race_bridge_002")
					return ChangeLinType.LowBridgeToBridge;
				else
					return ChangeLinType.GroundToBridge;
			}
		}
		
		// This repeats the previous segment, so the same first hit decides whether the target lane
		// counts as the low bridge.
		if (Physics.Linecast(tStart, tEnd, out hitInfo, 1 << LayerMask.NameToLayer("Obstacle")))
		{
			if (hitInfo.transform.name == "race_bridge_002")
			{
				if(tCharacterTrackType == "race_bridge_001")
					return ChangeLinType.BridgeToLowBridge;
				else if(tCharacterTrackType == "race_bridge_002")
					return ChangeLinType.LowBridgeToLowBridge;
				else
					return ChangeLinType.GroundToLowBridge;
			}
		}
		
		if(tCharacterTrackType == "race_bridge_001")
			return ChangeLinType.BridgeToGround;
		else if(tCharacterTrackType == "race_bridge_002")
			return ChangeLinType.LowBridgeToGround;
		else
			return ChangeLinType.GroundToGround;
		
	}
	
	/// <summary>
	/// Advances the root by mRealSpeed, puts the camera 100 behind, and eases the lateral offset,
	/// yaw and lane X. It then records the root Y and updates the speed for the next frame.
	/// </summary>
	private void SetPuppyTransform()
	{
		mCharacterTrans.animation["run"].speed = mRealSpeed / Normal_Speed;
		mCharacterRootTrans.localPosition += new Vector3(0.0f, 0.0f, mRealSpeed * Time.deltaTime);
		
		if (isOnBridgeJump())
		{
			// The camera X is 0.75 × (40-unit pose X + root X), and the camera Y is the pose Y
			// plus the root height plus half the jump height.
			mMainCamera.transform.localPosition = new Vector3((mCurMainCameraPos.x + mCharacterRootTrans.localPosition.x) * 0.75f, mCurMainCameraPos.y + mCharacterRootTrans.localPosition.y + (mCharacterTrans.localPosition.y * 0.5f), 
			                                                   mCharacterRootTrans.localPosition.z - 100);
		}
		else
		{
			mMainCamera.transform.localPosition = new Vector3((mCurMainCameraPos.x + mCharacterRootTrans.localPosition.x) * 0.75f, mCurMainCameraPos.y + mCharacterRootTrans.localPosition.y + (mCharacterTrans.localPosition.y * 0.5f), 
			                                                   mCharacterRootTrans.localPosition.z - 100);
		}
		float tX = mCharacterTrans.localPosition.x;
		tX = Mathf.Lerp(tX, mCharacterPosX, Time.deltaTime * 10f);
		mCharacterTrans.localPosition = new Vector3(tX, mCharacterTrans.localPosition.y, mCharacterTrans.localPosition.z);

		// The yaw impulse decays toward 0 while the character's yaw follows it with a lag, which
		// gives a lean that fades out after a lane change.
		mCurCharacterRootTransEulY = Mathf.Lerp(mCurCharacterRootTransEulY, 0, Time.deltaTime * 10.0f);
		mCurCharacterTransEulY = Mathf.Lerp(mCurCharacterTransEulY, mCurCharacterRootTransEulY, Time.deltaTime * 10.0f);
		
		float tPosX = mCharacterRootTrans.localPosition.x;
	
		switch (mCurTrackType)
		{
		case TrackType.LeftTrack:
			// With deltaTime × 10 clamped to 1 as t, slow frames snap straight to the lane, and at
			// 60 fps each frame covers about a sixth of the remaining distance.
			tPosX = Mathf.Lerp(tPosX, -26.0f, Time.deltaTime * 10);
			break;
		case TrackType.CenterTrack:
			tPosX = Mathf.Lerp(tPosX, 0.0f, Time.deltaTime * 10);
			break;
		case TrackType.RightTrack:
			tPosX = Mathf.Lerp(tPosX, 26.0f, Time.deltaTime * 10);
			break;
		}
		
		
		mCharacterRootTrans.localPosition = new Vector3(tPosX, mCharacterRootTrans.localPosition.y, mCharacterRootTrans.localPosition.z);
		mCharacterTrans.localEulerAngles = new Vector3(0, mCurCharacterTransEulY, 0);
		
		
		
		// Has to be stored after this frame's bridge adjustment, because isOnBridgeJump compares
		// against it on the next frame.
		mLastRootPosY = mCharacterRootTrans.localPosition.y;
		setSpeed();
	}
	

	/// <summary>
	/// A blocked lane change: it stops mCurSpeed, nudges the character sideways and turns it 90°,
	/// then after 0.15 s centres it again. setSpeed brings the speed back up afterwards.
	/// </summary>
	private IEnumerator BounceBack(OperatDir pDire)
	{
		float tPosX = 0.35f;
		float tAngleY = mChangeLineRot;
		if (pDire == OperatDir.Left)
		{
			tPosX = -0.35f;
			tAngleY = -90;
		}
		else if (pDire == OperatDir.Right)
		{
			tPosX = 0.25f;
			tAngleY = 90;
		}
		
		mCurSpeed = 0.0f;
		mCharacterPosX = tPosX;
		mCurCharacterRootTransEulY = tAngleY;
		yield return new WaitForSeconds(0.15f);
		
		mCharacterPosX = 0.0f;
		
		mCurCharacterRootTransEulY = 0;
		yield return new WaitForSeconds(0.15f);
		
		
	}
	
	/// <summary>
	/// Ignored while another jump or a slowdown is running; it rises to Init_Speed in 0.3 s and
	/// lands in 0.3 s.
	/// </summary>
	private IEnumerator Jump()
	{
		if(mIsJumping)
			yield break;
		
		if(mIsSlowDown)
			yield break;

		mIsJumping = true;
		CCAudioPlayer.PlayAudio(GameAudioType.Race_Jump);
		StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Race_Jump));
		iTween.MoveTo(mCharacterTrans.gameObject , iTween.Hash("y", Init_Speed , "islocal" , true , "time" , 0.3f , "easetype" , iTween.EaseType.easeOutCubic));
		yield return new WaitForSeconds(0.3f);
		iTween.MoveTo(mCharacterTrans.gameObject , iTween.Hash("y", 0f , "islocal" , true , "time" , 0.3f , "easetype" , iTween.EaseType.easeInQuad));
		yield return new WaitForSeconds(0.3f);
		if(!mIsSlowDown)
			StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Race_Run));
		mIsJumping = false;
	}
	
	/// <summary>
	/// A mushroom jump: the same as Jump but to height 60, taking 0.5 s each way.
	/// </summary>
	private IEnumerator HighJump()
	{
		if(mIsJumping)
			yield break;
		
		if(mIsSlowDown)
			yield break;

		mIsJumping = true;
		CCAudioPlayer.PlayAudio(GameAudioType.Race_Jump);
		StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Race_Jump));
		iTween.MoveTo(mCharacterTrans.gameObject , iTween.Hash("y", mChangeLineRot , "islocal" , true , "time" , 0.5f , "easetype" , iTween.EaseType.easeOutCubic));
		yield return new WaitForSeconds(0.5f);
		iTween.MoveTo(mCharacterTrans.gameObject , iTween.Hash("y", 0f , "islocal" , true , "time" , 0.5f , "easetype" , iTween.EaseType.easeInQuad));
		yield return new WaitForSeconds(0.5f);
		if(!mIsSlowDown)
			StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Race_Run));
		mIsJumping = false;
	}
	
	/// <summary>
	/// On a hurdle hit, it halves the speed, hops, then tweens mRealSpeed to 0 over 2.6 s while the
	/// fall-over animation plays. The speed limit blocks setSpeed until it ends after 2.7 s.
	/// </summary>
	private IEnumerator SlowDown()
	{
		mIsSlowDown = true;
		mIsLimitSpeed = true;
		mCurSpeed = 0;
		mRealSpeed = mRealSpeed/2 ;
		StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Race_Jump));
		iTween.MoveTo(mCharacterTrans.gameObject , iTween.Hash("y", Init_Speed , "islocal" , true , "time" , 0.3f , "easetype" , iTween.EaseType.easeOutCubic));
		yield return new WaitForSeconds(0.3f);
		iTween.MoveTo(mCharacterTrans.gameObject , iTween.Hash("y", 0f , "islocal" , true , "time" , 0.3f , "easetype" , iTween.EaseType.easeInQuad));
		yield return new WaitForSeconds(0.3f);
		// The tween starts from mRealSpeed as it is at this point, 0.6 s after the halving.
		iTween.ValueTo(gameObject, iTween.Hash("from",mRealSpeed, "to", 0, "time", 2.6f, "onupdate", "CollideSpeedDown"));
		
				
		StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Race_Fallover));
		yield return new WaitForSeconds(2.7f);
				
		StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Race_Run));
		mIsLimitSpeed = false;
		mIsSlowDown = false;
	}
	
	/// <summary>
	/// Accepts tween values only while the speed is above zero, so once anything sets mRealSpeed to
	/// 0 the rest of the tween has no effect.
	/// </summary>
	private void CollideSpeedDown(float pValue)
	{
		if(mRealSpeed > 0)
		mRealSpeed = pValue;
	}
	
	/// <summary>
	/// Handles the static obstacle event: fish adds a bone, a hurdle slows the puppy once, a
	/// mushroom launches a high jump, the finish line ends the race, and each tutorial marker stops
	/// the puppy with its tip shown.
	/// </summary>
	private void OnPuppyTriggerObstacle(GameRaceObstacleId pObstacleId)
	{
		switch(pObstacleId)
		{
		case GameRaceObstacleId.Obstacle_Fish:
			CCAudioPlayer.PlayAudio(GameAudioType.Race_GetBone);
			mBoneNum++;
			mPlayBoneNumObj.text = mBoneNum.ToString() ;
			break;
		case GameRaceObstacleId.Obstacle_Hurdles:
			if(mIsSlowDown)
				break;
			CCAudioPlayer.PlayAudio(GameAudioType.Race_CollideObstacle);
			StartCoroutine(SlowDown ());
			break;
		case GameRaceObstacleId.Obstacle_Bridge:
			break;
		case GameRaceObstacleId.Obstacle_Mushroom:
			CCAudioPlayer.PlayAudio(GameAudioType.Race_MushroomObstacle);
			StartCoroutine(HighJump ());
			break;
		case GameRaceObstacleId.Obstacle_Finished:
			// Status changes before GameOverEffect, which freezes the rank that decides the
			// fireworks and the popup.
			mPlayStatus = PlayStatus.Race_Finish;
			StartCoroutine(GameOverEffect());
			break;
		case GameRaceObstacleId.Obstacle_Tutorial_01:
			mLeftTipObj.SetActive(true);
			mTutorial_01 = true;
			mIsLimitSpeed = true;
			mRealSpeed = 0;
			break;
		case GameRaceObstacleId.Obstacle_Tutorial_02:	
			mRightTipObj.SetActive(true);
			mTutorial_02 = true;
			mIsLimitSpeed = true;
			mRealSpeed = 0;
			break;
		case GameRaceObstacleId.Obstacle_Tutorial_03:
			mTopTipObj.SetActive(true);
			mTutorial_03 = true;
			mIsLimitSpeed = true;
			mRealSpeed = 0;
			break;
		case GameRaceObstacleId.Obstacle_Tutorial_04:
			mBottomTipObj.SetActive(true);
			mTutorial_04 = true;
			mIsLimitSpeed = true;
			mRealSpeed = 0;
			break;
		}
	}
	
	/// <summary>
	/// If the AI is ahead, the player stops dead; if the AI is behind, it receives the player's
	/// speed through AITriggerPuppy.
	/// </summary>
	private void OnPuppyTriggerAI(GameAIPlayerController pAI)
	{
		if(pAI.transform.localPosition.z > mCharacterRootTrans.localPosition.z)
		{
			mCurSpeed = 0;
			mRealSpeed = 0;
		}
		else
		{
			pAI.AITriggerPuppy(mRealSpeed);
		}
	}
	
	/// <summary>
	/// Creates the congratulation effect under "Anchor (Top)" on that anchor's layer.
	/// </summary>
	private void CreateCompletePaperEffectObjs()
	{
		Transform tParentTrans = GameObject.Find("Anchor (Top)").transform;
		
		GameObject tCongraEffect = Instantiate(mCongratulationPrefab) as GameObject;
		tCongraEffect.transform.parent = tParentTrans;
		tCongraEffect.transform.localPosition = Vector3.zero;
		tCongraEffect.transform.localEulerAngles = Vector3.zero;
		tCongraEffect.transform.localScale = Vector3.one;
		tCongraEffect.layer = tParentTrans.gameObject.layer;
		
	}
	
	/// <summary>
	/// Follows the end camera animation, offset by the player's root position so that the camera
	/// frames the puppy wherever it finished.
	/// </summary>
	private IEnumerator showEndCamera()
	{

		Transform tCameraEndTrans = GameObject.FindWithTag("Race_CameraEnd").transform;
		Transform tCameraEndPosTrans = GameObject.FindWithTag("Race_CameraEnd_Pos").transform;
		Transform tCameraEndFocusTrans = GameObject.FindWithTag("Race_CameraEnd_Focus").transform;

		tCameraEndTrans.animation.Play();
		yield return new WaitForEndOfFrame();
		
		while (tCameraEndTrans.animation.isPlaying)
		{
			mMainCamera.transform.position = new Vector3(tCameraEndPosTrans.position.x + mCharacterRootTrans.localPosition.x, tCameraEndPosTrans.position.y, tCameraEndPosTrans.position.z + mCharacterRootTrans.localPosition.z);
			mMainCamera.transform.LookAt(new Vector3(tCameraEndFocusTrans.position.x + mCharacterRootTrans.localPosition.x, tCameraEndFocusTrans.position.y, tCameraEndFocusTrans.position.z + mCharacterRootTrans.localPosition.z));
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Sets the speed target to 0 and tweens the speed down over 2 s. A first-place finish adds
	/// fireworks, the win animation, the congratulation effect and 3.5 s more before the finish
	/// popup.
	/// </summary>
	private IEnumerator GameOverEffect()
	{
		mMaxSpeed = 0;
		CCAudioPlayer.PlayAudio(GameAudioType.Race_Finished);
		mCurSpeed = 0;
		iTween.ValueTo(gameObject, iTween.Hash("from", mRealSpeed, "to", 0, "time", 2.0f, "onupdate", "CollideSpeedDown"));
		
		if (mCurPuppyOrder == 1)
		{
			GameObject tFireWorkParentObj = GameObject.Find("Anchor (Center)");
			GameObject tFireWorkObj = TallenorGlobalDefs.AddChild(tFireWorkParentObj, null, mFireWorkPrefab);
			tFireWorkObj.transform.localPosition = Vector3.up* 100;
			CCAudioPlayer.PlayAudio(GameAudioType.FireWork_Audio);
		}
		StartCoroutine(showEndCamera());
		
		yield return new WaitForSeconds(2.0f);
		
		
		if (mCurPuppyOrder == 1)
		{
			StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Race_Win));
			CreateCompletePaperEffectObjs();
			yield return new WaitForSeconds(3.5f);
		}
		else
		{
			StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Race_Idle));
		}
		
		showFinishPopup();
	}
}

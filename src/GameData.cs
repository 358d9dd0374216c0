/*
 * Holds the game's shared configuration and the player's saved progress behind one lazily created
 * instance reached through SharedData. Init builds the fixed tables (scene names and music,
 * character animations, dress categories, consumable items, store products, feed and bedroom
 * items, kitties) and then LoadRecord reads saved state from PlayerPrefs, so Init must run before
 * other members are used. Counts and unlock flags are stored under hashed keys as a value plus a
 * check value, the hash of EncryptionPrefix joined with the value. A load keeps the value only
 * when the two agree. Most setters write through to PlayerPrefs, and some also flush with
 * SaveRecord.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

using RenreRia.SceneManagement;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;


public class GameData
{
	/// <summary>
	/// Current layout version of the saved record. LoadRecord compares it with the stored version
	/// to set RecordVersionIsChanged and IsFristCheckNewVersion, and UpdateRecordVersion writes it
	/// back when the two differ.
	/// </summary>
	private const int RECORD_VERSION = 1;

	/// <summary>
	/// Single instance created on first access to SharedData. Construction alone leaves every table
	/// null until Init runs.
	/// </summary>
	private static GameData mSharedInstance;

	/// <summary>
	/// 1 means the race has not been entered yet. loadIsFristRace reads it from storage and uses 1
	/// when no key exists.
	/// </summary>
	private int mIsFristEnterRace = 1;
	private string mIsFristEnterRaceKey = "_IsFristEnterRace";

	/// <summary>
	/// Kept in memory only; this class never writes it to PlayerPrefs.
	/// </summary>
	public GameSceneId mGetTicketSceneId;

	//MARK: - VARIABLES_
	string mEncryptionPrefix;
	/// <summary>
	/// Per-scene process data created on demand by GetProcessData. It lives only in memory and
	/// starts empty on every launch.
	/// </summary>
	public Dictionary<GameSceneId, GameProcessData> DictStatusCount = new Dictionary<GameSceneId, GameProcessData>();

	/// <summary>
	/// Version read from storage by LoadRecrodVersion, or -1 when no record exists, which
	/// RecordIsNewInstalled reports as a new install. It is not updated after UpdateRecordVersion
	/// rewrites storage, so the change flags stay set for the rest of the session.
	/// </summary>
	private int mLoadedRecordVersion;
	/// <summary>
	/// LoadRecord sets this to whether the loaded version differs from RECORD_VERSION. Callers may
	/// clear it through IsFristCheckNewVersion, and each later LoadRecord sets it again.
	/// </summary>
	private bool mIsFirstCheckNewVersion = true;
	/// <summary>
	/// Appended to a plain key before hashing, to name the slot that holds that value's check hash.
	/// </summary>
	private string mVerificationSuffix = "_verification";
	/// <summary>
	/// Used unhashed, unlike the verified keys, and stores the record version as a plain int with
	/// no check value.
	/// </summary>
	private string mRecordVersionKey = "record_version";

	/// <summary>
	/// Kept in memory only and starts false on each launch.
	/// </summary>
	private bool mCanShowRetausPopup;

	//MARK:Invitation
	private int mInvitationRemainingTimes;
	/// <summary>
	/// Plain name that is hashed into the storage keys for the invitation count and its check
	/// value. The spelling must stay exactly as it is, or saved counts would be looked up under new
	/// keys.
	/// </summary>
	private string mInvitationRemainngTimesKey = "invitation_remaining_times";
	/// <summary>
	/// Shared by DailyRaceTicketSaveDate, DailyPresentSaveDate and DailyPresentIntervalDays, so
	/// both save methods write the same stored day.
	/// </summary>
	private string mDailyPresentLastDayKey = "daily_present_last_date";

	//MARK:SceneLimitation
	private Dictionary<GameSceneId, bool> mSceneAllowEnterLimitation;

	//MARK:SceneName
	public Dictionary<GameSceneId, string> mSceneName;

	/// <summary>
	/// Loaded from storage by LoadRemoveAdsState and only ever switched on by RemoveAds.
	/// </summary>
	private bool mAdsIsRemoved;
	private string mRemoveAdsStateKey = "remove_ads";

	//MARK:StoreProduct
	private List<TallenorStoreProductItemData> mStoreProductDatas;
	/// <summary>
	/// LoadRecord loads purchase status from this table just as it does from the visible list.
	/// InitStoreProductInfos only creates or clears it, so after Init it is empty.
	/// </summary>
	private Dictionary<GameStoreProductId, TallenorStoreProductItemData> mHiddenProductDatas;
	/// <summary>
	/// Music choices per music type. Each entry is an array so a type can hold several tracks, and
	/// BgMusicResourceName picks one of them at random.
	/// </summary>
	private Dictionary<GameBgMusicType, GameBgMusicContentInfo[]> mBgMusicResNamess;
	/// <summary>
	/// Music choices per scene, read by BgMusicResourceBySceneID; scenes without an entry get null.
	/// </summary>
	private Dictionary<GameSceneId, GameBgMusicContentInfo[]> mSceneBgMusicResNamess;

	//FaceType
	private GameSelectFaceType mFaceType;

	/// <summary>
	/// Prefix that MakeSceneAllowEnterKey joins with a scene id before hashing.
	/// </summary>
	private string mSceneAllowEnterKey = "scene_allow_enter_id";

	/// <summary>
	/// Public value kept in memory only; nothing in this class reads it.
	/// </summary>
	public float mInterstitialsFinishedTime;

	//first game.
	private int mFristOpenGame;

	/// <summary>
	/// Public flag kept in memory only; it resets to false on each launch.
	/// </summary>
	public bool mFristTutorialShowed;

	//MARK:GIFT_
	private int mGiftCount;
	/// <summary>
	/// Public count kept in memory only, unlike GiftCount, which is stored.
	/// </summary>
	public int mFeedStarCount;


	/// <summary>
	/// Unhashed keys for the session count and the total play time. Both values are stored without
	/// check values.
	/// </summary>
	string mSessionNumberKey = "session_number";
	string mGameDurationKey = "game_duration";

	int mSessionNumber;
	float mGameDuration;

	/// <summary>
	/// Setting the value writes it to PlayerPrefs and flushes at once. Reading returns the copy
	/// loaded by LoadRecord, which is 0 when nothing was saved.
	/// </summary>
	public int SessionNumber
	{
		get{ return mSessionNumber; }
		set
		{
			mSessionNumber = value;
			saveSessionNumber();
		}
	}

	void saveSessionNumber()
	{
		PlayerPrefs.SetInt( mSessionNumberKey, mSessionNumber );
		SaveRecord();
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so a first launch starts at 0.
	/// </summary>
	void loadSessionNumber()
	{
		mSessionNumber = PlayerPrefs.GetInt( mSessionNumberKey );
	}

	/// <summary>
	/// Same write-through pattern as SessionNumber, but stored as a float and read with a 0
	/// default.
	/// </summary>
	public float GameDuration
	{
		get{ return mGameDuration; }
		set
		{
			mGameDuration = value;
			saveGameDuration();
		}
	}

	void saveGameDuration()
	{
		PlayerPrefs.SetFloat( mGameDurationKey, mGameDuration );
		SaveRecord();
	}

	void loadGameDuration()
	{
		mGameDuration = PlayerPrefs.GetFloat( mGameDurationKey );
	}

	/// <summary>
	/// Creates the instance on first use without running Init. mEncryptionPrefix is set to empty
	/// here so that the first read of EncryptionPrefix fills it from the platform UUID.
	/// </summary>
	public static GameData SharedData
	{
		get
		{
			if ( mSharedInstance == null )
			{
				mSharedInstance = new GameData();
				mSharedInstance.mEncryptionPrefix = string.Empty;
			}
			return mSharedInstance;
		}
	}

	/// <summary>
	/// Stored inverted: 0 means first open. A missing key reads as 0 in LoadRecrodVersion, so a
	/// fresh install reports true until something sets this to false, which stores 1 and flushes.
	/// </summary>
	public bool IsFirstOpenGame
	{
		get
		{
			return mFristOpenGame == 0;
		}
		set
		{
			mFristOpenGame = value ? 0 : 1;
			PlayerPrefs.SetInt ( "isFristOpenGame", mFristOpenGame );
			SaveRecord();
		}
	}

	//MARK:_Gift_
	public int GiftCount
	{
		// Reads the Scene_Gift count from the consumable table on every call, so it also reflects
		// changes made through AddConsumeGiftCount.
		get
		{
			mGiftCount = GetConsumeRemainingCount(GameItemId.Scene_Gift );
			return mGiftCount;
		}
		set
		{
			// Goes through SaveCategoryCount, which clamps the value to 0 or more and stores it
			// with its check value without flushing.
			mGiftCount = SaveCategoryCount (GameItemId.Scene_Gift, value);
		}
	}

	public void GiftAdd(int count)
	{
		// Calls ActivitiesNumberCount once per unit. A positive count sends that many Gift_Earned
		// calls, and a negative count sends its absolute value as Gift_Used calls. Zero takes the
		// else branch but loops zero times, so nothing is sent.
		if (count > 0) {
			for (int i=0; i < count; ++i) {
				Dictionary<string, string> parameters = new Dictionary<string, string> ();
				parameters.Add ("Earned", "Earned");
				TallenorAdRewardController.SharedController.ActivitiesNumberCount ("Gift_Earned", parameters);
			}
		} else {
			for (int i=0; i<Mathf.Abs(count);++i) {
				Dictionary<string, string> parameters = new Dictionary<string, string> ();
				parameters.Add ("Click", "Click");
				TallenorAdRewardController.SharedController.ActivitiesNumberCount( "Gift_Used", parameters );
			}
		}
		// Reads the stored count through the getter, adds the change and writes it back through
		// the setter, so the clamp and the check value apply. For example, 2 gifts plus -3 gives
		// -1, which is saved as 0.
		mGiftCount = GiftCount + count;
		GiftCount = mGiftCount;
	}

	public GameSceneId InvitationAllowSceneId
	{
		// Always Park. IsSceneAllowEnter grants Park entry while invitations remain.
		get { return GameSceneId.Park; }
	}
		
	private string VerificationSuffix
	{
		get { return mVerificationSuffix; }
	}

	//MARK: - FUNCTIONS
	public void Init()
	{
		// Order matters here. The scene tables and character animations come first because
		// initItemsData reads the feed clips and InitDressConfigurationInfos reads the dress pose
		// data. InitDressUICategoryInfos must precede InitDressConfigurationInfos and
		// initKittyData, which index its table. InitConsumeCategory and InitStoreProductInfos
		// create the tables that LoadRecord fills, so LoadRecord runs last.
		InitSceneInfo();
		InitCharacerAniamtion();
		InitDressUICategoryInfos();
		InitDressConfigurationInfos();
		InitConsumeCategory();
		InitStoreProductInfos();		
		// initFeedItemsData reads animation fields through SharedData, so Init is expected to run
		// on the shared instance.
		initItemsData();
		initKittyData();
		LoadRecord();
	}

	public string EncryptionPrefix
	{
		get
		{
			// Fills the prefix lazily from the platform UUID when it is null or empty. Every check
			// value in this class includes it, so under a different UUID no saved check value
			// matches, and each verified value falls back as its loader describes.
			if (string.IsNullOrEmpty(mEncryptionPrefix))
			{
				mEncryptionPrefix = TallenorPlatformSpecialSettings.UUID;
			}
			return mEncryptionPrefix;
		}
	}

	void loadIsFristRace()
	{
		// HasKey is checked first so that a missing record keeps the value 1 instead of
		// PlayerPrefs' default of 0.
		if ( PlayerPrefs.HasKey( mIsFristEnterRaceKey ) )
		{
			mIsFristEnterRace = PlayerPrefs.GetInt( mIsFristEnterRaceKey );
		}
		else
		{
			mIsFristEnterRace = 1;
		}
	}

	/// <summary>
	/// Writes 0 to storage and flushes, but leaves mIsFristEnterRace unchanged. The in-memory value
	/// changes only through the IsFristEnterRace setter, which stores nothing.
	/// </summary>
	public void saveFristRace()
	{
		PlayerPrefs.SetInt( mIsFristEnterRaceKey, 0 );
		SaveRecord();
	}

	public int IsFristEnterRace
	{
		get
		{
			return mIsFristEnterRace;
		}
		set
		{
			mIsFristEnterRace = value;
		}
	}

	/// <summary>
	/// Reads every saved value into memory, so the tables it fills must already exist from Init.
	/// LoadConsumeCategoryRecord adds with Dictionary.Add, so calling LoadRecord a second time
	/// without InitConsumeCategory in between throws on duplicate keys.
	/// </summary>
	public void LoadRecord()
	{
		loadSessionNumber();
		loadGameDuration();

		// The version is read before UpdateRecordVersion so that the change flags describe the
		// record as it was found, not the one just written.
		LoadRecrodVersion();
		UpdateRecordVersion();

		InvitationLoadRemainingTimes();
		LoadRemoveAdsState();
		LoadKittyLimitation();
		LoadConsumeCategoryRecord();
		loadIsFristRace();

		// Each product loads its own purchase status, from both the visible list and the hidden
		// table.
		foreach (TallenorStoreProductItemData product in mStoreProductDatas)
		{
			product.LoadPurchaseStatus();
		}

		foreach ( TallenorStoreProductItemData product in mHiddenProductDatas.Values )
		{
			product.LoadPurchaseStatus();
		}
		// Recomputed on every load, which undoes any earlier clear made through
		// IsFristCheckNewVersion.
		mIsFirstCheckNewVersion = !(mLoadedRecordVersion == RECORD_VERSION);
	}

	public void SaveRecord()
	{
		// Flushes pending PlayerPrefs writes to disk. Several savers here write without flushing,
		// so their values reach disk at the next call to this method or any other
		// PlayerPrefs.Save.
		PlayerPrefs.Save();
	}

	public bool RecordVersionIsChanged
	{
		get
		{
			return !(mLoadedRecordVersion == RECORD_VERSION);
		}
	}
	public bool IsFristCheckNewVersion
	{
		get{ return mIsFirstCheckNewVersion; }
		set{ mIsFirstCheckNewVersion = value; }
	}

	public bool RecordIsNewInstalled
	{
		// True only when no version key existed at load, because LoadRecrodVersion stores -1 in
		// that case.
		get{ return mLoadedRecordVersion < 0; }
	}

	private void LoadRecrodVersion()
	{
		if (PlayerPrefs.HasKey(mRecordVersionKey))
		{
			mLoadedRecordVersion = PlayerPrefs.GetInt(mRecordVersionKey);
		}
		else
		{
			mLoadedRecordVersion = -1;
		}
		// Read here rather than in a loader of its own. A missing key reads as 0, which
		// IsFirstOpenGame treats as the first open.
		mFristOpenGame = PlayerPrefs.GetInt ( "isFristOpenGame" );
	}

	private void UpdateRecordVersion()
	{
		// Writes only when the stored version differs, so an existing record at version 1 is left
		// alone. A missing record (-1) or any other number is overwritten with RECORD_VERSION and
		// flushed.
		if (!RecordVersionIsChanged)
		{
			return;
		}
		PlayerPrefs.SetInt(mRecordVersionKey, RECORD_VERSION);
		SaveRecord();
	}

	//MARK:SceneInfo_
	private void InitSceneInfo()
	{
		// Builds the scene name and music tables; both are replaced with new dictionaries on every
		// call.
		InitSceneName ();
		InitSceneBgMusic ();
	}

	private void InitSceneName()
	{
		// Main maps to an empty string, while the other scenes map to display names. Add throws on
		// a duplicate id, so each scene may appear only once.
		mSceneName = new Dictionary<GameSceneId, string> ();
		mSceneName.Add (GameSceneId.Main, string.Empty);
		mSceneName.Add (GameSceneId.Dress, "DressUp Scene");
		mSceneName.Add (GameSceneId.Store, "Store Scene");
		mSceneName.Add (GameSceneId.Feed, "Feed Scene");
		mSceneName.Add (GameSceneId.Photo, "Photo Scene");
		mSceneName.Add (GameSceneId.Bedroom, "Bedroom Scene");
		mSceneName.Add (GameSceneId.Bathroom, "Bathroom Scene");
		mSceneName.Add (GameSceneId.Clinic, "Clinic Scene");
        mSceneName.Add(GameSceneId.Park, "Park Scene");
        mSceneName.Add(GameSceneId.Race, "Race Scene");
        mSceneName.Add(GameSceneId.Map, "Map Scene");
        mSceneName.Add(GameSceneId.Home, "Home Scene");
		mSceneName.Add (GameSceneId.Select, "Select Kitty Scene");
	}

	private void InitSceneBgMusic()
	{
		// Only Bedroom_Radio has a music type entry, so every other type gets null from
		// BgMusicResourceName.
		mBgMusicResNamess = new Dictionary<GameBgMusicType, GameBgMusicContentInfo[]> ();
		mBgMusicResNamess.Add ( GameBgMusicType.Bedroom_Radio, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("BGM_003", 1.0f) } );

		mSceneBgMusicResNamess = new Dictionary<GameSceneId, GameBgMusicContentInfo[]> ();
		// Main and Map share one track, Race has its own, and Bedroom uses the same track as the
		// Bedroom_Radio type, while the remaining scenes share another. Scenes that are not
		// listed, such as Store and Home, get null from BgMusicResourceBySceneID.
		mSceneBgMusicResNamess.Add ( GameSceneId.Main, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("BGM_001", 1.0f) } );
		mSceneBgMusicResNamess.Add ( GameSceneId.Map, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("BGM_001", 1.0f) } );
		mSceneBgMusicResNamess.Add ( GameSceneId.Photo, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("BGM_002", 1.0f) } );
		mSceneBgMusicResNamess.Add ( GameSceneId.Clinic, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("BGM_002", 1.0f) } );
		mSceneBgMusicResNamess.Add ( GameSceneId.Bathroom, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("BGM_002", 1.0f) } );
		mSceneBgMusicResNamess.Add ( GameSceneId.Feed, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("BGM_002", 1.0f) } );
		mSceneBgMusicResNamess.Add ( GameSceneId.Race, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("BGM_004", 1.0f) } );
		mSceneBgMusicResNamess.Add ( GameSceneId.Dress, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("BGM_002", 1.0f) } );
		mSceneBgMusicResNamess.Add ( GameSceneId.Bedroom, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("BGM_003", 1.0f) } );
		mSceneBgMusicResNamess.Add ( GameSceneId.Park, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("BGM_002", 1.0f) } );
        mSceneBgMusicResNamess.Add(GameSceneId.Select, new GameBgMusicContentInfo[] { new GameBgMusicContentInfo("BGM_002", 1.0f) });
    }

	public GameBgMusicContentInfo BgMusicResourceName( GameBgMusicType pMusicType )
	{
		// Returns null for an unknown type or an empty array, and the single element without a
		// random draw. Otherwise it picks uniformly. Random.Range with int bounds excludes the
		// upper bound, so three entries yield index 0, 1 or 2.
		if ( !mBgMusicResNamess.ContainsKey( pMusicType ) )
		{
			return null;
		}
		GameBgMusicContentInfo[] bgmusics = mBgMusicResNamess[pMusicType];
		if ( bgmusics == null || bgmusics.Length <= 0 )
		{
			return null;
		}
		if ( bgmusics.Length == 1 )
		{
			return bgmusics[0];
		}
		
		return bgmusics[ UnityEngine.Random.Range(0, bgmusics.Length) ];
	}

	public GameBgMusicContentInfo BgMusicResourceBySceneID( GameSceneId pSceneID )
	{
		// Same lookup and selection rules as BgMusicResourceName, keyed by scene instead of music
		// type.
		if ( !mSceneBgMusicResNamess.ContainsKey( pSceneID ) )
		{
			return null;
		}
		GameBgMusicContentInfo[] bgmusics = mSceneBgMusicResNamess[pSceneID];
		if ( bgmusics == null || bgmusics.Length <= 0 )
		{
			return null;
		}
		if ( bgmusics.Length == 1 )
		{
			return bgmusics[0];
		}
		
		return bgmusics[ UnityEngine.Random.Range(0, bgmusics.Length) ];
	}

	//MARK:RedCarpetConfiguration_
	public string RedCarpetCarRootBoneName
	{
		get { return "limo_002"; }
	}

	public string RedCarpetInitCameraFollowPath
	{
		get { return "camera_motion_1_CarEnter"; }
	}

	public string RedCarpetInitCameraFocusPath
	{
		get { return "camera_focus_1_CarEnter"; }
	}

	//MARK:Invitation_

	private void InvitationSaveRemainingTimes()
	{
		// Writes the count and its check value under two hashed keys. For a count of 3, the first
		// slot holds 3 and the second holds the hash of EncryptionPrefix followed by "3". It does
		// not flush.
		string key = mInvitationRemainngTimesKey.GetHashCode().ToString();
		PlayerPrefs.SetInt(key, mInvitationRemainingTimes);
		string key1 = (mInvitationRemainngTimesKey + VerificationSuffix).GetHashCode().ToString();
		int value1 = (EncryptionPrefix + mInvitationRemainingTimes.ToString()).GetHashCode();
		PlayerPrefs.SetInt(key1, value1);
	}

	private void InvitationLoadRemainingTimes()
	{
		// A missing count key means a new record, so the count starts at 0 and is written with its
		// check value at once.
		string key = mInvitationRemainngTimesKey.GetHashCode().ToString();
		if (!PlayerPrefs.HasKey(key))
		{
			mInvitationRemainingTimes = 0;
			InvitationSaveRemainingTimes();
			return;
		}
		int storeResult = PlayerPrefs.GetInt(key);
		string key1 = (mInvitationRemainngTimesKey + VerificationSuffix).GetHashCode().ToString();
		int value1 = (EncryptionPrefix + storeResult.ToString()).GetHashCode();
		int result1 = PlayerPrefs.GetInt(key1);
		// On a mismatch, the field keeps its previous value (0 on a fresh instance) instead of the
		// stored number.
		if (value1 == result1)
		{
			mInvitationRemainingTimes = storeResult;
		}
	}

	public bool InvitationTimesLimitationIsReleased
	{
		// int.MaxValue marks the limit as lifted. InvitationReleaseRemainingTimesLimitation sets
		// it, and InvitationAddRemainingTimes stops changing it from then on.
		get { return mInvitationRemainingTimes == int.MaxValue; }
	}

	public void InvitationReleaseRemainingTimesLimitation()
	{
		if (InvitationTimesLimitationIsReleased)
		{
			return;
		}
		mInvitationRemainingTimes = int.MaxValue;
		InvitationSaveRemainingTimes();
	}

	public bool InvitationHasRemainingTimes
	{
		get
		{
			if (InvitationTimesLimitationIsReleased)
			{
				return true;
			}
			// Without the lift, any positive count allows entry; 0 or a negative count does not.
			return mInvitationRemainingTimes > 0;
		}
	}

	public int InvitationRemainingTimes
	{
		get { return mInvitationRemainingTimes; }
	}

	public void InvitationAddRemainingTimes(int pTimes)
	{
		// Once the limit is lifted the count stays at int.MaxValue, which also keeps the addition
		// from overflowing. Otherwise the count grows by pTimes, for example 2 plus 3 gives 5, and
		// is saved without flushing. A negative pTimes lowers it with no floor.
		if (InvitationTimesLimitationIsReleased)
		{
			return;
		}
		mInvitationRemainingTimes += pTimes;
		InvitationSaveRemainingTimes();
	}
	public void DailyRaceTicketSaveDate()
	{
		// Writes today's date as text plus its check value on every call, while
		// DailyPresentSaveDate skips the write when today is already stored. The text follows the
		// current culture's short date pattern.
		string key = mDailyPresentLastDayKey.GetHashCode().ToString();
		string nowDay = DateTime.Today.ToShortDateString();
		PlayerPrefs.SetString(key, nowDay);
		string key1 = (mDailyPresentLastDayKey + VerificationSuffix).GetHashCode().ToString();
		string value1 = (EncryptionPrefix + nowDay).GetHashCode().ToString();
		PlayerPrefs.SetString(key1, value1);
	}

	public void DailyPresentSaveDate()
	{
		string key = mDailyPresentLastDayKey.GetHashCode().ToString();
		string localDay = PlayerPrefs.GetString(key);
		string nowDay = DateTime.Today.ToShortDateString();
		// Leaves storage untouched when the saved day already equals today, so repeated calls on
		// one day change nothing.
		if (localDay == nowDay)
		{
			return;
		}

		PlayerPrefs.SetString(key, nowDay);
		string key1 = (mDailyPresentLastDayKey + VerificationSuffix).GetHashCode().ToString();
		string value1 = (EncryptionPrefix + nowDay).GetHashCode().ToString();
		PlayerPrefs.SetString(key1, value1);
	}

	public int DailyPresentIntervalDays
	{
		get{
			// Gives the number of days since the saved day. It returns 1 when no day is saved, so
			// a first visit counts as a new day, and 0 when the text cannot be parsed or its check
			// value does not match. Otherwise it returns today minus the saved day: saved
			// yesterday gives 1, saved today gives 0.
			string key = mDailyPresentLastDayKey.GetHashCode().ToString();
			string localDay = PlayerPrefs.GetString(key);
			if (string.IsNullOrEmpty(localDay))
			{
				return 1;
			}

			DateTime dt;
			// TryParse uses the current culture, so it reads the saved text the same way
			// ToShortDateString wrote it only while the culture stays the same.
			if (!DateTime.TryParse(localDay, out dt))
			{
				return 0;
			}

			string key1 = (mDailyPresentLastDayKey + VerificationSuffix).GetHashCode().ToString();
			string value1 = (EncryptionPrefix + localDay).GetHashCode().ToString();
			string result1 = PlayerPrefs.GetString(key1);
			if (value1 != result1)
			{
				return 0;
			}

			// A saved day later than today, for example after a clock change, yields a negative
			// count.
			return (DateTime.Today - dt).Days;
		}
	}

	//MARK:SceneLimitation_

	public bool IsSceneAllowEnter(GameSceneId pSceneId)
	{
		// Park is open while invitations remain, even if its purchase lock is still set; otherwise
		// the lock table decides.
		if (pSceneId == GameSceneId.Park && InvitationHasRemainingTimes)
		{
			return true;
		}
		return IsSceneReleasedAllowEnter(pSceneId);
	}

	public bool IsSceneReleasedAllowEnter(GameSceneId pSceneId)
	{
		// Scenes not listed in the table, such as Main or Dress, are always open. Listed scenes
		// start locked from InitStoreProductInfos.
		if (mSceneAllowEnterLimitation.ContainsKey(pSceneId))
		{
			return mSceneAllowEnterLimitation[pSceneId];
		}
		return true;
	}

	public void ReleaseSceneAllowEnter(GameSceneId[] pSceneIds, bool pAllowEnter)
	{
		// Sets and saves each scene's flag without flushing. Any call that includes Park also
		// lifts the invitation limit, whatever pAllowEnter is, so InvitationHasRemainingTimes
		// stays true from then on.
		foreach (GameSceneId sceneId in pSceneIds)
		{
			mSceneAllowEnterLimitation[sceneId] = pAllowEnter;

			if (sceneId == GameSceneId.Park)
			{
				InvitationReleaseRemainingTimesLimitation();
			}
			SaveSceneLimitation(sceneId, pAllowEnter);
		}		
	}

	private void LoadSceneLimitation()
	{

		// The keys are copied first because the loop writes to the same dictionary, and setting
		// values while enumerating its Keys can invalidate the enumerator.
		List<GameSceneId> sceneIds = new List<GameSceneId>();
		sceneIds.AddRange(mSceneAllowEnterLimitation.Keys);

		foreach (GameSceneId sceneId in sceneIds)
		{
			string key = MakeSceneAllowEnterKey(sceneId);
			if (!PlayerPrefs.HasKey(key))
			{
				continue;
			}
			int storeResult = PlayerPrefs.GetInt(key);
			// A stored 0 is skipped, so loading can only open a scene, never close one. A verified
			// 1 sets the flag to true.
			if (storeResult == 0)
			{
				continue;
			}
			string key1 = (key + VerificationSuffix).GetHashCode().ToString();
			int value1 = (EncryptionPrefix + storeResult.ToString()).GetHashCode();
			int result1 = PlayerPrefs.GetInt(key1);
			if (value1 == result1)
			{
				mSceneAllowEnterLimitation[sceneId] = true;
			}
		}
	}

	private void SaveSceneLimitation(GameSceneId pSceneId, bool pAllowEnter)
	{
		// Stores 1 or 0 under the hashed scene key, and the check hash under that key plus the
		// suffix, hashed again. LoadSceneLimitation reads the same pair of keys.
		string key = MakeSceneAllowEnterKey(pSceneId);
		int storeResult = pAllowEnter ? 1 : 0;
		PlayerPrefs.SetInt(key, storeResult);
		string key1 = (key + VerificationSuffix).GetHashCode().ToString();
		int value1 = (EncryptionPrefix + storeResult.ToString()).GetHashCode();
		PlayerPrefs.SetInt(key1, value1);
	}

	private string MakeSceneAllowEnterKey(GameSceneId pSceneId)
	{
		// Builds text made of the prefix, an underscore and the enum name, for example
		// scene_allow_enter_id_Park, then returns its hash code as a string.
		string key = string.Format("{0}_{1}", mSceneAllowEnterKey, pSceneId);
		return key.GetHashCode().ToString();
	}

	public bool AdsIsRemoved
	{
		get
		{
			return mAdsIsRemoved;
		}		
	}	

	public void RemoveAds()
	{
		// One-way switch: once set, repeated calls return at once, and nothing here sets it back
		// to false. The saved state is not flushed.
		if (mAdsIsRemoved)
		{
			return;
		}
		mAdsIsRemoved = true;
		SaveRemoveAdsState(true);
	}

	private void SaveRemoveAdsState(bool pRemoveAds)
	{
		// Uses the same value-plus-check layout as the other verified flags, under keys derived
		// from remove_ads.
		string key = mRemoveAdsStateKey.GetHashCode().ToString();
		int storeResult = pRemoveAds ? 1 : 0;
		PlayerPrefs.SetInt(key, storeResult);
		string key1 = (mRemoveAdsStateKey + VerificationSuffix).GetHashCode().ToString();
		int value1 = (EncryptionPrefix + storeResult.ToString()).GetHashCode();
		PlayerPrefs.SetInt(key1, value1);
	}

	private void LoadRemoveAdsState()
	{
		// Starts false, so a missing key or a failed check leaves ads enabled; only a verified 1
		// turns the flag on.
		mAdsIsRemoved = false;
		string key = mRemoveAdsStateKey.GetHashCode().ToString();
		if (!PlayerPrefs.HasKey(key))
		{
			return;
		}
		int storeResult = PlayerPrefs.GetInt(key);
		string key1 = (mRemoveAdsStateKey + VerificationSuffix).GetHashCode().ToString();
		int value1 = (EncryptionPrefix + storeResult.ToString()).GetHashCode();
		int result1 = PlayerPrefs.GetInt(key1);
		if (value1 == result1)
		{
			mAdsIsRemoved = storeResult == 1;
		}
	}

	//MARK:StoreProduct
	private void InitStoreProductInfos()
	{
		// Resets the table of locked scenes so that Photo, Clinic, Park and Bathroom start closed.
		// Clearing instead of recreating keeps the same dictionary object when Init runs again.
		if (mSceneAllowEnterLimitation == null)
		{
			mSceneAllowEnterLimitation = new Dictionary<GameSceneId, bool>();
		}
		else
		{
			mSceneAllowEnterLimitation.Clear();
		}
		mSceneAllowEnterLimitation.Add(GameSceneId.Photo, false);
		mSceneAllowEnterLimitation.Add(GameSceneId.Clinic, false);
		mSceneAllowEnterLimitation.Add(GameSceneId.Park, false);
		mSceneAllowEnterLimitation.Add(GameSceneId.Bathroom, false);

		// Builds the kitty lock table here as well, because LoadRecord's LoadKittyLimitation walks
		// the list that this call creates.
		initKittyStore();
		//MARK:StoreProductData.
		GamePluginManager pluginManager = GamePluginManager.ShareManager;
		TallenorStoreProductItemData productData = null;

		if (mStoreProductDatas == null)
		{
			mStoreProductDatas = new List<TallenorStoreProductItemData>();
		}
		else
		{
			mStoreProductDatas.Clear();
		}

		if (mHiddenProductDatas == null)
		{
			mHiddenProductDatas = new Dictionary<GameStoreProductId, TallenorStoreProductItemData>();
		}
		else
		{
			mHiddenProductDatas.Clear();
		}

		// Seven dress model packs granted by both the Full_Version and Food_Dress_Bedroom
		// products. InitDressConfigurationInfos configures the same names, so the two lists must
		// stay in step.
		string[] pModelPacks = new string[]
		{
			"model_choker_002",
			"model_dress_002",
			"model_glass_002",
			"model_headgear_002",
			"model_ornaments_002",
			"model_shoes_002",
			"model_suit_002",
		};

		// Full_Version bundles every content kind: the model packs, the invitation lift, all four
		// locked scenes, ad removal, the consumable and park releases, and the kitty unlock. Its
		// bundle id comes from the plugin manager, like every other product here.
		productData = new TallenorStoreProductItemData(EncryptionPrefix,
													 pluginManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All),
													 "txt_store_product_title_01",
													 new TallenorUISpriteButtonData("kitty_store_btn_allversion",
													 string.Empty),
													 string.Empty,
													 new TallenorStoreProductItemContentBaseData[] { 
														 new GameStoreProductItemContentDressModelPackData( pModelPacks ),
														 new GameStoreProductItemContentInvitationLimitationData(),
														 new GameStoreProductItemContentSceneLimitationData(
															 new GameSceneId[] { GameSceneId.Park, 
															 GameSceneId.Bathroom, 
															 GameSceneId.Photo, 
															 GameSceneId.Clinic } ),
														 new GameStoreProductItemContentRemoveAdsData(),
														 new GameStoreProductItemConsumeCategoryData(),
														 new GameStoreProductItemConsumeParkData(),
														 new GameStoreProductItemPuppyData()
													 });
		productData.Name = "Full_Version";
		mStoreProductDatas.Add(productData);

		// This is the only product built as GameStoreProductItemData, which takes one extra text
		// key after the contents.
		productData = new GameStoreProductItemData(EncryptionPrefix,
													 pluginManager.StoreProductBundleIdentifier(GameStoreProductId.RemoveAds),
													 "txt_store_remove_ads",
													 new TallenorUISpriteButtonData("kitty_store_btn_noads_bar",
													 string.Empty),
													 string.Empty,
													 new TallenorStoreProductItemContentBaseData[] { 
														 new GameStoreProductItemContentRemoveAdsData()
													 },
													 "txt_store_no_ads");
		productData.Name = "Remove_Ads";
		mStoreProductDatas.Add(productData);

		productData = new TallenorStoreProductItemData(EncryptionPrefix,
													 pluginManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Clinic),
													 "txt_store_product_title_02",
													 new TallenorUISpriteButtonData("kitty_store_btn_clinic",
													 string.Empty),
													 string.Empty,
													 new TallenorStoreProductItemContentBaseData[] { 
														 new GameStoreProductItemContentSceneLimitationData(
															 new GameSceneId[] { GameSceneId.Clinic } )
													 } );
		productData.Name = "Clinic";
		mStoreProductDatas.Add(productData);

		// Park pairs its scene unlock with the park consumable release.
		productData = new TallenorStoreProductItemData(EncryptionPrefix,
													 pluginManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Park),
													 "txt_store_product_title_03",
													 new TallenorUISpriteButtonData("kitty_store_btn_park",
													 string.Empty),
													 string.Empty,
													 new TallenorStoreProductItemContentBaseData[] { 
														 new GameStoreProductItemConsumeParkData(),
														 new GameStoreProductItemContentSceneLimitationData(
															 new GameSceneId[] { GameSceneId.Park } )
													 } );
		productData.Name = "Park";

		mStoreProductDatas.Add(productData);

		productData = new TallenorStoreProductItemData(EncryptionPrefix,
													 pluginManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Bath),
													 "txt_store_product_title_04",
													 new TallenorUISpriteButtonData("kitty_store_btn_bath",
													 string.Empty),
													 string.Empty,
													 new TallenorStoreProductItemContentBaseData[] { 
														 new GameStoreProductItemContentSceneLimitationData(
															 new GameSceneId[] { GameSceneId.Bathroom } )
													 } );
		productData.Name = "Bathroom"; 
        mStoreProductDatas.Add(productData);

		productData = new TallenorStoreProductItemData(EncryptionPrefix,
													 pluginManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Photo),
													 "txt_store_product_title_05",
													 new TallenorUISpriteButtonData("kitty_store_btn_photobooth",
													 string.Empty),
													 string.Empty,
													 new TallenorStoreProductItemContentBaseData[] { 
														 new GameStoreProductItemContentSceneLimitationData(
															 new GameSceneId[] { GameSceneId.Photo }
														) 
													 } );
		productData.Name = "Photobooth";
		mStoreProductDatas.Add(productData);

		// Food_Dress_Bedroom combines the consumable release with the same model packs as
		// Full_Version.
		productData = new TallenorStoreProductItemData(EncryptionPrefix,
			pluginManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Food_Dresses),
			"txt_store_product_title_06",
			new TallenorUISpriteButtonData("kitty_store_btn_food",
				string.Empty),
			string.Empty,
			new TallenorStoreProductItemContentBaseData[] { 
			new GameStoreProductItemConsumeCategoryData(),
			new GameStoreProductItemContentDressModelPackData( pModelPacks )						
		} );
		productData.Name = "Food_Dress_Bedroom";
		mStoreProductDatas.Add(productData);
					 

		// Named Kitty; its only content is a GameStoreProductItemPuppyData object.
		productData = new TallenorStoreProductItemData(EncryptionPrefix,
													 pluginManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_Kittys),
													 "txt_store_product_title_07",
													 new TallenorUISpriteButtonData("kitty_store_btn_kittyall",
													 string.Empty),
													 string.Empty,
													 new TallenorStoreProductItemContentBaseData[] { 
														new GameStoreProductItemPuppyData()
													 } );
		productData.Name = "Kitty";
		mStoreProductDatas.Add(productData);
	}

	public List<TallenorStoreProductItemData> StoreProductDatas
	{
		get { return mStoreProductDatas; }
	}

	public bool IsAllContentsObtained()
	{
		// Finds the Unlock_All product by bundle id and reports whether its contents are obtained.
		// Returns false when no product has that id.
		string pBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.Unlock_All);
		foreach (TallenorStoreProductItemData product in mStoreProductDatas)
		{
			if (product.BundleId == pBundleId)
			{
				return product.IsContentsObtained;
			}
		}
		return false;
	}

	public void PurchaseStoreProduct(string pProductBundleId)
	{
		// Buys only the first product whose bundle id matches, then flushes. An unknown id does
		// nothing, and hidden products are not searched.
		foreach (TallenorStoreProductItemData product in mStoreProductDatas)
		{
			if (product.BundleId == pProductBundleId)
			{
				product.Purchase();
				SaveRecord();
				break;
			}
		}
	}

	//MARK:Character
	public string CharacterRootBoneName
	{
		get
		{
			return "kitty";
		}
	}

	//MARK:GestureIconUsed_
	public void GestureIconUsed(GameSceneId pSceneId, TallenorGestureType pGestureType)
	{
		// Uses an unhashed key made of the scene and gesture names joined by an underscore, with
		// no check value. GestureIconIsUsed reads the same key, and a missing key reads as 0,
		// meaning unused.
		PlayerPrefs.SetInt(pSceneId + "_" + pGestureType, 1);
	}

	public bool GestureIconIsUsed(GameSceneId pSceneId, TallenorGestureType pGestureType)
	{
		return PlayerPrefs.GetInt(pSceneId + "_" + pGestureType) != 0;
	}

	public GameSelectFaceType SelectedFaceType
	{
		get
		{
			// None means not loaded yet. The saved value is read once, with Face1 as the default when
			// no record exists.
			if (mFaceType == GameSelectFaceType.None)
			{
				mFaceType = (GameSelectFaceType)PlayerPrefs.GetInt ( "GameSelectFaceType", (int)GameSelectFaceType.Face1 );
			}
			return mFaceType;
		}
		set
		{
			// Saves and flushes at once. If None is stored, the getter keeps reading storage on
			// every call, because None marks an unloaded value.
			mFaceType = value;
			PlayerPrefs.SetInt ( "GameSelectFaceType", (int)value );
			PlayerPrefs.Save ();
		}
	}

	// Status Item Counts

	public GameProcessData GetProcessData( GameSceneId ID )
	{
		// Creates and stores an empty GameProcessData the first time a scene is asked for, so
		// lookups never return null. SetStatusCount and GetStatusCount share that object.
		GameProcessData setGameProData;
		
		if (!DictStatusCount.ContainsKey(ID))
		{
			setGameProData = new GameProcessData();
			DictStatusCount.Add(ID, setGameProData);
		}
		else
		{
			setGameProData = DictStatusCount[ID];
		}
		return setGameProData;
	}
	
	public void SetStatusCount(GameSceneId ID, int Count)
	{
		GameProcessData setGameProData = GetProcessData( ID );
		setGameProData.StatusValues = Count;
	}
	
	public int GetStatusCount(GameSceneId ID)
	{
		GameProcessData setGameProData = GetProcessData( ID );
		return setGameProData.StatusValues;
	}

	public Color ChangeColorToColor(Color pColor)
	{
		// Channels above 1 are taken as 0 to 255 values and divided by 255, so 128 becomes about
		// 0.502. Values of 1 or less pass through unchanged.
		return new Color ()
		{
			r = pColor.r <= 1 ? pColor.r : pColor.r/255.0F,
			g = pColor.g <= 1 ? pColor.g : pColor.g/255.0F,
			b = pColor.b <= 1 ? pColor.b : pColor.b/255.0F,
		};
	}
	public bool CanShowRetausPopup
	{
		get
		{
			return mCanShowRetausPopup;
		}
		set
		{
			mCanShowRetausPopup = value;
		}
	}

	//MARK:ItemData

	Vector3[] mStatusValueObjsPos;
	/// <summary>
	/// Set and read through PhysicalValue only, and kept in memory.
	/// </summary>
	int mPhysicalValue;
	/// <summary>
	/// Button animation tables for feed and bedroom items, keyed by item id and built by
	/// initItemsData. Ids without an entry get null from their getters.
	/// </summary>
	Dictionary<GameItemId, CCButtonAniData> mFeedAniData;
	Dictionary<GameItemId, CCBedroomAniData> mBedRoomAniData;

	private void initItemsData()
	{
		// Five positions 120 units apart, centred on 0, running from -240 to 240 on x.
		mStatusValueObjsPos = new Vector3[] {
			new Vector3(-240, 0),
			new Vector3(-120, 0),
			new Vector3(0, 0),
			new Vector3(120, 0),
			new Vector3(240, 0)         
		};

		initFeedItemsData();
		initBedroomItemsData();
    }

    public Vector3[] StatusValueObjsPos
    {
        get
        {
            return mStatusValueObjsPos;
        }
    }

	public int PhysicalValue
	{
		get
		{
			return mPhysicalValue;
		}
		set
		{
			mPhysicalValue = value;
		}
	}

	public CCButtonAniData GetFeedButtonAniData(GameItemId pID)
	{
		if ( mFeedAniData.ContainsKey(pID) )
		{
			return mFeedAniData[pID];
		}
		return null;
	}

	private void initFeedItemsData()
	{
		// Reads the animation data from the shared instance instead of this one. Both are the same
		// object when Init runs on SharedData, and InitCharacerAniamtion must have run first, or
		// the character clips are null.
		GameData data = SharedData;
		mFeedAniData = new Dictionary<GameItemId, CCButtonAniData>();
		
		// Each entry pairs the character clip with the container, prepare and item clips and the
		// object names. The keys are the item ids that GetFeedButtonAniData is asked for.
		CCButtonAniData aniData = new CCButtonAniData();
		aniData.mAnimation_Charactor = data.CharaterAni_Feed_Catfood;
		aniData.mAnimation_Container = new CCAniData("catfood_container", GameAudioType.Feed_Pour_Carfood);
		aniData.mAnimation_Prepare = new CCAniData("catfood_prepare", GameAudioType.Character_Feed_Expect);
		aniData.mAnimation = new CCAniData("catfood", GameAudioType.None);
		aniData.ContainerName = "feed@catfood_container_prefabs";
		aniData.GameObjectName = "feed@catfood";
		mFeedAniData.Add(GameItemId.Feed_DogFood, aniData);
		
		aniData = new CCButtonAniData();
		aniData.mAnimation_Charactor = data.CharaterAni_Feed_Chicken;
		aniData.mAnimation_Container = new CCAniData("chicken_container", GameAudioType.Feed_Pour_Chicken);
		aniData.mAnimation_Prepare = new CCAniData("chicken_prepare", GameAudioType.Character_Feed_Expect);
		aniData.mAnimation = new CCAniData("chicken", GameAudioType.None);
		aniData.ContainerName = "feed@chicken_container";
		aniData.GameObjectName = "feed@chicken";
		mFeedAniData.Add(GameItemId.Feed_Beef, aniData);
		
		aniData = new CCButtonAniData();
		aniData.mAnimation_Charactor = data.CharaterAni_Feed_Fish;
		aniData.mAnimation_Container = new CCAniData("fash_container", GameAudioType.Feed_Pour_Fish);
		aniData.mAnimation_Prepare = new CCAniData("fash_prepare", GameAudioType.Character_Feed_Expect);
		aniData.mAnimation = new CCAniData("fash", GameAudioType.None);
		aniData.ContainerName = "feed@fash_container";
		aniData.GameObjectName = "feed@fash";
		mFeedAniData.Add(GameItemId.Feed_Egg, aniData);
		
		aniData = new CCButtonAniData();
		aniData.mAnimation_Charactor = data.CharaterAni_Feed_Milk;
		aniData.mAnimation_Container = new CCAniData("milk_container", GameAudioType.Feed_Pour_Milk);
		aniData.mAnimation_Prepare = new CCAniData("milk_prepare", GameAudioType.Character_Feed_Expect);
		aniData.mAnimation = new CCAniData("milk", GameAudioType.None);
		aniData.ContainerName = "feed@milk_container";
		aniData.GameObjectName = "feed@milk";
		mFeedAniData.Add(GameItemId.Feed_Milk, aniData);
		
		aniData = new CCButtonAniData();
		aniData.mAnimation_Charactor = data.CharaterAni_Feed_Sausage;
		aniData.mAnimation_Container = new CCAniData("sausage_container", GameAudioType.Feed_Pour_Sausage);
		aniData.mAnimation_Prepare = new CCAniData("sausage_prepare", GameAudioType.Character_Feed_Expect);
		aniData.mAnimation = new CCAniData("sausage", GameAudioType.None);
		aniData.ContainerName = "feed@sausage_container";
		aniData.GameObjectName = "feed@sausage";

		mFeedAniData.Add(GameItemId.Feed_Sausage, aniData);
	}

	public CCBedroomAniData GetBedroomButtonAniData(GameItemId pID)
	{
		if ( mBedRoomAniData.ContainsKey(pID) )
		{
			return mBedRoomAniData[pID];
		}
		return null;
	}

	private void initBedroomItemsData()
	{
		mBedRoomAniData = new Dictionary<GameItemId, CCBedroomAniData>();

		// The radio, clock, toy and quilt entries share appear, disappear, touch and play clips
		// and differ in object name and sounds. The radios' appear clip has no sound, while the
		// others play Bedroom_Item_Down.
		CCBedroomAniData aniData = new CCBedroomAniData();
		aniData.mAnimation_Appear = new CCAniData("appear", GameAudioType.None);
		aniData.mAnimation_Disappear = new CCAniData("disappear", GameAudioType.None);
		aniData.mAnimation_Touch = new CCAniData("touch", GameAudioType.Button_Normal);
		aniData.mAnimation_Play = new CCAniData("play", GameAudioType.None);

		aniData.GameObjectName = "bedroom@recorder_001_prefabe";
		mBedRoomAniData.Add(GameItemId.Bedroom_Radio, aniData);

		aniData = new CCBedroomAniData();
		aniData.mAnimation_Appear = new CCAniData("appear", GameAudioType.None);
		aniData.mAnimation_Disappear = new CCAniData("disappear", GameAudioType.None);
		aniData.mAnimation_Touch = new CCAniData("touch", GameAudioType.Button_Normal);
		aniData.mAnimation_Play = new CCAniData("play", GameAudioType.None);
		
		aniData.GameObjectName = "bedroom@recorder_002_prefabe";
		mBedRoomAniData.Add(GameItemId.Bedroom_Radio_2, aniData);
		
		// The nipple entry has no touch or play clip. Instead it has a getup clip and an ordered
		// list that starts with the same appear object, followed by toSleep and sleep.
		aniData = new CCBedroomAniData();
		aniData.mAnimation_Appear = new CCAniData("appear", GameAudioType.Bedroom_Item_Down);
		aniData.mAnimation_Disappear = new CCAniData("disappear", GameAudioType.None);
		aniData.mAnimation_GetUp = new CCAniData("getup", GameAudioType.None);

		aniData.mAnimationList = new List<CCAniData>() {
			aniData.mAnimation_Appear,
			new CCAniData("toSleep", GameAudioType.None),
			new CCAniData("sleep", GameAudioType.None)
		};

		aniData.GameObjectName = "bedroom@nipple_001";
		mBedRoomAniData.Add(GameItemId.Bedroom_Nipple, aniData);
		
		//MARK:bedroom@clock_001
		aniData = new CCBedroomAniData();
		aniData.mAnimation_Appear = new CCAniData("appear", GameAudioType.Bedroom_Item_Down);
		aniData.mAnimation_Disappear = new CCAniData("disappear", GameAudioType.None);
		aniData.mAnimation_Touch = new CCAniData("touch", GameAudioType.Button_Normal);
		// Among the bedroom entries, only the clock's play clip carries a sound.
		aniData.mAnimation_Play = new CCAniData("play", GameAudioType.Bedroom_Clock_Sound);

		aniData.GameObjectName = "bedroom@clock_001_prefab";
		mBedRoomAniData.Add(GameItemId.Bedroom_Clock, aniData);
		
		//MARK:bedroom@toy_001
		aniData = new CCBedroomAniData();
		aniData.mAnimation_Appear = new CCAniData("appear", GameAudioType.Bedroom_Item_Down);
		aniData.mAnimation_Disappear = new CCAniData("disappear", GameAudioType.None);
		aniData.mAnimation_Touch = new CCAniData("touch", GameAudioType.Button_Normal);
		aniData.mAnimation_Play = new CCAniData("play", GameAudioType.None);

		aniData.GameObjectName = "bedroom@toy_001_prefabs";
		mBedRoomAniData.Add(GameItemId.Bedroom_Cubs, aniData);
		
		aniData = new CCBedroomAniData();
		aniData.mAnimation_Appear = new CCAniData("appear", GameAudioType.Bedroom_Item_Down);
		aniData.mAnimation_Disappear = new CCAniData("disappear", GameAudioType.None);
		aniData.mAnimation_Touch = new CCAniData("touch", GameAudioType.Button_Normal);
		aniData.mAnimation_Play = new CCAniData("play", GameAudioType.None);
		
		aniData.GameObjectName = "bedroom@toy_002_prefabs";
		mBedRoomAniData.Add(GameItemId.Bedroom_Cubs_2, aniData);

		//MARK:bedroom@quilt_001
		aniData = new CCBedroomAniData();
		aniData.mAnimation_Appear = new CCAniData("appear", GameAudioType.Bedroom_Item_Down);
		aniData.mAnimation_Disappear = new CCAniData("disappear", GameAudioType.None);
		aniData.mAnimation_Touch = new CCAniData("touch", GameAudioType.Button_Normal);
		aniData.mAnimation_Play = new CCAniData("play", GameAudioType.None);

		aniData.GameObjectName = "bedroom@quilt_001_prefabs";
		mBedRoomAniData.Add(GameItemId.Bedroom_Blankets, aniData);

		aniData = new CCBedroomAniData();
		aniData.mAnimation_Appear = new CCAniData("appear", GameAudioType.Bedroom_Item_Down);
		aniData.mAnimation_Disappear = new CCAniData("disappear", GameAudioType.None);
		aniData.mAnimation_Touch = new CCAniData("touch", GameAudioType.Button_Normal);
		aniData.mAnimation_Play = new CCAniData("play", GameAudioType.None);
		
		aniData.GameObjectName = "bedroom@quilt_002_prefabs";
		mBedRoomAniData.Add(GameItemId.Bedroom_Blankets_2, aniData);
	}

	//MARK:CharacterAnimation

	private List<TallenorRoleIdleAnimData> mCharacterDressAnimDatas_Stand;
	/// <summary>
	/// Sit pose pool. This pool and the stand pool are shared by the dress, photo and park player
	/// data.
	/// </summary>
	private List<TallenorRoleIdleAnimData> mCharacterDressAnimDatas_Sit;
	public TallenorRoleIdleAnimData mCharacterAnimData_Basic_Stand;
	public TallenorRoleIdleAnimData mCharacterAnimData_Basic_Sit;

	public TallenorRoleIdleAnimData mCharacterAnimData_Basic_StandToSit;
	public TallenorRoleIdleAnimData mCharacterAnimData_Basic_SitToStand;

	public TallenorRoleIdleAnimData mCharaterTouchBody_Stand;
	public TallenorRoleIdleAnimData mCharaterTouchBody_Seat;
	public TallenorRoleIdleAnimData mCharaterTouchHead;
	public TallenorRoleIdleAnimData mCharaterTouchStroke;

	/// <summary>
	/// Feed clips are read by initFeedItemsData, so they must be built before initItemsData runs.
	/// </summary>
	public TallenorRoleIdleAnimData CharaterAni_Feed_Chicken;
	public TallenorRoleIdleAnimData CharaterAni_Feed_Fish;
	public TallenorRoleIdleAnimData CharaterAni_Feed_Catfood;
	public TallenorRoleIdleAnimData CharaterAni_Feed_Sausage;
	public TallenorRoleIdleAnimData CharaterAni_Feed_Milk;
	public TallenorRoleIdleAnimData CharaterAni_Feed_Standby_Licking;
	public TallenorRoleIdleAnimData CharaterAni_Feed_Smile;
	public TallenorRoleIdleAnimData mCharacterAnimData_Feed_AllComplete;
	public TallenorRoleIdleAnimData mCharaterAni_Wash;
	public TallenorRoleIdleAnimData mCharaterAni_WashEnd;
	public TallenorRoleIdleAnimData mCharaterAni_WipeEnd;
	public TallenorRoleIdleAnimData mCharaterAni_BathFinish;
	/// <summary>
	/// Two-step wipe sequence: a one-shot start followed by a looping clip.
	/// </summary>
	public List<TallenorRoleIdleAnimData>  mCharaterAni_WipeLoop;
	public List<TallenorRoleIdleAnimData> mCharacterAnimData_Bedroom_Sleep;
	public TallenorRoleIdleAnimData mCharacterAnimData_Bedroom_SleepUp;
	public TallenorRoleIdleAnimData mCharacterAnimData_Bedroom_Clock_After;
	public TallenorRoleIdleAnimData mCharacterAnimData_Bedroom_Toy_Before;
	public TallenorRoleIdleAnimData mCharacterAnimData_Bedroom_Nipple_Before;
	public TallenorRoleIdleAnimData mCharacterAnimData_Bedroom_Nipple_After;
	public TallenorRoleIdleAnimData mCharacterAnimData_Bedroom_Smile;
	public List<TallenorRoleIdleAnimData> mCharacterAnimData_Bedroom_AllComplete;
	public TallenorRoleIdleAnimData mCharacterAnimData_Bedroom_StandBy_Normal;
	public TallenorRoleIdleAnimData mCharacterAnimData_Bedroom_StandBy_Special;
	public TallenorRoleIdleAnimData mCharacterAnimData_Bedroom_Touch;
	public List<TallenorRoleIdleAnimData> mCharacterAnimData_Clinic_Recovery;
	public TallenorRoleIdleAnimData mCharaterAni_Clinic_Standby;
	public TallenorRoleIdleAnimData mCharaterAni_Clinic_Pain_01;
	public TallenorRoleIdleAnimData mCharaterAni_Clinic_Pain_02;
	public TallenorRoleIdleAnimData mCharaterAni_Clinic_Pain_Medicine;
	public TallenorRoleIdleAnimData mCharaterAni_Clinic_Smile;
	public TallenorRoleIdleAnimData mCharacterAnimData_Clinic_Touch;
	//Park
	public TallenorRoleIdleAnimData mCharaterAni_Park_Fish;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Cup;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Mouse;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Ball;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Flower;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Catbar;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Kiss;
	public TallenorRoleIdleAnimData mCharaterAni_Park_record_start;
	public TallenorRoleIdleAnimData mCharaterAni_Park_record_01;
	public TallenorRoleIdleAnimData mCharaterAni_Park_record_02;
	public TallenorRoleIdleAnimData mCharaterAni_Park_record_03;
	public TallenorRoleIdleAnimData mCharaterAni_Park_record_end;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Carton;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Dandelion;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Octopus;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Musicbox;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Duck;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Rubberball;
	public TallenorRoleIdleAnimData mCharaterAni_Park_Butterfly;
	
	// Race
	public TallenorRoleIdleAnimData mCharaterAni_Race_Idle;
	public TallenorRoleIdleAnimData mCharaterAni_Race_Run;
	public TallenorRoleIdleAnimData mCharaterAni_Race_Jump;
	public TallenorRoleIdleAnimData mCharaterAni_Race_Fallover;
	public List<TallenorRoleIdleAnimData> mCharacterAnimData_Race_Win;
	public BedroomCharacterAnimPlayerData mCharacterBedroomAnimPlayerData;
	public BathroomCharacterAnimPlayerData mCharacterBathroomAnimPlayerData;
	public TallenorRoleIdleAnimPlayerData mCharacterClinicAnimPlayerData;
	private DressCharacterAnimPlayerData mCharacterDressPoseAnimPlayerData;
	private DressCharacterAnimPlayerData mCharacterPhotoPoseAnimPlayerData;
	private ParkCharacterAnimPlayerData mCharacterParkPoseAnimPlayerData;

	private void InitCharacerAniamtion()
	{
		// Builds every character clip and the player data objects that group them. The clip
		// objects are shared: one stand clip and its pose pool feed the dress, photo, park and
		// bathroom player data, so a change to one instance affects all of them.
		this.mCharacterAnimData_Basic_Stand = new TallenorRoleIdleAnimData("standby",
			GameAudioType.None,
			WrapMode.Once);

		mCharacterAnimData_Basic_Sit = new TallenorRoleIdleAnimData("sitby",
			GameAudioType.None,
			WrapMode.Once);

		mCharacterAnimData_Basic_StandToSit = new TallenorRoleIdleAnimData("stan_sit",
			GameAudioType.None,
			WrapMode.Once);

		mCharacterAnimData_Basic_SitToStand = new TallenorRoleIdleAnimData("sit_stan",
			GameAudioType.None,
			WrapMode.Once);

		this.mCharaterTouchBody_Stand = new TallenorRoleIdleAnimData("interac03",
			GameAudioType.Character_TouchBody_Stand,
			WrapMode.Once);

		this.mCharaterTouchBody_Seat = new TallenorRoleIdleAnimData("interac04",
			GameAudioType.Character_TouchBody_Sit,
			WrapMode.Once);

		this.mCharaterTouchHead = new TallenorRoleIdleAnimData("interac02",
			GameAudioType.Character_TouchHead,
			WrapMode.Once);

		this.mCharaterTouchStroke = new TallenorRoleIdleAnimData("interac01",
			GameAudioType.Character_TouchStroke,
			WrapMode.Once);

		// Stand pose pool of four clips; the sit pool below has three.
		this.mCharacterDressAnimDatas_Stand = new List<TallenorRoleIdleAnimData>();
		this.mCharacterDressAnimDatas_Stand.Add(new TallenorRoleIdleAnimData("pose_003",
			GameAudioType.Character_Standby03,
			WrapMode.Once));
		this.mCharacterDressAnimDatas_Stand.Add(new TallenorRoleIdleAnimData("pose_005",
			GameAudioType.Character_Standby05,
			WrapMode.Once));
		this.mCharacterDressAnimDatas_Stand.Add(new TallenorRoleIdleAnimData("pose_006",
			GameAudioType.Character_Standby06,
			WrapMode.Once));
		this.mCharacterDressAnimDatas_Stand.Add(new TallenorRoleIdleAnimData("licking",
			GameAudioType.Character_Licking,
			WrapMode.Once));

		this.mCharacterDressAnimDatas_Sit = new List<TallenorRoleIdleAnimData>();
		this.mCharacterDressAnimDatas_Sit.Add(new TallenorRoleIdleAnimData("pose_001",
			GameAudioType.Character_Standby01,
			WrapMode.Once));
		this.mCharacterDressAnimDatas_Sit.Add(new TallenorRoleIdleAnimData("pose_002",
			GameAudioType.Character_Standby02,
			WrapMode.Once));
		this.mCharacterDressAnimDatas_Sit.Add(new TallenorRoleIdleAnimData("pose_004",
			GameAudioType.Character_Standby04,
			WrapMode.Once));


		// Feed clips use the constructor without a wrap mode.
		this.CharaterAni_Feed_Chicken = new TallenorRoleIdleAnimData("chicken", GameAudioType.Character_Feed_Chicken);
		this.CharaterAni_Feed_Fish = new TallenorRoleIdleAnimData("fash", GameAudioType.Character_Feed_Fish);
		this.CharaterAni_Feed_Catfood = new TallenorRoleIdleAnimData("Catfood", GameAudioType.Character_Feed_Catfood);
		this.CharaterAni_Feed_Sausage = new TallenorRoleIdleAnimData("sausage", GameAudioType.Character_Feed_Sausage);
		this.CharaterAni_Feed_Milk = new TallenorRoleIdleAnimData("milk", GameAudioType.Character_Feed_Milk);
		this.CharaterAni_Feed_Standby_Licking = new TallenorRoleIdleAnimData("licking", GameAudioType.Character_Licking);
		this.CharaterAni_Feed_Smile = new TallenorRoleIdleAnimData("eatsmile", GameAudioType.Character_Clinic_ItemComplete);
		this.mCharacterAnimData_Feed_AllComplete = new TallenorRoleIdleAnimData("win", GameAudioType.None);

		mCharaterAni_Wash = new TallenorRoleIdleAnimData("wash", GameAudioType.Character_Bathroom_Shower);
		mCharaterAni_WashEnd = new TallenorRoleIdleAnimData("shake", GameAudioType.Character_Bathroom_ShowerFinish);
		mCharaterAni_WipeLoop = new List<TallenorRoleIdleAnimData>();
		mCharaterAni_WipeLoop.Add(new TallenorRoleIdleAnimData("wipe_start", GameAudioType.None));
		mCharaterAni_WipeLoop.Add(new TallenorRoleIdleAnimData("wipe_loop", GameAudioType.Character_Bathroom_Towel, WrapMode.Loop));
		mCharaterAni_WipeEnd = new TallenorRoleIdleAnimData("wipe_end");
		mCharaterAni_BathFinish = new TallenorRoleIdleAnimData("finish", GameAudioType.Character_Bathroom_Complete);


		mCharaterAni_Clinic_Standby = new TallenorRoleIdleAnimData("stand", GameAudioType.None);
		mCharaterAni_Clinic_Pain_01 = new TallenorRoleIdleAnimData("pain01", GameAudioType.Character_Clinic_Pain_1);
		mCharaterAni_Clinic_Pain_02 = new TallenorRoleIdleAnimData("pain02", GameAudioType.Character_Clinic_Pain_2);
		mCharaterAni_Clinic_Pain_Medicine = new TallenorRoleIdleAnimData("medicine", GameAudioType.Character_Clinic_Medicine);
		mCharaterAni_Clinic_Smile = new TallenorRoleIdleAnimData("smile", GameAudioType.Character_Clinic_ItemComplete);
		// Recovery plays once and then hands over to a looping standby. The race win list below
		// has the same two-step form.
		mCharacterAnimData_Clinic_Recovery = new List<TallenorRoleIdleAnimData>() {
			new TallenorRoleIdleAnimData("recovery", GameAudioType.Character_Clinic_AllComplete),
			new TallenorRoleIdleAnimData("standby", GameAudioType.None, WrapMode.Loop)
        };
		mCharacterAnimData_Clinic_Touch = new TallenorRoleIdleAnimData("touch", GameAudioType.None);

		// The clinic player data holds only the standby clip.
		mCharacterClinicAnimPlayerData = new TallenorRoleIdleAnimPlayerData();
		mCharacterClinicAnimPlayerData.SetStanbyData(mCharaterAni_Clinic_Standby);
		//Park
		mCharaterAni_Park_Fish = new TallenorRoleIdleAnimData("play01", GameAudioType.Character_Park_PlayFish);
		mCharaterAni_Park_Cup = new TallenorRoleIdleAnimData("play02", GameAudioType.Character_Park_PlayCup);
		mCharaterAni_Park_Mouse = new TallenorRoleIdleAnimData("play03", GameAudioType.Character_Park_PlayMouse);
		mCharaterAni_Park_Ball = new TallenorRoleIdleAnimData("play04", GameAudioType.Character_Park_PlayBall);
		mCharaterAni_Park_Flower = new TallenorRoleIdleAnimData("play05", GameAudioType.Character_Park_PlayFlower);
		mCharaterAni_Park_Catbar = new TallenorRoleIdleAnimData("play06", GameAudioType.Character_Park_PlayCatbar);
		mCharaterAni_Park_Kiss = new TallenorRoleIdleAnimData("play07", GameAudioType.Character_Park_Kiss);
		//--------------
		mCharaterAni_Park_record_start = new TallenorRoleIdleAnimData("play08a");
		mCharaterAni_Park_record_01 = new TallenorRoleIdleAnimData("play08_01");
		mCharaterAni_Park_record_02 = new TallenorRoleIdleAnimData("play08_02");
		mCharaterAni_Park_record_03 = new TallenorRoleIdleAnimData("play08_03");
		mCharaterAni_Park_record_end = new TallenorRoleIdleAnimData("play08b");
		//--------------
		mCharaterAni_Park_Carton = new TallenorRoleIdleAnimData("play09", GameAudioType.Character_Park_PlayCarton);
		mCharaterAni_Park_Dandelion = new TallenorRoleIdleAnimData("play10",GameAudioType.Character_Park_PlayDandelion);
		mCharaterAni_Park_Octopus = new TallenorRoleIdleAnimData("play12",GameAudioType.Character_Park_PlayOctopus);
		mCharaterAni_Park_Musicbox = new TallenorRoleIdleAnimData("play08");

		// The duck reuses the mouse clip name play03 and the mouse sound.
		mCharaterAni_Park_Duck = new TallenorRoleIdleAnimData ("play03", GameAudioType.Character_Park_PlayMouse);
		mCharaterAni_Park_Rubberball = new TallenorRoleIdleAnimData ("play11", GameAudioType.Character_Park_PlayRubberBall);
		mCharaterAni_Park_Butterfly = new TallenorRoleIdleAnimData ("play13", GameAudioType.Character_Park_PlayButterfly);

		// Park pose data is set up like the dress and photo data: stand and sit clips with their
		// pose pools, plus the two turn clips.
		mCharacterParkPoseAnimPlayerData = new ParkCharacterAnimPlayerData();
		mCharacterParkPoseAnimPlayerData.SetStandData(mCharacterAnimData_Basic_Stand, mCharacterDressAnimDatas_Stand);
		mCharacterParkPoseAnimPlayerData.SetSitData(mCharacterAnimData_Basic_Sit, mCharacterDressAnimDatas_Sit);
		mCharacterParkPoseAnimPlayerData.setTurnData(mCharacterAnimData_Basic_StandToSit, mCharacterAnimData_Basic_SitToStand);

		//race

		mCharaterAni_Race_Idle = new TallenorRoleIdleAnimData("standby", GameAudioType.None, WrapMode.Loop);
		mCharaterAni_Race_Run = new TallenorRoleIdleAnimData("run", GameAudioType.None, WrapMode.Loop);
		mCharaterAni_Race_Jump = new TallenorRoleIdleAnimData("jump", GameAudioType.None);
		mCharaterAni_Race_Fallover = new TallenorRoleIdleAnimData("fallover", GameAudioType.None);
		mCharacterAnimData_Race_Win = new List<TallenorRoleIdleAnimData>() {
			new TallenorRoleIdleAnimData("win", GameAudioType.Race_Win),
			new TallenorRoleIdleAnimData("standby", GameAudioType.None, WrapMode.Loop)
        };

		//Dress
		this.mCharacterDressPoseAnimPlayerData = new DressCharacterAnimPlayerData();
		this.mCharacterDressPoseAnimPlayerData.SetStandData(this.mCharacterAnimData_Basic_Stand, mCharacterDressAnimDatas_Stand);
		this.mCharacterDressPoseAnimPlayerData.SetSitData(this.mCharacterAnimData_Basic_Sit, mCharacterDressAnimDatas_Sit);
		this.mCharacterDressPoseAnimPlayerData.setTurnData(this.mCharacterAnimData_Basic_StandToSit, this.mCharacterAnimData_Basic_SitToStand);

		//Photo
		this.mCharacterPhotoPoseAnimPlayerData = new DressCharacterAnimPlayerData();
		// Photo pose data is a separate object with the same setup as the dress pose data, so the
		// two can be changed independently while sharing clip instances.
		this.mCharacterPhotoPoseAnimPlayerData.SetStandData(this.mCharacterAnimData_Basic_Stand, mCharacterDressAnimDatas_Stand);
		this.mCharacterPhotoPoseAnimPlayerData.SetSitData(this.mCharacterAnimData_Basic_Sit, mCharacterDressAnimDatas_Sit);
		this.mCharacterPhotoPoseAnimPlayerData.setTurnData(this.mCharacterAnimData_Basic_StandToSit, this.mCharacterAnimData_Basic_SitToStand);

		// Sleep sequence of four clips: lie_sleep, a sleep clip with sound, then two silent sleep
		// clips.
		this.mCharacterAnimData_Bedroom_Sleep = new List<TallenorRoleIdleAnimData>() {
			new TallenorRoleIdleAnimData("lie_sleep"),
			new TallenorRoleIdleAnimData("sleep", GameAudioType.Character_Bedroom_Sleep),
			new TallenorRoleIdleAnimData("sleep"),
			new TallenorRoleIdleAnimData("sleep")
        };
		this.mCharacterAnimData_Bedroom_SleepUp = new TallenorRoleIdleAnimData("sleep_lie");

		this.mCharacterAnimData_Bedroom_Clock_After = new TallenorRoleIdleAnimData("clock", GameAudioType.Character_Bedroom_Clock);
		this.mCharacterAnimData_Bedroom_Toy_Before = new TallenorRoleIdleAnimData("toy", GameAudioType.Character_Bedroom_Bear);
		this.mCharacterAnimData_Bedroom_Nipple_Before = new TallenorRoleIdleAnimData("nipple_in", GameAudioType.Character_Bedroom_Nipple);
		this.mCharacterAnimData_Bedroom_Nipple_After = new TallenorRoleIdleAnimData("nipple_out", GameAudioType.None);
		this.mCharacterAnimData_Bedroom_Smile = new TallenorRoleIdleAnimData("bedsmile", GameAudioType.None);
		this.mCharacterAnimData_Bedroom_AllComplete = new List<TallenorRoleIdleAnimData>() {
			new TallenorRoleIdleAnimData("bedroom_happy", GameAudioType.None),
			new TallenorRoleIdleAnimData("bedroom_standby_complete", GameAudioType.None, WrapMode.Loop)
        };

		this.mCharacterAnimData_Bedroom_StandBy_Normal = new TallenorRoleIdleAnimData("bedroom_standby_001");
		this.mCharacterAnimData_Bedroom_StandBy_Special = new TallenorRoleIdleAnimData("bedroom_standby_002", GameAudioType.Character_Bedroom_Standby);
		this.mCharacterAnimData_Bedroom_Touch = new TallenorRoleIdleAnimData("bedroom_click");

		this.mCharacterBedroomAnimPlayerData = new BedroomCharacterAnimPlayerData();
		// Bedroom standby has a normal and a special clip. Bathroom standby below reuses the basic
		// stand clip and the stand pose pool.
		this.mCharacterBedroomAnimPlayerData.SetStanbyData(mCharacterAnimData_Bedroom_StandBy_Normal, mCharacterAnimData_Bedroom_StandBy_Special);

		this.mCharacterBathroomAnimPlayerData = new BathroomCharacterAnimPlayerData();
		this.mCharacterBathroomAnimPlayerData.SetStanbyData(this.mCharacterAnimData_Basic_Stand, this.mCharacterDressAnimDatas_Stand);
	}

	/// <summary>
	/// The dress, photo and park pose data are exposed through their base type.
	/// </summary>
	public TallenorRoleIdleAnimPlayerData CharacterDressPoseAnimPlayerData
	{
		get
		{
			return mCharacterDressPoseAnimPlayerData;
		}
	}

	public TallenorRoleIdleAnimPlayerData CharacterPhotoPoseAnimPlayerData
	{
		get
		{
			return mCharacterPhotoPoseAnimPlayerData;
		}
	}

	public TallenorRoleIdleAnimPlayerData CharacterParkPoseAnimPlayerData
	{
		get
		{
			return mCharacterParkPoseAnimPlayerData;
		}
	}

	//MARK:ConsumeCategory_
    private Dictionary<GameItemId, ConsumeItemData> mConsumeCategoryDatas;
	/// <summary>
	/// Remaining count per consumable. LoadConsumeCategoryRecord fills it for every id in
	/// mAllCategorys, and SaveCategoryCount changes it. int.MaxValue marks an unlimited item.
	/// </summary>
	private Dictionary<GameItemId, int> mConsumeRemainingCounts;
	private Dictionary<GameItemId, int> mCategoryDefaultCounts;

	/// <summary>
	/// Category groups used for bulk release and checks. mAllCategorys is the full list loaded from
	/// storage.
	/// </summary>
	private List<GameItemId> mAllCategorys;
	private List<GameItemId> mFoodCategorys;
	private List<GameItemId> mParkCategorys;
	private List<GameItemId> mBedroomCategorys;
	private List<GameItemId> mBathroomCategorys;
	//temp released category.
	private List<GameItemId> mTempReleasedCategorys;

	private void InitConsumeCategory()
	{
		//load ALL.
		InitCategory();

		// New dictionaries are made on each call, discarding any loaded counts, so LoadRecord must
		// follow.
		mConsumeRemainingCounts = new Dictionary<GameItemId, int>();

		mConsumeCategoryDatas = new Dictionary<GameItemId, ConsumeItemData>();
		mTempReleasedCategorys = new List<GameItemId>();
		// Each item is registered with its numbers and display mode. The DefaultCount read from it
		// seeds a category that has no saved record. Add throws if an id is registered twice.
		AddConsumeData( new ConsumeItemData(GameItemId.Scene_Gift, 0, 0, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Ticket_Park, 0, 0, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Ticket_Race, 0, 0, ConsumeShowType.HasShowCount, true ) );

		AddConsumeData( new ConsumeItemData(GameItemId.Feed_DogFood, 20, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Feed_Milk, 17, 0, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Feed_Beef, 32, 0, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Feed_Egg, 15, 2, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Feed_Sausage, 23, 2, ConsumeShowType.HasShowCount, true ) );

		//park category.	

		AddConsumeData( new ConsumeItemData(GameItemId.Park_Flower, 12, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_Ball, 10, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_Cup, 12, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_Catbar, 10, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_Mouse, 12, 0, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_Kiss, 8, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_Fish, 16, 0, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_Recorder, 18, 0, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_Dandelion, 12, 0, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_Octopus, 18, 0, ConsumeShowType.HasShowCount, true ) );

		AddConsumeData( new ConsumeItemData(GameItemId.Park_Duck, 10, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_Butterfly, 12, 0, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_MusicBox, 12, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_RubberBall, 12, 0, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Park_Carton, 12, 0, ConsumeShowType.HasShowCount, true ) );

		//bedroom category.

		AddConsumeData( new ConsumeItemData(GameItemId.Bedroom_Radio, 12, int.MaxValue, ConsumeShowType.HasHideCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Bedroom_Nipple, 14, int.MaxValue, ConsumeShowType.HasHideCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Bedroom_Clock, 14, int.MaxValue, ConsumeShowType.HasHideCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Bedroom_Blankets, 12, int.MaxValue, ConsumeShowType.HasHideCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Bedroom_Cubs, 18, int.MaxValue, ConsumeShowType.HasHideCount, true ) );
	
		AddConsumeData( new ConsumeItemData( GameItemId.Bedroom_Radio_2, 18, 0, ConsumeShowType.HasHideCount, true ) );
		AddConsumeData( new ConsumeItemData( GameItemId.Bedroom_Blankets_2, 18, 0, ConsumeShowType.HasHideCount, true ) );
		AddConsumeData( new ConsumeItemData( GameItemId.Bedroom_Cubs_2, 12, 0, ConsumeShowType.HasHideCount, true ) );

		//bathroom category.

		AddConsumeData( new ConsumeItemData(GameItemId.Bathroom_Brush, 20, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Bathroom_Sponge, 21, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Bathroom_Showers, 22, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Bathroom_Tower, 23, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Bathroom_Perfume, 24, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		
		// Clinic items are registered here but belong to none of the category lists.
		// LoadConsumeCategoryRecord therefore gives them no count, and GetConsumeRemainingCount
		// returns 0 for them until a save adds one.
		AddConsumeData( new ConsumeItemData(GameItemId.Clinic_Clips, 14, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Clinic_DrugSpray, 14, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Clinic_Heartbeat, 8, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Clinic_Magnifier, 20, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Clinic_Medication, 8, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Clinic_Syringes, 8, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Clinic_Thermometer, 8, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
		AddConsumeData( new ConsumeItemData(GameItemId.Clinic_XrayMachine, 20, int.MaxValue, ConsumeShowType.HasShowCount, true ) );
	}

	private void AddConsumeData( ConsumeItemData data )
	{
		mConsumeCategoryDatas.Add( data.Category, data );
	}

	/// <summary>
	/// Builds the food, park, bedroom and bathroom lists, then mAllCategorys: gift and the two
	/// tickets first, followed by each list in that order, 36 ids in all.
	/// </summary>
	private void InitCategory()
	{
		//make food.
		mFoodCategorys = new List<GameItemId>();
		mFoodCategorys.Add(GameItemId.Feed_DogFood);
		mFoodCategorys.Add(GameItemId.Feed_Milk);
		mFoodCategorys.Add(GameItemId.Feed_Beef);
		mFoodCategorys.Add(GameItemId.Feed_Egg);
		mFoodCategorys.Add(GameItemId.Feed_Sausage);
		//make park.
		mParkCategorys = new List<GameItemId>();

		mParkCategorys.Add(GameItemId.Park_Flower);
		mParkCategorys.Add(GameItemId.Park_Ball);
		mParkCategorys.Add(GameItemId.Park_Cup);
		mParkCategorys.Add(GameItemId.Park_Kiss);
		mParkCategorys.Add(GameItemId.Park_Mouse);
		mParkCategorys.Add(GameItemId.Park_Fish);
		mParkCategorys.Add(GameItemId.Park_Catbar);
		mParkCategorys.Add(GameItemId.Park_Recorder);

		mParkCategorys.Add(GameItemId.Park_Duck);
		mParkCategorys.Add(GameItemId.Park_Carton);
		mParkCategorys.Add(GameItemId.Park_Butterfly);
		mParkCategorys.Add(GameItemId.Park_Dandelion);
		mParkCategorys.Add(GameItemId.Park_Octopus);
		mParkCategorys.Add(GameItemId.Park_MusicBox);
		mParkCategorys.Add(GameItemId.Park_RubberBall);
		//make bedroom.
		mBedroomCategorys = new List<GameItemId>();
		mBedroomCategorys.Add(GameItemId.Bedroom_Radio);
		mBedroomCategorys.Add(GameItemId.Bedroom_Nipple);
		mBedroomCategorys.Add(GameItemId.Bedroom_Clock);
		mBedroomCategorys.Add(GameItemId.Bedroom_Blankets);
		mBedroomCategorys.Add(GameItemId.Bedroom_Cubs);

		mBedroomCategorys.Add (GameItemId.Bedroom_Radio_2);
		mBedroomCategorys.Add (GameItemId.Bedroom_Blankets_2);
		mBedroomCategorys.Add (GameItemId.Bedroom_Cubs_2);
		//make bathroom.
		mBathroomCategorys = new List<GameItemId>();
		mBathroomCategorys.Add(GameItemId.Bathroom_Brush);
		mBathroomCategorys.Add(GameItemId.Bathroom_Sponge);
		mBathroomCategorys.Add(GameItemId.Bathroom_Showers);
		mBathroomCategorys.Add(GameItemId.Bathroom_Tower);
		mBathroomCategorys.Add(GameItemId.Bathroom_Perfume);


		//register all category.
		mAllCategorys = new List<GameItemId>();
		mAllCategorys.Add(GameItemId.Scene_Gift);
		mAllCategorys.Add(GameItemId.Ticket_Park);
		mAllCategorys.Add(GameItemId.Ticket_Race);
		foreach (GameItemId category in mFoodCategorys)
		{
			mAllCategorys.Add( category );
		}
		foreach (GameItemId category in mParkCategorys)
		{
			mAllCategorys.Add( category );
		}
		foreach (GameItemId category in mBedroomCategorys)
		{
			mAllCategorys.Add( category );
		}
		foreach (GameItemId category in mBathroomCategorys)
		{
			mAllCategorys.Add( category );
		}


	}

	private void LoadConsumeCategoryRecord()
	{
		// Adds a count for every listed category. Add throws if a count already exists, which is
		// why InitConsumeCategory recreates the dictionary first.
		foreach (GameItemId category in mAllCategorys)
		{
			int loadCount = LoadCategoryCount(category);
			mConsumeRemainingCounts.Add(category, loadCount);
		}
	}

	private int LoadCategoryCount( GameItemId pCategory )
	{
		// A missing key gives the registered default, and a matching check value gives the stored
		// number. A mismatch gives 0, not the default. For example, an item saved at 5 with a
		// valid check loads 5, while the same item with a damaged check loads 0.
		string key = pCategory.ToString().GetHashCode().ToString();
		if (!PlayerPrefs.HasKey(key))
		{
			return CategoryDefaultCount(pCategory);
		}
		int storeResult = PlayerPrefs.GetInt( key );
		string key1 = ( pCategory.ToString() + VerificationSuffix ).GetHashCode().ToString();
		int value1 = ( EncryptionPrefix + storeResult.ToString() ).GetHashCode();
		int result1 = PlayerPrefs.GetInt( key1 );
		if (value1 == result1)
		{
			return storeResult;
		}
		return 0;
	}

	private int SaveCategoryCount( GameItemId pCategory, int pCount )
	{
		// Negative counts are clamped to 0, so -3 stores 0. The upper bound is int.MaxValue, the
		// unlimited marker.
		pCount = Mathf.Clamp( pCount, 0, int.MaxValue );
		if ( mConsumeRemainingCounts.ContainsKey( pCategory ) )
		{
			mConsumeRemainingCounts[pCategory] = pCount;
		}
		else
		{
			mConsumeRemainingCounts.Add( pCategory, pCount );
		}
		// The stored number is read back through GetConsumeRemainingCount, which returns 0 for an
		// id missing from mConsumeCategoryDatas. The method returns the clamped input and does not
		// flush.
		int storeResult = GetConsumeRemainingCount(pCategory);
		string key = pCategory.ToString().GetHashCode().ToString();
		PlayerPrefs.SetInt( key, storeResult );
		string key1 = ( pCategory.ToString() + VerificationSuffix ).GetHashCode().ToString();
		int value1 = ( EncryptionPrefix + storeResult.ToString() ).GetHashCode();
		PlayerPrefs.SetInt( key1, value1 );
		return pCount;
	}

	private int CategoryDefaultCount( GameItemId pCategory )
	{
		if ( !mConsumeCategoryDatas.ContainsKey( pCategory ) )
		{
			return 0;
		}
		return mConsumeCategoryDatas[pCategory].DefaultCount;
	}

	public int GetConsumeRemainingCount( GameItemId pCategory )
	{
		// Needs both a registered item and a loaded count; otherwise it returns 0, which
		// ConsumeHasRemainingCount treats as none left.
		if ( mConsumeCategoryDatas.ContainsKey( pCategory ) && mConsumeRemainingCounts.ContainsKey( pCategory ) )
		{
			return mConsumeRemainingCounts[pCategory];
		}
		return 0;
	}

	public int AddConsumeRemainingCount( GameItemId pCategory, int pCount )
	{
		// Only Scene_Gift or ids that already have a count can change. Unlimited or temporarily
		// released items return 0 without any change. Otherwise the count is added and saved: 5
		// plus -2 stores 3, and 1 plus -4 stores 0 after clamping. The saved value is returned.
		if ( pCategory == GameItemId.Scene_Gift || 
		     mConsumeRemainingCounts.ContainsKey( pCategory ) )
		{
			if ( ConsumeCountLimitationIsReleased(pCategory)  )
			{
				return 0;
			}
			int remainingCount = GetConsumeRemainingCount(pCategory);
			remainingCount += pCount;
			remainingCount = SaveCategoryCount(pCategory, remainingCount);
			return remainingCount;
		}
		return 0;
	}

	public bool ConsumeHasRemainingCount( GameItemId pCategory )
	{
		// Released items always count as available, whatever their stored number.
		if ( ConsumeCountLimitationIsReleased(pCategory) )
		{
			return true;
		}

		int remainingCount = GetConsumeRemainingCount(pCategory);
		return remainingCount > 0;
	}

	public bool ConsumeCountLimitationIsReleased( GameItemId pCategory )
	{
		// An item counts as released if it is listed as temporarily released or stored at
		// int.MaxValue.
		if ( isTempeleasedConsume(pCategory) )
		{
			return true;	
		}
		int remainingCount = GetConsumeRemainingCount(pCategory);
		return remainingCount == int.MaxValue;
	}

	public void ConsumeReleaseRemainingCountLimitation( GameItemId pCategory )
	{
		// Lifting the limit stores int.MaxValue with its check value, so the release survives
		// reloads.
		SaveCategoryCount( pCategory, int.MaxValue );
	}
	
	public void ConsumeReleaseAllRemainingCountsLimitation()
	{
		// Covers food and bedroom items only. Park items have their own release method, and
		// bathroom items are not released here.
		foreach ( GameItemId foodCategory in mFoodCategorys )
		{
			ConsumeReleaseRemainingCountLimitation( foodCategory );
		}
		foreach ( GameItemId bedroomCategory in mBedroomCategorys )
		{
			ConsumeReleaseRemainingCountLimitation( bedroomCategory );
		}
	}

	public bool ConsumeAllCountsLimitationIsReleased()
	{
		// Stops at the first food or bedroom item that is still limited.
		foreach (GameItemId foodCategory in mFoodCategorys)
		{
			if ( !ConsumeCountLimitationIsReleased( foodCategory ) )
			{
				return false;
			}
		}
		foreach (GameItemId bedroomCategory in mBedroomCategorys)
		{
			if ( !ConsumeCountLimitationIsReleased( bedroomCategory ) )
			{
				return false;
			}
		}
		return true;
	}

	public void ConsumeReleaseParkToyLimitation()
	{
		// Releases all fifteen park items permanently.
		foreach ( GameItemId ParkCategory in mParkCategorys )
		{
			ConsumeReleaseRemainingCountLimitation( ParkCategory );
		}
	}

	public bool ConsumeParkToyLimitationIsReleased()
	{
		// A temporary release also counts, so this can report true while the stored counts are
		// still limited.
		foreach (GameItemId ParkCategory in mParkCategorys)
		{
			if ( !ConsumeCountLimitationIsReleased( ParkCategory ) )
			{
				return false;
			}
		}
		return true;
	}

	public void AddConsumeGiftCount( int pCount )
	{
		// Goes through AddConsumeRemainingCount, which accepts Scene_Gift even before a count
		// exists for it.
		AddConsumeRemainingCount( GameItemId.Scene_Gift, pCount );
	}

	public void ClearTempReleaseConsume()
	{
		// Temporary releases live only in memory and are never saved, so they end at
		// ClearTempReleaseConsume or on the next launch.
		mTempReleasedCategorys.Clear();
	}
	
	public void AddTempReleaseConsume( GameItemId pCategory )
	{
		// Avoids duplicates, so a single Remove ends the release.
		if ( !mTempReleasedCategorys.Contains(pCategory) )
		{
			mTempReleasedCategorys.Add(pCategory);
		}
	}

	public void RemoveTempReleaseConsume( GameItemId pCategory )
	{
		if ( mTempReleasedCategorys.Contains(pCategory) )
		{
			mTempReleasedCategorys.Remove(pCategory);
		}
	}

	private bool isTempeleasedConsume( GameItemId pCategory )
	{
		return mTempReleasedCategorys.Contains(pCategory);
	}

	public ConsumeItemData getConsumeItemData( GameItemId pConsumeID )
	{
		if ( mConsumeCategoryDatas.ContainsKey(pConsumeID) )
		{
			return mConsumeCategoryDatas[pConsumeID];
		}
		return null;
	}

	private void InitDressUICategoryInfos()
	{
		// Maps each main dress category to its sub-categories and their UI name strings. These
		// strings are the keys used by the dress setup here and by initKittyData, so they must
		// stay stable.
		mDressCategoryStepInfos = new Dictionary<GameDressMainCategory, Dictionary<GameDressSubCategory, string>>();
		
		//make Base.
		Dictionary<GameDressSubCategory, string> mainCategoryInfos = null;
		mainCategoryInfos = new Dictionary<GameDressSubCategory, string>();
		mainCategoryInfos.Add(GameDressSubCategory.Body, "body");
		mainCategoryInfos.Add(GameDressSubCategory.Ear, "ear");
		mainCategoryInfos.Add(GameDressSubCategory.Tail, "tail");
		mDressCategoryStepInfos.Add(GameDressMainCategory.Base, mainCategoryInfos);
		
		//make DressUp.
		mainCategoryInfos = new Dictionary<GameDressSubCategory, string>();
		mainCategoryInfos.Add(GameDressSubCategory.Body, "body");
		mainCategoryInfos.Add(GameDressSubCategory.Ear, "ear");
		mainCategoryInfos.Add(GameDressSubCategory.Tail, "tail");
		mainCategoryInfos.Add(GameDressSubCategory.Suit, "suit");
		mainCategoryInfos.Add(GameDressSubCategory.Headgear, "headgear");
		mainCategoryInfos.Add(GameDressSubCategory.Glass, "glass");
		mainCategoryInfos.Add(GameDressSubCategory.Choker, "choker");
		mainCategoryInfos.Add(GameDressSubCategory.Shoes, "shoes");
		mainCategoryInfos.Add(GameDressSubCategory.Ornaments, "ornaments");
		mainCategoryInfos.Add(GameDressSubCategory.Dress, "dress");
		mDressCategoryStepInfos.Add(GameDressMainCategory.Dressup, mainCategoryInfos);
		
		//make Makeup.
		mainCategoryInfos = new Dictionary<GameDressSubCategory, string>();
		mainCategoryInfos.Add(GameDressSubCategory.eyebrow, "eyebrow");
		mainCategoryInfos.Add(GameDressSubCategory.lipstick, "lipstick");
		mainCategoryInfos.Add(GameDressSubCategory.lip_gloss, "lip_gloss");
		mainCategoryInfos.Add(GameDressSubCategory.cheek, "cheek");
		mainCategoryInfos.Add(GameDressSubCategory.eyeshadow, "eyeshadow");
		mainCategoryInfos.Add(GameDressSubCategory.eyeliner, "eyeliner");
		mainCategoryInfos.Add(GameDressSubCategory.eyelash, "eyelash");
		mainCategoryInfos.Add(GameDressSubCategory.eyecolor, "eyecolor");
		mainCategoryInfos.Add(GameDressSubCategory.painting, "painting");
		mDressCategoryStepInfos.Add(GameDressMainCategory.Makeup, mainCategoryInfos);
		
		//make postprocessing.
		mainCategoryInfos = new Dictionary<GameDressSubCategory, string>();
		mainCategoryInfos.Add(GameDressSubCategory.cleanser, "cleanser");
		mainCategoryInfos.Add(GameDressSubCategory.corneum, "corneum");
		mainCategoryInfos.Add(GameDressSubCategory.pimple, "pimple");
		mainCategoryInfos.Add(GameDressSubCategory.mask, "mask");
		mainCategoryInfos.Add(GameDressSubCategory.steam, "steam");
		mainCategoryInfos.Add(GameDressSubCategory.pouch, "pouch");
		mainCategoryInfos.Add(GameDressSubCategory.concealer, "concealer");
		mainCategoryInfos.Add(GameDressSubCategory.perfume, "perfume");
		mDressCategoryStepInfos.Add(GameDressMainCategory.Spa, mainCategoryInfos);
		
		//make Skins.
		mainCategoryInfos = new Dictionary<GameDressSubCategory, string>();
		mainCategoryInfos.Add(GameDressSubCategory.Skin, "skin");
		mDressCategoryStepInfos.Add(GameDressMainCategory.Skins, mainCategoryInfos);
		
		// Only the Dressup step is in the order, although five main categories are defined.
		mDressCategoryStepOrders = new GameDressMainCategory[] { GameDressMainCategory.Dressup };
		
		// Seven Dressup categories may be cleaned. The colour list below has six of them and
		// leaves out glass.
		mDressAllowCleanUICategories = new HashSet<string>();
		mDressAllowCleanUICategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress] );
		mDressAllowCleanUICategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Headgear] );
		mDressAllowCleanUICategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Suit] );
		mDressAllowCleanUICategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Ornaments] );
		mDressAllowCleanUICategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Glass] );
		mDressAllowCleanUICategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Choker] );
		mDressAllowCleanUICategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Shoes] );

		mDressSupportChangeColorCategories = new List<string>();
		mDressSupportChangeColorCategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Choker] );
		mDressSupportChangeColorCategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Dress] );
		mDressSupportChangeColorCategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Headgear] );
		mDressSupportChangeColorCategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Ornaments] );
		mDressSupportChangeColorCategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Shoes] );
		mDressSupportChangeColorCategories.Add( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Suit] );
	}

	public Dictionary<GameDressSubCategory, string> DressUISubCategoryInfos( GameDressMainCategory pMainCategory )
	{
		if ( !mDressCategoryStepInfos.ContainsKey( pMainCategory ) )
		{
			return null;
		}
		return mDressCategoryStepInfos[pMainCategory];
	}

	public GameDressMainCategory[] DressCategoryStepOrders
	{
		get { return mDressCategoryStepOrders; }
	}

	public bool DressUICategoryAllowCleaned( string pUICategoryName )
	{
		// Null or empty names return false before the lookup.
		if ( string.IsNullOrEmpty( pUICategoryName ) )
		{
			return false;
		}
		return mDressAllowCleanUICategories.Contains( pUICategoryName );
	}

	public bool GetDressSupportChangeColor( string pUICategoryName )
	{
		if ( string.IsNullOrEmpty( pUICategoryName ) )
		{
			return false;
		}
		return mDressSupportChangeColorCategories.Contains( pUICategoryName );
	}

	public string GetCategoryName( GameDressSubCategory pSubCategory )
	{
		// Returns the first UI name found for the sub-category across the main categories. Body,
		// Ear and Tail appear in both Base and Dressup with the same strings, so the search order
		// does not change the result. Unknown sub-categories give an empty string.
		foreach ( var pair in mDressCategoryStepInfos )
		{
			if ( pair.Value.ContainsKey( pSubCategory ) )
			{
				return pair.Value[pSubCategory];
			}
		}
		return string.Empty;
	}

	//MARK:DressConfigurationInfos

	private void InitDressConfigurationInfos()
	{
		// Registers UI categories, model pack settings, light effect settings and the pose player
		// data with the dress asset manager. It reads mDressCategoryStepInfos and
		// mCharacterDressPoseAnimPlayerData, so the init methods that build both must run first.
		TallenorDressAssetManager dressAssetManager = TallenorDressAssetManager.SharedManager;
		// Base categories get blank button sprites; Dressup categories get their icon and their
		// unselected and selected backgrounds.
		dressAssetManager.AddUICategoryData( new TallenorUIDressStyleCategoryData( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Body],
			                                                     new TallenorUIFrameSpriteButtonData( string.Empty, string.Empty, string.Empty ),
		                                                     new string[] { "body" } ) );
		dressAssetManager.AddUICategoryData( new TallenorUIDressStyleCategoryData( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Ear],
		                                                     new TallenorUIFrameSpriteButtonData( string.Empty, string.Empty, string.Empty ),
		                                                     new string[] { "ear" } ) );
		dressAssetManager.AddUICategoryData( new TallenorUIDressStyleCategoryData( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Tail],
		                                                     new TallenorUIFrameSpriteButtonData( string.Empty, string.Empty, string.Empty ),
		                                                     new string[] { "tail" } ) );
		// The Suit UI category lists dress as its style name.
		dressAssetManager.AddUICategoryData( new TallenorUIDressStyleCategoryData( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Suit],
			                                                     new TallenorUIFrameSpriteButtonData( "kitty_dressup_btn_suit", "kitty_dressup_btn_bg_unselect", "kitty_dressup_btn_bg_select" ),
		                                                     new string[] { "dress" } ) );
		dressAssetManager.AddUICategoryData( new TallenorUIDressStyleCategoryData( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Glass],
			                                                     new TallenorUIFrameSpriteButtonData( "kitty_dressup_btn_glass", "kitty_dressup_btn_bg_unselect", "kitty_dressup_btn_bg_select" ),
		                                                     new string[] { "glass" } ) );
		dressAssetManager.AddUICategoryData( new TallenorUIDressStyleCategoryData( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Choker],
		                                                     new TallenorUIFrameSpriteButtonData( "kitty_dressup_btn_choker", "kitty_dressup_btn_bg_unselect", "kitty_dressup_btn_bg_select" ),
		                                                     new string[] { "choker" } ) );
		dressAssetManager.AddUICategoryData( new TallenorUIDressStyleCategoryData( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Ornaments],
			                                                     new TallenorUIFrameSpriteButtonData( "kitty_dressup_btn_ornaments", "kitty_dressup_btn_bg_unselect", "kitty_dressup_btn_bg_select" ),
		                                                     new string[] { "ornaments" } ) );
		dressAssetManager.AddUICategoryData( new TallenorUIDressStyleCategoryData( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Headgear],
			                                                     new TallenorUIFrameSpriteButtonData( "kitty_dressup_btn_headgear", "kitty_dressup_btn_bg_unselect", "kitty_dressup_btn_bg_select" ),
		                                                     new string[] { "headgear" } ) );
		dressAssetManager.AddUICategoryData( new TallenorUIDressStyleCategoryData( mDressCategoryStepInfos[GameDressMainCategory.Dressup][GameDressSubCategory.Shoes],
			                                                     new TallenorUIFrameSpriteButtonData( "kitty_dressup_btn_shoes", "kitty_dressup_btn_bg_unselect", "kitty_dressup_btn_bg_select" ),
		                                                     new string[] { "shoes" } ) );
		
		// Configuration for the same seven model packs listed in InitStoreProductInfos.
		Dictionary<string, TallenorDressModelPackConfigurationData> dic = new Dictionary<string, TallenorDressModelPackConfigurationData>();
		dic.Add("model_choker_002", new TallenorDressModelPackConfigurationData(true, false));
		dic.Add("model_dress_002", new TallenorDressModelPackConfigurationData(true, false));
		dic.Add("model_glass_002", new TallenorDressModelPackConfigurationData(true, false));
		dic.Add("model_headgear_002", new TallenorDressModelPackConfigurationData(true, false));
		dic.Add("model_ornaments_002", new TallenorDressModelPackConfigurationData(true, false));
		dic.Add("model_shoes_002", new TallenorDressModelPackConfigurationData(true, false));
		dic.Add("model_suit_002", new TallenorDressModelPackConfigurationData(true, false));

		dressAssetManager.InitConfigurationDatas( dic );
		
		// Light effect settings: each dressup name is mapped to false, and the set also names
		// tops, skirt and pants, which have no UI category here.
		Dictionary<string, bool> categoryConfigurationDatas = new Dictionary<string, bool>();
		categoryConfigurationDatas.Add("headgear", false);
		categoryConfigurationDatas.Add("suit", false);
		categoryConfigurationDatas.Add("ornaments", false);
		categoryConfigurationDatas.Add("glass", false);
		categoryConfigurationDatas.Add("choker", false);
		categoryConfigurationDatas.Add("shoes", false);
		categoryConfigurationDatas.Add("dress", false);

		HashSet<string> lightEffectCategorys = new HashSet<string>();
		lightEffectCategorys.Add("dress");
		lightEffectCategorys.Add("tops");
		lightEffectCategorys.Add("skirt");
		lightEffectCategorys.Add("pants");
		lightEffectCategorys.Add("shoes");
		
		dressAssetManager.InitLightEffectCategoryConfigurationDatas( categoryConfigurationDatas, lightEffectCategorys );
	  
		dressAssetManager.InitRoleAnimationConfigurationDatas( mCharacterDressPoseAnimPlayerData );
	}

	private Dictionary<GameDressMainCategory, Dictionary<GameDressSubCategory, string>> mDressCategoryStepInfos;
	private GameDressMainCategory[] mDressCategoryStepOrders;
	private HashSet<string> mDressAllowCleanUICategories;
	private List<string> mDressSupportChangeColorCategories;


	
	//MARK:KittyInfo.
	private Dictionary<GameKittyId, string> mSelectKittyButtonNames;
	/// <summary>
	/// Base body, ear and tail asset names per kitty, keyed by the Base UI name strings.
	/// </summary>
	private Dictionary<GameKittyId, Dictionary<string, string>> mKittyBaseDress;
	private string mKittyNameKey = "KittyNameKey";
	private Dictionary<GameKittyId, string> mKittyName;
	private GameKittyId[] mKittysOrder;
	/// <summary>
	/// Index into mKittysOrder, kept in memory only. It starts at 0, the first kitty.
	/// </summary>
	private int mCurSelectKittyIndex;

	/// <summary>
	/// Unlock flag per kitty. InitStoreProductInfos rebuilds it with only the first kitty unlocked,
	/// and LoadKittyLimitation then applies the saved flags.
	/// </summary>
	private Dictionary<GameKittyId, bool> mKittyLimitation;
	private List<GameKittyId> mKittyCategory;
	private string mLockKittyStateKey = "lock_Kitty";

	
	public GameKittyId KittyID
	{
		// No bounds check: an index outside 0 to 5 throws IndexOutOfRangeException here.
		get{ return mKittysOrder[mCurSelectKittyIndex]; }
	}

	private void initKittyData()
	{
		// Order of the kitties. A kitty's position here is the index used by CurSelectKittyIndex
		// and by the saved name keys.
		mKittysOrder = new GameKittyId[] { GameKittyId.KittyId_Kitty1, GameKittyId.KittyId_Kitty2, GameKittyId.KittyId_Kitty3, GameKittyId.KittyId_Kitty4, GameKittyId.KittyId_Kitty5, GameKittyId.KittyId_Kitty6 };
			
		mKittyName = new Dictionary<GameKittyId, string> ();
		mKittyName.Add (GameKittyId.KittyId_Kitty1, "Fluffy");
		mKittyName.Add (GameKittyId.KittyId_Kitty2, "Lucy");
		mKittyName.Add (GameKittyId.KittyId_Kitty3, "Mittens");
		mKittyName.Add (GameKittyId.KittyId_Kitty4, "Tiger");
		mKittyName.Add (GameKittyId.KittyId_Kitty5, "Princess");
		mKittyName.Add (GameKittyId.KittyId_Kitty6, "Zoe");

		mSelectKittyButtonNames = new Dictionary<GameKittyId, string> ();
		mSelectKittyButtonNames.Add (GameKittyId.KittyId_Kitty1, "kitty_choose_avatar_1");
		mSelectKittyButtonNames.Add (GameKittyId.KittyId_Kitty2, "kitty_choose_avatar_2");
		mSelectKittyButtonNames.Add (GameKittyId.KittyId_Kitty3, "kitty_choose_avatar_3");
		mSelectKittyButtonNames.Add (GameKittyId.KittyId_Kitty4, "kitty_choose_avatar_4");
		mSelectKittyButtonNames.Add (GameKittyId.KittyId_Kitty5, "kitty_choose_avatar_5");
		mSelectKittyButtonNames.Add (GameKittyId.KittyId_Kitty6, "kitty_choose_avatar_6");

		mKittyBaseDress = new Dictionary<GameKittyId, Dictionary<string, string>>();

		// Built after InitDressUICategoryInfos, whose Base strings become the keys here.
		Dictionary<string,string> infoData = new Dictionary<string, string>();
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Body], "body_001" );
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Tail], "tail_001" );
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Ear], "ear_001" );
		mKittyBaseDress.Add( GameKittyId.KittyId_Kitty1, infoData );

		infoData = new Dictionary<string, string>();
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Body], "body_002" );
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Ear], "ear_002" );
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Tail], "tail_002" );		
		mKittyBaseDress.Add( GameKittyId.KittyId_Kitty2, infoData );

		infoData = new Dictionary<string, string>();
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Body], "body_003" );
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Ear], "ear_003" );
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Tail], "tail_003" );
		mKittyBaseDress.Add( GameKittyId.KittyId_Kitty3, infoData );

		infoData = new Dictionary<string, string>();
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Body], "body_004" );
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Ear], "ear_004" );
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Tail], "tail_004" );
		mKittyBaseDress.Add( GameKittyId.KittyId_Kitty4, infoData );

		infoData = new Dictionary<string, string>();
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Body], "body_005" );
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Ear], "ear_005" );
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Tail], "tail_005" );
		mKittyBaseDress.Add( GameKittyId.KittyId_Kitty5, infoData );

		infoData = new Dictionary<string, string>();
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Body], "body_006" );
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Ear], "ear_006" );
		infoData.Add( mDressCategoryStepInfos[GameDressMainCategory.Base][GameDressSubCategory.Tail], "tail_006" );
		mKittyBaseDress.Add( GameKittyId.KittyId_Kitty6, infoData );

		// Saved names replace the defaults just set, so this must run after the default table is
		// filled.
		loadKittyName ();

	}

	public Dictionary<GameKittyId, string> SelectKittyButtonNames
	{
		get
		{
			return mSelectKittyButtonNames;
		}
	}

	private void loadKittyName()
	{
		// Name i is stored under KittyNameKey followed by i and belongs to mKittysOrder[i]. The
		// loop runs over the name count, six, which matches the order array.
		for (int i=0; i < KittyName.Count; ++i )
		{
			if ( PlayerPrefs.HasKey(mKittyNameKey+i.ToString()) )
			{
				mKittyName[ mKittysOrder[i] ] = PlayerPrefs.GetString(mKittyNameKey+i.ToString() );
			}
		}
	}

	public void saveKittyName()
	{
		// Writes all six names, including untouched defaults, then flushes.
		for (int i=0; i < KittyName.Count; ++i )
		{
			PlayerPrefs.SetString( mKittyNameKey+i.ToString(), mKittyName[ mKittysOrder[i] ] );
		}
		SaveRecord();
	}

	public Dictionary<GameKittyId, string> KittyName
	{
		get
		{
			return mKittyName;
		}
	}

	public Dictionary<GameKittyId, Dictionary<string, string>> KittyBaseDress
	{
		get
		{
			return mKittyBaseDress;
		}
	}

	public GameKittyId[] KittysOrder
	{
		get
		{
			return mKittysOrder;
		}
	}
	
	public int CurSelectKittyIndex
	{
		get
		{
			return mCurSelectKittyIndex;
		}
		set
		{
			mCurSelectKittyIndex = value;
		}
	}

	private void initKittyStore()
	{
		// Builds the kitty list used by UnlockAllKitty and LoadKittyLimitation, and the lock table
		// with only the first kitty unlocked.
		if (mKittyLimitation == null)
		{
			mKittyCategory = new List<GameKittyId>();
		}
		else
		{
			mKittyCategory.Clear();
		}

		mKittyCategory.Add( GameKittyId.KittyId_Kitty1);
		mKittyCategory.Add( GameKittyId.KittyId_Kitty2);
		mKittyCategory.Add( GameKittyId.KittyId_Kitty3);
		mKittyCategory.Add( GameKittyId.KittyId_Kitty4);
		mKittyCategory.Add( GameKittyId.KittyId_Kitty5);
		mKittyCategory.Add( GameKittyId.KittyId_Kitty6);

		if (mKittyLimitation == null)
		{
			mKittyLimitation = new Dictionary<GameKittyId, bool>();
		}
		else
		{
			mKittyLimitation.Clear();
		}
		mKittyLimitation.Add(GameKittyId.KittyId_Kitty1, true);
		mKittyLimitation.Add(GameKittyId.KittyId_Kitty2, false);
		mKittyLimitation.Add(GameKittyId.KittyId_Kitty3, false);
		mKittyLimitation.Add(GameKittyId.KittyId_Kitty4, false);
		mKittyLimitation.Add(GameKittyId.KittyId_Kitty5, false);
		mKittyLimitation.Add(GameKittyId.KittyId_Kitty6, false);
	}



	public bool isKittyObtained()
	{
		// True only when every kitty is unlocked; the loop stops at the first locked one.
		bool result = true;
		foreach (var pair in mKittyLimitation)
		{
			if (!pair.Value)
            {
                result = false;
                break;
			}
		}
		return result;
	}

	public bool isKittyObtained(GameKittyId ID)
	{
		// Unknown ids count as locked.
		if (mKittyLimitation.ContainsKey(ID))
		{
			return mKittyLimitation[ID];
		}
		return false;
	}

	public void UnlockKitty(GameKittyId ID)
	{
		// The indexer adds or overwrites the flag, then the flag is saved and flushed.
		mKittyLimitation[ID] = true;
		SaveKittyLimitation(ID, true);
	}

	public void UnlockAllKitty()
	{
		// Unlocks each kitty in mKittyCategory, flushing once per kitty.
		foreach (GameKittyId pSceneId in mKittyCategory)
		{
			UnlockKitty(pSceneId);
		}
	}

	private void SaveKittyLimitation(GameKittyId pKittyID, bool pLock)
	{
		// The key is the hashed kitty id name. The check slot is that key plus the suffix, hashed
		// again, and its value is the hash of EncryptionPrefix followed by the key text.
		string key = pKittyID.ToString().GetHashCode().ToString();
		int storeResult = pLock ? 1 : 0;
		PlayerPrefs.SetInt(key, storeResult);
		string key1 = (key + VerificationSuffix).GetHashCode().ToString();
		int value1 = (EncryptionPrefix + key.ToString()).GetHashCode();
		PlayerPrefs.SetInt(key1, value1);

		SaveRecord();
	}

	private void LoadKittyLimitation()
	{
		// Missing keys leave the defaults from initKittyStore in place. A matching check sets the
		// flag from the stored value, where 1 means unlocked.
		foreach( GameKittyId pSceneId in mKittyCategory )
		{
			
			string key = pSceneId.ToString().GetHashCode().ToString();
			if (!PlayerPrefs.HasKey(key))
			{
				continue;
			}
			int storeResult = PlayerPrefs.GetInt(key);
			string key1 = (key + VerificationSuffix).GetHashCode().ToString();
			int value1 = (EncryptionPrefix + key.ToString()).GetHashCode();
			int result1 = PlayerPrefs.GetInt(key1);
			if (value1 == result1)
			{
				mKittyLimitation[pSceneId] = storeResult == 1;
			}
		}	
	}
}

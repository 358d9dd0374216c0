using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Game/UI/Sprite Button (ID)")]
public class GameUISpriteIDButton : RenreRia.GlobalCommon.TallenorUISpriteButton, IGameUIButtonIdentifier
{
	public GameButtonId buttonId;

	GameButtonId IGameUIButtonIdentifier.ButtonId
	{
		get
		{
			return buttonId;
		}
	}

	GameMapSceneManager mMapManager;
	Vector3 startDragPos;
	Vector3 startPinchPos;

	void OnPinch(PinchGesture gesture)
	{
		switch (gesture.Phase)
		{
		case ContinuousGesturePhase.Started:

			if (GameMainController.SharedController.CurSceneId == GameSceneId.Map)
				{
					mMapManager = GameObject.Find("scene_manager_map").GetComponent<GameMapSceneManager>();
					startPinchPos = gesture.Position;
				}

			break;

		case ContinuousGesturePhase.Updated:

			// mMapManager is set only when a gesture starts in the map scene.
			if(mMapManager != null)
			{
				// The scale changes by a factor of 1 + delta * 0.002 and is clamped to 0.5–2. For
				// example, scale 1.0 with delta 50 gives 1.1; scale 1.9 with delta 100 would give
				// 2.28 and is clamped to 2.
				float updateScale = Mathf.Clamp(mMapManager.mFingerGestureTrans.localScale.x * (1 + gesture.Delta * 0.002f), 0.5f, 2f);
				Vector3 updatePinchPos = gesture.Position;
                // The start position is replaced on every update, so each step passes only the
                // movement since the last update.
                Vector3 updatePosition = updatePinchPos - startPinchPos;
                startPinchPos = updatePinchPos;
				// The pan offset is multiplied by the new scale.
				mMapManager.UpdateFingerGestureTransform (updatePosition * updateScale, updateScale);
			}

			break;
		}
	}

	void OnDrag(DragGesture gesture)
	{
		switch (gesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			
			if (GameMainController.SharedController.CurSceneId == GameSceneId.Map)
			{
				mMapManager = GameObject.Find("scene_manager_map").GetComponent<GameMapSceneManager>();
				startDragPos = gesture.Position;
			}
			
			break;
			
		case ContinuousGesturePhase.Updated:
			
			if(mMapManager != null)
			{
				Vector3 updateDragPos = gesture.Position;
				Vector3 updatePosition = updateDragPos - startDragPos;
				startDragPos = updateDragPos;
				mMapManager.UpdateFingerGestureTransform (updatePosition, mMapManager.mFingerGestureTrans.localScale.x);
			}
			
			break;
		}
	}
}

public class GameUIStatusValueButton : MonoBehaviour
{
    public AudioClip starDropAudio;
    public ParticleSystem shineParticle;
    public GameObject mStatusValueSpr;
    public GameObject mPath;

    public GameObject mStrengthStarEffectPerfab;

    public static event System.Action<int,Vector3,bool> sendStatusValue;

    public int mStatusValue;
    private Vector3 mInitPos;
    private Vector3 mStartPos;
    private Vector3 mFinishPos = new Vector3(100,100);
    private Vector3 mKey;
    private bool mIsFinished;
    private bool mIsCanPress;
    private bool mIsRemoved;

    private GameObject mPathObj;
    private GameObject mEndPathObj;

    public bool isAdded;

    void Start()
    {
        UIEventListener.Get(mStatusValueSpr).onPress = onButtonPress;
    }

    public void init(Vector3 pInitPos,Vector3 pKey,Vector3 pStartPos,Vector3 pFinishPos,int starValue)
    {
        mInitPos = pInitPos;
        mKey = pKey;
        mStartPos = pStartPos;
        mFinishPos = pFinishPos;

        gameObject.transform.localPosition = mInitPos;

        mStatusValue = starValue;
        mIsFinished = false;
        mIsCanPress = false;

        StartCoroutine(moveStatusValueSpr());
    }

	// Update is called once per frame
	void Update () {
        
	}

    public bool IsRemoved
    {
        get
        {
            return mIsRemoved;
        }
        set
        {
            mIsRemoved = value;
        }
    }

    IEnumerator moveStatusValueSpr()
    {
        shineParticle.Play();
        NGUITools.PlaySound(starDropAudio);

        // A start x of exactly 0 takes a straight eased move. Any other value flies along a
        // three-point curve.
        if (mStartPos.x == 0)
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", mStartPos, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
        }
        else
        {
            if(mPathObj == null)
            {
                mPathObj = Instantiate(mPath) as GameObject;
                mPathObj.transform.SetParent(gameObject.transform.parent);
            }
            

			mEndPathObj = Instantiate(mPath) as GameObject;
			mEndPathObj.transform.SetParent(gameObject.transform.parent);
			mEndPathObj.transform.localPosition = mStartPos;
            
            float posx = 0;
            // The control point sits at the midpoint, moved 0.2 toward the screen's side, at a
            // fixed world y of -0.4.
            if(mEndPathObj.transform.localPosition.x < 100)
            {
                posx = (mEndPathObj.transform.position.x + gameObject.transform.position.x) / 2 - 0.2f;
            }
            else
            {
                posx = (mEndPathObj.transform.position.x + gameObject.transform.position.x) / 2 + 0.2f;
            }
            
            mPathObj.transform.position = new Vector3(posx,-0.4f, gameObject.transform.position.z);
            

			Transform[] paths = new Transform[3]{gameObject.transform,  mPathObj.transform,mEndPathObj.transform};
			Hashtable args = new Hashtable();
			args.Add("path", paths);
			args.Add("islocal", false);
			args.Add("easeType", iTween.EaseType.linear);
			args.Add("time", 0.3f);
			iTween.MoveTo(this.gameObject, args);
        }
        // This wait matches the 0.3 s path time, so presses are accepted only after the star
        // lands.
        yield return new WaitForSeconds(0.3f);

        iTween.PunchPosition(gameObject, new Vector3(0f, 0.05f, 0), 0.5f);
        
        mIsCanPress = true;

        // The end marker was only needed as a path node, so it is removed here.
        Destroy(mEndPathObj);

        // This is started by name so that StopCoroutine("playShakePosition") can stop it.
        StartCoroutine("playShakePosition");
        
        // If the star is not tapped within 8 s, it collects itself.
        yield return new WaitForSeconds(8f);    
        showFinishAni(true);
    }


    public void showFinishAni(bool isAutoAdd){

        // This guard makes the fly-to-counter run only once, whether it comes from a tap or from
        // the timer.
        if (!mIsFinished)
        {
            mIsFinished = true;
            StartCoroutine(moveStatusValueSprFinished());
        }
    }
    
    IEnumerator moveStatusValueSprFinished()
    {
        // Stopping by string works only for coroutines that were started by string, as
        // playShakePosition is.
        StopCoroutine("playShakePosition");

        mIsCanPress = false;
        float posx = (gameObject.transform.position.x + GameObject.FindWithTag("Scene_StatusIcon").transform.position.x)/2;

        if (mPathObj == null)
        {
            mPathObj = Instantiate(mPath) as GameObject;
            mPathObj.transform.SetParent(gameObject.transform.parent);
        }
        else
        {
            mPathObj.transform.localPosition = Vector3.zero;
        }
        mPathObj.transform.position = new Vector3(posx - 0.3f, 0, gameObject.transform.position.z); 

        Transform[] paths = new Transform[3] { gameObject.transform, mPathObj.transform, GameObject.FindWithTag("Scene_StatusIcon").transform };
        Hashtable args = new Hashtable();
        args.Add("path", paths);
        args.Add("islocal", false);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("time", 0.6f);
        iTween.MoveTo(this.gameObject, args);
        
        // This wait matches the 0.6 s path time. The value is reported only after the star reaches
        // the status icon.
        yield return new WaitForSeconds(0.6f);
        if (sendStatusValue != null)
        {
            sendStatusValue(mStatusValue, mKey,IsRemoved);
        }

        isAdded = true;

        GameObject addStrengthStar = Instantiate(mStrengthStarEffectPerfab) as GameObject;
        addStrengthStar.transform.parent = GameObject.FindWithTag("Scene_StatusObj").transform;
        addStrengthStar.transform.localPosition = Vector3.zero;
        addStrengthStar.transform.localScale = Vector3.one;
        addStrengthStar.GetComponent<GameStrengthStarEffect>().init(mStatusValue);

        Destroy(mPathObj);

        Destroy(gameObject);
    }

    void onButtonPress(GameObject pObj, bool pPressed)
    {
        Debug.LogWarning("onButtonPress !!!" + pPressed + " mIsCanPress:" + mIsCanPress + " mIsFinished:" + mIsFinished);
        // Releases are ignored. Only the press-down counts.
        if (!pPressed)
        {
            return;
        }
        if (!mIsCanPress)
        {
            return;
        }
        // Pressing is disabled before finishing, so a second tap in the same frame does nothing.
        mIsCanPress = false;

        showFinishAni(false);
    }

    IEnumerator playShakePosition(){      
        // The int overload excludes the maximum, so the wait is 3 or 4 seconds.
        int time = UnityEngine.Random.Range(3,5);
        yield return new WaitForSeconds(time);
        iTween.PunchPosition(gameObject, new Vector3(0f, 0.01f, 0), 0.5f);

        // The coroutine restarts itself by name, so the single StopCoroutine by that name ends the
        // chain.
        StartCoroutine("playShakePosition");
    }
}

public class GameUIStoreProductSpriteButton : RenreRia.GlobalCommon.TallenorUISpriteButton
{
    public UILabel priceLabel;
    public UILabel titleLabel;
    
    RenreRia.GlobalCommon.TallenorStoreProductItemData mProductData;
    public RenreRia.GlobalCommon.TallenorStoreProductItemData StoreProductData
    {
        get
        {
            return mProductData;
        }
        set
        {
            // value must not be null, and its UIData must be a TallenorUISpriteButtonData, or the
            // cast throws.
            mProductData = value;
            contentData = (RenreRia.GlobalCommon.TallenorUISpriteButtonData)mProductData.UIData;
            target.spriteName = contentData.normalSprite;
            UpdatePriceLabel();
        }
    }
    
    public void UpdatePriceLabel()
    {
        if (mProductData == null)
        {
            return;
        }
        // Without a price label this returns before the title label is touched.
        if (priceLabel == null)
        {
            return;
        }
        if (mProductData.IsContentsObtained)
        {
            priceLabel.text = Localization.Get("txt_store_product_unlocked");
            priceLabel.spacingX = 0;
        }
        else if (string.IsNullOrEmpty(mProductData.Price))
        {
            priceLabel.text = string.Empty;
        }
        else
        {
            priceLabel.text = mProductData.CurrencySymbol + mProductData.Price;
        }
        priceLabel.MakePixelPerfect();
        // The font size is fixed to 20 only when the label shows exactly this text.
        if (priceLabel.text == "もう買った")
        {
            priceLabel.fontSize = 20;
        }

        if (titleLabel != null)
        {
            string titleText = Localization.Get(mProductData.Title);
            titleLabel.text = titleText;
            // An obtained product with a non-empty localized obtainedTitle hides the price label
            // and shows that title instead.
            if (mProductData.IsContentsObtained && mProductData is GameStoreProductItemData)
            {
                GameStoreProductItemData gameProductData = (GameStoreProductItemData)mProductData;
                string obtainedTitleText = Localization.Get(gameProductData.obtainedTitle);
                if (!string.IsNullOrEmpty(obtainedTitleText))
                {
                    priceLabel.gameObject.SetActive(false);
                    titleText = obtainedTitleText;
                }
            }
            titleLabel.text = titleText;
        }
    }

    public override int Depth
	{
		get
		{
			return base.Depth;
		}
		
		set
		{
			base.Depth = value;
			if (priceLabel != null)
			{
				// Both labels sit one depth above the sprite so they draw on top of it.
				priceLabel.depth = value + 1;
			}
			if (titleLabel != null)
			{
				titleLabel.depth = value + 1;
			}
		}
	}
	
	public UIAtlas UiAtlas
	{
		set
		{
			target.atlas = value;
		}
	}
	
	protected override void Init()
	{
		base.Init();
        // Labels are searched only when the price label is not set in the Inspector. The first
        // match wins. A name containing both "price" and "title" is taken as the price label.
        if (priceLabel == null)
        {
            UILabel[] labels = GetComponentsInChildren<UILabel>();
            foreach (var label in labels)
            {
                string lowerName = label.name.ToLower();
                if (priceLabel == null && lowerName.Contains("price"))
                {
                    priceLabel = label;
                }
                else if (titleLabel == null && lowerName.Contains("title"))
                {
                    titleLabel = label;
                }
            }            
        }
	}
}

internal class GameStoreProductItemData : RenreRia.GlobalCommon.TallenorStoreProductItemData
{
	public string obtainedTitle;
	
	public GameStoreProductItemData(
		string pPrefix, 
		string pBundleId, 
		string pTitle, 
		RenreRia.GlobalCommon.TallenorUIWidgetData pUiData, 
		string pUiPreviewTexture, 
		RenreRia.GlobalCommon.TallenorStoreProductItemContentBaseData[] pContents,
		string pObtainedTitle
	) : base(pPrefix, pBundleId, pTitle, pUiData, pUiPreviewTexture, pContents)
	{
		obtainedTitle = pObtainedTitle;
	}
}

[AddComponentMenu("Game/UI/Sprite Button (ID) - Switch")]
public class GameUISwitchSpriteIDButton : RenreRia.GlobalCommon.TallenorUISwitchSpriteButton, IGameUIButtonIdentifier
{
    public GameButtonId buttonId;

    GameButtonId IGameUIButtonIdentifier.ButtonId
    {
        get
        {
            return buttonId;
        }
    }
}
public class GameRetaus : GamePopupBase
{
    public GameObject previewPopupObjectPrefab;
    GameMainController mMainController;

    bool mIsShowPopupLater = true;
    protected override void Init()
    {
        mMainController = GameMainController.SharedController;
        
        // A missing key reads as 0, which means "show". Stored 0 means show the popup and 1 means
        // skip it. PopupEnd writes the same inverted mapping.
        mIsShowPopupLater = PlayerPrefs.GetInt("isShowPopupLater") == 0 ? true : false;
        Debug.LogWarning("mIsShowPopupLater :" + mIsShowPopupLater);

        // This forces the popup once when the flag is set and clears the flag, even if the player
        // chose to skip it before.
        if (GameData.SharedData.IsFristCheckNewVersion)
        {
            mIsShowPopupLater = true;
            GameData.SharedData.IsFristCheckNewVersion = false;
        }

        if (mIsShowPopupLater)
        {
            StartCoroutine(ShowPopup());
        }
        else
        {
            ClosePopup();
            PopupFinished();
        }
    }
    
    protected override void PopupInit(GameObject pPopupObj)
    {
        GameUISwitchSpriteIDButton[] switchBtns = pPopupObj.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
        foreach (GameUISwitchSpriteIDButton btn in switchBtns)
        {
            btn.onWidgetClicked += OnPreviewPopupSwitchButtonClicked;
            btn.onWidgetPressed += OnPreviewPopupSwitchButtonPressed;
            btn.isOn = mIsShowPopupLater;
        }
    }
    
    protected override void PopupEnd(GameObject pPopupObj)
    {
        Debug.LogWarning("SetInt :" + mIsShowPopupLater);
        // The stored value is the inverse of the flag: 0 when the popup should show again, 1 when
        // it should not.
        PlayerPrefs.SetInt("isShowPopupLater", mIsShowPopupLater ? 0 : 1);
        PlayerPrefs.Save();

        Destroy(gameObject);
    }

    protected override void ProcessButtonClick(GameUISpriteIDButton pButton)
    {
        // Map gestures are turned back on for every button, before the switch on its id.
        GameMapSceneManager.SetMapGestureActive(true);
        switch (pButton.buttonId)
        {
         
            case GameButtonId.Gutaus_Close:
                ClosePopup();
                break;
            case GameButtonId.Gutaus_RateLate:
                ClosePopup();
                break;
            case GameButtonId.Gutaus_RateNow:
                // Only "rate now" clears the flag, so only this choice stops the popup on later
                // runs. Close and "later" keep the current value.
                mIsShowPopupLater = false;
                ClosePopup();
                Application.OpenURL(GamePluginManager.ShareManager.appLinkUrl);
                break;
            

        }

    }
    
    void OnPreviewPopupSwitchButtonClicked(RenreRia.GlobalCommon.TallenorUIWidget<RenreRia.GlobalCommon.TallenorUISwitchSpriteButtonData> pItem)
    {
        
        // Toggles are ignored unless the popup is fully playing.
        if (mPlayStatus != PlayStatus.PopupPlay)
        {
            return;
        }
        
        GameUISwitchSpriteIDButton btn = (GameUISwitchSpriteIDButton)pItem;
        switch (btn.buttonId)
        {
            case GameButtonId.Gutaus_Point:
                btn.IsOn = !btn.isOn;
                mIsShowPopupLater = btn.isOn;
                
                break;
        }
    }
    
    void OnPreviewPopupSwitchButtonPressed(RenreRia.GlobalCommon.TallenorUIWidget<RenreRia.GlobalCommon.TallenorUISwitchSpriteButtonData> pItem, bool pIsDown)
    {
        if (mPlayStatus != PlayStatus.PopupPlay)
        {
            return;
        }
        pItem.Pressed = pIsDown;
    }
}
[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	/// <summary>
	/// Equip all specified items onto the player.
	/// </summary>

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			int itemLevel = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(itemID, baseItem);
					// The int overload excludes 12, so quality is drawn from 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, itemLevel);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		// The component removes itself after one pass, even when there are no IDs.
		Destroy(this);
	}
}
[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database list is used.
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int itemLevel = 12;
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];
		// The position in the list is passed as the item ID.
		InvGameItem item = new InvGameItem(index, baseItem);

		item.quality = (InvGameItem.Quality)Random.Range(0, itemLevel);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		equipment.Equip(item);
	}
}
[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// Report the item that's being dragged.
	/// </summary>

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Drop the specified item back into its collection.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot;

	/// <summary>
	/// Report the item that's being dragged.
	/// </summary>

	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Drop the specified item back into its collection.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;
	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified prefab.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again keeps the existing child and returns it.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			if (mChild != null)
			{
				Destroy(mChild);
			}

			// A null prefab only removes the current child.
			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform ct = mChild.transform;
				// The local transform is reset after parenting, so the child sits exactly at the
				// attachment point whatever the prefab's own transform.
				ct.parent = t;
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}

using System.Collections.Generic;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using UnityEngine;

[AddComponentMenu("Game/Global/Scene Manager - Store")]
public class GameStoreSceneManager : GameSceneManagerBase
{
    #region defines || embedded types

    protected enum PlayStatus
    {
        None = 0,

        StorePlay,

        StorePreview,

        StoreRestore,
    };

    #endregion

    #region private members

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Background;
    }

    protected override void InitUI()
    {
        base.InitUI();

        // go back / goto map button
        GameSceneId backSceneId = GameMainController.SharedController.EnterStoreFromScene;
        bool isEnterFromMap = (backSceneId == GameSceneId.Main);
        GameMainController.SharedController.EnterStoreFromScene = GameSceneId.Non;
        // load ui atlas
        mDressStoreUIAtlas = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(
                    uiDressStoreUIAtlasResourceName);
        // update sprite atlas
        UISprite[] allSprites = mUiRootTrans.GetComponentsInChildren<UISprite>();
        foreach (var tSprite in allSprites)
        {
            if (tSprite.atlas == null)
            {
                tSprite.atlas = mDressStoreUIAtlas;
            }
        }

        var allButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (var tButton in allButtons)
        {
            if (tButton.buttonId == GameButtonId.Store_Restore)
            {
                if (!GamePluginManager.ShareManager.StoreKitCanRestore)
                {
                    tButton.gameObject.SetActive(false);
                    continue;
                }
            }
            else if (tButton.buttonId == GameButtonId.Common_Map)
            {
                tButton.gameObject.SetActive(isEnterFromMap);
            }
            else if (tButton.buttonId == GameButtonId.Common_Back)
            {
                tButton.gameObject.SetActive(!isEnterFromMap);
            }
            else if (tButton.buttonId == GameButtonId.Store_GodMode)
            {
                tButton.gameObject.SetActive(mStoreDebugMode);
            }

            tButton.onWidgetClicked += OnSpriteButtonClicked;
            tButton.onWidgetPressed += OnSpriteButtonPressed;
        }

        InitStoreProductItems();
    }

    protected override void CleanUI()
    {
        if (mUiRootTrans != null)
        {
            var allButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (var tButton in allButtons)
            {
                tButton.onWidgetClicked -= OnSpriteButtonClicked;
                tButton.onWidgetPressed -= OnSpriteButtonPressed;
            }
        }

        base.CleanUI();
    }

    protected override void PlayStart()
    {
        base.PlayStart();

        mPlayStatus = PlayStatus.StorePlay;
    }

    protected override void PlayEnd()
    {
        mPlayStatus = PlayStatus.None;

        base.PlayEnd();
    }

    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }

        switch (mPlayStatus)
        {
            case PlayStatus.StorePlay:
                {
                    GameMainController.SharedController.WillReturnPrevScene();
                    PlayEnd();
                }
                break;
            case PlayStatus.StorePreview:
                {
                    // exist product purchase window
                    if (mGameStoreProductPurchase != null)
                    {
                        mGameStoreProductPurchase.ProcessBackEvent();
                    }
                }
                break;
        }

        return true;
    }

    protected override bool AllowUITouch
    {
        get
        {
            if (mPlayStatus != PlayStatus.StorePlay)
            {
                return false;
            }

            return base.AllowUITouch;
        }
    }

    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool tRetFlag = true;

        switch (pButton.ButtonId)
        {
            case GameButtonId.Common_Back:
                {
                    GameMainController.SharedController.WillReturnPrevScene();
                    PlayEnd();
                }
                break;
            case GameButtonId.Store_Restore:
                {
                    // exist product purchase window
                    if (mGameStoreProductPurchase != null)
                    {
                        break;
                    }

                    // instance store product purchase object
                    GameObject storeProductPurchaseObj = Instantiate(storeProductPurchaseObjectPrefab) as GameObject;
                    if (storeProductPurchaseObj != null)
                    {
                        mGameStoreProductPurchase = storeProductPurchaseObj.GetComponent<GameStoreProductPurchase>();
                        mGameStoreProductPurchase.onProcessFinished += OnStoreProductProductProcessFinished;

                        mPlayStatus = PlayStatus.StoreRestore;
                        StartCoroutine(mGameStoreProductPurchase.ProcessRestore());
                    }
                }
                break;
            case GameButtonId.Store_GodMode:
                {
                    mPlayStatus = PlayStatus.StorePreview;

                    string tPurchaseBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(
                                                GameStoreProductId.Unlock_All);
                    // purchase this bundle
                    GameData.SharedData.PurchaseStoreProduct(tPurchaseBundleId);

                    OnStoreProductProductProcessFinished();
                }
                break;
            default:
                tRetFlag = false;
                break;
        }

        if (!tRetFlag)
        {
            tRetFlag = base.ProcessButtonClick(pButton);
        }

        return tRetFlag;
    }

    private void InitStoreProductItems()
    {
        // find removeads
        GameObject removeadsGameObj = null;
        var allProductButtons = mUiRootTrans.GetComponentsInChildren<GameUIStoreProductSpriteButton>();
        foreach (var tButton in allProductButtons)
        {
            string name = tButton.name.ToLower();
            if (name.Contains("removeads"))
            {
                removeadsGameObj = tButton.gameObject;
                break;
            }
        }

        UIGrid smallmiddle = null;
        UIGrid smallup = null;
        UIGrid smalldown = null;
        var allGrid = mUiRootTrans.GetComponentsInChildren<UIGrid>();
        foreach (var tGrid in allGrid)
        {
            string name = tGrid.name.ToLower();
            if (name.Contains("smallmiddle"))
            {
                smallmiddle = tGrid;
            }
            else if (name.Contains("smallup"))
            {
                smallup = tGrid;
            }
            else if (name.Contains("smalldown"))
            {
                smalldown = tGrid;
            }
        }
            
        mProductButtons = new List<GameUIStoreProductSpriteButton>();

        List<TallenorStoreProductItemData> storeProductDatas = GameData.SharedData.StoreProductDatas;

        string placeHolderBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(
                                    GameStoreProductId.Unlock_All);

        string removeAdsBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(
                                    GameStoreProductId.RemoveAds);

        string clinicLockBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(
                                    GameStoreProductId.SceneLimitation_Clinic);

        string parkLockBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(
                                    GameStoreProductId.SceneLimitation_Park);

        string bathLockBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(
                                    GameStoreProductId.SceneLimitation_Bath);

        string photoLockBunldId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(
                                    GameStoreProductId.SceneLimitation_Photo);

        string foodLockBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(
                                    GameStoreProductId.SceneLimitation_Food_Dresses);

        string kittyLockBundleId = GamePluginManager.ShareManager.StoreProductBundleIdentifier(
                                    GameStoreProductId.Unlock_Kittys);
        
        for (int i = 0; i < storeProductDatas.Count; ++i)
        {
            GameObject itemObj = null;
            
            string tBundleId = storeProductDatas[i].BundleId;
            if (tBundleId == removeAdsBundleId)
            {
                itemObj = removeadsGameObj;
            }
            else if (tBundleId == placeHolderBundleId)
            {
                // player unlock part
                if (smallup != null)
                {
                    itemObj = smallup.gameObject.AddChild(
                                uiDressStoreProductBigItemObjectPrefab);
                }
            }
            else if (tBundleId == clinicLockBundleId || tBundleId == parkLockBundleId || tBundleId == bathLockBundleId)
            {
                // scene limitation unlock part
                if (smallmiddle != null)
                {
                    itemObj = smallmiddle.gameObject.AddChild(
                                uiDressStoreProductSmallItemObjectPrefab);
                }
            }
            else if ( tBundleId == photoLockBunldId || tBundleId == foodLockBundleId || tBundleId == kittyLockBundleId)
            {
                // scene limitation unlock part
                if (smalldown != null)
                {
                    itemObj = smalldown.gameObject.AddChild(
                                uiDressStoreProductSmallItemObjectPrefab);
                }
            }

            if (itemObj == null)
            {
                continue;
            }
                        
            if (tBundleId == removeAdsBundleId && !mStoreDebugMode && !GamePluginManager.ShareManager.StoreKitCanRestore)
            {
                Vector3 itemLocalPos = itemObj.transform.localPosition;
                itemObj.transform.localPosition = new Vector3(
                    8f,
                     itemLocalPos.y,
                     itemLocalPos.z);
            }

            GameUIStoreProductSpriteButton productSpriteButton = itemObj.GetComponent<GameUIStoreProductSpriteButton>();
            productSpriteButton.onWidgetClicked += OnStoreProductButtonClicked;
            productSpriteButton.onWidgetPressed += OnStoreProductButtonPressed;
            productSpriteButton.UiAtlas = mDressStoreUIAtlas;
            UISprite[] allSprites = productSpriteButton.GetComponentsInChildren<UISprite>();
            foreach (var tSprite in allSprites)
            {
                if (tSprite.atlas == null)
                {
                    tSprite.atlas = mDressStoreUIAtlas;
                }
            }
            productSpriteButton.StoreProductData = storeProductDatas[i];
            productSpriteButton.Depth = 100 + i;
            productSpriteButton.name = string.Format("{0:D3}", i) + " StoreProduct - " + storeProductDatas[i].BundleId;

            mProductButtons.Add(productSpriteButton);
        }

        smallmiddle.repositionNow = true;
        smallup.repositionNow = true;
        smalldown.repositionNow = true;
    }

    private void OnStoreProductButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (mPlayStatus != PlayStatus.StorePlay)
        {
            return;
        }

        Debug.LogWarning("XXXXXXXXXXXXX");

        GameUIStoreProductSpriteButton storeProductButton = (GameUIStoreProductSpriteButton)pButton;

        // check if item unlocked
        if (storeProductButton.StoreProductData.IsContentsObtained )
        {
            if (GamePluginManager.ShareManager.StoreKitShouldShowPrompt)
            {
                StartCoroutine(GamePluginManager.ShareManager.AlertViewShow(Localization.Get("txt_prompt_title_info"),
                                        Localization.Get("txt_prompt_info_store_unlocked"),Localization.Get("txt_prompt_button_ok"), null, null));
            }
            return;
        }

        // exist product purchase window
        if (mGameStoreProductPurchase != null)
        {
            return;
        }

        // instance store product purchase object
        GameObject storeProductPurchaseObj = Instantiate(storeProductPurchaseObjectPrefab) as GameObject;
        if (storeProductPurchaseObj != null)
        {
            mGameStoreProductPurchase = storeProductPurchaseObj.GetComponent<GameStoreProductPurchase>();
            mGameStoreProductPurchase.onProcessFinished += OnStoreProductProductProcessFinished;

            mPlayStatus = PlayStatus.StorePreview;
            StartCoroutine(mGameStoreProductPurchase.ProcessPreviewPurchase(storeProductButton.StoreProductData));
        }
    }

    private void OnStoreProductButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        if (mPlayStatus != PlayStatus.StorePlay)
        {
            return;
        }

        pButton.Pressed = pIsDown;

        string bundleId_placeholder = GamePluginManager.ShareManager.StoreProductBundleIdentifier(
                                     GameStoreProductId.Unlock_All);
        GameUIStoreProductSpriteButton storeProductButton = (GameUIStoreProductSpriteButton)pButton;
        if (storeProductButton.StoreProductData.BundleId == bundleId_placeholder)
        {
            TweenScale tweenScale = pButton.GetComponent<TweenScale>();
            if (tweenScale != null)
            {
                tweenScale.enabled = (!pIsDown);
            }
        }
    }

    private void OnStoreProductProductProcessFinished()
    {
        mGameStoreProductPurchase = null;

        GameMainController.SharedController.RequestCleanAssets();

        // update all price labels
        UpdateStoreProductItemPriceLabels();

        mPlayStatus = PlayStatus.StorePlay;
    }

    #endregion

    #region public members

    public string uiDressStoreUIAtlasResourceName;
    public GameObject uiDressStoreProductBigItemObjectPrefab;
    public GameObject uiDressStoreProductMediumItemObjectPrefab;
    public GameObject uiDressStoreProductSmallItemObjectPrefab;
    public GameObject storeProductPurchaseObjectPrefab;
    public void UpdateStoreProductItemPriceLabels()
    {
        if (mProductButtons == null)
        {
            return;
        }

        foreach (var tButton in mProductButtons)
        {
            tButton.UpdatePriceLabel();
        }
    }

    #endregion

    #region private data members

    private bool mStoreDebugMode =
#if UNITY_EDITOR || (UNITY_ANDROID && DEVELOPMENT_BUILD)
        true;
#else
        false;
#endif

    PlayStatus mPlayStatus;

    // asset bundle cache
    UIAtlas mDressStoreUIAtlas;

    List<GameUIStoreProductSpriteButton> mProductButtons;

    GameStoreProductPurchase mGameStoreProductPurchase;

    #endregion
}

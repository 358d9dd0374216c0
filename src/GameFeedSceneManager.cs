/*
 * Runs the feed scene: the player drags food buttons onto the bowl, which plays container, food
 * and character animations and passes the item's profit to the star counter, and tapping the
 * character plays a touch animation. InitContent lifts the character shadow, sets the idle
 * animations and the camera near plane, and CleanContent restores them. InitUI subscribes the
 * button and drag events and CleanUI unsubscribes them. A drag goes through OnItemDragDropStart,
 * then OnItemDragDrop (bowl hit, consume one, playCCItemsAni), then OnItemDragDropRelease. Gifts
 * spend the stored gift count, and completing all stars shows fireworks and then grants a race
 * ticket, or a gift at three tickets, before returning to the map.
 */
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Game/Global/Scene Manager - Feed")]
public class GameFeedSceneManager : GameStatusSceneManagerBase
{
    public GameObject mUIToolShieldObj;
    public GameObject mGetGiftPrefab;
    private Collider mFeedBowlCollider;

    private GameTipController mTipController;

    private GameObject mGiftButtonObject;
    private UILabel mGiftCountLabel;
    
    private GameObject mGiftTip;
    private GameObject mCurrentGift;
    
    private List<GameUIDragDropItem> mDragButtonList;

    public GameObject mFireWorkPrefab;

    private ParticleSystem mFinishedParticle;

    /// <summary>
    /// Sprite depth for the dragged button so it draws above its neighbours; resumeUIDepths puts it
    /// back on release or when feeding starts.
    /// </summary>
    private int targetUIDepths = 11;
    private int resumeUIDepths = 6;

    /// <summary>
    /// Shadow local position saved in InitContent and written back in CleanContent, because this
    /// scene moves the shadow to y = 0.1.
    /// </summary>
    private Vector3 mShadowPosition;

    /// <summary>
    /// Turns false once the gift finger tip has been destroyed, or when PlayerPrefs holds
    /// isFingerTip = 1. While false, the tip is never handed to a new gift.
    /// </summary>
    private bool isCanFingerTip = true;
    /// <summary>
    /// Guards PlayTapAnimation so repeated taps do not start overlapping touch animations.
    /// </summary>
    private bool isPlayTapingAnimation = false;

    #region 初始化

    protected override void InitSceneGestureTypes() {
        base.InitSceneGestureTypes();
        // Adds tap and drag to the gesture types allowed by the base.
        mValidGestureTypes |= RenreRia.SceneManagement.TallenorGestureType.Tap | RenreRia.SceneManagement.TallenorGestureType.Drag;
    }

    protected override void Init()
    {
        base.Init();

        // InitContent and CleanContent use these transforms, so they are fetched here first.
        mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
        mCharacterTrans = mGameMainController.SceneCharacterTrans;

        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;
    }

    protected override void Clean()
    {
        base.Clean();
    }

    protected override void InitContent()
    {
        base.InitContent();
        mCharacterAnimPlayer = mCharacterTrans.GetComponent<RenreRia.GlobalCommon.TallenorRoleIdleAnimationPlayer>();
        mCharacterAnimPlayer.enabled = true;
        // Reuses the bathroom idle animation data for this scene.
        mCharacterAnimPlayer.UpdateAnimationDatas(GameData.SharedData.mCharacterBathroomAnimPlayerData, true);
        mShadowPosition = TallenorDressController.SharedController.mCharacterShadow.transform.localPosition;
        // Only y changes, to 0.1. CleanContent restores the full saved position.
        TallenorDressController.SharedController.mCharacterShadow.transform.localPosition = new Vector3(mShadowPosition.x, 0.1f, mShadowPosition.z);
        // Near plane of 1 while in this scene; CleanContent sets it back to 0.01.
        mMainCamera.nearClipPlane = 1;
    }

    private IEnumerator CreatePuppyProgress()
    {
        while (! mGameMainController.SceneSwitchTransitionFinished)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    protected override void CleanContent()
    {
        TallenorDressController.SharedController.mCharacterShadow.transform.localPosition = mShadowPosition;
        mCharacterRootTrans.localScale = Vector3.one;
        // Removes any AudioSource on the character before leaving the scene.
        if (mCharacterTrans.GetComponent<AudioSource>() != null)
        {
            Destroy(mCharacterTrans.GetComponent<AudioSource>());
        }
        mMainCamera.nearClipPlane = 0.01f;
        base.CleanContent();
    }
    #endregion

    #region UI 处理

    protected override void InitUI(){
        base.InitUI();
        GameUISpriteIDButton[] pSpriteList = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (var pButton in pSpriteList) {
            pButton.onWidgetClicked += OnSpriteButtonClicked;
            pButton.onWidgetPressed += OnSpriteButtonPressed;
            // Marks the feed scene's own button in the scene selector as selected.
            if (pButton.buttonId == GameButtonId.Common_Scene_Feed)
            {
                mCurSelectSceneBtn = pButton.gameObject.GetComponent<GameUISlectSceneButton>();
                mCurSelectSceneBtn.Select = true;
            }
            if (pButton.buttonId == GameButtonId.Feed_Gift) {
                mGiftButtonObject = pButton.gameObject;
                mGiftCountLabel = pButton.GetComponentInChildren<UILabel>();
                // mGiftButtonObject must be set before this call, since UpdateGiftCount reads its
                // tweener.
                UpdateGiftCount();
            }
        }

        // Kept as a list so ShowGift can pick a random entry from it.
        mDragButtonList = new List<GameUIDragDropItem>(mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>());
        foreach (var pButton in mDragButtonList) {
            pButton.onDragDropItemStart += OnItemDragDropStart;
            pButton.onDragDropItem += OnItemDragDrop;
            pButton.onDragDropItemRelease += OnItemDragDropRelease;
            // Hooked through UIEventListener so that both press and release reach OnItemPressed.
            UIEventListener.Get(pButton.gameObject).onPress = OnItemPressed;
        }

        GameObject pFeedBowl = GameObject.Find("feed_bowl");
        mFeedBowlCollider = pFeedBowl.GetComponent<Collider>();
        mTipController = mUiRootTrans.GetComponentInChildren<GameTipController>();
        // Projects the bowl to screen space with the scene camera, then back to world space with
        // the UI camera, so the tip ends over the bowl. z is flattened to the UI plane and y is
        // raised by 0.2.
        Vector3 bowlScreenPos = mMainCamera.WorldToScreenPoint(mFeedBowlCollider.transform.position);
        Vector3 tipEndPos = GameMainController.SharedController.SceneUICamera.ScreenToWorldPoint(bowlScreenPos);
        tipEndPos.z = 0;
        tipEndPos.y += 0.2f;
        mTipController.EndPos = tipEndPos;

        mUIToolShieldObj = GameObject.Find("Feed_Sprite_ToolShield");
        mUIToolShieldObj.SetActive(false);

        // A stored isFingerTip of 1 disables the gift finger tip for this scene.
        if (PlayerPrefs.HasKey("isFingerTip") && PlayerPrefs.GetInt("isFingerTip") == 1) {
            isCanFingerTip = false;
        }

        mGiftTip = GameObject.Find("GiftTips");
        mGiftTip.SetActive(false);

        mFinishedParticle = GameObject.Find("FinishedParticle").GetComponent<ParticleSystem>();
    }

    protected override void CleanUI() {
        mFinishedParticle = null;
        
        GameUISpriteIDButton[] pSpriteList = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (var pButton in pSpriteList) {
            pButton.onWidgetClicked -= OnSpriteButtonClicked;
            pButton.onWidgetPressed -= OnSpriteButtonPressed;
        }

        GameUIDragDropItem[] pDragItemList = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (var pButton in pDragItemList) {
            pButton.onDragDropItemStart -= OnItemDragDropStart;
            pButton.onDragDropItem -= OnItemDragDrop;
            pButton.onDragDropItemRelease -= OnItemDragDropRelease;
        }
        mUIToolShieldObj = null;
        // A full 100 is saved as 0 so the scene starts over next time. Any other value is kept as
        // the feed star count.
        if (mCurStatusValue == 100) {
            mCurStatusValue = 0;
        }
        mData.mFeedStarCount = mCurStatusValue;
        base.CleanUI();
    }
    #endregion

    #region 主要流程处理
    protected override void PlayStart(){
        base.PlayStart();
        mPlayStatus = PlayStatus.Play;
        UpdateButtonState();
    }
    
    protected override void PlayUpdate() {
        base.PlayUpdate();
        // Pressing A only plays the completion sound.
        if (Input.GetKeyDown(KeyCode.A)) {
            CCAudioPlayer.PlayAudio(GameAudioType.Button_Complete);
        }
    }

    protected override void PlayEnd() {
        base.PlayEnd();
    }
    #endregion

    public override bool ProcessBackEvent() {
        if (base.ProcessBackEvent()) {
            return true;
        }
        // An open gift is dismissed first, and the back press is consumed without leaving the
        // scene.
        if (mCurrentGift != null) {
            StartCoroutine(mCurrentGift.GetComponent<GameGiftEffect>().StartGiftDisappear());
            return true;
        }
        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();
        return true;
    }

    private bool IsDragNearCharacter(GameUIDragDropItem pItem) {
        Ray ray = mMainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit pHitInfo;
        // Tests only the bowl collider, along the ray under the current pointer position, up to
        // 1000 units.
        if (mFeedBowlCollider.Raycast(ray, out pHitInfo, 1000.0f))
            return true;
        return false;
    }

    #region 交互实现
    /// <summary>
    /// 按钮项的按压事件
    /// </summary>
    protected void OnItemPressed(GameObject pObj, bool pIsPress) {
        GameUIDragDropItem pItem = pObj.GetComponent<GameUIDragDropItem>();
        if (pIsPress) {
            // Pressing enlarges the button by 10 percent and dismisses any open gift. The finger
            // tip toward the bowl shows only for unlocked items.
            pItem.transform.localScale = Vector3.one * 1.1f;
            if (mCurrentGift != null) {
                if (mGiftTip != null && mGiftTip.activeSelf == true && isCanFingerTip) {
                    isCanFingerTip = false;
                    Destroy(mGiftTip);
                }
                StartCoroutine(mCurrentGift.transform.GetComponent<GameGiftEffect>().StartGiftDisappear());
            }
            GameFeedButtonData pFeedData = pItem.gameObject.GetComponent<GameFeedButtonData>();
            if (pFeedData.isLock == false) {
                mTipController.StartFingerTip(pObj.transform.position);
                StartCoroutine(mTipController.StartTipEffect());
            }
        } else {
            // On release the scale resets only if the item is not mid-feed. isButtonEnable then
            // starts the free-unlock or store flow for a locked item.
            if (pItem.IsUsing == false) {
                pItem.transform.localScale = Vector3.one;
                isButtonEnable(pItem);
            }
            mTipController.StopTipEffect();
            mTipController.StopFingerTip();
        } 
        
    }

    /// <summary>
    /// 当开始拖动的时候
    /// </summary>
    protected void OnItemDragDropStart(GameUIDragDropItem pItem) {
        if (!AllowUITouch) {
            return;
        }

        // A locked item never starts a drag; its free-unlock or store flow starts once, on
        // release, in OnItemPressed. The depth is raised only for items that pass.
        if (pItem.GetComponent<GameFeedButtonData>().isLock) {
            pItem.StopDraging();
            return;
        }
        base.OnItemDragDropStart(pItem);

        mCurSelectItem = pItem;
        // Raises the depth so the dragged sprite draws above the other buttons.
        pItem.GetComponent<UISprite>().depth = targetUIDepths;
        pItem.IsBackImmediately = false;
    }
    
    /// <summary>
    /// 拖动中/拖动完成：如果拖到碗附近，便播放 可爱的物品 动画。播放动画前需要禁用掉该动画的选择
    /// </summary>
    protected void OnItemDragDrop(GameUIDragDropItem pItem) {
        if (!AllowUITouch) {
            return;
        }

        // Hides the prompt on every call, even when the pointer is not over the bowl.
        StartCoroutine(HidePrompt());
        if (this.IsDragNearCharacter(pItem) == false) {
            return;
        }

        // The shield stays active until OnItemDragDropRelease turns it off.
        mUIToolShieldObj.SetActive(true);

        GameFeedButtonData pButtonData = pItem.gameObject.GetComponent<GameFeedButtonData>();
        if (pButtonData != null) {
            pButtonData.ReduceOne();
        }

        mTipController.StopFingerTip();
        
        StartCoroutine(playCCItemsAni(pItem));
    }
    
    /// <summary>
    /// 一次拖动动作结束后调用（无论是否投放成功与否）
    /// </summary>
    protected void OnItemDragDropRelease(GameUIDragDropItem pItem) {
        if (!AllowUITouch) {
            return;
        }
        // Runs whether or not the drop fed the pet. It restores the depth and play status, hides
        // the shield, and shows again the button sprite that playCCItemsAni hid.
        pItem.GetComponent<UISprite>().depth = resumeUIDepths;
        mTipController.StopFingerTip();
        mPlayStatus = PlayStatus.Play;
        mUIToolShieldObj.SetActive(false);
        this.AllowShowPrompt = true;
        if (mCurSelectItem != null) {
            mCurSelectItem.SelfUISprite.enabled = true;
        }
    }
    #endregion

    #region 按钮事件
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton) {
        bool pFlag = true;
        switch (pButton.ButtonId) {
            // Only the gift button is handled here. Other ids go to the base, whose result is
            // returned.
            case GameButtonId.Feed_Gift: {
                StartCoroutine(ShowGift());
                break;
            }
            default:
                pFlag = false;
                break;
        }

        if (pFlag == false) {
            pFlag = base.ProcessButtonClick(pButton);
        }

        return pFlag;
    }
    #endregion

    #region 中间流程控制

    protected override bool AllowUITouch {
        get {
            // Once the scene is complete, every handler that checks this property ignores input.
            if (mPlayStatus == PlayStatus.Complete) {
                return false;
            }
            return base.AllowUITouch;
        }
    }

    private IEnumerator PlayFeedAnimation(GameUIDragDropItem pItem) {
        // Container and food both spawn at the bowl's local position. The container plays with the
        // food's prepare animation and is destroyed before the food's main animation starts.
        Vector3 pItemPos = mFeedBowlCollider.transform.localPosition;
        CCButtonAniData pButtonData = mData.GetFeedButtonAniData(pItem.mItemId);
        GameObject pContainer = InstantiateItemObj(pButtonData.ContainerName, pItemPos);
        GameObject pFood = InstantiateItemObj(pButtonData.GameObjectName, pItemPos);
        CCItemAniPlayer pAniPlayer = pItem.GetComponent<CCItemAniPlayer>();
        if (pAniPlayer == null) {
            pAniPlayer = pItem.gameObject.AddComponent<CCItemAniPlayer>();
        }
        pAniPlayer.InitItems(new CCItemAniData[] { new CCItemAniData(pContainer, pButtonData.mAnimation_Container, true), new CCItemAniData(pFood, pButtonData.mAnimation_Prepare, true), });

        yield return StartCoroutine(pAniPlayer.PlayItenmAnimaton());

        Destroy(pContainer);

        pAniPlayer.InitItems(new CCItemAniData[] { new CCItemAniData(pFood, pButtonData.mAnimation, true), });
        StartCoroutine(pAniPlayer.PlayItenmAnimaton());

        // The character's eating animation runs first, then for milk an extra licking standby,
        // then a smile, each awaited in turn. The food is destroyed only after all of them.
        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(pButtonData.mAnimation_Charactor));

        if (pItem.mItemId == GameItemId.Feed_Milk) {
            yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.CharaterAni_Feed_Standby_Licking));
        }
        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.CharaterAni_Feed_Smile));

        Destroy(pFood);
    }
    
    //处理CC物品所有动画
    private IEnumerator playCCItemsAni(GameUIDragDropItem pItem) {
        // IsUsing makes scene taps get swallowed and stops OnItemPressed from rescaling the button
        // during the feed. This relies on mCurSelectItem being the item set at drag start.
        mCurSelectItem.IsUsing = true;
        mCurSelectItem.SelfUISprite.enabled = false;
        pItem.IsBackImmediately = true;
        mTipController.StopTipEffect();
        pItem.GetComponent<UISprite>().depth = resumeUIDepths;

        GameFeedButtonData pButtonData = pItem.GetComponent<GameFeedButtonData>();
        // The consumed item's Profit is passed to PlayStar once the animation ends.
        ConsumeItemData itemData = mData.getConsumeItemData(pButtonData.mConsumeID);

        yield return StartCoroutine(PlayFeedAnimation(pItem));

        StartCoroutine(PlayStar(itemData.Profit));

        mFinishedParticle.Play();
        CCAudioPlayer.PlayAudio(GameAudioType.common_GiftEffect);
        mCurSelectItem.IsUsing = false;
        // IsUsing is cleared before the drag ends, so later presses rescale the button again.
        mCurSelectItem.StopDraging();
    }
    #endregion

    #region Gift Process
    private void UpdateGiftCount() {
        if (mGiftCountLabel != null) {
            int pGiftCount = mData.GiftCount;
            // Counts above 99 show as "99+": for example, 120 shows "99+" and 42 shows "42".
            string pCountText = pGiftCount == int.MaxValue || pGiftCount > 99 ? "99+" : pGiftCount.ToString();
            mGiftCountLabel.text = pCountText;

            // The gift button tween runs only while at least one gift is held.
            bool pFlag = pGiftCount > 0;
            UITweener pTween = mGiftButtonObject.GetComponent<UITweener>();
            if (pFlag) {
                pTween.enabled = true;
                pTween.PlayForward();
            } else {
                pTween.enabled = false;
            }
        }
    }

    IEnumerator ShowGift() {
        // Does nothing with no gifts; otherwise one gift is spent before anything is shown.
        if (mData.GiftCount <= 0) {
            yield break;
        }

        mData.GiftAdd(-1);
        UpdateGiftCount();

        // Unity's integer Random.Range excludes the maximum, so the count passed to the gift is 1,
        // 2 or 3.
        int pRandomCount = Random.Range(1, 4);

        // A gift still on screen is dismissed before a new one spawns, and the gift finger tip is
        // destroyed if it is showing.
        if (mCurrentGift != null) {
            if (mGiftTip != null && mGiftTip.activeSelf == true && isCanFingerTip) {
                isCanFingerTip = false;
                Destroy(mGiftTip);
            }
            StartCoroutine(mCurrentGift.transform.GetComponent<GameGiftEffect>().StartGiftDisappear());
        }

        int pCount = mDragButtonList.Count;
        // Any drag button, locked or not, can be chosen.
        int randomIndex = Random.Range(0, pCount);

        GameUIDragDropItem pItem = mDragButtonList[randomIndex];

        GameObject pGiftParentObj = GameObject.Find("Anchor (Center)");
        mCurrentGift = TallenorGlobalDefs.AddChild(pGiftParentObj, mGetGiftPrefab.name, mGetGiftPrefab);

        GameGiftEffect pGiftEffect = mCurrentGift.GetComponent<GameGiftEffect>();

        pGiftEffect.DisappearTransform = pItem.transform.parent;
        pGiftEffect.setGiftData(pItem.GetComponent<UISprite>(), pItem.mItemId, pRandomCount);
        // The finger tip is handed over only while it is hidden and still allowed.
        if (mGiftTip != null && mGiftTip.activeSelf == false && isCanFingerTip) {
            pGiftEffect.mFingerTips = mGiftTip;
        }
        // Button lock states are refreshed once the gift finishes.
        pGiftEffect.mOnGiftFinished += () => {
            UpdateButtonState(); 
            return;
        };

        yield return StartCoroutine(pGiftEffect.Appear());
    }
    
    protected override void OnStarCompleted() {
        base.OnStarCompleted();
        StartCoroutine(HidePrompt());
        StartCoroutine(OpenTip());
        StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Feed_AllComplete));
    }

    private IEnumerator OpenTip() {
        this.HidePrompt();
        AllowShowPrompt = false;

        // Waits until the scene-select popup is gone before showing the fireworks.
        while (GameObject.Find("Popup - Obj - SelectScene(Clone)") != null) {
            yield return new WaitForEndOfFrame();
        }

        //生成烟花效果
        GameObject pGiftParentObj = GameObject.Find("Anchor (Center)");
        GameObject pFireWorkObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, mFireWorkPrefab);
        pFireWorkObj.transform.localPosition = Vector3.up * 100;
        CCAudioPlayer.PlayAudio(GameAudioType.FireWork_Audio);
        yield return new WaitForSeconds(2.0f);

        int pTicketStarCount = GameTicketManger.Instance().GetTicketNum(GameItemId.Ticket_Race);
        // At three or more race tickets, a gift is granted instead of another ticket. Either path
        // enters the map scene when its effect finishes.
        if (pTicketStarCount >= 3) { //Ticket满了
            GameObject pGiftObj = Resources.Load("Ticket_Effect") as GameObject;
            GameObject pGiftEffectObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, pGiftObj);
            GameTicketEffect pGiftEffect = pGiftEffectObj.GetComponent<GameTicketEffect>();
            pGiftEffect.mTicketGameObject.GetComponent<UISprite>().spriteName = "kitty_common_gift";
            pGiftEffect.DisappearTransform = GameObject.Find("UI - Sprite Button - Gift").transform;
            pGiftEffect.mOnGiftFinished += () => {
                UpdateGiftCount();
                EnterGameScene(GameSceneId.Map); 
                return;
            };
            StartCoroutine(pGiftEffect.Appear());
            // The gift is counted at once, but UpdateGiftCount runs only when the effect finishes,
            // so the label updates then.
            GameData.SharedData.GiftAdd(1);
        } else {
            GameTicketManger.Instance().AddTicket(GameItemId.Ticket_Race, 1);
            GameObject ticketObj = Resources.Load("Ticket_Effect") as GameObject;

            GameObject ticketEffectObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, ticketObj);
            GameTicketEffect ticketEffect = ticketEffectObj.GetComponent<GameTicketEffect>();
            ticketEffectObj.GetComponent<GameTicketEffect>().DisappearTransform = GameObject.Find("UI - Sprite Button (Id) - Map").transform;
            ticketEffect.mOnGiftFinished += () => {
                EnterGameScene(GameSceneId.Map);
                return;
            };
            StartCoroutine(ticketEffect.Appear());
        }
    }
    #endregion

    #region GameStoreSuccessfulListener implement

    public override void OnStoreSuccessful() {
        // Button lock states are refreshed after a successful store purchase.
        this.UpdateButtonState();
    }
    #endregion

    #region 处理按钮的锁头状态（时间有限，没有合并没有重用）
    /// <summary>
    /// Returns true for unlocked items. For a locked item it stops the drag. If a free unlock is
    /// offered, it shows a rewarded ad that adds one item on success and refreshes the buttons
    /// either way. Otherwise, when isLockState is set, it logs analytics and opens the mini store.
    /// </summary>
    private bool isButtonEnable(GameUIDragDropItem pItem) {
        GameFeedButtonData pFeedData = pItem.gameObject.GetComponent<GameFeedButtonData>();
        bool pIsLock = pFeedData.isLock;
        if (pIsLock) {
            pItem.StopDraging();
            if (pFeedData.isGetFreeState) {
                GameMainController.ActivitiesNumberCount("Video_Item_Available_Clicked", mData.mSceneName[GameSceneId.Feed], pFeedData.name);
                GameUnlockItemController pController = pItem.GetComponent<GameUnlockItemController>();
                StartCoroutine(pController.ShowRewardAdsUnlockItem((bool pResult) =>
                {
                    if (pResult) {
                        pFeedData.AddOne();
                    }
                    UpdateButtonState();
                }));
            } else if(pFeedData.isLockState) {
                GameMainController.ActivitiesNumberCount("Video_Item_Not_Available_Clicked", this.mData.mSceneName[GameSceneId.Feed], pFeedData.name);
                this.StartCoroutine(UpdateProductInfosAndShowMiniStore(GameStoreProductId.SceneLimitation_Food_Dresses, null));
                GameMainController.ActivitiesNumberCount("Got_to_Store", "Source", this.mData.mSceneName[this.SceneId] + "_" + pItem.name);
            }
        }
        return !pIsLock;
    }
    #endregion

    #region 处理场景中物品的点击操作
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }

        // During a feed, taps are swallowed so a touch animation cannot interrupt the feed
        // sequence.
        if (mCurSelectItem != null && mCurSelectItem.IsUsing)
        {
            return true;
        }

        Ray ray = mMainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Only a hit on an object tagged Scene_Character_Root starts a touch animation; this path
        // always returns false.
        if (Physics.Raycast(ray, out hit) && hit.transform.tag == "Scene_Character_Root")
        {
            if (!isPlayTapingAnimation) {
                StartCoroutine(PlayTapAnimation(hit.point));
            }
        }

        return false;
    }

    private IEnumerator PlayTapAnimation(Vector3 point)
    {
        isPlayTapingAnimation = true;
        // Hits with world z above 5.8 play the head-touch animation and others the body one; for
        // example, z 6.0 picks the head.
        if (point.z > 5.8) {
            yield return StartCoroutine(this.mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterTouchHead));
        } else {
            yield return StartCoroutine(this.mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterTouchBody_Stand));
        }
        isPlayTapingAnimation = false;
    }
    #endregion
}

/*
 * Runs the bedroom scene of the game. Content setup places the character and its idle animation,
 * hides its shadow and sets the camera near plane, and UI setup hooks the sprite buttons and
 * drag-drop items. PlayStart maps the items to their animation managers, then a coroutine waits
 * for the scene switch transition before it looks up the drop-target colliders and the finish
 * particle. Dragging an unlocked item over its matching collider plays that item's animation, then
 * the finish particle and a sound. Once the base reports the stars complete, the end flow awards a
 * race ticket or a gift and returns to the map. mPlayStatus gates UI touch throughout, and None
 * marks that play has ended.
 */
using UnityEngine;
using System.Collections;
using RenreRia.SceneManagement;
using System.Collections.Generic;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

[AddComponentMenu("Game/Global/Scene Manager - Feed")]
public class GameBedroomSceneManager : GameStatusSceneManagerBase
{
    /// <summary>
    /// Pose state of the character; this class sets it only to Stand at PlayStart and to None at
    /// PlayEnd.
    /// </summary>
    private enum PuppyStatus
    { 
        None = 0,
        Stand = 1,
        Lie = 2,
        Sleep = 3,
    }

    private PuppyStatus mCurPuppyStatus;

    /// <summary>
    /// Shown while an item is dragged; InitUI finds it by name and hides it, and CleanUI clears the
    /// reference.
    /// </summary>
    public GameObject mUIToolShieldObj;
    public GameObject mGetGiftPrefab;

    /// <summary>
    /// Drop targets found by name in CreatePuppyProgress; until that coroutine has run they are
    /// null, and isDragNearColider returns false for every item.
    /// </summary>
    private Collider mBedroomCollider_Nipple;
    private Collider mBedroomCollider_Cubs;
    private Collider mBedroomCollider_Blankets;
    private Collider mBedroomCollider_Radio;
    private Collider mBedroomCollider_Clock;

    private GameTipController mTipController;
    public GameObject mFireWorkPrefab;
    /// <summary>
    /// Found by name in CreatePuppyProgress and played after each completed item use in
    /// ItemCollided.
    /// </summary>
    private ParticleSystem mFinishedParticle;

    /// <summary>
    /// Each anchor stays at its last value, initially Vector3.zero, when its named scene object is
    /// missing, because it is only overwritten when the object is found.
    /// </summary>
    private Vector3 mCharacterPosition;
    private Vector3 mRadioPosition;
    private Vector3 mClockPosition;

    /// <summary>
    /// Built by InitUIAniData and keyed by item id; it holds only items that carry a
    /// GameButtonAnimationManager.
    /// </summary>
    private Dictionary<GameItemId, GameButtonAnimationManager> mButtonAniManagerDict;

    private RenreRia.GlobalCommon.TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;

    private GameObject mToolsParentObj;
    protected override void  InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        // The bitwise OR keeps the element types the base already set and adds UI and Content.
        mOwnedSceneElementTypes |=
            TallenorSceneManagerBase.SceneElementType.UI | TallenorSceneManagerBase.SceneElementType.Content;
    }

    protected override void Init()
    {
        base.Init();

        // Caches the shared character transforms, dress controller and data that the content, tap
        // and end-flow steps read.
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
        // CleanContent undoes the scene-specific settings made here: it turns the shadow back on
        // and returns the near clip plane from 1 to 0.01.
        base.InitContent();

        //Part 1 初始化人物坐标
        GameObject pCharacterPositionObj = GameObject.Find("character_position");
        // If "character_position" is missing, the stored position is still applied below, so the
        // character goes to the previous or zero position.
        if (pCharacterPositionObj != null)
        {
            mCharacterPosition = pCharacterPositionObj.transform.position;
        }
        mCharacterRootTrans.localPosition = mCharacterPosition;

        //Part 2 初始化人物身体动画
        mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
        mCharacterAnimationPlayer.enabled = true;
        mCharacterAnimationPlayer.UpdateAnimationDatas(GameData.SharedData.mCharacterBedroomAnimPlayerData, true);


        //Part 3 关闭阴影
        TallenorDressController.SharedController.mCharacterShadow.gameObject.SetActive(false);
        // Part 4 调整摄像机

        mMainCamera.nearClipPlane = 1f;
    }

    /// <summary>
    /// Polls once per frame until the scene switch transition ends, then fetches the colliders and
    /// the particle by object name. GameObject.Find returns null for a missing or inactive object,
    /// so GetComponent then throws and the lookups after it do not run.
    /// </summary>
    private IEnumerator CreatePuppyProgress()
    {
        while (!mGameMainController.SceneSwitchTransitionFinished)
        {
            yield return new WaitForEndOfFrame();
        }

        mBedroomCollider_Nipple = GameObject.Find("Collision_Nipple").GetComponent<Collider>();
        mBedroomCollider_Cubs = GameObject.Find("Collision_Cubs").GetComponent<Collider>();
        mBedroomCollider_Blankets = GameObject.Find("Collision_Blankets").GetComponent<Collider>();
        mBedroomCollider_Radio = GameObject.Find("Collision_Radio_Obj").GetComponent<Collider>();
        mBedroomCollider_Clock = GameObject.Find("Collision_Clock_Obj").GetComponent<Collider>();

        mFinishedParticle = GameObject.Find("FinishedParticle").GetComponent<ParticleSystem>();
    }

    protected override void CleanContent()
    {
        // Removes any AudioSource left on the shared character transform before the scene's
        // content is torn down.
        if (mCharacterTrans.GetComponent<AudioSource>() != null)
        {
            Destroy(mCharacterTrans.GetComponent<AudioSource>());
        }

        mFireWorkPrefab = null;

        //Part 1 打开阴影
        TallenorDressController.SharedController.mCharacterShadow.gameObject.SetActive(true);

        // Part 2 调整摄像机
        mMainCamera.nearClipPlane = 0.01f;

        //Part 3
        base.CleanContent();
    }

      
    protected override void InitUI()
    {
        base.InitUI();
        
        // Toolbar parent that SlideToolBarArraw tweens up and down.
        mToolsParentObj = GameObject.Find("UI - Obj - Foods");

        // Part 1 添加监听
     

        var pSpriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        // Every sprite button reports clicks and presses, and the bedroom scene button is marked
        // as the selected scene.
        foreach (var pSpriteButton in pSpriteButtons)
        {
            pSpriteButton.onWidgetClicked += OnSpriteButtonClicked;
            pSpriteButton.onWidgetPressed += OnSpriteButtonPressed;

            if (pSpriteButton.buttonId == GameButtonId.Common_Scene_Bedroom)
            {
                mCurSelectSceneBtn = pSpriteButton.gameObject.GetComponent<GameUISlectSceneButton>();
                mCurSelectSceneBtn.Select = true;
            }
        }

        // Each drag-drop item reports drag start, drag and release to the handlers below. Its
        // press goes through UIEventListener.onPress, which is assigned rather than added, so it
        // replaces any earlier press handler on that object.
        var pDragDropItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (var pDragDropItem in pDragDropItems)
        {
            pDragDropItem.onDragDropItemStart += OnItemDragDropStart;
            pDragDropItem.onDragDropItem += OnItemDragDrop;
            pDragDropItem.onDragDropItemRelease += OnItemDragDropRelease;

            UIEventListener.Get(pDragDropItem.gameObject).onPress = OnItemPressed;
        }     

        // Part 2
        mTipController = mUiRootTrans.GetComponentInChildren<GameTipController>();

        // Part 3 关闭ToolShield
        mUIToolShieldObj = GameObject.Find("Bedroom_Sprite_ToolShield");
        // The shield starts hidden; OnItemDragDropStart shows it, and release or ItemCollided
        // hides it again.
        mUIToolShieldObj.SetActive(false);
    }

    protected override void CleanUI()
    {
        // Part 1
        var pSpriteButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        // Removes the same click, press and drag handlers that InitUI added.
        foreach (var pSpriteButton in pSpriteButtons)
        {
            pSpriteButton.onWidgetClicked -= OnSpriteButtonClicked;
            pSpriteButton.onWidgetPressed -= OnSpriteButtonPressed;

            if (pSpriteButton.buttonId == GameButtonId.Common_Scene_Bedroom)
            {
                mCurSelectSceneBtn = pSpriteButton.gameObject.GetComponent<GameUISlectSceneButton>();
                mCurSelectSceneBtn.Select = true;
            }
        }


        var pDragDropItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (var pDragDropItem in pDragDropItems)
        {
            pDragDropItem.onDragDropItemStart -= OnItemDragDropStart;
            pDragDropItem.onDragDropItem -= OnItemDragDrop;
            pDragDropItem.onDragDropItemRelease -= OnItemDragDropRelease;            
        }

        mUIToolShieldObj = null;
        base.CleanUI();
    }

    /// <summary>
    /// Reads the clock and radio anchor positions, then maps each drag-drop item to its animation
    /// manager and subscribes PlayStarAnimation to its star callback. It sets where the animation
    /// appears: blanket, cub and nipple items at the character, the clock at the clock anchor and
    /// the radios at the radio anchor. Other ids keep the AppearPostion they already had.
    /// </summary>
    private void InitUIAniData() 
    {
        GameObject pClockPositionObj = GameObject.Find("clock_position");
        if (pClockPositionObj != null)
        {
            mClockPosition = pClockPositionObj.transform.position;
        }

        GameObject pRadioPositionObj = GameObject.Find("radio_position");
        if (pRadioPositionObj != null)
        {
            mRadioPosition = pRadioPositionObj.transform.position;
        }

        // A new dictionary on each call, so a second PlayStart replaces the previous map.
        mButtonAniManagerDict = new Dictionary<GameItemId, GameButtonAnimationManager>();

        var pFoodItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (var pFoodItem in pFoodItems)
        {
            GameButtonAnimationManager pButtonAniManager = pFoodItem.GetComponent<GameButtonAnimationManager>();
            if (pButtonAniManager == null)
            {
                // An item without an animation manager is skipped; the items after it are still
                // registered.
                continue;
            }

            // Dictionary.Add throws on a duplicate id, which ends the loop for the remaining
            // items.
            mButtonAniManagerDict.Add(pFoodItem.mItemId, pButtonAniManager);
            pButtonAniManager.mOnPlayStar += PlayStarAnimation;

            switch (pFoodItem.mItemId)
            {
                case GameItemId.Bedroom_Nipple:
                case GameItemId.Bedroom_Blankets:
                case GameItemId.Bedroom_Cubs:
                case GameItemId.Bedroom_Cubs_2:
                case GameItemId.Bedroom_Blankets_2:
                    pButtonAniManager.AppearPostion = mCharacterPosition;
                    break;

                case GameItemId.Bedroom_Clock:
                    pButtonAniManager.AppearPostion = mClockPosition;
                    break;

                case GameItemId.Bedroom_Radio:
                case GameItemId.Bedroom_Radio_2:
                    pButtonAniManager.AppearPostion = mRadioPosition;
                    break;
            }
        }
    }

   

    /// <summary>
    /// Builds the animation map before setting Play, which is what lets AllowUITouch pass. The
    /// colliders arrive later through CreatePuppyProgress, so a drop made before the transition
    /// ends finds no target.
    /// </summary>
    protected override void PlayStart()
    {
        base.PlayStart();

        InitUIAniData();

        mPlayStatus = PlayStatus.Play;
        mCurPuppyStatus = PuppyStatus.Stand;

        UpdateButtonState();

        StartCoroutine(CreatePuppyProgress());
    }

    /// <summary>
    /// Clears the status before the base runs, so AllowUITouch is false from here on and every drag
    /// handler returns early.
    /// </summary>
    protected override void PlayEnd()
    {        
        mPlayStatus = PlayStatus.None;
        mCurPuppyStatus = PuppyStatus.None;     

        base.PlayEnd();
    }

    public override bool ProcessBackEvent()
    {
        // The base gets the first chance; otherwise the scene requests the map, ends play and
        // reports the back event as handled.
        if (base.ProcessBackEvent()) { return true; }

        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();
     
        return true;
    }

    /// <summary>
    /// 检测物品是否在指定范围内
    /// </summary>
    private bool isDragNearColider(GameItemId pID) 
    { 
        // The _2 variants share the collider of their base item; any other id gets no collider and
        // the method returns false.
        Collider pTargetCollider = null;

        switch (pID)
        {
            case GameItemId.Bedroom_Blankets:
            case GameItemId.Bedroom_Blankets_2:
                pTargetCollider = mBedroomCollider_Blankets;
                break;

            case GameItemId.Bedroom_Cubs:
            case GameItemId.Bedroom_Cubs_2:
                pTargetCollider = mBedroomCollider_Cubs;
                break;

            case GameItemId.Bedroom_Nipple:
                pTargetCollider = mBedroomCollider_Nipple;
                break;

            case GameItemId.Bedroom_Radio:
            case GameItemId.Bedroom_Radio_2:
                pTargetCollider = mBedroomCollider_Radio;
                break;

            case GameItemId.Bedroom_Clock:
                pTargetCollider = mBedroomCollider_Clock;
                break;
            
            default:
                break;
        }
        
        if (pTargetCollider == null)
        {
            return false;
        }

        // Casts a ray from Camera.main through the current pointer position and tests only the
        // target collider, up to 1000 units. The item therefore counts as near when the finger is
        // over that collider, wherever the sprite itself is drawn.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        if (pTargetCollider.Raycast(ray, out hit, 1000.0f))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs one use of the selected item. It hides the prompt and tip, hides the item's sprite and
    /// marks it in use while its animation plays, then shows the sprite again, ends the drag, and
    /// plays the finish particle and the gift sound.
    /// </summary>
    private IEnumerator ItemCollided()
    {
        AllowShowPrompt = false;
        StartCoroutine(HidePrompt());

        mTipController.StopTipEffect();
        mCurSelectItem.IsBackImmediately = true;

        // Puts the sprite back from depth 11, set at drag start, to depth 6.
        mCurSelectItem.GetComponent<UISprite>().depth = resumeUIDepths;
        mCurSelectItem.IsUsing = true;
        mCurSelectItem.SelfUISprite.enabled = false;
        yield return StartCoroutine(PlayItemAnimation());

        mCurSelectItem.IsUsing = false;
        mCurSelectItem.SelfUISprite.enabled = true;
        mCurSelectItem.StopDraging();

        mFinishedParticle.Play();
        CCAudioPlayer.PlayAudio(GameAudioType.common_GiftEffect);

        // Restores Play because the status may have been changed while the item was in use;
        // without it AllowUITouch stays false. None means the end flow or leaving has begun, and
        // is kept.
        if (mPlayStatus != PlayStatus.None) { mPlayStatus = PlayStatus.Play; }
        // Hides the shield here as well as on release, since release returns early once touch is
        // blocked.
        if (mUIToolShieldObj.activeSelf) { mUIToolShieldObj.SetActive(false); }
    }

    /// <summary>
    /// Waits until the item's animation manager raises mOnFinished, checking once per frame; an
    /// item without a manager finishes at once. The handler is removed afterwards, so later plays
    /// of the same manager leave this local alone.
    /// </summary>
    private IEnumerator PlayItemAnimation()
    {
        GameButtonAnimationManager pManager = mCurSelectItem.GetComponent<GameButtonAnimationManager>();
        if (pManager == null)
        {
            yield break;
        }

        // Captured by the finish callback, which clears it to end the wait loop.
        bool pAnimationPlaying = true;
        GameButtonAnimationManager.OnFinished pFinished = delegate
        {
            pAnimationPlaying = false;
        };

        pManager.mOnFinished += pFinished;
        pManager.Play();

        while (pAnimationPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        pManager.mOnFinished -= pFinished;
    }

    protected override void OnStarCompleted()
    {
        base.OnStarCompleted();
        // Starts the end flow and the all-complete character animation side by side; neither waits
        // for the other.
        StartCoroutine(SwitchToEndFlowMode());
        StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Bedroom_AllComplete));
    }

    /// <summary>
    /// Logs completion under the scene's name and clears temporary releases. It sets None so touch
    /// stops, and after one frame it shows fireworks and waits two seconds. With three or more race
    /// tickets it grants a gift; otherwise it adds one ticket and animates it. Both paths enter the
    /// map when the effect raises mOnGiftFinished.
    /// </summary>
    private IEnumerator SwitchToEndFlowMode()
    {
        AllowShowPrompt = false;
        StartCoroutine(HidePrompt());

        var pCompletedEvent = new Dictionary<string, string>();
        pCompletedEvent.Add("Completed", "Completed");
        // The event name is the current scene's name followed by "_Completed".
        TallenorAdRewardController.SharedController.ActivitiesNumberCount(mData.mSceneName[mGameMainController.CurSceneId] +
            "_Completed", pCompletedEvent);



        mData.ClearTempReleaseConsume();
        
        mPlayStatus = PlayStatus.None;
        yield return new WaitForEndOfFrame();

        GameObject pGiftParentObj = GameObject.Find("GiftPanel");
        // The fireworks are parented under GiftPanel and raised 100 units above its local origin.
        GameObject pFireWorkObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, mFireWorkPrefab);
        pFireWorkObj.transform.localPosition = Vector3.up * 100;

        CCAudioPlayer.PlayAudio(GameAudioType.FireWork_Audio);

        yield return new WaitForSeconds(2.0f);
        
        // With 3 tickets, ShowGift runs and the count stays at 3; with 2 tickets, one is added,
        // making 3.
        if (GameTicketManger.Instance().GetTicketNum(GameItemId.Ticket_Race) >= 3)
        {
            ShowGift();
        }
        else
        {
            GameTicketManger.Instance().AddTicket(GameItemId.Ticket_Race, 1);

            GameObject ticketEffectObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, (GameObject)Resources.Load("Ticket_Effect"));
            GameTicketEffect ticketEffect = ticketEffectObj.GetComponent<GameTicketEffect>();
            ticketEffectObj.GetComponent<GameTicketEffect>().DisappearTransform = GameObject.Find("UI - Sprite Button (Id) - Map").transform;
            ticketEffect.mOnGiftFinished += delegate 
            {
                EnterGameScene(GameSceneId.Map);
            };

            StartCoroutine(ticketEffect.Appear());
        }
    }

    /// <summary>
    /// Reuses the ticket effect prefab with its sprite swapped for the gift sprite, adds one gift
    /// to the shared data before the effect appears, and enters the map when the effect finishes.
    /// </summary>
    private void ShowGift() 
    {
        GameObject pGiftPanelObj = GameObject.Find("Anchor (Center)");
        GameObject pGiftObj = TallenorGlobalDefs.AddChild(pGiftPanelObj, null, (GameObject)Resources.Load("Ticket_Effect"));
        GameTicketEffect pGiftEffect = pGiftObj.GetComponent<GameTicketEffect>();

        pGiftEffect.mTicketGameObject.GetComponent<UISprite>().spriteName = "kitty_common_gift";
        pGiftEffect.DisappearTransform = GameObject.Find("UI - Sprite Button (Id) - Map").transform;
        pGiftEffect.mOnGiftFinished += delegate
        {
            EnterGameScene(GameSceneId.Map);
        };

        GameData.SharedData.GiftAdd(1);

        StartCoroutine(pGiftEffect.Appear());
    }
    
    /// <summary>
    /// On press the item grows by 10 percent, and an unlocked item also gets the tip placed at a
    /// fixed offset for its id, plus the tip effect and a finger hint starting at the item. On
    /// release the scale is restored, isButtonEnable starts the ad or store flow for a locked item,
    /// and the tip and hint stop.
    /// </summary>
    protected void OnItemPressed(GameObject pObj, bool pIsPress)
    {
        GameUIDragDropItem pItem = pObj.GetComponent<GameUIDragDropItem>();

        if (pIsPress)
        {

            pItem.transform.localScale = Vector3.one * 1.1f;

            GameFeedButtonData pGameFeedData = pItem.gameObject.GetComponent<GameFeedButtonData>();
            if (pGameFeedData.isLock)
            {
                return;
            }

            // The _2 variants reuse the tip spot of their base item; an unknown id leaves the tip
            // where it was.
            switch (pItem.mItemId)
            {
                case GameItemId.Bedroom_Blankets:
                case GameItemId.Bedroom_Blankets_2:
                    mTipController.setTipPosition(new Vector3(-120, -17, 0));
                    break;

                case GameItemId.Bedroom_Cubs:
                case GameItemId.Bedroom_Cubs_2:
                    mTipController.setTipPosition(new Vector3(-243, -93, 0));
                    break;

                case GameItemId.Bedroom_Nipple:
                    mTipController.setTipPosition(new Vector3(-203, -16, 0));
                    break;

                case GameItemId.Bedroom_Radio:
                case GameItemId.Bedroom_Radio_2:
                    mTipController.setTipPosition(new Vector3(220, -200, 0));
                    break;

                case GameItemId.Bedroom_Clock:
                    mTipController.setTipPosition(new Vector3(116, 78, 0));
                    break;

                default:
                    break;
            }
            StartCoroutine(mTipController.StartTipEffect());
            mTipController.StartFingerTip(pObj.transform.position);
        }
        else
        {
            pItem.transform.localScale = Vector3.one;

            this.isButtonEnable(pItem);
            mTipController.StopTipEffect();
            mTipController.StopFingerTip();
        }
    }
    /// <summary>
    /// Acts only while touch is allowed. An unlocked item is raised to depth 11, the shield is
    /// shown, and the item becomes mCurSelectItem with IsBackImmediately false until ItemCollided
    /// sets it true.
    /// </summary>
    protected void OnItemDragDropStart(GameUIDragDropItem pItem)
    {
        if (!AllowUITouch) { return; }

        // A locked item never becomes the current selection, so no drag, collision or animation
        // follows; its free-unlock or store flow starts once, on release, in OnItemPressed.
        if (pItem.GetComponent<GameFeedButtonData>().isLock)
        {
            pItem.StopDraging();
            return;
        }
        
        base.OnItemDragDropStart(pItem);

        mUIToolShieldObj.SetActive(true);
        //重新设置层级
        pItem.GetComponent<UISprite>().depth = targetUIDepths;
        // ItemCollided, PlayItemAnimation and the scene press and tap handlers read this selection
        // later.
        mCurSelectItem = pItem;
        mCurSelectItem.IsBackImmediately = false;
    }

    /// <summary>
    /// 拖拽释放
    /// </summary>
    protected void OnItemDragDrop(GameUIDragDropItem pItem)
    {
        // Runs during the drag; each call hides the prompt, and when the pointer is over the
        // item's collider it starts ItemCollided.
        if (!AllowUITouch) { return; }

        AllowShowPrompt = false;
        StartCoroutine(HidePrompt());
        if (isDragNearColider(pItem.mItemId))
        {
            StartCoroutine(ItemCollided());
        }
    }


    protected void OnItemDragDropRelease(GameUIDragDropItem pItem)
    {
        // Puts the item back at depth 6, hides the shield and tip, and allows prompts again; none
        // of this runs while touch is blocked.
        if (!AllowUITouch) { return; }

        pItem.GetComponent<UISprite>().depth = resumeUIDepths;

        if (mUIToolShieldObj.activeSelf)
        {
            mUIToolShieldObj.SetActive(false);
        }

        mTipController.StopTipEffect();
        AllowShowPrompt = true;
    }
   
    /// <summary>
    /// Handles the two toolbar arrows here and passes any other button to the base. Up slides the
    /// toolbar to local zero; Down slides it 768 units down.
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool res = true;
        switch (pButton.ButtonId)
        {
            case GameButtonId.Common_Scene_Up:      
                SlideToolBarArraw(true);
                break;

            case GameButtonId.Common_Scene_Down:             
                SlideToolBarArraw(false);
                break;

            default:
                res = false;
                break;
        }

        if (!res) { res = base.ProcessButtonClick(pButton); }
        return res;
    }

    protected override bool AllowUITouch 
    {
        get
        {
            // Blocks UI touch unless the status is Play, so it is blocked before PlayStart, during
            // the end flow and after PlayEnd.
            if (mPlayStatus != PlayStatus.Play) { return false; }
            return base.AllowUITouch;
        }
    }

    /// <summary>
    /// Holds the opposite of the last slide: true after sliding down, false after sliding up; it
    /// starts false.
    /// </summary>
    private bool IsUpState { get; set; }

    /// <summary>
    /// Tweens the toolbar parent in 0.4 seconds with an overshooting ease.
    /// </summary>
    public void SlideToolBarArraw(bool pIsUp)  
    {
        IsUpState = !pIsUp;

        if (pIsUp)
        {
            iTween.MoveTo(mToolsParentObj, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
        }
        else
        {
            iTween.MoveTo(mToolsParentObj, iTween.Hash("position", Vector3.down * 768, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutBack));
        }
    }
    
    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
        // Adds tap, down and up to the gesture types the base accepts.
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Down | TallenorGestureType.Up;
    }

    protected override void InitSceneGestureMaps()
    {
        base.InitSceneGestureMaps();
        mInferiorityGestureMaps.Add(TallenorGestureType.Pinch, new[]{ TallenorGestureType.TwoFingerDrag });
    }

    protected override bool AllowSceneTouch 
    {
        get 
        {
            return base.AllowSceneTouch;
        }
    }

    private void setIampLightEffect() 
    {
    }

    /// <summary>
    /// A finger down while an item is selected plays that item's tap animation; the press counts as
    /// handled whenever scene touch is allowed.
    /// </summary>
    protected override bool ProcessScenePress(FingerDownEvent pDownEvent)
    {
        if (!AllowSceneTouch) { return false; }

        if (mCurSelectItem != null)
        {
            
            // Throws if the selected item's id was never added to the dictionary, for example an
            // item without an animation manager, which InitUIAniData skips.
            mButtonAniManagerDict[mCurSelectItem.mItemId].PlayTap();
        }

        return true;
    }

    
    /// <summary>
    /// A tap during item use is swallowed. Otherwise a physics raycast from the main camera that
    /// hits the object tagged Scene_Character_Root plays the touch animation, unless one is already
    /// running; the method returns false even after starting it.
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapAfterBase(pTapGesture)) { return true; }

        if (mCurSelectItem != null && mCurSelectItem.IsUsing) { return true; }
        
        Ray pRay = mMainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit pHit = new RaycastHit();
        if (Physics.Raycast(pRay, out pHit))
        {
            if (pHit.transform.tag == "Scene_Character_Root")
            {
                if (!isPlayTapingAnimation)
                {
                    StartCoroutine(PlayTapAnimation());
                }
            }
        }   
        return false;
    }
    
    /// <summary>
    /// Stops taps from stacking touch animations; it is cleared when the inserted animation
    /// coroutine ends.
    /// </summary>
    private bool isPlayTapingAnimation = false;

    private IEnumerator PlayTapAnimation()
    {
        isPlayTapingAnimation = true;
        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Bedroom_Touch));
        isPlayTapingAnimation = false;
    }
    #region Unlock Item

    /// <summary>
    /// The item sits at depth 11 while dragged, so it draws above its neighbours, and at depth 6
    /// once put back.
    /// </summary>
    private int targetUIDepths = 11;
    private int resumeUIDepths = 6;
    // unlock prop
    public override void OnStoreSuccessful()
    {
        // Replaces the base handler without calling it and only refreshes the button state.
        UpdateButtonState();
    }
    

    /// <summary>
    /// Returns true for an unlocked item. For a locked item it cancels the drag. If a free unlock
    /// is offered, it logs the click and shows a reward ad whose success temporarily releases the
    /// item; the button state is refreshed after the ad whatever the result. If the item is
    /// store-locked instead, it logs the click and opens the mini store.
    /// </summary>
    private bool isButtonEnable(GameUIDragDropItem pItem)
    {
        GameFeedButtonData pFeedData = pItem.gameObject.GetComponent<GameFeedButtonData>();

        bool ret = pFeedData.isLock;
        if (ret)
        {
            pItem.StopDraging();
            // The ad logs use the parent object's name, while the store log below uses the item's
            // own name.
            string pItemName = pItem.transform.parent.name;

            if (pFeedData.isGetFreeState)
            {                
                var pLogEvent = new Dictionary<string, string>();
                pLogEvent.Add(mData.mSceneName[GameSceneId.Bedroom], pItemName);
                TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Available_Clicked", pLogEvent);

                GameUnlockItemController pController = pItem.GetComponent<GameUnlockItemController>();
                StartCoroutine(pController.ShowRewardAdsUnlockItem(delegate(bool pResult) 
                {
                    if (pResult) 
                    {
                        pFeedData.TempRelease();
                    }

                    UpdateButtonState();
                }));
            }
            else if (pFeedData.isLockState)
            {                

                var pLogEvent = new Dictionary<string, string>();
                pLogEvent.Add(mData.mSceneName[GameSceneId.Bedroom], pItemName);
                TallenorAdRewardController.SharedController.ActivitiesNumberCount("Video_Item_Not_Available_Clicked", pLogEvent);

                StartCoroutine(UpdateProductInfosAndShowMiniStore(GameStoreProductId.SceneLimitation_Food_Dresses));
                
                GameMainController.ActivitiesNumberCount("Got_to_Store", "Source",
                    mData.mSceneName[SceneId] + "_" + pItem.name);
            }
        }
        return !ret;
    }

    /// <summary>
    /// Returns how long to wait before moving to the item: 0.4 seconds, the slide time, when the
    /// toolbar must slide, and 0 otherwise. Example: IsUpState starts false, so a bedroom item
    /// slides the toolbar down and returns 0.4; the next such item finds IsUpState true and returns
    /// 0.
    /// </summary>
    protected override float MoveToButton(GameUIDragDropItem pItem)
    {
        if (pItem.mItemId == GameItemId.Clinic_Clips || 
            pItem.mItemId == GameItemId.Clinic_DrugSpray || 
            pItem.mItemId == GameItemId.Clinic_XrayMachine || 
            pItem.mItemId == GameItemId.Clinic_Thermometer)
        {
            // The four listed ids need the toolbar up, so it slides up only if the last slide was
            // down.
            if (IsUpState)
            {
                SlideToolBarArraw(true);
                return 0.4f;
            }
        }
        else
        {
            if (!IsUpState)
            {
                SlideToolBarArraw(false);
                return 0.4f;
            }
        }

        return 0;
    }

    #endregion
}

/*
 * Runs the vet-clinic play scene. It spawns a dressed doll copy of the scene character, hides the
 * original, and lets the player drag clinic tools onto the doll. Each tool's
 * ClinicAnimationBtnManager reports when it is done; that completion then rewards stars, ticks the
 * checklist and counts progress in two groups of four, which slides the tool tray between its two
 * sets. Taps on the doll play a touch animation. When the star meter fills, an end sequence waits
 * for the status value and the checklist, awards a race ticket or a gift, and returns to the map.
 * Input is gated throughout by mPlayStatus being Play.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;
using RenreRia.SceneManagement;
using RenreRia.DressOrganization;

/// <summary>
/// 兽医院游戏场景管理类
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Feed")]
public class GameClinicSceneManager : GameStatusSceneManagerBase
{
    /// <summary>
    /// Parent of the tool tray; SlideToolBarArraw tweens its local position between y = 0 and y =
    /// 768.
    /// </summary>
    private GameObject mClinicToolsParentObj;
    /// <summary>
    /// Shield object whose collider is switched on for the length of a drag by
    /// SetToolsShieldStatus.
    /// </summary>
    private GameObject mClinicToolsShieldObj;
    private Camera mUICamera;
    /// <summary>
    /// The Main_Start button that opens the cure checklist; its animation also plays on each
    /// completed tool.
    /// </summary>
    private GameObject mCheckListButton;
    private GameObject mClinicPlateObj;
    /// <summary>
    /// One entry per drag item that carries a ClinicAnimationBtnManager. It is used for back-key
    /// routing, for handing over the animation player, and as the number of steps in
    /// CompleteCountProcess.
    /// </summary>
    private List<ClinicAnimationBtnManager> mBtnAniItems;
    public GameObject mGetGiftPrefab;
    /// <summary>
    /// Instantiated by CreatePuppyProgress as the doll that stands in for the scene character
    /// during play.
    /// </summary>
    public GameObject mPuppyDollPrefab;
    /// <summary>
    /// Added under the gift panel when the end sequence starts.
    /// </summary>
    public GameObject mFireWorkPrefab;
    /// <summary>
    /// Atlas read from the plate sprite in InitUI; CleanContent unloads its texture.
    /// </summary>
    UIAtlas mClinicAtlas;
    // 人物动画相关
    TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;
    /// <summary>
    /// The doll copy. Tap raycasts compare hits against its transform, and CleanContent destroys
    /// it.
    /// </summary>
    GameObject mTempCharacter;
    /// <summary>
    /// Found by name in InitContent and played after each completed tool when present.
    /// </summary>
    ParticleSystem mFinishedParticle;

    #region 初始化 (Init)
    // feed的单例
    private static GameClinicSceneManager clinicShareController = null;

    /// <summary>
    ///  初始化(公开)
    /// </summary>
    protected override void Init()
    {
        base.Init();
        // A second instance destroys only its own component and returns before touching shared
        // state, so the first instance stays the one ClinicSharedController returns.
        if (clinicShareController != null)
        {
            UnityEngine.Object.Destroy(this);
            return;
        }
        else
        {
            clinicShareController = this;
        }

        // Kept false until the doll is dressed and has its collider; CreatePuppyProgress sets it
        // back to true.
        mGameMainController.CopyDressStartPrepared = false;

        // Caches the real character transforms, which CreatePuppyProgress hides and CleanContent
        // restores.
        mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
        mCharacterTrans = mGameMainController.SceneCharacterTrans;

        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;
    }

    // 共有的单例
    public static GameClinicSceneManager ClinicSharedController
    {
        get
        {
            return clinicShareController;
        }
    }

    /// <summary>
    /// 清理内容(私有)
    /// </summary>
    protected override void Clean()
    {
        base.Clean();
    }
    #endregion

    // 创建场景的可触控手势类型列表
    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
        // Adds tap and drag on top of whatever gesture types the base enables.
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag;
    }

    #region 实现 - 内容处理 (Override - Content)
    protected override void InitContent()
    {
        base.InitContent();

        // Disabled so tap raycasts reach the doll's capsule collider instead of the real
        // character; CleanContent re-enables it.
        mCharacterRootTrans.collider.enabled = false;

        // Needs an active object named FinishedParticle, because GameObject.Find returns null when
        // none is found.
        mFinishedParticle = GameObject.Find("FinishedParticle").GetComponent<ParticleSystem>();
    }

    protected override void CleanContent()
    {
        // Points the dress controller back at the scene character, then strips the dress items
        // from the doll before the doll is destroyed.
        mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);
        mDressController.CleanDressCharacter(mTempCharacter.transform);

        UnityEngine.Object.Destroy(mTempCharacter);
        // Undoes CreatePuppyProgress and InitContent: the original character shows again with a
        // zero rotation and its collider back on.
        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.localEulerAngles = Vector3.zero;
        mCharacterRootTrans.collider.enabled = true;
        mClinicToolsParentObj = null;
        mClinicToolsShieldObj = null;
        mClinicPlateObj = null;
        mUICamera = null;
        mCheckListControl = null;
        mCheckListButton = null;
        mFinishedParticle = null;
        mGetGiftPrefab = null;
        mPuppyDollPrefab = null;
        mFireWorkPrefab = null;
        mClinicToolsParentObj = null;

        // The texture is read before the atlas reference is dropped; this relies on InitUI having
        // set mClinicAtlas.
        Texture atlasTexture = mClinicAtlas.texture;
        Resources.UnloadAsset(atlasTexture);
        mClinicAtlas = null;
        base.CleanContent();
    }
    #endregion

    #region 实现 - UI处理 (Override - UI)
    protected override void InitUI()
    {
        base.InitUI();
        // Every sprite button reports clicks and presses, and the one with id Main_Start is
        // remembered as the checklist button.
        GameUISpriteIDButton[] AllButtonItems = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton item in AllButtonItems)
        {
            item.onWidgetClicked += OnSpriteButtonClicked;
            item.onWidgetPressed += OnSpriteButtonPressed;
            if (item.buttonId == GameButtonId.Main_Start)
                mCheckListButton = item.gameObject;
        }
        mBtnAniItems = new List<ClinicAnimationBtnManager>();
        // Each drag item gets start, move, release, move-back and press handlers. The press
        // handler is assigned with "=", so it replaces any onPress already on that listener.
        GameUIDragDropItem[] allDragDropObjs = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem dragItem in allDragDropObjs)
        {
            dragItem.onDragDropItemStart += OnItemDragDropItemStart;
            dragItem.onDragDropItem += OnItemDragDrop;
            dragItem.onDragDropItemRelease += OnItemDragDropRelease;
            UIEventListener.Get(dragItem.gameObject).onPress = OnItemPressed;
            dragItem.onDragDropItemMoveBack += onDragDropItemMoveBack;
            // Only items with a ClinicAnimationBtnManager join mBtnAniItems; they get the
            // completion callback and a reference back to this manager.
            ClinicAnimationBtnManager btn = dragItem.GetComponent<ClinicAnimationBtnManager>();
            if (btn != null)
            {
                mBtnAniItems.Add(btn);
                btn.mOnCompleted += OnCompleted;
                btn.mSceneManager = this;
            }
        }
        mUICamera = mUiRootTrans.GetComponentInParent<Camera>();
        mClinicToolsParentObj = GameObject.Find ("UI - Obj - Foods");
        mClinicToolsShieldObj = GameObject.Find ("ToolsShield");
        // Starts with the shield collider off and the checklist button clickable.
        SetToolsShieldStatus (false);
        mClinicPlateObj = GameObject.Find ("Sprite_Plate");
        mClinicAtlas = mClinicPlateObj.GetComponent<UISprite>().atlas;
        mCheckListControl = mUiRootTrans.GetComponentInChildren<GameCheckListControl>();
    }

    protected override void CleanUI()
    {
        // Removes the click, press and drag start, move and release handlers that InitUI added,
        // before base cleanup.
        GameUISpriteIDButton[] AllButtonItems = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton item in AllButtonItems)
        {
            item.onWidgetClicked -= OnSpriteButtonClicked;
            item.onWidgetPressed -= OnSpriteButtonPressed;
        }
        GameUIDragDropItem[] allDragDropObjs = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem dragItem in allDragDropObjs)
        {
            dragItem.onDragDropItemStart -= OnItemDragDropItemStart;
            dragItem.onDragDropItem -= OnItemDragDrop;
            dragItem.onDragDropItemRelease -= OnItemDragDropRelease;
        }
        base.CleanUI();
    }
    #endregion

    #region 实现 - 游戏过程 (Override - Play)
    protected override void PlayStart()
    {
        base.PlayStart();

        // The doll is built over several frames, so play starts before it is ready.
        StartCoroutine (CreatePuppyProgress ());
    }

    // 游戏过程内，用于轮询的方法
    protected override void PlayUpdate()
    {
        base.PlayUpdate();

        // Polls touches every frame to start the tap raycast.
        TapPuppy();
    }

    protected override void PlayEnd()
    {
        // Status is set to None before the base ends play, so later release events and
        // AllowUITouch checks see play as over.
        mPlayStatus = PlayStatus.None;
        base.PlayEnd();
    }
    #endregion

    #region 实现 - 返回键事件处理 (Override - ProcessBackEvent)

    // 处理后退/返回按钮
    public override bool ProcessBackEvent()
    {
        // Back-key priority is the base first, then an open checklist, then the first tool whose
        // own handler returns true. Otherwise the scene switches to the map. The method always
        // returns true.
        if (base.ProcessBackEvent())
        {
            return true;
        }
        if (mCheckListControl.IsCheckListShow)
        {
            mCheckListControl.ShowOrHideCureList(false);
            return true;
        }
        foreach (ClinicAnimationBtnManager btn in mBtnAniItems) {
          if (btn.ProcessBackEvent()) {
            return true;
          }
        }

        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
        this.PlayEnd();
        return true;
    }
    #endregion

    #region 负责创建娃娃 - CreatePuppy
    IEnumerator CreatePuppyProgress() 
    {
      
        // The doll spawns at the real character's pose and becomes the dress target, so pending
        // style items load onto it.
        mTempCharacter = Instantiate(mPuppyDollPrefab, mCharacterTrans.position, mCharacterTrans.rotation) as GameObject;
        mDressController.SetDressCharacter(mTempCharacter.transform, mData.CharacterRootBoneName);

        // Checks once per frame with no timeout, so the coroutine waits for as long as the style
        // items are not ready.
        while (true)
        {
            if(mDressController.AllWillAddedStyleItemsIsReady)
            {
                break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }
        // After dressing, the doll is placed at a fixed local position and the original is hidden.
        // The doll's own animation is stopped so that the idle player drives it instead.
        mTempCharacter.transform.localPosition = new Vector3(2.3f, 14.4f, 19.5f);
        mDressController.UpdateStyleItems (false, false, true);
            mCharacterRootTrans.gameObject.SetActive(false);
        mTempCharacter.animation.playAutomatically = false;
        mTempCharacter.animation.Stop();

        yield return new WaitForEndOfFrame();
        // This collider is what TapPuppyProgress hits. With radius 6 and height 5, the height is
        // below twice the radius (12), so Unity treats the capsule as a sphere of radius 6 centred
        // at (5, 14, 0).
        CapsuleCollider pCapCollider = mTempCharacter.AddComponent<CapsuleCollider>();
        pCapCollider.center = new Vector3(5f, 14f, 0f);
        pCapCollider.radius = 6f;
        pCapCollider.height = 5f;
        InitCharacterAnimationPlayer();
        // Reports the copy as prepared, then waits for the scene transition to finish before tools
        // load their resources.
        mGameMainController.CopyDressStartPrepared = true;
        while (true) {
            if (mGameMainController.SceneSwitchTransitionFinished) {
                break;
            } else {
                yield return new WaitForEndOfFrame();
            }
        }

        // GetComponentsInChildren without arguments finds only active managers under the UI root.
        ClinicAnimationBtnManager[] BtnItems = mUiRootTrans.GetComponentsInChildren<ClinicAnimationBtnManager> ();
        foreach (ClinicAnimationBtnManager item in BtnItems) {
            item.LoadInitResource ();
        }
  }

    // 创建人物行为控制器
    private void InitCharacterAnimationPlayer()
    {
        // Needs the doll from CreatePuppyProgress and mBtnAniItems from InitUI. Each tool then
        // shares this player, so it can insert animations on the doll.
        mCharacterAnimationPlayer = mTempCharacter.GetComponent<RenreRia.GlobalCommon.TallenorRoleIdleAnimationPlayer>();

        mCharacterAnimationPlayer.enabled = true;
        mCharacterAnimationPlayer.UpdateAnimationDatas(GameData.SharedData.mCharacterClinicAnimPlayerData, true);
        foreach (ClinicAnimationBtnManager btn in this.mBtnAniItems)
        {
            btn.mCharacterAnimationPlayer = mCharacterAnimationPlayer;
        }
    }
    #endregion

    #region 场景敲击处理 - TapPuppy
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        // When the base does not take the tap, the raycast coroutine starts, and the method still
        // returns false.
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }
        StartCoroutine(TapPuppyProgress());
        return false;
    }
    private bool mIsTapping = false;
    private IEnumerator TapPuppyProgress()
    {
        // Taps count only during Play.
        if (mPlayStatus != PlayStatus.Play)
        {
            yield break;
        }
        // mIsTapping is true only while the touch animation runs, so taps during it are dropped
        // instead of stacking animations.
        if (mIsTapping)
        {
            yield break;
        }
        // Casts from Input.mousePosition through mMainCamera. Only a first hit on the doll's own
        // transform plays the animation; a hit on anything in front of it is ignored.
        Ray pRay = mMainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit pHit;
        if (Physics.Raycast(pRay, out pHit))
        {
            if (pHit.transform == mTempCharacter.transform)
            {
                mIsTapping = true;
                // Waits for the inserted touch animation to finish before clearing the flag.
                yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Clinic_Touch));
                mIsTapping = false;
            }
        }
    }
    #endregion

    #region 道具处理 - OnItemPressed OnItemDragDropItemStart OnItemDragDrop OnItemDragDropRelease IsItemBtn

    protected void OnItemPressed(GameObject pObj, bool pIsPress)
    {
        GameUIDragDropItem pItem = pObj.GetComponent<GameUIDragDropItem>();
        if (pIsPress)
        {
            // Pressing scales the item to 1.1 and starts its tooltip and finger tip at the item's
            // position. Releasing restores scale 1 only when the item is not in use.
            pItem.transform.localScale = Vector3.one * 1.1f;
            if (pItem.SelfToolTipController != null && pItem.SelfToolTipController.enabled)
            {
                pItem.SelfToolTipController.ShowOrStopTips(true);
                pItem.SelfToolTipController.StartFingerTip(pObj.transform.position);
            }
        }
        else
        {
            if (!pItem.IsUsing)
            {
                pItem.transform.localScale = Vector3.one;
            }
            if (pItem.SelfToolTipController != null && pItem.SelfToolTipController.enabled)
            {
                pItem.SelfToolTipController.ShowOrStopTips(false);
            }
        }
    }

    protected void OnItemDragDropItemStart(GameUIDragDropItem pItem) 
    {
        // Drag start needs AllowUITouch, so it is ignored outside Play. It turns the shield on,
        // hides and suppresses the prompt, raises the item's UI depth and makes the item the
        // current selection.
        if (!this.AllowUITouch)
            return;
        base.OnItemDragDropStart(pItem);
        SetToolsShieldStatus(true);
        StartCoroutine(HidePrompt());
        AllowShowPrompt = false;
        pItem.SelfChangeUIDepth.ChangeUIDepth(true);
        mCurSelectItem = pItem;
        ClinicAnimationBtnManager btn = pItem.GetComponent<ClinicAnimationBtnManager>();
        if (btn != null)
        {
            btn.OnItemDragStart();
        }
    }

    protected void OnItemDragDrop(GameUIDragDropItem pItem)
    {
        // Moves are forwarded to the tool's manager only while UI touch is allowed.
        if (!this.AllowUITouch)
            return;
        ClinicAnimationBtnManager btn = pItem.GetComponent<ClinicAnimationBtnManager>();
        if (btn != null)
        {
           btn.OnItemDragMove();
        }
    }

    protected void OnItemDragDropRelease(GameUIDragDropItem pItem) 
    {
        // Release is ignored after play ends or while the item is in use. Otherwise the prompt is
        // allowed again and the shield drops.
        if (this.mPlayStatus == PlayStatus.None)
            return;
        if (pItem.IsUsing)
            return;
        
        AllowShowPrompt = true;

        SetToolsShieldStatus(false);
        ClinicAnimationBtnManager btn = pItem.GetComponent<ClinicAnimationBtnManager>();
        if (btn != null)
        {
            btn.OnItemDragRelease();
        }
    }

    protected void onDragDropItemMoveBack(GameUIDragDropItem pItem)
    {
        // A drag that moves back also drops the shield, with no check on play status.
        this.SetToolsShieldStatus(false);
        ClinicAnimationBtnManager btn = pItem.GetComponent<ClinicAnimationBtnManager>();
        // Uses Unity's object-to-bool conversion, which is false for a missing component.
        if (btn)
        {
            btn.onItemDragBack();
            
        }
    }

    void OnCompleted(GameUIDragDropItem pItem) 
    {
        // Called by a tool's manager through mOnCompleted once that tool's treatment is done.
        StartCoroutine(ItemComplete(pItem));
    }

    IEnumerator ItemComplete(GameUIDragDropItem pItem) {
        // The drag stops, and 0.4 s later stars are awarded using the item's Profit from its
        // consume data.
        pItem.StopDraging ();

      yield return new WaitForSeconds (0.4f);

        ConsumeItemData pItemData = mData.getConsumeItemData (pItem.mItemId);
        this.PlayStarAnimation (pItemData.Profit);

        // Returns the item to its normal depth, plays its tween and marks it completed on both the
        // item and its GameFeedButtonData.
        pItem.SelfChangeUIDepth.ChangeUIDepth (false);
        pItem.SelfUIPlayTween.Play (true);
        pItem.IsCompleted = true;
       GameFeedButtonData pButtonData  = pItem.GetComponent<GameFeedButtonData>();
        pButtonData.SetCompleteState(false);
        

        CCTool.LoadGameObject ("Particle_star_BigComplete", pItem.transform.parent, Vector3.zero);
        CCAudioPlayer.PlayAudio(GameAudioType.Button_Complete);

        // The smile animation starts without waiting on it.
        StartCoroutine (mCharacterAnimationPlayer.InsertTargetAnimations(mData.mCharaterAni_Clinic_Smile));

        // A second 0.4 s wait, so the checklist count lands 0.8 s after completion.
        yield return new WaitForSeconds (0.4f);

        if (mFinishedParticle != null) {
            mFinishedParticle.Play ();
            CCAudioPlayer.PlayAudio(GameAudioType.common_GiftEffect);
        }
        // Disables the tooltip, so a finished tool shows no more tips.
        if(pItem.SelfToolTipController !=null)
            pItem.SelfToolTipController.enabled = false;
        CompleteCountProcess (pItem);
    }
    #endregion

    // 按钮处理
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        // Outside Play every button returns false and never reaches the base handler.
        if (mPlayStatus != PlayStatus.Play)
        {
            return false;
        }
        bool pAlreadyProcessed = true;
        switch (pButton.ButtonId)
        {
            case GameButtonId.Common_Scene_Up:
                {
                    SlideToolBarArraw(true);
                    break;
                }
            case GameButtonId.Common_Scene_Down:
                {
                    SlideToolBarArraw(false);
                    break;
                }
                case GameButtonId.Main_Start:
            {
            // Opening the checklist hides the prompt and stops it from showing again until the
            // list is closed.
            StartCoroutine(HidePrompt());
            AllowShowPrompt = false;
            mCheckListControl.ShowOrHideCureList(true);
            break;
            }
                case GameButtonId.Common_Popup_Close:
            {
            // Closing the list allows the prompt again only while the status value is below 100.
            if(this.mCurStatusValue < 100)
            {
            AllowShowPrompt = true;
            }

            mCheckListControl.ShowOrHideCureList(false);
            break;
            }
            default:
                pAlreadyProcessed = false;
                break;
        }
        if (pAlreadyProcessed == false)
        {
            // Ids not handled here fall through to the base handler.
            pAlreadyProcessed = base.ProcessButtonClick(pButton);
        }
        return pAlreadyProcessed;
    }
    protected override bool AllowUITouch
    {
        get
        {
            
            // Adds a Play requirement on top of the base rule.
            if (mPlayStatus != PlayStatus.Play)
            {
                return false;
            }
            return base.AllowUITouch;
        }
    }
    public void SetToolsShieldStatus(bool pIsActive)
    {
        // The two colliders are always opposite. While the shield is on, the checklist button has
        // no collider to hit. This relies on InitUI having found both objects.
        mClinicToolsShieldObj.collider.enabled = pIsActive;
        mCheckListButton.collider.enabled = !pIsActive;
    }

    Vector3 GetUIToScreenPos(Camera pCamera, Vector3 pPos) 
    {
        return pCamera.WorldToScreenPoint (pPos);
    }

    void CompleteCountProcess (GameUIDragDropItem pToolItem) 
    {
        // Syringes, medication, heartbeat and magnifier form the first group, and thermometer,
        // drug spray, clips and X-ray machine the second. Any other id only raises the total.
        if (pToolItem.mItemId == GameItemId.Clinic_Syringes || pToolItem.mItemId == GameItemId.Clinic_Medication || pToolItem.mItemId == GameItemId.Clinic_Heartbeat || pToolItem.mItemId == GameItemId.Clinic_Magnifier)
            firstPartMessionCompleteNum++;
        if (pToolItem.mItemId == GameItemId.Clinic_Thermometer || pToolItem.mItemId == GameItemId.Clinic_DrugSpray || pToolItem.mItemId == GameItemId.Clinic_Clips || pToolItem.mItemId == GameItemId.Clinic_XrayMachine)
            secondPartMessionCompleteNum++;
        totalMessionCompleteNum++;

        // Marks the tool's step on the checklist and plays the checklist button animation.
        mCheckListControl.ActiveCureStepFinishedObj (pToolItem);

        mCheckListButton.animation.Play ();

        // mBtnAniItems holds one entry per checklist step, so equal counts mean the last step is
        // done and the trays stay put. Otherwise, once the first four tools are done the trays
        // slide up to the second set, and once the second four are done they slide back down. A
        // count stays at 4, so later completions repeat that slide.
        if (totalMessionCompleteNum != mBtnAniItems.Count) {
            AllowShowPrompt = true;
            if (firstPartMessionCompleteNum == 4) {
                SlideToolBarArraw (true);
            }

            if (secondPartMessionCompleteNum == 4) {
                SlideToolBarArraw (false);
            }
        }
    }
    #region 托盘处理 - slideToolBatArraw

    bool IsUpState { get; set; }
    /// <summary>
    /// Sliding up moves the tool parent to local y = 768 and down back to zero, both over 0.4 s.
    /// IsUpState follows pIsUp, so it is true after sliding up and false while the tray is down.
    /// </summary>
    public void SlideToolBarArraw(bool pIsUp) {
      IsUpState = pIsUp;
      if (pIsUp) {
        iTween.MoveTo (mClinicToolsParentObj, 
          iTween.Hash ("position", Vector3.up * 768f, "islocal", true,
          "time", 0.4f,
          "easetype", iTween.EaseType.easeOutBack));
      }else {
        iTween.MoveTo (mClinicToolsParentObj,
          iTween.Hash ("position", Vector3.zero, "islocal", true, 
          "time", 0.4f,
          "easetype", iTween.EaseType.easeOutBack));
      }
    }


    /// <summary>
    /// These counts start at zero and are only increased, by CompleteCountProcess.
    /// </summary>
    int totalMessionCompleteNum { get; set; }

    int firstPartMessionCompleteNum { get; set; }

    int secondPartMessionCompleteNum { get; set; }
    #endregion

    IEnumerator StartEndGameProgress() {
      // The end sequence hides the prompt first and keeps it off.
      AllowShowPrompt = false;
      StartCoroutine (HidePrompt ());

      // Checked once per frame: the status value must reach 100 and the checklist must be closed
      // before the ending plays.
      while (mCurStatusValue < 100) {
        yield return new WaitForEndOfFrame ();
      }
      while (mCheckListControl.IsCheckListShow) {
        yield return new WaitForEndOfFrame ();
      }

      // Leaving Play blocks drags, buttons and taps. Standby is turned off so the recovery
      // animation plays, and the fireworks sit 100 units above the gift panel.
      this.mPlayStatus = PlayStatus.Complete;
      mCharacterAnimationPlayer.PlayStandbyEnable = false;
      StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Clinic_Recovery));
      GameObject pGiftParentObj = GameObject.Find("Panel_Center_gift");
      GameObject pFireWorkObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, mFireWorkPrefab);
        pFireWorkObj.transform.localPosition = Vector3.up * 100f;

        CCAudioPlayer.PlayAudio(GameAudioType.FireWork_Audio);
      yield return new WaitForSeconds(2f);

      // The reward depends on the ticket count. With 2 race tickets the player gets a third
      // ticket, shown flying to the map button. With 3 or more, a gift is shown instead. Both
      // effects enter the map scene when they finish.
      if (GameTicketManger.Instance().GetTicketNum(GameItemId.Ticket_Race) >= 3)
      {
        this.ShowGift();
      }
      else
      {
        GameTicketManger.Instance().AddTicket(GameItemId.Ticket_Race, 1);

        GameObject ticketEffectObj =
            TallenorGlobalDefs.AddChild(pGiftParentObj, null, (GameObject)Resources.Load("Ticket_Effect"));
        GameTicketEffect ticketEffect = ticketEffectObj.GetComponent<GameTicketEffect>();
        ticketEffectObj.GetComponent<GameTicketEffect>().DisappearTransform = GameObject.Find("UI - Sprite Button (Id) - Map").transform;
        ticketEffect.mOnGiftFinished += delegate() {
            this.EnterGameScene(GameSceneId.Map);
        };
        StartCoroutine(ticketEffect.Appear());
      }
        // The completion event is named after the current scene plus "_Completed". It is sent
        // right after the effect starts, without waiting for it.
        Dictionary<string, string> pCompletedEvent = new Dictionary<string, string>();
        pCompletedEvent.Add("Completed","Completed");
        TallenorAdRewardController.SharedController.ActivitiesNumberCount(mData.mSceneName[mGameMainController.CurSceneId] + "_Completed",pCompletedEvent);
		}

    void ShowGift()
    {
        // Reuses the Ticket_Effect prefab with its sprite swapped for the gift. Adds one gift
        // before the effect appears.
        GameObject pGiftParentObj = GameObject.Find("Panel_Center_gift");
        GameObject ticketEffectObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, (GameObject)Resources.Load("Ticket_Effect"));
        GameTicketEffect ticketEffect = ticketEffectObj.GetComponent<GameTicketEffect>();

        ticketEffect.mTicketGameObject.GetComponent<UISprite>().spriteName = "kitty_common_gift";
        ticketEffectObj.GetComponent<GameTicketEffect>().DisappearTransform = GameObject.Find("UI - Sprite Button (Id) - Map").transform;
        ticketEffect.mOnGiftFinished += () => { this.EnterGameScene(GameSceneId.Map); };
        GameData.SharedData.GiftAdd(1);

        StartCoroutine(ticketEffect.Appear());
    }

    private bool IsShowPop = false;
    bool mIsTouch = false;

    void TapPuppy() {
        if (IsShowPop == true) {
            return;
        }

      // Polling stops while the scene is locked or a touch animation runs.
      if (mSceneIsLocking) {
        return;
      }
      if (mIsTapping) {
        return;
      }
      if (mPlayStatus == PlayStatus.Play) {
        if (UICamera.touchCount > 0) {
          // mIsTouch makes this fire once per touch-down. A held touch does not restart the
          // raycast until every touch is lifted.
          if (!mIsTouch) {
            // Only the first frame of a touch starts a raycast; the flag clears once touchCount
            // drops to zero.
            mIsTouch = true;
            StartCoroutine (TapPuppyProgress ());
          }
        } else {
          if (mIsTouch) {
            mIsTouch = false;
          }
        }
      }
    }
    /// <summary>
    /// 移动面板后才移动成功的按钮
    /// </summary>
    protected override float MoveToButton (GameUIDragDropItem pItem)
    {
      // move
      if (pItem.mItemId == GameItemId.Clinic_Clips ||
        pItem.mItemId == GameItemId.Clinic_DrugSpray ||
        pItem.mItemId == GameItemId.Clinic_XrayMachine ||
        pItem.mItemId == GameItemId.Clinic_Thermometer) {
        // The four tools listed above sit in the set shown after sliding up, so they need
        // IsUpState true. The 0.4 returned equals the slide tween time, and 0 means the tray did
        // not move.
        if (!IsUpState) {
          this.SlideToolBarArraw (true);
          return 0.4f;
        }
      } else {
        // Any tool outside that set needs the tray down. For example, dragging the syringes while
        // the tray is up slides it down and returns 0.4.
        if (IsUpState) {
          this.SlideToolBarArraw (false);
          return 0.4f;
        }
      }
      return 0;
    }


    /// <summary>
    /// 星星转满回调
    /// </summary>
    protected override void OnStarCompleted()
    {
      // When the star meter fills, any open checklist is closed and the prompt is hidden. The end
      // sequence then starts; it waits for the status value and the closed list itself.
      base.OnStarCompleted();
      StartCoroutine(HidePrompt());
      AllowShowPrompt = false;
      if (mCheckListControl.IsCheckListShow)
      {
        mCheckListControl.ShowOrHideCureList(false);
      }
      StartCoroutine (StartEndGameProgress ());
    }
}

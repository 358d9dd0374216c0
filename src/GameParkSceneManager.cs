using UnityEngine;
using System.Collections;
using RenreRia.SceneManagement;

using RenreRia.DressOrganization;

using RenreRia.GlobalCommon;

using System.Collections.Generic;


/// <summary>
/// 游戏-场景管理器
/// 负责管理游戏场景 - 喂食
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Feed")]
public class GameParkSceneManager : GameStatusSceneManagerBase
{
    /// <summary>
    /// 小狗所处状态
    /// </summary>
    private enum PuppyStatus
    {
        /// <summary>
        /// 空闲
        /// </summary>
        Idle,

        /// <summary>
        /// 播放中
        /// </summary>
        Playing,

        /// <summary>
        /// 其他
        /// </summary>
        Ohter,
        /// <summary>
        /// 点击
        /// </summary>
        Tapping,

        /// <summary>
        /// 拖动
        /// </summary>
        Touching,
    }

    /// <summary>
    /// 当前的状态
    /// </summary>
    private PuppyStatus mPuppyStatus;

    /// <summary>
    /// 状态持续时间
    /// </summary>
    private float mStatusDuration;

    /// <summary>
    /// 角色动作播放器
    /// </summary>
    private TallenorRoleIdleAnimationPlayer mTallenorAnimationPlayer;

    /// <summary>
    /// 医院台子对象
    /// </summary>
    private GameObject mClinicToolsParentObj;

    /// <summary>
    /// 医院台子上道具的屏蔽
    /// </summary>
    private GameObject mClinicToolsShieldObj;

    /// <summary>
    /// 当前的空闲动作ID
    /// </summary>
    private int mCurIdleIndex;

    /// <summary>
    /// 游戏道具管理器
    /// </summary>
    private GameToysParentController mParkToyController;

    /// <summary>
    /// 角色头上冒气泡位置
    /// </summary>
    private Transform mCharacterNeckTrans;

    /// <summary>
    /// 目标提示管理器
    /// </summary>
    private GameClinicTipController mTargetTipController;

    /// <summary>
    /// 小狗阴影
    /// </summary>
    private TallenorSceneObjectShadow mPuppyShadow;

    /// <summary>
    /// 获得礼物预设
    /// </summary>
    public GameObject mGetGiftPrefab;
    /// <summary>
    /// 烟花特效预设
    /// </summary>
    public GameObject mFireWorkPrefab;

    /// <summary>
    /// 完成时产生的完成文字
    /// </summary>
    private ParticleSystem mFinishedParticle;

    /// <summary>
    /// 水材质地址
    /// </summary>
    public Material waterMater;
    private Material kittyWaterMater;
    private Material kittyMater;


    private bool mIsDraged;
    private bool mIsProgressing;
    private bool mIsTappedBalloon;


    #region - 初始化 -
    /// <summary>
    /// 初始化手势类型
    /// </summary>
    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();

        // Adds tap and drag to the base gestures so the two AfterBase handlers receive them.
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag;
    }
    protected override void Init()
    {
        base.Init();
        // Only one park manager may exist. A later one removes itself before touching any shared
        // fields.
        if (parkShareController != null)
        {
            Destroy(this);
            return;
        }
        parkShareController = this;
        mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
        mCharacterTrans = mGameMainController.SceneCharacterTrans;
        mDressController = TallenorDressController.SharedController;
        mData = GameData.SharedData;
    }

    private static GameParkSceneManager parkShareController = null;
    public static GameParkSceneManager ParkSharedController
    {
        get
        {
            return parkShareController;
        }

    }

    protected override void Clean()
    {
        base.Clean();
    }

    /// <summary>
    /// Returns the first dressed renderer whose item category matches, ignoring case. Returns null
    /// for a null or empty name or no match. Callers use the result directly.
    /// </summary>
    private SkinnedMeshRenderer FindCurDressedStyleMeshRenderer(string categoryName)
    {
        if (string.IsNullOrEmpty(categoryName))
        {
            return null;
        }
        foreach (KeyValuePair<string, SkinnedMeshRenderer> pair in mDressController.mDressedSytleItemLinkedRenderers)
        {
            SkinnedMeshRenderer render = pair.Value;
            if (render != null)
            {
                TallenorDressStyleCategoryItemData data = mDressController.GetDressStyleCategoryItemData(render.gameObject);
                if (data != null && data.StyleItemInfo.category.Equals(categoryName, System.StringComparison.OrdinalIgnoreCase))
                {
                    return render;
                }
            }
        }

        return null;
    }
    protected override void InitContent()
    {
        base.InitContent();
        //获取角色动作播放器
        mTallenorAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();

        mTallenorAnimationPlayer.enabled = true;

        mTallenorAnimationPlayer.UpdateAnimationDatas(mData.CharacterParkPoseAnimPlayerData);

        // The pet faces forward here; CleanContent turns it back to -35 degrees.
        mCharacterTrans.localEulerAngles = Vector3.zero;

        //把当前小狗状态设置为 空闲
        mPuppyStatus = PuppyStatus.Idle;

        //获取游戏道具管理器
        mParkToyController = GameObject.FindObjectOfType(typeof(GameToysParentController)) as GameToysParentController;

        //找到包含粒子的物体，并且停止粒子特效

        mFinishedParticle = GameObject.Find("FinishedParticle").GetComponent<ParticleSystem>();
        mFinishedParticle.Stop();

        //获取到泡泡位置的物体
        mCharacterNeckTrans = GameObject.Find("Bip001 Neck1").transform;

        //获得狗影子自动跟随父类
        mPuppyShadow = mCharacterTrans.GetComponentInChildren<TallenorSceneObjectShadow>();

        // The shadow follows the first child of its own parent; CleanContent clears this.
        mPuppyShadow.followingRootTrans = mPuppyShadow.transform.parent.GetChild(0);

        // A new material per scene entry, copied from waterMater. The alpha fades change only this
        // copy and leave the shared asset as it is.
        kittyWaterMater = new Material(Shader.Find("CUSTOM/Toon/Transparent"));
        kittyWaterMater.CopyPropertiesFromMaterial(waterMater);

        // The body renderer's own material is kept so CleanContent can restore the body to it
        // alone.
        kittyMater = FindCurDressedStyleMeshRenderer("body").material;

        // The body renderer draws the water copy alongside its own material, and
        // WaterAlphUp/WaterAlphDown fade that layer. Both lookups need a dressed item in the
        // "body" category.
        Material[] added = { kittyWaterMater, kittyMater };

        FindCurDressedStyleMeshRenderer("body").materials = added;

        mParkToyController.HideAllToys();

        // This scene uses a near clip plane of 1; CleanContent resets it to 0.01.
        mMainCamera.nearClipPlane = 1f;
    }
    protected override void CleanContent()
    {
        mPuppyShadow.followingRootTrans = null;
        mPuppyShadow.transform.localPosition = Vector3.zero;
        mCharacterTrans.localPosition = Vector3.zero;
        // This restores the character's placement for other scenes: origin position, turned -35
        // degrees about Y.
        mCharacterTrans.localEulerAngles = -Vector3.up * 35f;

        //清空动态创建的游戏提示对象的属性值

        mClinicToolsParentObj = null;
        mClinicToolsShieldObj = null;
        mParkToyController = null;
        mCharacterNeckTrans = null;
        mTargetTipController = null;
        mGetGiftPrefab = null;
        mFireWorkPrefab = null;

        Destroy(kittyWaterMater);
        kittyWaterMater = null;
        // This puts back the single original body material so the water layer does not show
        // outside this scene.
        Material[] added = { kittyMater };

        FindCurDressedStyleMeshRenderer("body").gameObject.GetComponent<SkinnedMeshRenderer>().materials = added;

        mMainCamera.nearClipPlane = 0.01f;

        base.CleanContent();
    }

    protected override void InitUI()
    {
        base.InitUI();
        //设置精灵UI按钮的点击事件
        GameUISpriteIDButton[] pButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton button in pButtons)
        {
            button.onWidgetClicked += OnSpriteButtonClicked;
            button.onWidgetPressed += OnSpriteButtonPressed;
        }

        //设置拖动物体的事件
        GameUIDragDropItem[] pDragDropItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem item in pDragDropItems)
        {
            item.onDragDropItemStart += OnItemDragDropItemStart;
            item.onDragDropItem += OnItemDragDrop;
            item.onDragDropItemRelease += OnItemDragDropRelease;
            // This assignment replaces any onPress handler already set on the item's listener.
            UIEventListener.Get(item.gameObject).onPress = OnItemPressed;

        }

        //寻找到医院台子对象
        mClinicToolsParentObj = GameObject.Find("UI - Obj - Toys");

        mClinicToolsShieldObj = GameObject.Find("ToolsShield");
        // The shield collider stays off until an action runs. While on, it blocks the toolbar.
        SetToolsShieldStatus(false);

        //寻找到提示管理器
        mTargetTipController = GameObject.FindObjectOfType(typeof(GameClinicTipController)) as GameClinicTipController;

        //赋予提示框对象
        mUiPromptPanel = GameObject.FindWithTag("UIPanel_FeedPrompt");

        IsUpState = false;
    }

    /// <summary>
    /// 清理UI
    /// </summary>
    protected override void CleanUI()
    {
        // 取消精灵UI按钮的点击事件
        GameUISpriteIDButton[] pButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton button in pButtons)
        {
            button.onWidgetClicked -= OnSpriteButtonClicked;
            button.onWidgetPressed -= OnSpriteButtonPressed;
        }

        GameUIDragDropItem[] pDragDropItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem item in pDragDropItems)
        {
            item.onDragDropItemStart -= OnItemDragDropItemStart;
            item.onDragDropItem -= OnItemDragDrop;
            item.onDragDropItemRelease -= OnItemDragDropRelease;
        }
        base.CleanUI();
    }
    #endregion - 初始化 -

    #region - Play Process -
    #region - Play Main Process -
    /// <summary>
    /// 玩一次开始
    /// </summary>
    protected override void PlayStart()
    {
        //调用基类方法
        base.PlayStart();

        //设置游戏进度状态为开始
        mPlayStatus = PlayStatus.Play;

        // Each play start uses one invitation if any are left; the count never goes below zero
        // here.
        if (mData.InvitationRemainingTimes > 0)
        {
            mData.InvitationAddRemainingTimes(-1);
        }

        UpdateButtonState();

    }

    /// <summary>
    /// 玩一次过程
    /// </summary>
    protected override void PlayUpdate()
    {
        base.PlayUpdate();

#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.Q) && mPlayStatus == PlayStatus.Play)
        {
            mCurStatusValue = 100;
            mPlayStatus = PlayStatus.None;
            mPuppyStatus = PuppyStatus.Ohter;
            StartCoroutine(HidePrompt());
            AllowShowPrompt = false;
            StartCoroutine(StartEndGameProgress());
        }
#endif
        switch (mPuppyStatus)
        {
            case PuppyStatus.Idle:
                // The ending starts only once: the meter is exactly 100, the transition is done,
                // the scene is not locked and the pet is idle. Switching to Ohter stops this check
                // from firing again.
                if (mPlayStatus == PlayStatus.Play && mGameMainController.SceneSwitchTransitionFinished && !mSceneIsLocking && mCurStatusValue == 100)
                {
                    addGift = true;
                    mPlayStatus = PlayStatus.None;
                    mPuppyStatus = PuppyStatus.Ohter;

                    StartCoroutine(HidePrompt());
                    //游戏结束时禁止提示
                    AllowShowPrompt = false;

                    StartCoroutine(StartEndGameProgress());
                }
                break;
            case PuppyStatus.Playing:
                break;
            case PuppyStatus.Ohter:
                break;
        }
    }

    /// <summary>
    /// 玩一次结束
    /// </summary>
    protected override void PlayEnd()
    {
        //设置游戏为不可玩
        mPlayStatus = PlayStatus.None;

        //调用基类玩一次结束
        base.PlayEnd();
    }
    #endregion - Play Main Process -

    #region - Gesture Process -
    /// <summary>
    /// 处理返回事件
    /// 返回键相应后会返回true
    /// </summary>
    public override bool ProcessBackEvent()
    {
        //调用基类方法
        if (base.ProcessBackEvent())
        {
            return true;
        }
        // When the base does not handle back, this leaves for the map and ends play. Back is
        // always reported as handled.
        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
        this.PlayEnd();
        return true;
    }


    /// <summary>
    /// 处理基本的Gesture
    /// </summary>
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {

        #region - 游戏逻辑 -

        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }
        Ray ray = mMainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            // Taps are ignored during a toy or stroke sequence and whenever the pet is not idle.
            // Only hits on the character root start a touch.
            if (mIsProgressing)
            {
                return false;
            }
            if (mPuppyStatus != PuppyStatus.Idle)
            {
                return false;
            }
            if (hit.transform.tag == "Scene_Character_Root")
            {
                StartCoroutine(TapPuppyProgress(hit.point));
            }
        }
        return false;
        #endregion - 游戏逻辑 -
    }

    /// <summary>
    /// 处理基本的Drag
    /// </summary>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        #region - 游戏逻辑 -
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }
        // Drags may start during a tap or stroke. Only the Started phase over the character does
        // anything.
        if (mPuppyStatus != PuppyStatus.Idle
            && mPuppyStatus != PuppyStatus.Tapping
            && mPuppyStatus != PuppyStatus.Touching)
        {
            return false;
        }
        if (mIsProgressing)
        {
            return false;
        }
        Ray ray = mMainCamera.ScreenPointToRay(Input.mousePosition);
        switch (pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.tag == "Scene_Character_Root")
                    {
                        StartCoroutine(TouchingKitty(pDragGesture));
                    }
                }
                break;
            case ContinuousGesturePhase.Updated:

                break;
            case ContinuousGesturePhase.Ended:

                break;
        }
        return false;
        #endregion - 游戏逻辑 -
    }
    #endregion - Gesture Process -

    #endregion - Play Process -

    #region - Main Game Logic -

    /// <summary>
    /// Head or body is chosen by the hit point's height against the neck bone. A seated pet always
    /// gets the body animation. In any other pose no animation plays, but the state still returns
    /// to Idle.
    /// </summary>
    private IEnumerator TapPuppyProgress(Vector3 pHitPos)
    {
        SetToolsShieldStatus(true);
        mPuppyStatus = PuppyStatus.Tapping;
        if (mTallenorAnimationPlayer.IsStand)
        {
            if (pHitPos.y > mCharacterNeckTrans.position.y)
            {
                yield return StartCoroutine(mCharacterAnimPlayer.InsertTouchAnimation(CharacterTapPart.Character_Head));
            }
            else
            {
                yield return StartCoroutine(mCharacterAnimPlayer.InsertTouchAnimation(CharacterTapPart.Character_Body));
            }
        }
        else if (mTallenorAnimationPlayer.IsSit)
        {
            yield return StartCoroutine(mCharacterAnimPlayer.InsertTouchAnimation(CharacterTapPart.Character_Body));
        }
        mPuppyStatus = PuppyStatus.Idle;
        SetToolsShieldStatus(false);
    }
    /// <summary>
    /// Stroking works only on a standing pet; a drag on a seated pet does nothing.
    /// </summary>
    private IEnumerator TouchingKitty(DragGesture pTempDragGesture)
    {
        if (mTallenorAnimationPlayer.IsStand)
        {
            mPuppyStatus = PuppyStatus.Touching;
            SetToolsShieldStatus(true);
            mIsProgressing = true;

            //UI上进入触摸动画
            yield return StartCoroutine(mCharacterAnimPlayer.InsertTouchAnimation(CharacterTapPart.Character_Stroke));


            mPuppyStatus = PuppyStatus.Idle;
            SetToolsShieldStatus(false);

            mIsProgressing = false;
        }

    }

    #endregion - Main Game Logic -

    #region - Other Game Logic -

    /// <summary>
    /// 判断当前拖动的物体是否靠近当前的角色
    /// </summary>
    /// <returns></returns>
    private bool IsDragNearCharacter()
    {
        Vector3 pos = mMainCamera.WorldToScreenPoint(mCharacterRootTrans.position);

        if (Mathf.Abs(UICamera.currentTouch.pos.x - pos.x) < 100f)
        {
            return true;
        }
        return false;
    }

    #endregion - Other Game Logic -

    #region - 点击事件 -

    /// <summary>
    /// 按钮被点击事件，（只有点击并且抬起时（OnMouseUpAsButton）才执行）
    /// </summary>
    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        bool isProcessed = true;
        switch (pButton.ButtonId)
        {
            case GameButtonId.Common_Scene_Up:
                {
                    // The page index is changed first and clamped by SlideToolBarArraw. Up at -1
                    // gives -2, which stays -1.
                    SlideToolBarArraw(--slideToolPage);
                    break;
                }
            case GameButtonId.Common_Scene_Down:
                {
                    SlideToolBarArraw(++slideToolPage);
                    break;
                }
            default:
                isProcessed = false;
                break;
        }
        if (!isProcessed)
        {
            isProcessed = base.ProcessButtonClick(pButton);
        }
        return isProcessed;
    }

    protected override bool AllowUITouch
    {
        get
        {
            // UI touches are refused unless play is running. This covers the ending, which sets
            // the play state to None.
            if (mPlayStatus != PlayStatus.Play)
            {
                return false;
            }
            return base.AllowUITouch;
        }
    }


    /// <summary>
    /// 工具条工具按下
    /// </summary>
    protected void OnItemPressed(GameObject pObj, bool pIsPress)
    {
        TweenRotation tr = pObj.GetComponent<TweenRotation>();
        if (tr != null)
        {
            tr.enabled = false;
            tr.transform.Rotate(Vector3.zero);
        }

        GameUIDragDropItem item = pObj.GetComponent<GameUIDragDropItem>();
        if (pIsPress)
        {
            item.transform.localScale = Vector3.one * 1.1f;

            GameFeedButtonData curFeedData = item.gameObject.GetComponent<GameFeedButtonData>();
            if (curFeedData != null)
            {
                // A locked item still grows to 1.1 on press but shows no tips.
                if (curFeedData.isLock)
                {
                    return;
                }
            }

            if (item.SelfToolTipController != null && item.SelfToolTipController.enabled)
            {
                item.SelfToolTipController.ShowOrStopTips(true);
            }

            mTargetTipController.StartFingerTip(pObj.transform.position);

            mTargetTipController.ShowOrStopTips(true);
        }
        else
        {
            if (!mIsProgressing && !mIsDraged)
            {
                item.transform.localScale = Vector3.one;
            }
            // Releasing a press on an item that is not in use runs isButtonEnable. For a locked
            // item this is what opens the video or store on a plain tap.
            if (!item.IsUsing)
            {
                item.transform.localScale = Vector3.one;
                isButtonEnable(item);
            }

            if (item.SelfToolTipController != null && item.SelfToolTipController.enabled)
            {
                item.SelfToolTipController.ShowOrStopTips(false);
            }

            mTargetTipController.ShowOrStopTips(false);

            mIsDraged = false;
        }

    }
    /// <summary>
    /// False from drag start until release. StartToolEventProcess reads it to decide whether it or
    /// the release handler puts the item back.
    /// </summary>
    private bool mIsDragEnd = true;
    /// <summary>
    /// 工具条工具开始拖动
    /// </summary>
    protected void OnItemDragDropItemStart(GameUIDragDropItem pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }
        // Locked items never start a drag; the release sends them to the unlock flow once.
        if (pItem.GetComponent<GameFeedButtonData>().isLock)
        {
            pItem.StopDraging();
            return;
        }
        base.OnItemDragDropStart(pItem);
        mIsDraged = true;
        // The dragged item's collider is off during the drag; the release handler or
        // StartToolEventProcess turns it back on.
        pItem.collider.enabled = false;
        SetToolsShieldStatus(true);
        pItem.SelfChangeUIDepth.ChangeUIDepth(true);
        mIsDragEnd = false;

    }

    /// <summary>
    /// Toolbar page index, from -1 to 1.
    /// </summary>
    int slideToolPage = -1;
    protected void OnItemDragDrop(GameUIDragDropItem pItem)
    {
        if (!AllowUITouch)
        {
            return;
        }
        //处理工具条工具拖动到场景中的事件
        if (mIsProgressing)
        {
            return;
        }

        StartCoroutine(HidePrompt());
        AllowShowPrompt = false;
        mCurSelectItem = pItem;
        // The ray starts from the dragged item's screen position, not the finger's.
        Vector3 TouchPos = CCTool.GetUIToScreenPos(pItem.transform.position);
        Ray ray = mMainCamera.ScreenPointToRay(TouchPos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.transform.tag == "Scene_Character_Root")
            {
                // This is set before the coroutine starts, so later drag callbacks return early
                // and one drop triggers only one toy sequence.
                mIsProgressing = true;
                pItem.IsCollision = true;
                StartCoroutine(StartToolEventProcess(pItem));
            }
        }
    }

    public void SlideToolBarArraw(int pagenum)
    {
        slideToolPage = pagenum;
        if (slideToolPage > 1)
        {
            slideToolPage = 1;
        }
        if (slideToolPage < -1)
        {
            slideToolPage = -1;
        }
        Debug.Log("slideToolPage---" + slideToolPage);
        // The page is shown by moving the toolbar 768 units per page: page -1 puts it at y=768,
        // page 0 at 0, page 1 at y=-768.
        iTween.MoveTo(mClinicToolsParentObj, iTween.Hash
                (
                "position", Vector3.down * 768 * slideToolPage,
                "islocal", true,
                "time", 0.4f,
                "easetype", iTween.EaseType.easeOutBack
          ));
    }

    /// <summary>
    /// 工具条工具松开
    /// </summary>
    protected void OnItemDragDropRelease(GameUIDragDropItem pItem)
    {
        // While a toy sequence runs, a release only records that the finger is up. The item's
        // collider, depth, shield and position are restored at the end of StartToolEventProcess
        // instead.
        if (mIsProgressing)
        {
            mIsDragEnd = true;
            return;
        }
        // Prompts are allowed again after being hidden when the drag began.
        AllowShowPrompt = true;
        Debug.LogWarning("restart count");
        pItem.transform.localScale = Vector3.one;
        pItem.collider.enabled = true;
        SetToolsShieldStatus(false);
        pItem.SelfChangeUIDepth.ChangeUIDepth(false);
        pItem.IsCollision = false;
        pItem.ForceResume();
    }
    #endregion - 点击事件 -

    #region - 场景工具处理 -
    /// <summary>
    /// 设置工具屏蔽的碰撞状态(开:true,关:false)
    /// </summary>
    /// <param name="pIsActive"></param>
    public void SetToolsShieldStatus(bool pIsActive)
    {
        // Only the shield's collider is toggled; the object itself stays active.
        mClinicToolsShieldObj.collider.enabled = pIsActive;
    }
    #endregion - 场景工具处理 -

    /// <summary>
    /// 判断上滑按键
    /// </summary>
    bool IsUpState { get; set; }


    private void flowerAlphDown()
    {
        Material flower = mParkToyController.flowerToyMaterial;

        Color color = flower.color;

        color.a -= 0.015f;
        flower.color = color;
    }
    /// <summary>
    /// Resets the flower colour to opaque white, RGB included, before each fade.
    /// </summary>
    private void flowerAlphUp()
    {
        Material flower = mParkToyController.flowerToyMaterial;
        Color color = Color.white;
        flower.color = color;
    }
    /// <summary>
    /// Restores full water alpha and keeps the colour.
    /// </summary>
    private void WaterAlphUp()
    {
        Material water = kittyWaterMater;

        Color color = water.color;

        color.a = 1f;
        water.color = color;
    }
    private void WaterAlphDown()
    {
        Material water = kittyWaterMater;

        Color color = water.color;

        color.a -= 0.01f;
        water.color = color;
    }

    #region 工具条工具事件

    private IEnumerator StartToolEventProcess(GameUIDragDropItem pToolItem)
    {
        ConsumeItemData pItemData = GameData.SharedData.getConsumeItemData(pToolItem.mItemId);
        // The state is captured before the toy animation. A pet that was sitting, or was part way
        // through sitting down, is sat back down afterwards.
        CharacterPlayStatus tempStatus = mTallenorAnimationPlayer.GetCharacterState();
        mTargetTipController.ShowOrStopTips(false);
        switch (pToolItem.mItemId)
        {
            case GameItemId.Park_Flower:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, false);
                    flowerAlphUp();
                    StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Flower));

                    // The flower animation is not awaited. The wait covers 90% of "play05", and
                    // the flower fades over the last 10%. With a 2 s clip, about 10 calls of
                    // flowerAlphDown lower alpha by about 0.15.
                    yield return new WaitForSeconds(mCharacterTrans.animation["play05"].length * 0.9f);

                    InvokeRepeating("flowerAlphDown", 0f, 0.02f);
                    yield return new WaitForSeconds(mCharacterTrans.animation["play05"].length * 0.1f);
                    CancelInvoke("flowerAlphDown");

                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }
            case GameItemId.Park_Ball:
                {

                    HideToolItemAndPlayToyAnim(pToolItem, false);
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Ball));
                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }
            case GameItemId.Park_Cup:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, false);
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Cup));
                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }
            case GameItemId.Park_Catbar:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, false);
                    // Catbar and butterfly need the pet seated. A standing pet sits first while
                    // the toy animation is paused, and afterwards it stands back up.
                    if (mTallenorAnimationPlayer.IsStand)
                    {
                        mParkToyController.GetTargetToyObj(pToolItem.mItemId).animation.Stop();
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                        mParkToyController.GetTargetToyObj(pToolItem.mItemId).animation.Play();
                    }
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Catbar));
                    
                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsStand || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_SitToStand)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_SitToStand));
                    }
                    ResetStatusAndToolItem(pToolItem);

                    break;
                }
            case GameItemId.Park_Mouse:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, false);
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Mouse));
                    CCAudioPlayer.PlayAudio(mParkToyController.GetTargetToyObj(pToolItem.mItemId), GameAudioType.Park_Mouse);
                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }
            case GameItemId.Park_Kiss:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, false);

                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Kiss));
                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }
            case GameItemId.Park_Fish:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, false);

                   GameObject shakeWater =(GameObject)Instantiate(mParkToyController.shakeWater, mParkToyController.shakeWater.transform.position, mCharacterTrans.rotation);
                    StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Fish));
                    CCAudioPlayer.PlayAudio(mParkToyController.GetTargetToyObj(pToolItem.mItemId), GameAudioType.Park_FishWater);
                    // Fish steps are fractions of the "play01" clip length: water plays at 54%,
                    // the shake particles start at 82%, the fade starts at 87%, the shake object
                    // is destroyed at 95%, and the fade stops at 99.5%
                    // (0.54+0.28+0.05+0.08+0.045). The character animation is started without
                    // waiting, so these waits are the only sync.
                    yield return new WaitForSeconds(mCharacterTrans.animation["play01"].length * 0.54f);

                    mParkToyController.fishWater.Play();
                    WaterAlphUp();
                    yield return new WaitForSeconds(mCharacterTrans.animation["play01"].length * 0.28f);

                    shakeWater.GetComponent<ParticleSystem>().Play();
                    yield return new WaitForSeconds(mCharacterTrans.animation["play01"].length * 0.05f);
                    // Each call lowers the water alpha by 0.01 every 0.02 s over 12.5% of the
                    // clip. For a 2 s clip that is about 12 calls, so alpha drops to about 0.88.
                    InvokeRepeating("WaterAlphDown", 0f, 0.02f);

                    yield return new WaitForSeconds(mCharacterTrans.animation["play01"].length * 0.08f);

                    shakeWater.GetComponent<ParticleSystem>().Stop();
                    Destroy(shakeWater);
                    yield return new WaitForSeconds(mCharacterTrans.animation["play01"].length * 0.045f);
                    CancelInvoke("WaterAlphDown");
                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }
            case GameItemId.Park_Recorder:
                {
                    // The recorder loops at its own spot while the camera zooms in and the
                    // background music is paused. The music and camera are restored after three
                    // shuffled dances.
                    HideToolItemAndPlayToyAnim(pToolItem, true);
                    mParkToyController.GetTargetToyObj(pToolItem.mItemId).transform.localPosition = new Vector3(-12.5f, 0, 3);
                    iTween.MoveTo(mMainCamera.gameObject, iTween.Hash
                                     (
                                     "position", new Vector3(0, 14.5f, 67),
                                     "islocal", true,
                                     "time", 0.8f,
                                     "easetype", iTween.EaseType.easeOutBack
                                     ));
                    CCAudioPlayer.PlayAudio(mParkToyController.GetTargetToyObj(pToolItem.mItemId), GameAudioType.Park_Recorder, true);
                    GameMainController.SharedController.PauseBgMusic();
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_record_start));
                    mParkToyController.recorderMusicParticle.Play();
                    yield return StartCoroutine(RangeRecorderDanceAnim(3));
                    mParkToyController.recorderObj.animation.wrapMode = WrapMode.Once;
                    mParkToyController.recorderObj.animation.CrossFade("disappear");
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_record_end));
                    iTween.MoveTo(mMainCamera.gameObject, iTween.Hash
                                                         (
                                                         "position", GameObject.Find("CameraPos").transform.localPosition,
                                                         "islocal", true,
                                                         "time", 0.8f,
                                                         "easetype", iTween.EaseType.easeOutBack
                                                         ));
                    PlayStarAnimation(pItemData.Profit);
                    mParkToyController.recorderMusicParticle.Stop();
                    GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceBySceneID(GameSceneId.Park));
                    CCAudioPlayer.StopAudio(mParkToyController.GetTargetToyObj(pToolItem.mItemId));
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }
            case GameItemId.Park_Carton:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, false);
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Carton));
                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }
            case GameItemId.Park_Dandelion:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, false);
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Dandelion));
                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }
            case GameItemId.Park_RubberBall:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, false);
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Rubberball));
                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }
            case GameItemId.Park_Octopus:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, false);

                    GameObject octopusWater = (GameObject)Instantiate(mParkToyController.fishWater.gameObject);
                    octopusWater.SetActive(true);
                    octopusWater.transform.parent = mParkToyController.octopus.transform;

                    octopusWater.transform.localPosition = new Vector3(0, 2.85f, 11.2f);
                    octopusWater.transform.localEulerAngles = new Vector3(-90, 0, 0);
                    StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Octopus));

                    // The two waits add up to the full "play12" length, 47% before the water
                    // starts and 53% after.
                    yield return new WaitForSeconds(mCharacterTrans.animation["play12"].length * 0.47f);

                    octopusWater.particleSystem.Play();

                    yield return new WaitForSeconds(mCharacterTrans.animation["play12"].length * 0.53f);
                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    Destroy(octopusWater);
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }
            case GameItemId.Park_MusicBox:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, true);
                    // This overrides the origin placement set by HideToolItemAndPlayToyAnim. Two
                    // dances play instead of three.
                    mParkToyController.musicbox.transform.localPosition = new Vector3(-14, 0, 3);
                    mParkToyController.musicbox.transform.localEulerAngles = new Vector3(0, 45, 0);
                    mParkToyController.musicbox.transform.localScale = Vector3.one * 0.7f;
                    iTween.MoveTo(mMainCamera.gameObject, iTween.Hash
                                                                 (
                                                                 "position", new Vector3(0, 14.5f, 67),
                                                                 "islocal", true,
                                                                 "time", 0.8f,
                                                                 "easetype", iTween.EaseType.easeOutBack
                                                                 ));
                    CCAudioPlayer.PlayAudio(mParkToyController.GetTargetToyObj(pToolItem.mItemId), GameAudioType.Park_Recorder, true);
                    GameMainController.SharedController.PauseBgMusic();
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_record_start));
                    mParkToyController.musicBoxParticle.Play();
                    yield return StartCoroutine(RangeRecorderDanceAnim(2));
                    mParkToyController.musicbox.animation.wrapMode = WrapMode.Once;
                    mParkToyController.musicbox.animation.CrossFade("disappear");
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_record_end));
                    iTween.MoveTo(mMainCamera.gameObject, iTween.Hash
                                                              (
                                                              "position", GameObject.Find("CameraPos").transform.localPosition,
                                                              "islocal", true,
                                                              "time", 0.8f,
                                                              "easetype", iTween.EaseType.easeOutBack
                                                              ));
                    PlayStarAnimation(pItemData.Profit);
                    mParkToyController.musicBoxParticle.Stop();
                    GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceBySceneID(GameSceneId.Park));
                    CCAudioPlayer.StopAudio(mParkToyController.GetTargetToyObj(pToolItem.mItemId));
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    ResetStatusAndToolItem(pToolItem);

                    break;
                }
            case GameItemId.Park_Duck:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, false);
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Duck));
                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                    }
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }
            case GameItemId.Park_Butterfly:
                {
                    HideToolItemAndPlayToyAnim(pToolItem, false);
                    if (mTallenorAnimationPlayer.IsStand)
                    {
                        mParkToyController.GetTargetToyObj(pToolItem.mItemId).animation.Stop();
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_StandToSit));
                        mParkToyController.GetTargetToyObj(pToolItem.mItemId).animation.Play();
                    }
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_Butterfly));
                    PlayStarAnimation(pItemData.Profit);
                    if (mTallenorAnimationPlayer.IsStand || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_SitToStand)
                    {
                        yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_SitToStand));
                    }
                    ResetStatusAndToolItem(pToolItem);
                    break;
                }

        }
        // This runs after every toy: prompts return, the finished particle plays and the gift
        // sound is heard.
        AllowShowPrompt = true;
        mFinishedParticle.Play();
        CCAudioPlayer.PlayAudio(GameAudioType.common_GiftEffect);
        yield return new WaitForEndOfFrame();
        // Exactly one path restores the dragged item. If the finger was lifted while the toy
        // played, OnItemDragDropRelease only set mIsDragEnd and returned, so the restore happens
        // here. Otherwise the later release finds mIsProgressing already cleared and restores the
        // item itself.
        if (mIsDragEnd)
        {
            pToolItem.transform.localScale = Vector3.one;
            pToolItem.collider.enabled = true;
            SetToolsShieldStatus(false);
            pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
            pToolItem.IsCollision = false;
            pToolItem.ForceResume();
        }

    }

    /// <summary>
    /// 隐藏工具并播放动画
    /// </summary>
    /// <param name="pToolItem"></param>
    private void HideToolItemAndPlayToyAnim(GameUIDragDropItem pToolItem, bool isLoop)
    {
        // The toolbar sprite is hidden while the scene toy plays from its local origin. Playing
        // status blocks taps until ResetStatusAndToolItem. Wrap mode is changed only when looping
        // is asked for.
        pToolItem.SelfUISprite.enabled = false;
        if (!mParkToyController.GetTargetToyObj(pToolItem.mItemId).activeSelf)
        {
            mParkToyController.GetTargetToyObj(pToolItem.mItemId).SetActive(true);
        }
        mParkToyController.GetTargetToyObj(pToolItem.mItemId).transform.localPosition = Vector3.zero;
        mPuppyStatus = PuppyStatus.Playing;
        if (isLoop)
        {
            mParkToyController.GetTargetToyObj(pToolItem.mItemId).animation.wrapMode = WrapMode.Loop;
        }
        mParkToyController.GetTargetToyObj(pToolItem.mItemId).animation.Play();
    }
    /// <summary>
    /// 复位
    /// </summary>
    /// <param name="pToolItem"></param>
    private void ResetStatusAndToolItem(GameUIDragDropItem pToolItem)
    {
        // This returns the item to its slot with a 0.3 s pop-in from 0.01 scale. Clearing
        // mIsProgressing and setting Idle is what re-enables taps and drags.
        mParkToyController.GetTargetToyObj(pToolItem.mItemId).SetActive(false);
        pToolItem.SelfChangeUIDepth.ChangeUIDepth(false);
        pToolItem.transform.localPosition = Vector3.zero;
        pToolItem.SelfUISprite.enabled = true;
        pToolItem.transform.localScale = Vector3.one;

        iTween.ScaleFrom(pToolItem.gameObject, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));

        mPuppyStatus = PuppyStatus.Idle;
        mIsProgressing = false;
    }


    private IEnumerator RangeRecorderDanceAnim(int length)
    {
        // This fills 1..length, then swaps each slot with a random index in [0, length), so every
        // dance plays once in random order. For example, length 2 gives 1,2 or 2,1. Only values 1
        // to 3 have animations.
        int[] ints = new int[length];
        for (int i = 0; i < length; i++)
        {
            ints[i] = i + 1;
        }
        for (int j = 0; j < length; j++)
        {
            int ran = Random.Range(0, length);
            int temp = ints[j];
            ints[j] = ints[ran];
            ints[ran] = temp;
        }
        foreach (int i in ints)
        {
            switch (i)
            {
                case 1:
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_record_01));
                    break;
                case 2:
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_record_02));
                    break;
                case 3:
                    yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharaterAni_Park_record_03));
                    break;
                default:
                    break;
            }
        }
    }
    protected override float MoveToButton(GameUIDragDropItem pItem)
    {

        // Shows the toolbar page holding the item: -1 for fish, kiss, mouse, catbar and ball, 0
        // for recorder, rubber ball, flower, cup and butterfly, and 1 for the rest.
        if (pItem.mItemId == GameItemId.Park_Fish ||
            pItem.mItemId == GameItemId.Park_Kiss ||
            pItem.mItemId == GameItemId.Park_Mouse ||
              pItem.mItemId == GameItemId.Park_Catbar ||
            pItem.mItemId == GameItemId.Park_Ball)
        {
            SlideToolBarArraw(-1);

        }
        else if (pItem.mItemId == GameItemId.Park_Recorder ||
       pItem.mItemId == GameItemId.Park_RubberBall ||
        pItem.mItemId == GameItemId.Park_Flower ||
       pItem.mItemId == GameItemId.Park_Cup ||
       pItem.mItemId == GameItemId.Park_Butterfly)
        {
            SlideToolBarArraw(0);

        }
        else
        {
            SlideToolBarArraw(1);

        }
        return 0f;
    }

    private IEnumerator StartEndGameProgress()
    {
        SetToolsShieldStatus(true);
        // This waits until the meter reaches 100. Both callers set or check 100 first, so this
        // passes at once.
        while (mCurStatusValue < 100)
        {
            yield return new WaitForEndOfFrame();
        }
        CharacterPlayStatus tempStatus = mTallenorAnimationPlayer.GetCharacterState();
        if (mTallenorAnimationPlayer.IsSit || tempStatus == RenreRia.GlobalCommon.CharacterPlayStatus.Basic_StandToSit)
        {
            yield return StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Basic_SitToStand));
        }
        // The win animation is not awaited, so the fireworks and the reward start while it plays.
        StartCoroutine(mCharacterAnimPlayer.InsertTargetAnimations(mData.mCharacterAnimData_Race_Win));
        GameObject pGiftParentObj = GameObject.Find("Panel_Gift_parent");
        GameObject backButton = GameObject.Find("UI - Sprite Button (Id) - Map");
        GameObject pFireWorkObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, mFireWorkPrefab);
        pFireWorkObj.transform.localPosition = Vector3.up * 100;
        CCAudioPlayer.PlayAudio(GameAudioType.FireWork_Audio);

        yield return new WaitForSeconds(2f);
        // With 3 or more race tickets the player gets a gift; otherwise one race ticket is added.
        // Each branch waits until its effect reports it has hidden before moving on.
        if (GameTicketManger.Instance().GetTicketNum(GameItemId.Ticket_Race) >= 3)
        {

            GameObject giftEffectObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, mGetGiftPrefab);

            giftEffectObj.transform.localPosition = Vector3.zero;

            giftEffectObj.GetComponent<GameGiftEffect>().DisappearTransform = backButton.transform;

            CCAudioPlayer.PlayAudio(GameAudioType.common_GetGift);

            yield return new WaitForSeconds(0.5F);
            CCAudioPlayer.PlayAudio(GameAudioType.common_GiftEffect);
            GameGiftEffect giftEffect = giftEffectObj.GetComponent<GameGiftEffect>();
            
            mData.GiftAdd(1);
            while (!giftEffect.IsGiftEffectHide)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            GameTicketManger.Instance().AddTicket(GameItemId.Ticket_Race, 1);
            GameObject ticketEffectObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, Resources.Load("Ticket_Effect") as GameObject);
            ticketEffectObj.GetComponent<GameTicketEffect>().DisappearTransform = backButton.transform;
            CCAudioPlayer.PlayAudio(GameAudioType.common_GetGift);
            yield return new WaitForSeconds(0.5F);
            CCAudioPlayer.PlayAudio(GameAudioType.common_GiftEffect);

            GameTicketEffect ticketEffect = ticketEffectObj.GetComponent<GameTicketEffect>();

            while (!ticketEffect.IsGiftEffectHide)
            {
                yield return new WaitForEndOfFrame();
            }
        }
        Dictionary<string, string> pCompletedEvent = new Dictionary<string, string>();
        pCompletedEvent.Add("Completed", "Completed");
        // This reports "<scene name>_Completed" before waiting 1 s and returning to the map.
        TallenorAdRewardController.SharedController.ActivitiesNumberCount(mData.mSceneName[mGameMainController.CurSceneId] + "_Completed", pCompletedEvent);
        yield return new WaitForSeconds(1f);
        EnterGameScene(GameSceneId.Map);
    }

    private void PlayAniStartEvent(GameObject pItem, string pAniName)
    {

    }
    private void PlayAniFinshEvent(GameObject pItem, string pAniName)
    {

    }
    #endregion

    #region 商城解锁功能
    /// <summary>
    /// Every drag item needs a GameFeedButtonData; its lock state is refreshed here.
    /// </summary>
    private void UpdateButtonState()
    {
        GameUIDragDropItem[] pDragDropItems = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem item in pDragDropItems)
        {
            GameFeedButtonData tempData = item.gameObject.GetComponent<GameFeedButtonData>();
            tempData.updateStatus();
        }
    }

    /// <summary>
    /// Returns true only for unlocked items. A locked item stops its drag and opens either the
    /// rewarded video (free state) or the mini store (locked state). It still returns false, so the
    /// current drag never goes on even if the video unlocks the item.
    /// </summary>
    private bool isButtonEnable(GameUIDragDropItem pItem)
    {
        GameFeedButtonData pFeedData = pItem.gameObject.GetComponent<GameFeedButtonData>();
        bool isLock = pFeedData.isLock;
        if (isLock)
        {
            pItem.StopDraging();
            if (pFeedData.isGetFreeState)
            {
                GameMainController.ActivitiesNumberCount("Video_Item_Available_Clicked", mData.mSceneName[GameSceneId.Park], pFeedData.name);
                GameUnlockItemController unlockItem = pItem.GetComponent<GameUnlockItemController>();
                // The button states are refreshed whether or not the video gave the reward;
                // TempRelease runs only on success.
                StartCoroutine(unlockItem.ShowRewardAdsUnlockItem((bool pResult) =>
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
                GameMainController.ActivitiesNumberCount("Video_Item_Not_Available_Clicked", mData.mSceneName[GameSceneId.Park], pFeedData.name);
                StartCoroutine(UpdateProductInfosAndShowMiniStore(GameStoreProductId.SceneLimitation_Park));
                GameMainController.ActivitiesNumberCount("Got_to_Store", "Source", mData.mSceneName[SceneId] + "_" + pItem.name);
            }
        }
        return !isLock;
    }

    /// <summary>
    /// A store purchase may unlock toys, so the lock states are refreshed.
    /// </summary>
    public override void OnStoreSuccessful()
    {
        UpdateButtonState();
    }
    #endregion

    protected override void OnStarCompleted()
    {

    }
}

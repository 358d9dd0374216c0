/*
 * Runs the bathroom scene. When the scene is set up, it replaces the dressed character with an
 * undressed copy built from mPuppyPrefab. That copy's body gets a mesh collider and three
 * materials (stain, water, original), whose alpha values the bath tools raise and lower. At
 * cleanup the dress controller is pointed back at the original character and the copy is
 * destroyed. UI setup hooks every sprite button and drag-drop item under the UI root to this
 * class, and tools that carry a BathAnimationBtnManager report back through StartTip, StopTip and
 * OnCompleted. Completion is stored in the scene's GameProcessData. When the base class signals
 * star completion, SwitchToEndFlowMode locks the tools, plays the finish effects and then grants a
 * gift or a race ticket before returning to the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;
using RenreRia.SceneManagement;

[AddComponentMenu("Game/Global/Scene Manager - Bathroom")]
public class GameBathroomSceneManager : GameStatusSceneManagerBase
{
    /// <summary>
    /// Spawned under "Center" by ShowGift, but only when the player already holds three or more
    /// race tickets at the end of the scene.
    /// </summary>
    public GameObject mGetGiftPrefab;
    public GameObject mPuppyPrefab;
    public GameObject BubbleParent;
    /// <summary>
    /// Holds only the children of "Bubbles" named "SamllBubble", added in InitUI. OpenBubbleCount
    /// and IsAllBubbleOpen count against this list, while NearBubble and DestroyAllBubble walk
    /// every child of BubbleParent.
    /// </summary>
    public ArrayList mbubbles = new ArrayList();
    private float mEffectDuration = 0;
    /// <summary>
    /// A Time.time deadline before which TurnDownStainOpacity ignores calls. Each accepted call
    /// moves it 0.2 s ahead, so the stain fades by at most five steps per second.
    /// </summary>
    private float mOperatDuration = 0;

    /// <summary>
    /// The undressed copy made in CreatCharacter, standing in for mCharacterTrans during the scene.
    /// CleanContent returns dressing to the original and destroys it.
    /// </summary>
    private GameObject mTempCharacter;
    /// <summary>
    /// The copy's child whose name contains "body". It receives the mesh collider and the
    /// three-material stack.
    /// </summary>
    private GameObject makeupTarget;
    private GameObject mCheckListObj;
    private ParticleSystem mFinishedParticle;

    private BathroomBubbleEmitController mEmitController;
    private GameBathroomTipController mTipController;


    public GameObject mUIToolShieldObj;

    public Material stainMaterialResName;
    public Material waterMaterialResName;
    /// <summary>
    /// Per-scene instances made from the two assets above, so changing their alpha never alters the
    /// shared assets.
    /// </summary>
    public Material mStainMaterial;
    public Material mWaterMaterial;

    /// <summary>
    /// Collected in InitUI from the children of "BigCompleteParticles" and
    /// "SmallCompleteParticles".
    /// </summary>
    private ParticleSystem[] mBigParticles;
    private int mBigIndex = 0;
    private ParticleSystem[] mSmallParticles;
    private int mSmallIndex = 0;

    public GameObject mFireWorkPrefab;
    private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;

    /// <summary>
    /// Stays true while PlayCharacterTouchAnimation runs, so a second tap on the body cannot start
    /// another touch animation until the first one ends.
    /// </summary>
    private bool IsPlayTouchAnimation = false;

    protected override void Init()
    {
        base.Init();
        // Taken from the main controller so the scene can hide the dressed character and put its
        // copy under the same parent.
        mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
        mCharacterTrans = mGameMainController.SceneCharacterTrans;

        mDressController = TallenorDressController.SharedController;

        mData = GameData.SharedData;
    }

    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();
        // Adds tap and drag to whatever gestures the base class enables. Taps that the base does
        // not consume reach ProcessSceneTapAfterBase.
        mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag;
    }
    protected override void Clean()
    {
        base.Clean();
    }

    protected override void InitContent()
    {
        base.InitContent();
        // Play status starts at None, so AllowUITouch rejects tool input until PlayStart switches
        // it to Play.
        mPlayStatus = PlayStatus.None;
    }
    IEnumerator CreatePuppyProgress()
    {
        // The bubble emitter is looked up only after the scene switch transition has finished.
        while (!mGameMainController.SceneSwitchTransitionFinished)
        {
            yield return new WaitForEndOfFrame();
        }
        mEmitController = GameObject.FindObjectOfType(typeof(BathroomBubbleEmitController)) as BathroomBubbleEmitController;
        // Moves the emitter under the main camera's parent, so it follows the camera rig instead
        // of keeping its scene placement.
        mEmitController.transform.parent = Camera.main.transform.parent;
    }
    protected override void CleanContent()
    {
        // Turns back on the parent's capsule collider that CreatCharacter disabled.
        mCharacterTrans.parent.GetComponent<CapsuleCollider>().enabled = true;
        if (mTempCharacter != null)
        {
            // The dress controller is bound back to the original character before the copy is
            // cleaned and destroyed, so it is not left pointing at an object that is about to
            // disappear.
            mDressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);
            mDressController.CleanDressCharacter(mTempCharacter.transform);

            GameObject.Destroy(mTempCharacter);
            mTempCharacter = null;
        }
        makeupTarget = null;


        GameObject.Destroy(mEmitController);
        mEmitController = null;
        GameObject.Destroy(GameObject.FindObjectOfType<BathroomBubbleEmitController>().gameObject);
        mFireWorkPrefab = null;
        base.CleanContent();
    }
    protected override void InitUI()
    {
        base.InitUI();
        // Every sprite button under the UI root gets click and press handlers; CleanUI removes the
        // same two.
        GameUISpriteIDButton[] pSpriteIDButtonList = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton pButton in pSpriteIDButtonList)
        {
            pButton.onWidgetClicked += OnSpriteButtonClicked;
            pButton.onWidgetPressed += OnSpriteButtonPressed;


            // The bathroom scene button is marked selected so the scene selector shows where the
            // player is.
            if (pButton.buttonId == GameButtonId.Common_Scene_Bathroom)
            {
                mCurSelectSceneBtn = pButton.gameObject.GetComponent<GameUISlectSceneButton>();
                mCurSelectSceneBtn.Select = true;
            }

        }

        GameUIDragDropItem[] pItemButtonList = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem pItem in pItemButtonList)
        {
            pItem.onDragDropItemStart += OnItemDragDropStart;
            pItem.onDragDropItem += OnItemDragDrop;
            pItem.onDragDropItemRelease += OnItemDragDropRelease;
            pItem.onDragDropItemMoveBack += onDragDropItemMoveBack;

            // Assigning onPress with "=" replaces any press handler the item already had instead
            // of adding to it.
            UIEventListener.Get(pItem.gameObject).onPress = OnItemPressed;
            // Tools that carry a BathAnimationBtnManager get the tip and completion callbacks plus
            // a back-reference to this manager.
            BathAnimationBtnManager pButtonManager = pItem.GetComponent<BathAnimationBtnManager>();
            if (pButtonManager != null)
            {
                pButtonManager.mStartTip += StartTip;
                pButtonManager.mStopTip += StopTip;
                pButtonManager.mOnCompleted += OnCompleted;
                pButtonManager.mSceneManager = this;
            }
        }
        // The tool shield starts hidden. SwitchToEndFlowMode shows it, and every drag release
        // hides it.
        mUIToolShieldObj = GameObject.Find("Bath_Sprite_ToolShield");
        mUIToolShieldObj.SetActive(false);

        mCheckListControl = mUiRootTrans.GetComponentInChildren<GameCheckListControl>();
        mCheckListObj = GameObject.Find("BathroomUI - Sprite Button (Id) - Checklist");

        mBigParticles = GameObject.Find("BigCompleteParticles").GetComponentsInChildren<ParticleSystem>();
        mSmallParticles = GameObject.Find("SmallCompleteParticles").GetComponentsInChildren<ParticleSystem>();
        mTipController = mUiRootTrans.GetComponentInChildren<GameBathroomTipController>();

        BubbleParent = GameObject.Find("Bubbles");

        if (BubbleParent != null)
        {
            // Every bubble starts hidden and scaled to 0.01 on x and y. Only those named
            // "SamllBubble" are tracked in mbubbles for the open counts.
            foreach (Transform pTrans in BubbleParent.transform)
            {
                pTrans.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
                pTrans.gameObject.SetActive(false);
                if (pTrans.name == "SamllBubble")
                {
                    mbubbles.Add(pTrans);
                }

            }
        }
    }


    protected override void CleanUI()
    {
        // Removes the click and press handlers that InitUI added to the same buttons.
        GameUISpriteIDButton[] pSpriteIDButtonList = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton pButton in pSpriteIDButtonList)
        {
            pButton.onWidgetClicked -= OnSpriteButtonClicked;
            pButton.onWidgetPressed -= OnSpriteButtonPressed;
        }

        GameUIDragDropItem[] pItemButtonList = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        foreach (GameUIDragDropItem pItem in pItemButtonList)
        {
            pItem.onDragDropItemStart -= OnItemDragDropStart;
            pItem.onDragDropItem -= OnItemDragDrop;
            pItem.onDragDropItemRelease -= OnItemDragDropRelease;
        }

        // Drops the UI references gathered in InitUI and CreatCharacter before the base cleans the
        // rest.
        mUIToolShieldObj = null;
        mCheckListControl = null;
        mCheckListObj = null;
        mFinishedParticle = null;
        base.CleanUI();
    }


    protected override void ProcessWhenSceneInited()
    {
        base.ProcessWhenSceneInited();
        // The copy is built in a coroutine because it has to wait for frame ends and for dress
        // items to be ready.
        StartCoroutine(CreatCharacter());
    }

    /// <summary>
    /// Walks the dressed item renderers and returns the first whose style category matches
    /// categoryName, ignoring case. It returns null for an empty name or when nothing matches; if
    /// several match, dictionary order decides which one is returned.
    /// </summary>
    private SkinnedMeshRenderer FindCurDressedStyleMeshRenderer(string categoryName)
    {
        if (string.IsNullOrEmpty(categoryName))
        {
            return null;
        }

        foreach (KeyValuePair<string, SkinnedMeshRenderer> pPair in mDressController.mDressedSytleItemLinkedRenderers)
        {
            SkinnedMeshRenderer pSkinned = pPair.Value;
            if (pSkinned != null)
            {
                TallenorDressStyleCategoryItemData pData = mDressController.GetDressStyleCategoryItemData(pSkinned.gameObject);
                if (pData != null && pData.StyleItemInfo.category.Equals(categoryName, StringComparison.OrdinalIgnoreCase))
                {
                    return pSkinned;
                }
            }
        }
        return null;
    }
    private IEnumerator CreatCharacter()
    {
        // CleanContent turns this collider back on when the scene is left.
        mCharacterTrans.parent.GetComponent<CapsuleCollider>().enabled = false;
        yield return new WaitForEndOfFrame();
        // The copy is spawned at the original's world pose, then reparented and given a fixed
        // local pose and zero rotation.
        mTempCharacter = Instantiate(mPuppyPrefab, mCharacterTrans.position, mCharacterTrans.rotation) as GameObject;
        mTempCharacter.name = "kitty_no_clothes";
        mTempCharacter.transform.parent = mCharacterTrans.parent;

        mCharacterTrans.gameObject.SetActive(false);
        mTempCharacter.transform.localEulerAngles = new Vector3(0, 0, 0);
        mTempCharacter.transform.localPosition = new Vector3(-3.36f, 8.67f, -7.46f);

        // Binds the dress controller to the copy. The loop waits until every pending style item is
        // ready, and only then does UpdateStyleItems apply them.
        mDressController.SetDressCharacter(mTempCharacter.transform, mData.CharacterRootBoneName);

        while (!mDressController.AllWillAddedStyleItemsIsReady)
        {
            yield return new WaitForEndOfFrame();
        }

        mDressController.UpdateStyleItems(false, false, true);

        // Removing the Rigidbody from the shared parent stops physics from moving the character
        // while it is in the bath.
        Destroy(mTempCharacter.transform.parent.GetComponent<Rigidbody>());


        // Sets the body renderer's local Y rotation to 30 degrees and keeps its X and Z.
        FindCurDressedStyleMeshRenderer("body").transform.localEulerAngles = new Vector3(FindCurDressedStyleMeshRenderer("body").transform.localEulerAngles.x,
                                                                                          30,
                                                                                          FindCurDressedStyleMeshRenderer("body").transform.localEulerAngles.z);

        mFinishedParticle = GameObject.Find("FinishedParticle").GetComponent<ParticleSystem>();

        // Only direct children of the copy are searched. If several names contain "body", the last
        // one becomes makeupTarget, and each of them gets a collider and data component.
        foreach (Transform pTrans in mTempCharacter.transform)
        {
            if (pTrans.name.Contains("body"))
            {
                makeupTarget = pTrans.gameObject;//身体

                // The collider uses the renderer's shared mesh, which is the un-skinned shape, so
                // taps hit that shape rather than the animated pose.
                MeshCollider pTempMeshCollider = makeupTarget.AddComponent<MeshCollider>();
                SkinnedMeshRenderer pMeshRender = makeupTarget.GetComponent<SkinnedMeshRenderer>();
                pTempMeshCollider.sharedMesh = pMeshRender.sharedMesh;

                // Marks this collider as Body for any script that reads GameBathroomColliderData
                // from a hit object.
                GameBathroomColliderData pData = makeupTarget.AddComponent<GameBathroomColliderData>();
                pData.selfBathroomColliderType = BathroomColliderType.Body;
            }
        }



        SkinnedMeshRenderer pBodyMeshRender = makeupTarget.GetComponent<SkinnedMeshRenderer>();


        // The body's current material is copied before the array is replaced, so the original look
        // survives in the last slot.
        Material pFirstMaterial = Instantiate(pBodyMeshRender.material) as Material;
        mWaterMaterial = Instantiate(waterMaterialResName) as Material;
        mStainMaterial = Instantiate(stainMaterialResName) as Material;

        // Renderer.materials hands back a copy of the array. The count is therefore first set to
        // three, then the slots are filled on a local array and assigned back: stain at 0, water
        // at 1, original at 2.
        pBodyMeshRender.materials = new Material[3];
        Material[] pTempMaterials = pBodyMeshRender.materials;
        pTempMaterials[2] = pFirstMaterial;
        pTempMaterials[1] = mWaterMaterial;
        pTempMaterials[0] = mStainMaterial;
        pBodyMeshRender.materials = pTempMaterials;


        // The water layer starts fully transparent; TurnUpWaterMaterialOpacity and
        // SetWaterCharacter raise it later.
        Color pColor = mWaterMaterial.color;
        pColor.a = 0;
        mWaterMaterial.color = pColor;
        pColor.a = 0;


        // Attaches the neck and head leaf roots to their bones with a zero local pose, so they
        // follow the bones as the character animates.
        Transform pTempTrans = GameObject.Find("Bip001 Neck").transform;
        GameObject pLeaf_Neck = GameObject.Find("LeafRoot_Neck");
        if (pLeaf_Neck != null)
        {
            pLeaf_Neck.transform.parent = pTempTrans;
            pLeaf_Neck.transform.localEulerAngles = Vector3.zero;
            pLeaf_Neck.transform.localPosition = Vector3.zero;
        }

        pTempTrans = GameObject.Find("Bip001 Head").transform;
        GameObject pLeaf_Head = GameObject.Find("LeafRoot_Head");
        if (pLeaf_Head != null)
        {
            pLeaf_Head.transform.parent = pTempTrans;
            pLeaf_Head.transform.localEulerAngles = Vector3.zero;
            pLeaf_Head.transform.localPosition = Vector3.zero;
        }

        // Waits one more frame before the idle animation player is enabled and fed the bathroom
        // animation data.
        yield return new WaitForEndOfFrame();

        mCharacterAnimationPlayer = mTempCharacter.GetComponent<TallenorRoleIdleAnimationPlayer>();
        mCharacterAnimationPlayer.enabled = true;
        mCharacterAnimationPlayer.UpdateAnimationDatas(GameData.SharedData.mCharacterBathroomAnimPlayerData, true);
        // Every tool manager gets the same animation player, so a tool can queue character
        // animations on the copy.
        BathAnimationBtnManager[] Items = mUiRootTrans.GetComponentsInChildren<BathAnimationBtnManager>();
        foreach (BathAnimationBtnManager item in Items)
        {
            item.mCharacterAnimationPlayer = mCharacterAnimationPlayer;
        }

        GameMainController pMainControl = GameMainController.SharedController;
        // Process data is looked up by the main controller's current scene id and reflects steps
        // finished in earlier visits.
        GameProcessData processData = GameData.SharedData.GetProcessData(pMainControl.CurSceneId);
        //判断当使用了淋浴后使用浴缸清洗时，使用水的材质替换
        if (processData.isItemFinished(GameItemId.Bathroom_Showers) && !processData.isItemFinished(GameItemId.Bathroom_Tower))
        {
            SetWaterCharacter();
        }

    }
    /// <summary>
    /// Gives the character a wet look. It hides every live shampoo particle by zeroing its alpha,
    /// clears the stain layer and makes the water layer fully opaque.
    /// </summary>
    void SetWaterCharacter()
    {
        ParticleSystem pParticle = GameObject.Find("ShampooBubbleParticle").GetComponent<ParticleSystem>();

        if (pParticle == null)
        {
            return;
        }
        // The array is sized to the current live count, so GetParticles fills every slot and
        // SetParticles writes back the same number. For example, 40 live particles means 40 slots,
        // all set to alpha 0.
        int pParticleCount = pParticle.particleCount;
        ParticleSystem.Particle[] pMoteParticles = new ParticleSystem.Particle[pParticleCount];
        pParticle.GetParticles(pMoteParticles);
        for (int i = 0; i < pMoteParticles.Length; i++)
        {
            Color pColor = pMoteParticles[i].color;
            pColor.a = 0;
            pMoteParticles[i].color = pColor;
        }
        pParticle.SetParticles(pMoteParticles, pParticleCount);

        Color stainColor = mStainMaterial.color;
        stainColor.a = 0;
        mStainMaterial.color = stainColor;

        Color waterColor = mWaterMaterial.color;
        waterColor.a = waterColor.a + 0.1f;
        waterColor.a = 1;
        mWaterMaterial.color = waterColor;
    }

    protected override void PlayStart()
    {
        base.PlayStart();
        // Play status opens UI touch, and the emitter lookup coroutine starts waiting for the
        // transition to end.
        mPlayStatus = PlayStatus.Play;

        StartCoroutine(CreatePuppyProgress());
    }
    protected override void PlayUpdate()
    {
        base.PlayUpdate();

    }
    protected override void PlayEnd()
    {
        // Status is cleared before the base ends play, so AllowUITouch already refuses input
        // during the base teardown.
        mPlayStatus = PlayStatus.None;
        base.PlayEnd();
    }

    public override bool ProcessBackEvent()
    {
        // Handled in order: the base, then closing an open checklist, otherwise switching to the
        // map and ending play. This override therefore always reports the back event as handled.
        if (base.ProcessBackEvent())
        {
            return true;
        }

        if (mCheckListControl.IsCheckListShow)
        {
            mCheckListControl.ShowOrHideCureList(false);
            return true;
        }

        GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Map);
        PlayEnd();
        return true;
    }

    protected void OnItemDragDropStart(GameUIDragDropItem pItem)
    {
        // The selection is recorded even when touch is refused, so the end flow can still send a
        // held tool back.
        mCurSelectItem = pItem;
        if (!AllowUITouch)
            return;

        base.OnItemDragDropStart(pItem);
        StartCoroutine(HidePrompt());
        // Hiding the prompt and blocking new prompts happen together, so a prompt cannot reappear
        // while the tool is being dragged.
        AllowShowPrompt = false;//when player starts dragging, immediately stops proceeding prompt

        BathAnimationBtnManager pItemBtnManager = pItem.GetComponent<BathAnimationBtnManager>();
        if (pItemBtnManager)
        {
            pItemBtnManager.OnItemDragStart();
        }



    }
    protected void OnItemDragDropRelease(GameUIDragDropItem pItem)
    {
        // A release clears the selection and hides the shield. Prompts are allowed again only
        // while some tool is still unfinished.
        mCurSelectItem = null;
        mUIToolShieldObj.SetActive(false);

        if (!IsAllButtonCompleted())//when player drop item, and switch scene is not available, immediately actives proceeding prompt
        {
            AllowShowPrompt = true;
        }

        BathAnimationBtnManager pItemBtnManager = pItem.GetComponent<BathAnimationBtnManager>();
        if (pItemBtnManager)
        {
            pItemBtnManager.OnItemDragRelease();
        }

    }

    /// <summary>
    /// Lets the tool's manager react when the dragged item slides back to its slot.
    /// </summary>
    protected void onDragDropItemMoveBack(GameUIDragDropItem pItem)
    {
        BathAnimationBtnManager pBtnManager = pItem.GetComponent<BathAnimationBtnManager>();
        if (pBtnManager)
        {
            pBtnManager.onItemDragBack();
        }
    }

    protected void OnItemDragDrop(GameUIDragDropItem pItem)
    {
        // Moves are ignored outside Play status, so a drag that started before the end flow stops
        // driving the tool.
        if (!AllowUITouch)
            return;

        BathAnimationBtnManager pItemBtnManager = pItem.GetComponent<BathAnimationBtnManager>();
        if (pItemBtnManager)
        {
            pItemBtnManager.OnItemDragMove();
        }
    }
    private GameObject InstantiateItemObj(GameObject pObj)
    {
        GameObject pItemObj = Instantiate(pObj) as GameObject;
        // Places the new object at the world point under the current UI touch, found through the
        // main camera at depth 0.
        pItemObj.transform.localPosition = TallenorGlobalDefs.GetWorldPos(mMainCamera, UICamera.currentTouch.pos, 0);
        return pItemObj;
    }

    protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
    {
        // Only checklist open and close are handled here; any other id falls through to the base,
        // whose result is returned.
        bool pResult = true;

        switch (pButton.ButtonId)
        {
            case GameButtonId.Bathroom_checklist_Open:
                StartCoroutine(HidePrompt());
                AllowShowPrompt = false;//when player opens check list, immediately stops proceeding prompt
                mCheckListControl.ShowOrHideCureList(true);
                break;
            case GameButtonId.Bathroom_checklist_Close:
                if (!IsAllButtonCompleted())//when player closots check list, and switch scene is not available, immediately active proceeding prompt
                {
                    AllowShowPrompt = true;
                }
                mCheckListControl.ShowOrHideCureList(false);
                break;


            default:
                pResult = false;
                break;
        }
        if (!pResult)
        {
            pResult = base.ProcessButtonClick(pButton);
        }

        return pResult;
    }

    protected void OnItemPressed(GameObject pObj, bool pIsPress)
    {
        BathAnimationBtnManager pManager = pObj.GetComponent<BathAnimationBtnManager>();
        if (pManager != null)
        {
            pManager.OnItemPressed(pIsPress);
        }
    }
    /// <summary>
    /// Plays the checklist object's legacy animation and marks the step for this tool as finished
    /// in the checklist control.
    /// </summary>
    public void GetToolCompleteMessage(GameUIDragDropItem pToolType)
    {
        mCheckListObj.animation.Play();
        mCheckListControl.ActiveCureStepFinishedObj(pToolType);
    }
    public bool IsCompleted(GameItemId pID)
    {
        GameProcessData pSceneProcess = mData.GetProcessData(SceneId);
        return pSceneProcess.isItemFinished(pID);
    }
    /// <summary>
    /// Resets the tool first, then writes the full list from GetFinishedItem into this scene's
    /// process data, which IsCompleted and GetButtonCompletedCount read.
    /// </summary>
    private void OnCompleted(GameUIDragDropItem pItem)
    {
        ResetButtons(pItem);

        GameProcessData pSceneProcess = mData.GetProcessData(SceneId);
        pSceneProcess.SetFinishedItem(GetFinishedItem().ToArray());
    }

    /// <summary>
    /// The finish particle, sound, checklist update and return to origin run on every completion.
    /// The star reward, star sound and completed state run only the first time, because IsCompleted
    /// is set at the end. For example, a first completion of an item with Profit 3 plays the star
    /// animation with 3, and a later completion returns early.
    /// </summary>
    private void ResetButtons(GameUIDragDropItem pItem)
    {
        mFinishedParticle.Play();
        CCAudioPlayer.PlayAudio(GameAudioType.common_GiftEffect);

        GetToolCompleteMessage(pItem);
        MoveToOriginalPoint(pItem);
        if (pItem.IsCompleted)
        {
            return;
        }

        ConsumeItemData pConsumeItemData = GameData.SharedData.getConsumeItemData(pItem.mItemId);
        PlayStarAnimation(pConsumeItemData.Profit);
        CCAudioPlayer.PlayAudio(GameAudioType.Bathroom_ItemStar);

        GameFeedButtonData pItemData = pItem.GetComponent<GameFeedButtonData>();
        pItemData.SetCompleteState(true);
        pItem.IsCompleted = true;
    }


    /// <summary>
    /// Stops the drag and runs the release handler, so the shield is hidden and prompts may be
    /// allowed again. A null item is ignored.
    /// </summary>
    public void MoveToOriginalPoint(GameUIDragDropItem pItem)
    {
        if (pItem != null)
        {
            pItem.StopDraging();
            OnItemDragDropRelease(pItem);
        }
    }

    protected override bool AllowUITouch
    {
        get
        {
            // Any status other than Play refuses UI touch before the base rules are even
            // consulted.
            if (mPlayStatus != PlayStatus.Play)
            {
                return false;
            }
            return base.AllowUITouch;
        }
    }

    protected override void OnStarCompleted()
    {
        base.OnStarCompleted();

        // Star completion starts the end sequence as a coroutine, because it waits on frames and
        // seconds.
        StartCoroutine(SwitchToEndFlowMode());
    }


    private IEnumerator SwitchToEndFlowMode()
    {
        // Status goes to None first, so AllowUITouch blocks further tool input for the whole
        // sequence.
        mPlayStatus = PlayStatus.None;

        yield return new WaitForEndOfFrame();

        Dictionary<string, string> pCompletedEvent = new Dictionary<string, string>();
        pCompletedEvent.Add("Completed", "Completed");
        // Reports a completion event keyed by the scene's name plus "_Completed".
        TallenorAdRewardController.SharedController.ActivitiesNumberCount(mData.mSceneName[mGameMainController.CurSceneId] + "_Completed", pCompletedEvent);

        // A tool still held is returned first, because its release handler hides the shield.
        if (mCurSelectItem != null)
        {
            MoveToOriginalPoint(mCurSelectItem);
        }

        // The shield is shown only after that return, so it stays up and covers the tools.
        mUIToolShieldObj.SetActive(true);

        AllowShowPrompt = false;
        StartCoroutine(HidePrompt());

        if (mCheckListControl.IsCheckListShow)
        {
            mCheckListControl.ShowOrHideCureList(false);
        }

        // The finish animation runs alongside the rest of the sequence and is not awaited.
        StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mData.mCharaterAni_BathFinish));

        GameObject pGiftParentObj = GameObject.Find("Center");

        // Fireworks are spawned under "Center" and raised 100 units.
        GameObject pFireWorkObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, mFireWorkPrefab);

        pFireWorkObj.transform.localPosition = Vector3.up * 100f;

        CCAudioPlayer.PlayAudio(GameAudioType.FireWork_Audio);

        // After two seconds the reward is chosen. Holding three or more race tickets gives a gift;
        // otherwise one ticket is added and its effect flies to the map button. For example,
        // holding 2 becomes 3, so the next completion gives a gift. Both paths enter the map when
        // their effect finishes.
        yield return new WaitForSeconds(2f);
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
            ticketEffect.mOnGiftFinished += delegate()
            {
                EnterGameScene(GameSceneId.Map);
            };
            StartCoroutine(ticketEffect.Appear());
        }






    }


    private void ShowGift()
    {
        // Spawns the gift effect under "Center", aims it at the map button and enters the map when
        // it finishes. GiftAdd runs as soon as Appear is started, not when it ends.
        GameObject pGiftParentObj = GameObject.Find("Center");

        GameObject pGiftObj = TallenorGlobalDefs.AddChild(pGiftParentObj, null, mGetGiftPrefab);
        GameGiftEffect pGiftEffect = pGiftObj.GetComponent<GameGiftEffect>();
        pGiftEffect.DisappearTransform = GameObject.Find("UI - Sprite Button (Id) - Map").transform;
        pGiftEffect.mOnGiftFinished += delegate()
        {
            EnterGameScene(GameSceneId.Map);
        };
        StartCoroutine(pGiftEffect.Appear());
        mData.GiftAdd(1);
    }

    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        // The base gets the tap first. Otherwise a ray is cast from the mouse position, and this
        // method returns false even when it reacted to a bubble or the body.
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }
        Ray pRay = mMainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit pHit;

        if (Physics.Raycast(pRay, out pHit))
        {
            GameObjectLookAtMainCamera bubble = pHit.transform.GetComponent<GameObjectLookAtMainCamera>();
            if (bubble != null)
            {
                CCAudioPlayer.PlayAudio(GameAudioType.Bathroom_TapBubble);
                bubble.GetTapMessage();
            }


            // Only a hit whose name equals the dressed body renderer's object starts a touch
            // animation, and only when none is already running.
            if (pHit.transform.name == FindCurDressedStyleMeshRenderer("body").gameObject.name && !IsPlayTouchAnimation)
            {
                StartCoroutine(PlayCharacterTouchAnimation(pHit.point));
            }
        }

        return false;
    }


    IEnumerator PlayCharacterTouchAnimation(Vector3 point)
    {
        IsPlayTouchAnimation = true;

        // The hit point's world z picks the animation: z = -1.5 plays the head touch, z = -2.3 the
        // standing body touch.
        if (point.z > -1.9f)
        {
            yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mData.mCharaterTouchHead));
        }
        else
        {
            yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mData.mCharaterTouchBody_Stand));
        }

        IsPlayTouchAnimation = false;
    }

    /// <summary>
    /// Checks each bubble within 0.2 of the given position on x and y; z is ignored. A hidden
    /// bubble is shown and starts its opening animation, and the loop continues. The first visible
    /// one in range ends the loop and grows only if its x scale has reached targetScale.x. For
    /// example, an item at (1.0, 2.0) matches a bubble at (1.15, 1.9).
    /// </summary>
    public void NearBubble(Vector3 pItemPosition)
    {
        if (BubbleParent != null)
        {
            foreach (Transform pTrans in BubbleParent.transform)
            {
                if (Mathf.Abs(pItemPosition.x - pTrans.position.x) < 0.2f)
                {
                    if (Mathf.Abs(pItemPosition.y - pTrans.position.y) < 0.2f)
                    {
                        if (!pTrans.gameObject.activeSelf)
                        {
                            pTrans.gameObject.SetActive(true);
                            pTrans.GetComponent<BathroomBubbleAnimationPlay>().PlayStartAnimation();
                        }
                        else
                        {
                            if (pTrans.gameObject.transform.localScale.x >= pTrans.GetComponent<BathroomBubbleAnimationPlay>().targetScale.x)
                            {
                                StartCoroutine(pTrans.GetComponent<BathroomBubbleAnimationPlay>().PlayToBigAnimation());
                            }
                            break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Counts tracked bubbles whose local x scale exceeds 0.7; an empty list gives 0.
    /// </summary>
    public int OpenBubbleCount()
    {
        int pCount = 0;
        if (mbubbles.Count > 0)
        {
            foreach (Transform pTrans in mbubbles)
            {
                if (pTrans.localScale.x > 0.7f)
                {
                    pCount = pCount + 1;
                }
            }
        }
        return pCount;
    }
    /// <summary>
    /// Starts the shrink animation on every active bubble child; the objects themselves are not
    /// destroyed here.
    /// </summary>
    public void DestroyAllBubble()
    {
        if (BubbleParent != null)
        {
            foreach (Transform pTrans in BubbleParent.transform)
            {
                if (pTrans.gameObject.activeSelf)
                {
                    StartCoroutine(pTrans.GetComponent<BathroomBubbleAnimationPlay>().PlayToSmallAnimation());
                }
            }
        }

    }
    public bool IsAllBubbleOpen()
    {
        // With no tracked bubbles both sides are 0, so this returns true.
        if (OpenBubbleCount() == mbubbles.Count)
        {
            return true;
        }
        return false;
    }

    public bool IsAllBubbleClose()
    {
        // Besides answering, this starts shrinking every active bubble whenever no tracked bubble
        // is open.
        if (OpenBubbleCount() == 0)
        {
            DestroyAllBubble();
            return true;
        }
        return false;
    }
    public void TurnDownStainOpacity(float min)
    {
        // Calls within 0.2 s of the last accepted one are dropped. An accepted call lowers alpha
        // by 0.15 without going under min: alpha 0.5 with min 0.4 becomes 0.4. If alpha is already
        // at or below min, nothing changes, but the 0.2 s window still starts.
        if (mOperatDuration < Time.time)
        {
            mOperatDuration = Time.time + 0.2f;
            Color pColor = mStainMaterial.color;
            if (pColor.a > min)
            {
                pColor.a -= 0.15f;
                pColor.a = Mathf.Clamp(pColor.a, min, 1);
                mStainMaterial.color = pColor;
            }
        }
    }
    //当用户点击水杯的时候，多一个水层。
    public void TurnUpWaterMaterialOpacity()
    {
        // Each call adds 0.1 alpha, capped at 1, with no rate limit, so ten calls from 0 make the
        // water layer opaque.
        Color pColor = mWaterMaterial.color;
        pColor.a = pColor.a + 0.1f;
        pColor.a = Mathf.Clamp(pColor.a, 0, 1);
        mWaterMaterial.color = pColor;
    }
    //当用户点击洗澡的时候，水层逐渐消失。
    public void TurnDownWaterMaterialOpacity()
    {
        // Each call removes 0.15 alpha, floored at 0. From 1.0, six calls leave 0.1 and the
        // seventh reaches 0.
        Color pColor = mWaterMaterial.color;
        pColor.a = pColor.a - 0.15f;
        pColor.a = Mathf.Clamp(pColor.a, 0, 1);
        mWaterMaterial.color = pColor;

    }
    protected override List<GameUIDragDropItem> GetGameUIDragDropItems()
    {
        // Returns only the drag items not yet marked completed, in the order they appear under the
        // UI root.
        GameUIDragDropItem[] pItemButtonList = mUiRootTrans.GetComponentsInChildren<GameUIDragDropItem>();
        List<GameUIDragDropItem> pDragItems = new List<GameUIDragDropItem>();
        foreach (GameUIDragDropItem pItem in pItemButtonList)
        {
            if (!pItem.IsCompleted)
            {
                pDragItems.Add(pItem);
            }
        }
        return pDragItems;
    }

    public void StartTip(GameUIDragDropItem pItem, bool pCompleted)
    {
        // The brush tool gets the brush tip and the finger tip only while unfinished. Other tools
        // get the finger tip only while unfinished, but always get the tip effect.
        if (pItem.mItemId == GameItemId.Bathroom_Brush)
        {
            if (!pCompleted)
            {
                mTipController.startBrushTip();
                mTipController.StartFingerTip(pItem.transform.position);
            }
        }
        else
        {
            if (!pCompleted)
            {
                mTipController.StartFingerTip(pItem.transform.position);
            }

            StartCoroutine(mTipController.StartTipEffect());
        }
    }

    public void StopTip()
    {
        // All three tip effects are stopped whichever ones StartTip began.
        mTipController.StopBrushTipsEffect();

        mTipController.StopFingerTip();
        mTipController.StopTipEffect();
    }

    private bool IsAllButtonCompleted()
    {
        // Counts finished items in the process data and compares them with the size of
        // mButtonList.
        if (GetButtonCompletedCount == mButtonList.Count)
        {
            return true;
        }
        return false;
    }

    #region Property

    /// <summary>
    /// Reads the finished list for this scene's id every time, so it reflects writes made by
    /// OnCompleted right away.
    /// </summary>
    private int GetButtonCompletedCount
    {
        get
        {
            GameProcessData pProcessData = mData.GetProcessData(SceneId);
            return pProcessData.FinishedItemList.Count;
        }
    }

    #endregion
}

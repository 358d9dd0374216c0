/*
 * Holds the shared state and hooks for draggable bathroom tools. Start reads the item id from the
 * GameUIDragDropItem on the same object, looks up item and animation data, the UI camera and the
 * character's animation player, copies the completion flag, and then calls Init for subclass
 * setup. The virtual press, drag start, drag move, release and drag-back hooks handle scale,
 * sprite depth and tip callbacks in their base versions. Subclasses report success through
 * PlayCompleted, which sets IsCompleted and invokes mOnCompleted with the button.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

public class BathAnimationBtnManager : MonoBehaviour
{

    public delegate void OnFinished();
    public OnFinished mOnFinished;

    public delegate void OnCompleted(GameUIDragDropItem pItem);
    public OnCompleted mOnCompleted;

    public delegate void OnStartTip(GameUIDragDropItem pItem, bool pCompleted);
    public OnStartTip mStartTip;

    public delegate void OnStopTip();
    public OnStopTip mStopTip;

    public delegate void OnPlayStar(int profit);
    public OnPlayStar mOnPlayStar;
    /// <summary>
    /// Set from the drag item in Start and by PlayCompleted; subclasses check it so they stop
    /// adding progress after completion.
    /// </summary>
    protected bool IsCompleted { get; set; }


    protected Vector3 mAppearPostion;
    protected GameUIDragDropItem mStartButton;

    protected GameData mGameData;
    protected Camera mUICamera;

    protected ConsumeItemData mItemData;
    protected CCBedroomAniData mButtonAniData;

    protected GameItemId mItemID;

    public TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;

    /// <summary>
    /// These are Time.time deadlines: a subclass replays an effect or adds a progress step only
    /// once the current time has passed the stored value.
    /// </summary>
    protected float mEffectDuration = 0.0f;
    protected float mOperatDuration = 0.0f;

    public GameBathroomSceneManager mSceneManager;


    void Start()
    {
        mStartButton = gameObject.GetComponent<GameUIDragDropItem>();
        mItemID = mStartButton.mItemId;
        mGameData = GameData.SharedData;
        mUICamera = GameMainController.SharedController.SceneUICamera;

        mItemData = mGameData.getConsumeItemData(mItemID);
        mButtonAniData = mGameData.GetBedroomButtonAniData(mItemID);

        Transform tCharacter = GameMainController.SharedController.SceneCharacterTrans;
        mCharacterAnimationPlayer = tCharacter.GetComponent<TallenorRoleIdleAnimationPlayer>();

        IsCompleted = mStartButton.IsCompleted;

        // Runs last so that an overriding Init can rely on mGameData, mItemID, mUICamera, the item
        // data and the character player already being set.
        Init();
    }

    public virtual void Init() { }

    /// <summary>
    /// Sprite depth while dragging (11) and after release (6), so the tool being dragged draws
    /// above the widgets at the lower depth.
    /// </summary>
    private int targetUIDepths = 11;
    private int resumeUIDepths = 6;
    public virtual void OnItemPressed(bool pIsPress)
    {
        if (pIsPress)
        {
            // Enlarges the button by 10% while it is held; OnItemDragRelease and the release
            // branch both reset it to 1.
            transform.localScale = Vector3.one * 1.1f;

            if (mStartTip != null)
            {
                // Passes the current completion state so the tip receiver can choose what to show.
                mStartTip(mStartButton, IsCompleted);
            }
        }
        else
        {
            transform.localScale = Vector3.one;

            if (mStopTip != null)
            {
                mStopTip();
            }
        }
    }

    public virtual void OnItemDragStart()
    {
        GetComponent<UISprite>().depth = targetUIDepths;
    }

    public virtual void OnItemDragMove() { }

    public virtual void OnItemDragRelease()
    {
        GetComponent<UISprite>().depth = resumeUIDepths;
        transform.localScale = Vector3.one;
    }

    public virtual void onItemDragBack() { }


    public virtual void PlayCompleted()
    {
        // The flag is set before the callback, so the receiver already sees the tool as completed.
        IsCompleted = true;

        if (mOnCompleted != null)
        {
            mOnCompleted(mStartButton);
        }
    }

    /// <summary>
    /// Converts the tool's UI position to screen space and casts an unlimited ray from the main
    /// camera; the callback's bool reports whether the hit object has a Body collider type.
    /// </summary>
    protected void GetRayCharacterBody(System.Action<RaycastHit, bool> pAction)
    {
        Vector3 tScreenPos = CCTool.GetUIToScreenPos(transform.position);
        Ray ray = Camera.main.ScreenPointToRay(tScreenPos);

        RaycastHit tRaycastHit;
        if (Physics.Raycast(ray, out tRaycastHit, Mathf.Infinity))
        {
            GameBathroomColliderData tColliderData = tRaycastHit.transform.GetComponent<GameBathroomColliderData>();
            if (tColliderData != null && tColliderData.selfBathroomColliderType == BathroomColliderType.Body)
            {
                pAction(tRaycastHit, true);
            }
        }
        pAction(tRaycastHit, false);
    }
}

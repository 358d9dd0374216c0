/*
 * Base for the bedroom item controls. Start reads the item ID from the GameUIDragDropItem on the
 * same object, then looks up the consume data, the button animation data and the scene character's
 * animation player that subclasses use in their Play sequences. Play opens a touch window, and
 * PlayTap turns a tap on the loaded item into PlayTouchAnimation. PlayEnd closes the window, marks
 * the item completed, destroys the item object, and reports its profit and completion through the
 * two delegates.
 */
using UnityEngine;

public class GameButtonAnimationManager : MonoBehaviour
{

    public delegate void OnFinished();
    public delegate void OnPlayStar(int profit);
    public OnFinished mOnFinished;
    public OnPlayStar mOnPlayStar;

    /// <summary>
    /// Written only through the AppearPostion setter; subclasses pass it when loading the item, and
    /// it stays Vector3.zero if never set.
    /// </summary>
    protected Vector3 mAppearPostion = Vector3.zero;

    //开始动画的按钮
    protected GameUIDragDropItem mStartButton;

    //游戏数据
    protected GameData mGameData;
    //道具数据
    protected ConsumeItemData mItemData;
    //按钮动画数据
    protected CCBedroomAniData mButtonAniData;
    //注册按钮的道具ID
    protected GameItemId mItemID;

    //角色动画播放器
    protected RenreRia.GlobalCommon.TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;

    protected GameObject mItemGameObject = null;

    protected bool mEnableTouch = false;

    protected bool IsCompleted { get; set; }

    // Use this for initialization
    void Start()
    {
        // Requires a GameUIDragDropItem on the same GameObject; its mItemId keys every lookup
        // below.
        mStartButton = this.gameObject.GetComponent<GameUIDragDropItem>();
        this.mItemID = this.mStartButton.mItemId;

        mGameData = GameData.SharedData;
        mItemData = mGameData.getConsumeItemData(mItemID);
        mButtonAniData = mGameData.GetBedroomButtonAniData(mItemID);


        Transform tsfCharacter = GameMainController.SharedController.SceneCharacterTrans;
        mCharacterAnimationPlayer = tsfCharacter.GetComponent<RenreRia.GlobalCommon.TallenorRoleIdleAnimationPlayer>();
        
        IsCompleted = mStartButton.IsCompleted;
    }

    public Vector3 AppearPostion
    {
        set
        {
            mAppearPostion = value;
        }
    }

    public virtual void PlayEnd()
    {
        mEnableTouch = false;
        IsCompleted = true;
        if (mItemGameObject != null)
        {
            Destroy(mItemGameObject);
            mItemGameObject = null;
        }

        // Profit is reported before mOnFinished fires.
        if (mOnPlayStar != null)
        {
            mOnPlayStar(mItemData.Profit);
        }

        if (mOnFinished != null)
        {
            mOnFinished();
        }
    }

    public virtual void Play()
    {
        mEnableTouch = true;
    }

    public virtual void PlayTap()
    {
        // A tap counts only while touch is enabled and the item exists and has a collider.
        if (!mEnableTouch) return;

        if (mItemGameObject == null)
            return;

        Collider itemCollider = mItemGameObject.GetComponent<Collider>();
        if (itemCollider == null)
            return;

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        // Collider.Raycast tests only the item's own collider, so objects in front of it do not
        // block the tap. The ray runs up to 1000 units from the camera through the mouse position.
        if (itemCollider.Raycast(ray, out hit, 1000))
        {
            PlayTouchAnimation();
        }
    }
    public virtual void PlayTouchAnimation()
    {

    }
}

/*
 * Shows one feed item's remaining count and its lock or free-offer state. Start fetches the item's
 * consume data from GameData and refreshes the display. ReduceOne and AddOne change the stored
 * count in GameData unless the item's limit is released, then update the label and lock. An item
 * with no remaining count is locked and shows the get-free sprite when an ad is ready, or the lock
 * sprite otherwise. An impression event is sent each time one of those sprites goes from hidden to
 * shown.
 */
using UnityEngine;

public class GameFeedButtonData : MonoBehaviour
{
    public UILabel mLabelNum;
    public UISprite mSpriteGetFree;
    public UISprite mSpriteLock;
    public GameItemId mConsumeID;
    public GameObject mCompleteSign;


    private GameData mData;
    private ConsumeItemData mItemData;
    private bool mLock;
    private bool IsCompleted;

    // Use this for initialization
    void Start()
    {
        mData = GameData.SharedData;
        mItemData = mData.getConsumeItemData(mConsumeID);
        updateStatus();
    }
    public void updateStatus() {
        UpdateLockFlag();
        // The count label is only updated for items whose show type is HasShowCount.
        if( mItemData != null &&  mItemData.ShowType == ConsumeShowType.HasShowCount ){
            int num = mData.GetConsumeRemainingCount(mConsumeID);
            setNum(num);
        }
    }
    public void ReduceOne() {
        // Items whose limit is released are not counted at all.
        if( mData.ConsumeCountLimitationIsReleased(mConsumeID) ) return ;
        int remainingCount = mData.AddConsumeRemainingCount(mConsumeID, -1);
        setNum(remainingCount);
        // The lock is only refreshed when the count reaches zero, the point where it can switch
        // on.
        if ( remainingCount == 0 ){
            UpdateLockFlag();
        }
    }
    public void AddOne() {
        if (mData.ConsumeCountLimitationIsReleased(mConsumeID)) return;
        int remainingCount = mData.AddConsumeRemainingCount(mConsumeID, 1);
        setNum(remainingCount);
        UpdateLockFlag();
    }
    public void TempRelease() {
        mData.AddTempReleaseConsume(mConsumeID);
        UpdateLockFlag();
    }

    public bool isLock {
        get { return mLock; }
    }
    public bool IsGetFree {
        get { return TallenorAdRewardController.SharedController.IsAdReady(); }
    }
    public void setNum(int num) {
        if (mLabelNum == null) return;
        // E.g. 150 shows "99+", 42 shows "42".
        if (num > 99) {
            mLabelNum.text = "99+";
        } else {
            mLabelNum.text = num.ToString();
        }
    }
    public void setLockActive( bool active ){
        mSpriteLock.gameObject.SetActive(active);
    }
    public void setFreeActive(bool active) {
        mSpriteGetFree.gameObject.SetActive(active);
    }
    public void UpdateLockFlag(){
        // Lock state comes from GameData, not from the label's number.
        mLock = !GameData.SharedData.ConsumeHasRemainingCount(mConsumeID);
        if (mLock) {
            if( IsGetFree ){
                if (mSpriteLock != null)
                mSpriteLock.gameObject.SetActive( false );
                if (mSpriteGetFree != null)
                if (mSpriteGetFree.gameObject.activeSelf == false)
                {
                    mSpriteGetFree.gameObject.SetActive(true);
                    GameMainController.ActivitiesNumberCount("Video_Item_Available_Impression", GameMainController.SharedController.CurSceneName, name);
                }
            }else{
                if (mSpriteGetFree != null)
                mSpriteGetFree.gameObject.SetActive( false );

                if (mSpriteLock != null)
                if (mSpriteLock.gameObject.activeSelf == false) {
                    mSpriteLock.gameObject.SetActive(true);
                    GameMainController.ActivitiesNumberCount("Video_Item_Not_Available_Impression", GameMainController.SharedController.CurSceneName, name);
                }

            }
        } else {
            if (mSpriteLock != null)
            mSpriteLock.gameObject.SetActive( false );
            if (mSpriteGetFree != null)
            mSpriteGetFree.gameObject.SetActive( false );
        }
    }

    public bool isLockState {
        get { return mSpriteLock.isActiveAndEnabled; }
    }

    public bool isGetFreeState {
        get { return mSpriteGetFree.isActiveAndEnabled; }
    }

    public void SetCompleteState(bool needeffect = true)
    {
        if (mCompleteSign != null) mCompleteSign.SetActive(true);
        // The sign shows on every call, but the particle and sound play only on the first
        // completion.
        if (IsCompleted == false)
        {
            IsCompleted = true;
            if (needeffect)
            {
                CCTool.LoadGameObject("Particle_star_BigComplete", transform.parent, Vector3.zero);
                CCAudioPlayer.PlayAudio(GameAudioType.Button_Complete);
            }
        }
    }
}

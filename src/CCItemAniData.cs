/*
 * Binds an animation and sound pair to a scene object so that players can start it and read how
 * long it runs. NeedClear defaults to true in the constructor; callers set NeedWait and
 * mPrefabName.
 */
using UnityEngine;
public class CCItemAniData
{
    public GameObject mItemObject;
    public string mPrefabName;
    public CCAniData mAniData; 
    public bool NeedClear 
    { get; set; }
    public bool NeedWait
    { get; set; }
    public CCItemAniData(GameObject pItemObject, CCAniData pAniData, bool bNeedClear = true)
    {
        mItemObject = pItemObject;
        mAniData = pAniData;
        NeedClear = bNeedClear;
    }
    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayAnimation()
    {
        // An empty name skips both the animation and its sound.
        if (mAniData.mAniName != string.Empty)
        {
            // Stopping first makes the clip start from the beginning even when it is already
            // playing.
            mItemObject.animation.Stop();
            mItemObject.animation.Play(mAniData.mAniName);

            CCAudioPlayer.PlayAudio(mItemObject, mAniData.mSoundType);
        }
    }

    public float GetAnimationLength()
    {
        float lWaitTime = 0.0f;
        AnimationClip lAniClip = mItemObject.animation.GetClip(mAniData.mAniName);
        // When the object has no clip of that name this returns 0, so a caller's wait ends at
        // once.
        if (lAniClip != null)
        {
            lWaitTime = lAniClip.length;
        }
        return lWaitTime;
    }
}

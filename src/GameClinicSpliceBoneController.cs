/*
 * Drives a draggable bone piece in the clinic splice mini-game. Pressing enlarges it, and dragging
 * moves it under the touch point while a short line cast through the piece looks for the target
 * bone area. On a hit, a coroutine snaps the piece onto the target, plays a sound, spawns a star
 * particle and calls mOnComplete. While dragging, the shield collider is on and the close button's
 * and the piece's own colliders are off. mIsProgressing and mIsDragEnd decide whether
 * OnItemDragEnd or the completion coroutine turns those colliders back.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class GameClinicSpliceBoneController : MonoBehaviour
{


    public delegate void OnCompleted();

    public Vector3 targetScale = Vector3.one;
    public OnCompleted mOnComplete;
    /// <summary>
    /// Scale captured in Start, restored when the piece is released without completing.
    /// </summary>
    private Vector3 recordScale;
    public GameObject targetShieldObj, targetCloseButtonObj;
    public GameObject targetBoneAreaObj;

    private Camera mUICamera;
    /// <summary>
    /// Starts true so the completion coroutine restores colliders itself when the finger is already
    /// up.
    /// </summary>
    private bool mIsDragEnd = true;
    /// <summary>
    /// mIsProgressing is true only while the completion coroutine runs; mIsComplete stays true
    /// after the first hit and stops further dragging and the return-to-origin on release.
    /// </summary>
    private bool mIsProgressing, mIsComplete;

    private List<GameAudioType> mBoneAudioList;

    void Start()
    {
        recordScale = transform.localScale;
        mUICamera = transform.GetComponentInParent<Camera>();
        InitAudioList();
        UIEventListener.Get(gameObject).onPress = OnItemPress;
        UIEventListener.Get(gameObject).onDragStart = OnItemDragStart;
        UIEventListener.Get(gameObject).onDrag = OnItemDrag;
        UIEventListener.Get(gameObject).onDragEnd = OnItemDragEnd;
    }

    private void InitAudioList()
    {
        mBoneAudioList = new List<GameAudioType>()
        {
            GameAudioType.Clinic_SpliceBone_01,
            GameAudioType.Clinic_SpliceBone_02,
            GameAudioType.Clinic_SpliceBone_03,
        };
    }

    /// <summary>
    /// Each read removes the sound it returns, so successive reads draw from the three sounds
    /// without repeating one.
    /// </summary>
    private GameAudioType RandomAudio
    {
        get
        {
            int index = Random.Range(0, mBoneAudioList.Count);
            GameAudioType type = mBoneAudioList[index];
            mBoneAudioList.RemoveAt(index);
            return type;
        }
    }

    void OnItemPress(GameObject pObj, bool pIsPress)
    {
        if (pIsPress)
        {
            transform.localScale = targetScale;
        }
        else
        {
            // A release during or after completion leaves the piece where it snapped instead of
            // tweening it home.
            if (mIsProgressing) return;
            if (mIsComplete) return;
            transform.localScale = recordScale;
            iTween.MoveTo(this.gameObject, iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.2f));
            // Delay matches the 0.2 s return tween, so the colliders come back only once the piece
            // is home.
            Invoke("ResumeBoneButtons",0.2f);
        }
    }

    void OnItemDragStart(GameObject pObj)
    {
        mIsDragEnd = false;
        transform.localScale =Vector3 .one;
        targetShieldObj.collider.enabled = true;
        targetCloseButtonObj.collider.enabled = false;
        // The piece's own collider is off during the drag so the line cast in OnItemDrag cannot
        // hit the piece itself.
        collider.enabled = false;

    }

    void OnItemDrag(GameObject pObj, Vector2 pPos)
    {
        if (mIsComplete) return;
        Vector3 screenPos = new Vector3(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, 0);
        transform.position = mUICamera.ScreenToWorldPoint(screenPos);
        // Shifts the piece by (-50, 50, 0) in its own local space after placing it at the touch
        // point.
        this.transform.position = this.transform.TransformPoint(new Vector3(-50, 50, 0)); //修正点位
        // The cast segment runs from local z -2 to +2 through the piece, so only colliders stacked
        // under or over it count.
        Vector3 pStart = transform.TransformPoint(new Vector3(0, 0, -2));
        Vector3 pEnd = transform.TransformPoint(new Vector3(0, 0, 2));
        RaycastHit pHitInfo;
        if (Physics.Linecast(pStart, pEnd, out pHitInfo))
        {
            if (targetBoneAreaObj != null && pHitInfo.transform.gameObject == targetBoneAreaObj )
            {
                // Both flags are set before the coroutine starts, so later drag events return at
                // once and OnItemDragEnd leaves collider restoring to the coroutine.
                mIsProgressing = true;
                mIsComplete = true;
                StartCoroutine(StartCompleteProgress(pHitInfo.transform.gameObject));
            }
        }
    }

    void OnItemDragEnd(GameObject pObj)
    {
        mIsDragEnd = true;
        if (mIsProgressing) return;
        targetShieldObj.collider.enabled = false;
        targetCloseButtonObj.collider.enabled = true;
        // Once complete, the piece's collider stays off so it cannot be pressed or dragged again.
        collider.enabled = !mIsComplete;
    }

    void ResumeBoneButtons()
    {
        targetShieldObj.collider.enabled = false;
        targetCloseButtonObj.collider.enabled = true;
        collider.enabled = true;

    }

    IEnumerator StartCompleteProgress(GameObject pTargetObj)
    {
        // World-space tween of 0.1 s, matched by the following wait before effects play.
        iTween.MoveTo(this.gameObject, iTween.Hash("position", pTargetObj.transform.position, "time", 0.1f));
        yield return new WaitForSeconds(0.1f);
        CCAudioPlayer.PlayAudio(RandomAudio);
        CCTool.LoadGameObject("Particle_star_SpliceBone", transform.parent, this.gameObject .transform .localPosition);
        yield return new WaitForSeconds(0.3f);
        mIsProgressing = false;
        // If the finger is still down, OnItemDragEnd restores these colliders when the drag ends,
        // since mIsProgressing is now false.
        if (mIsDragEnd)
        {
            targetShieldObj.collider.enabled = false;
            targetCloseButtonObj.collider.enabled = true;
        }


        if (mOnComplete != null)
        {
            mOnComplete();
        }

    }
}

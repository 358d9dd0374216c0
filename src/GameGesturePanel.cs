/*
 * Shows a row of gesture icons for a chosen set of gesture types. Types are paired with icon
 * transforms by array index, and only active icons are laid out from left to right. Whenever the
 * set of active icons changes, each active icon slides over about a second to its new slot.
 */
using System.Collections;
using System.Collections.Generic;
using RenreRia.SceneManagement;
using UnityEngine;
    
public class GameGesturePanel : MonoBehaviour
{
    public TallenorGestureType[] gestureTypes;
    public Transform[]       gestureIconTranses;
    public float             gestureIconSpacing = 110f; // 110f = icon width + gap
    
    private Dictionary<TallenorGestureType, Transform> mGestureIconMaps;
    /// <summary>
    /// The map is built lazily on first use.
    /// </summary>
    private Dictionary<TallenorGestureType, Transform> GestureIconMaps {
        get {
            if (mGestureIconMaps == null) {
                // Pairs types and icons by index up to the shorter array's length, and Add throws
                // if a gesture type is repeated.
                var minLength = gestureTypes.Length <= gestureIconTranses.Length ?
                                    gestureTypes.Length : gestureIconTranses.Length;
                mGestureIconMaps = new Dictionary<TallenorGestureType, Transform>(minLength);
                for (int i = 0; i < minLength; i++) {
                    mGestureIconMaps.Add(gestureTypes[i], gestureIconTranses[i]);   
                }
            }
            return mGestureIconMaps;
        }
    }

    public void ResetShowedGestureTypes(TallenorGestureType[] pGestureTypes)
    {
        // Hides every icon first, so a null or empty argument leaves the row empty.
        foreach (var gestureIconTrans in gestureIconTranses) {
            gestureIconTrans.gameObject.SetActive(false);
        }

        if (pGestureTypes == null || pGestureTypes.Length <= 0)
            return;

        foreach (var gestureType in pGestureTypes) {
            if (GestureIconMaps.ContainsKey(gestureType)) {
                GestureIconMaps[gestureType].gameObject.SetActive(true);
            }
        }

        ResetGestureIconPositions();
    }

    public void HideGestureIcon(TallenorGestureType pGestureType)
    {
        if (!GestureIconMaps.ContainsKey(pGestureType))
            return;
        // Hiding an icon that is already hidden skips the relayout.
        if (!GestureIconMaps[pGestureType].gameObject.activeInHierarchy)
            return;
        GestureIconMaps[pGestureType].gameObject.SetActive(false);
        ResetGestureIconPositions();
    }

    /// <summary>
    /// 根據目前的ion是否啟用, 調整icon的位置安排.
    /// </summary>
    private void ResetGestureIconPositions()
    {
        // Places active icons at x = 0, one spacing apart, for example 0, 110 and 220 when three
        // are shown.
        var pos = Vector3.zero;
        foreach (var gestureIconTrans in gestureIconTranses) {
            if (!gestureIconTrans.gameObject.activeInHierarchy)
                continue;

            StartCoroutine(MoveGestureIcon(gestureIconTrans, pos));
            pos.x += gestureIconSpacing;
        }
    }
    
    private IEnumerator MoveGestureIcon(Transform pGestureIconTrans, Vector3 pPos)
    {
        const float duration = 1.0f;
        var time = 0.0f;
        // The loop ends after one second or once the icon reaches the target; the lerp factor
        // time/duration grows toward 1, so the icon converges on the target.
        while (time < duration && pGestureIconTrans.localPosition != pPos) {
            // NOTE: 由於TweenPosition在UI component結合下會不能work, 因此暫時使用相對簡易的做法.
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            pGestureIconTrans.localPosition = Vector3.Lerp(pGestureIconTrans.localPosition, pPos, time/duration);
        }
        // 不管是時間到或是transform到, 一定設定到正確的位置
        pGestureIconTrans.localPosition = pPos;
    }
}

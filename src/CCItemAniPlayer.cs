/*
 * Keeps a list of item animations and starts them all in one frame, as a coroutine that waits for
 * the longest one. InitItems replaces the list; AddItem appends, creating the list on first use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CCItemAniPlayer : MonoBehaviour
{
    public List<CCItemAniData> mItemList;


    private GameButtonId mID;

    private GameButtonId ItemID
    {
        get { return mID; }
        set { mID = value; }
    }

    public delegate void OnLastAnimation();
    public OnLastAnimation onLastAniMation;

    public void InitItems(params CCItemAniData[] paraDatas)
    {
        if (mItemList == null)
        {
            mItemList = new List<CCItemAniData>();
        }
        else
        {
            mItemList.Clear();
        }

        foreach (var data in paraDatas)
        {
            AddItem(data);
        }
    }

    public void AddItem(CCItemAniData pData)
    {
        if (mItemList == null)
        {
            mItemList = new List<CCItemAniData>();
        }

        mItemList.Add(pData);
    }

    /// <summary>
    /// The wait is the longest clip length among the items: clips of 1.2 and 0.8 seconds give a
    /// 1.2-second wait. An empty list waits 0.
    /// </summary>
    public IEnumerator PlayItenmAnimaton()
    {
        float waitLength = 0.0f;
        GameObject character = GameMainController.SharedController.SceneCharacterTrans.gameObject;
        foreach (var itemAniData in mItemList)
        {
            itemAniData.PlayAnimation();
            float length = itemAniData.GetAnimationLength();
            if (waitLength < length)
            {
                waitLength = length;
            }
        }
        yield return new WaitForSeconds(waitLength);
    }
}

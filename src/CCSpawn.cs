/*
 * Plays a set of item animations together and waits for the longest, on a new GameObject named
 * "CCSpawn" of its own. Create builds that object, adds the component and fills its list; callers
 * then run PlayAnimaton as a coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
public class CCSpawn : MonoBehaviour
{
    public List<CCItemAniData> mItemList;
    
    public delegate void OnLastAnimation();
    public OnLastAnimation onLastAniMation;

    public static CCSpawn Create(params CCItemAniData[] paraDatas)
    {
        // Every call makes a new GameObject, and this class never destroys it.
        CCSpawn player = new GameObject("CCSpawn").AddComponent<CCSpawn>();

        player.InitItems(paraDatas);

        return player;
    }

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
    /// Waits for the longest clip length: items of 0.5 and 2.0 seconds give a 2.0-second wait, and
    /// an empty list waits 0.
    /// </summary>
    public IEnumerator PlayAnimaton()
    {
        float waitLength = 0.0f;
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

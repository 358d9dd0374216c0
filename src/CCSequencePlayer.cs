/*
 * Plays a list of item animations one after another on a host object, and can repeat the list
 * without end. Create replaces any player already on that object. Play restarts the coroutine by
 * its string name, so fill the items through InitItems or AddItem before calling Play.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
public class CCSequencePlayer : MonoBehaviour
{
    public List<CCItemAniData> mItemList;

    public delegate void OnLastAnimation();
    public OnLastAnimation onLastAniMation;
    
    /// <summary>
    /// Destroy takes effect at the end of the frame, so the old component can briefly exist beside
    /// the new one.
    /// </summary>
    public static CCSequencePlayer Create(GameObject pGameObject)
    {
        CCSequencePlayer player = pGameObject.GetComponent<CCSequencePlayer>();
        if (player != null)
        {
            Destroy(player);
        }
        player = pGameObject.AddComponent<CCSequencePlayer>();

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

    public void Play(bool loop = false)
    {
        // StopCoroutine by name only stops coroutines that were started by name, which is why the
        // string form of StartCoroutine is used here.
        StopCoroutine("PlayAnimaton");
        StartCoroutine("PlayAnimaton", loop);
    }

    public IEnumerator PlayAnimaton(bool loop = false)
    {
        if (loop)
        {
            // Each item waits its own clip length before the next one starts; clips of 1.0 and 0.5
            // seconds repeat every 1.5 seconds. The loop ends only when stopped or when the host
            // is destroyed.
            while (true)
            {
                foreach (var itemAniData in mItemList)
                {
                    itemAniData.PlayAnimation();
                    float length = itemAniData.GetAnimationLength();
                    yield return new WaitForSeconds(length);
                }
            }
        }
        else
        {
            foreach (var itemAniData in mItemList)
            {
                itemAniData.PlayAnimation();
                float length = itemAniData.GetAnimationLength();
                yield return new WaitForSeconds(length);
            }
        }
        yield return null;
    }


}

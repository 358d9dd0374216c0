/*
 * Shows hint effects. StartTipEffect, run as a coroutine, flashes targetTipObj or holds arrowTip
 * for about 1.5 seconds, while StartFingerTip slides fingerObj twice toward the target.
 * StopTipEffect ends both: the tip loop stops at its next check and the finger is halted at once.
 */
using System.Collections;
using UnityEngine;

public class GameTipController : MonoBehaviour
{
    public GameObject Tip;

    public GameObject targetTipObj;
    public GameObject arrowTip;
    public GameObject fingerObj;

    public bool mIsNeedStopTipEffect
    {
        get;
        set;
    }

    public bool mIsHaveComplete
    {
        get;
        set;
    }

    public Vector3 EndPos
    {
        set { mEndPos = value; }
    }

    /// <summary>
    /// Target of the finger slide in the Feed scene only; other scenes aim at targetTipObj.
    /// </summary>
    public Vector3 mEndPos;

    private void Start()
    {
    }

    private void ResetTransPosition(Transform pTrans)
    {
    }

    public IEnumerator StartTipEffect()
    {
        if (mIsHaveComplete)
        {
            yield break;
        }
        mIsNeedStopTipEffect = false;
        int flashNum = 0;
        arrowTip.SetActive(true);

        if (targetTipObj != null)
        {
            // The stop flag is checked only here, so a stop mid-flash still finishes that on/off
            // pair; three pairs of 0.25 s make 1.5 s.
            while (!mIsNeedStopTipEffect && flashNum < 3)
            {
                targetTipObj.SetActive(true);
                yield return new WaitForSeconds(0.25f);
                targetTipObj.SetActive(false);
                yield return new WaitForSeconds(0.25f);
                flashNum++;
            }
            targetTipObj.SetActive(false);
        }
        else
        {
            // Without a target, the arrow just stays visible for five 0.3 s waits, 1.5 s in total.
            while (!mIsNeedStopTipEffect && flashNum < 5)
            {
                arrowTip.SetActive(true);
                yield return new WaitForSeconds(0.3f);
                flashNum++;
            }

        }

        arrowTip.SetActive(false);
    }

    public void StopTipEffect()
    {
        if (!mIsNeedStopTipEffect)
        {
            mIsNeedStopTipEffect = true;
            StopFingerTip();
        }
    }

    public void setTipPosition(Vector3 pPos)
    {
        Tip.transform.localPosition = pPos;
    }

    public void StartFingerTip(Vector3 pStartPos)
    {
        // Started by name so that StopCoroutine("FingerTip") in StopFingerTip can stop it.
        StartCoroutine("FingerTip", pStartPos);
    }



    private IEnumerator FingerTip(Vector3 pStartPos)
    {
        int i = 2;
        fingerObj.SetActive(true);
        while (i>0)
        {
            float duration = 0.8f;
            fingerObj.transform.position = pStartPos - new Vector3(0.2f, 0.05f, 0);
            if (GameMainController.SharedController.CurSceneId == GameSceneId.Feed)
            {
                iTween.MoveTo(fingerObj, iTween.Hash("position", mEndPos, "islocal", false, "time", duration, "easetype", iTween.EaseType.linear));
            }
            else
            {
                var distance = targetTipObj.transform.position - pStartPos;
                // Constant speed of 1.6 units per second: a target 3.2 units away takes 2 s,
                // followed by a 0.5 s pause.
                duration = distance.magnitude/1.6f;
                iTween.MoveTo(fingerObj, iTween.Hash("position", targetTipObj.transform.position, "islocal", false, "time", duration, "easetype", iTween.EaseType.linear));
            }

            yield return new WaitForSeconds(duration + 0.5f);
            i--;
        }

        fingerObj.SetActive(false);
        

    }

    public void StopFingerTip()
    {
        fingerObj.SetActive(false);
        // Removing the iTween component halts a slide in progress.
        if (fingerObj.GetComponent<iTween>() != null)
        {
            Destroy(fingerObj.GetComponent<iTween>());
        }
        StopCoroutine("FingerTip");
    }
}

/*
 * Shows the bathroom guidance tips: a tip on the object to tap, flashing brush tips with arrows,
 * and a finger sprite that slides toward the tap tip. Coroutines that must be stopped later are
 * started by name so they can be stopped by name. The tap-tip and brush-tip effects share
 * mIsNeedStopTipEffect: each start clears it, each stop sets it, and the stop methods act only
 * while it is clear, so a second stop call does nothing. Neither effect starts while
 * mIsHaveComplete is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/******************************
 
  游戏引导界面的Tip效果控制器
 
 *********************************/

public class GameBathroomTipController : MonoBehaviour
{
    /// <summary>
    /// 指向需要点击的物体的tip
    /// </summary>
    public GameObject targetTipObj;

    /// <summary>
    /// 刷子动的时候出现的tip
    /// </summary>
    public GameObject[] targetBrushTipObjs;

    public GameObject[] BrushArrowTipSprite;

    public GameObject fingerObj;

    /// <summary>
    /// 标记需不需要停止Tip的效果
    /// </summary>
    public bool mIsNeedStopTipEffect { get; set; }

    /// <summary>
    /// 上边的所有物体是否有放置在上面
    /// </summary>
    public bool mIsHaveComplete { get; set; }


	/// <summary>
	/// 启动点击位置的Tip的特效
	/// </summary>
	/// <returns></returns>
	public IEnumerator StartTipEffect()
	{
        if (mIsHaveComplete) yield break;

        mIsNeedStopTipEffect = false;

        // The loop below keeps the tip shown for at most 15 passes of 0.1 s, about 1.5 s, or until
        // a stop sets the flag, and then hides it.
        int pFlashNum = 0;

        //用作闪烁效果
        while (!mIsNeedStopTipEffect && pFlashNum < 15)
		{
            targetTipObj.SetActive(true);

            yield return new WaitForSeconds(0.1f);

			pFlashNum++;
		}

        targetTipObj.SetActive(false);
	}

    /// <summary>
    /// 停止Tip效果
    /// </summary>
    public void StopTipEffect()
    {
        if (mIsNeedStopTipEffect == false)
        {
            mIsNeedStopTipEffect = true;

            // Also ends the finger hint, which both tip effects use.
            StopFingerTip();
        }
    }

    /// <summary>
    /// 开始刷子的tips
    /// </summary>
    public void startBrushTip()
    {
        // Started by name so that StopBrushTipsEffect can stop it with StopCoroutine using the
        // same name.
        StartCoroutine("StartBrushTipsEffect");
    }

    /// <summary>
    /// 开启刷子出现的提示动画
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartBrushTipsEffect()
    {
        if (mIsHaveComplete) yield break;

        for (int i = 0; i < BrushArrowTipSprite.Length; i++)
        {
            if (BrushArrowTipSprite[i] != null)
            {
                BrushArrowTipSprite[i].SetActive(true);
            }
        }

        mIsNeedStopTipEffect = false;

        // The loop below runs three on-off cycles of 0.25 s each way, about 1.5 s in all, unless a
        // stop sets the flag first.
        int pFlashNum = 0;

        // SetTipDisable does not hide the finger; StopFingerTip does, as does FingerTip when it
        // finishes.
        fingerObj.SetActive(true);

        //用作闪烁效果
        while (!mIsNeedStopTipEffect && pFlashNum < 3)
        {
            for (int i = 0; i < targetBrushTipObjs.Length; i++)
            {
                if (targetBrushTipObjs[i] != null)
                {
                    targetBrushTipObjs[i].SetActive(true);
                }
            }

            yield return new WaitForSeconds(0.25f);

            for (int i = 0; i < targetBrushTipObjs.Length; i++)
            {
                if (targetBrushTipObjs[i] != null)
                {
                    targetBrushTipObjs[i].SetActive(false);
                }
            }

            yield return new WaitForSeconds(0.25f);

            pFlashNum++;
        }

        // Hides both tip arrays when the flashing ends on its own; the finger keeps its state.
        SetTipDisable();

    }

    private void SetTipDisable()
    {
        for (int i = 0; i < targetBrushTipObjs.Length; i++)
        {
            if (targetBrushTipObjs[i] != null)
            {
                targetBrushTipObjs[i].SetActive(false);
            }
        }
        for (int i = 0; i < BrushArrowTipSprite.Length; i++)
        {
            if (BrushArrowTipSprite[i] != null)
            {
                BrushArrowTipSprite[i].SetActive(false);
            }
        }
    }



    #region 停止刷子提示
    public void StopBrushTipsEffect()
    {
        if (!mIsNeedStopTipEffect)
        {
            mIsNeedStopTipEffect = true;

            // Stopping the coroutine ends it mid-wait, so SetTipDisable is called here to hide
            // whatever it left shown.
            StopCoroutine("StartBrushTipsEffect");
            SetTipDisable();

            StopFingerTip();

        }
    }
    #endregion

    #region 开始手指指引的点击提示
    //开始手指指引的点击提示

    public void StartFingerTip(Vector3 pos)
    {
        // Started by name, with the position as its argument, so that StopFingerTip can stop it by
        // name.
        StartCoroutine("FingerTip", pos);
    }

    private IEnumerator FingerTip(Vector3 pos)
    {
        // Two passes. Each pass puts the finger at pos offset by (-0.2, -0.05, 0), slides it to
        // the tap tip's localPosition in the finger's local space over 0.8 s, then waits 1.3 s,
        // leaving a 0.5 s pause. The whole hint takes about 2.6 s.
        int i = 2;

        fingerObj.SetActive(true);
        while (i > 0)
        {
            fingerObj.transform.position = pos - new Vector3(0.2f, 0.05f, 0);

            iTween.MoveTo(fingerObj,
                iTween.Hash("position", targetTipObj.transform.localPosition,
                "islocal", true,
                "time", 0.8f,
                "easetype", iTween.EaseType.linear));

            yield return new WaitForSeconds(1.3f);
            i--;
        }

        fingerObj.SetActive(false);


    }

    //结束手指指引的点击提示
    public void StopFingerTip()
    {
        fingerObj.SetActive(false);
        // Removing the iTween component halts a slide in progress, which stopping the coroutine
        // alone would not.
        if (fingerObj.GetComponent<iTween>() != null)
        {
            Destroy(fingerObj.GetComponent<iTween>());
        }
        StopCoroutine("FingerTip");
    }

    #endregion
}

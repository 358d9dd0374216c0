/*
 * Plays this bedroom item in steps, each tied to one awaited character animation. Every animation
 * in the item's list plays during the before and sleep animations, the get-up animation during
 * wake-up, and the disappear animation during the after animation. The smile then starts without
 * waiting and PlayEnd is called. Touch stays enabled from Play until PlayEnd, but no touch
 * animation is defined here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameBedroomNippleControl : GameButtonAnimationManager
{

    public override void Play()
    {
        base.Play();
        StartCoroutine(PlayAnimation());
    }

    public IEnumerator PlayAnimation()
    {
        mCharacterAnimationPlayer.PlayStandbyEnable = false;

        mItemGameObject = CCTool.LoadGameObject(mButtonAniData.GameObjectName, mAppearPostion);
        if (mItemGameObject == null)
        {
            yield break;
        }

        CCSequencePlayer pAniPlayer = CCSequencePlayer.Create(mItemGameObject);

        // Every entry of mAnimationList is queued with AddItem in list order, instead of passing a
        // single animation to InitItems.
        foreach (CCAniData pAniData in mButtonAniData.mAnimationList)
        {
            pAniPlayer.AddItem(new CCItemAniData(mItemGameObject, pAniData, true));
        }

        pAniPlayer.Play(false);

        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Nipple_Before));
        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Sleep));

        pAniPlayer = CCSequencePlayer.Create(mItemGameObject);
        // A fresh player is created for each step.
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_GetUp, true));

        pAniPlayer.Play(false);

        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_SleepUp));

        pAniPlayer = CCSequencePlayer.Create(mItemGameObject);
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_Disappear, true));

        pAniPlayer.Play(false);


        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Nipple_After));
        StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Smile));

        PlayEnd();

        mCharacterAnimationPlayer.PlayStandbyEnable = true;

    }
}

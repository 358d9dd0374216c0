/*
 * Plays the bedroom blanket item as a scripted sequence. PlayAnimation loads the item and plays
 * its appear animation while the character sleeps. It then plays the disappear animation while the
 * character wakes, starts the smile and calls PlayEnd. No touch animation is defined here, so taps
 * reach the base class's empty PlayTouchAnimation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameBedroomBlanketControl : GameButtonAnimationManager
{
    public override void Play()
    {
        base.Play();
        StartCoroutine(PlayAnimation());
    }

    public IEnumerator PlayAnimation()
    {
        // Standby idle animations are held off during the sequence and turned back on after
        // PlayEnd.
        mCharacterAnimationPlayer.PlayStandbyEnable = false;

        mItemGameObject = CCTool.LoadGameObject(mButtonAniData.GameObjectName, mAppearPostion);
        if (mItemGameObject == null)
        {
            yield break;
        }

        CCSequencePlayer pAniPlayer = CCSequencePlayer.Create(mItemGameObject);
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_Appear, true));

        pAniPlayer.Play(false);
        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Sleep));

        pAniPlayer = CCSequencePlayer.Create(mItemGameObject);
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_Disappear, true));
        pAniPlayer.Play(false);


        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_SleepUp));
        // Started without waiting, so PlayEnd destroys the item while the smile plays.
        StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Smile));

        PlayEnd();
        
        mCharacterAnimationPlayer.PlayStandbyEnable = true;

    }

}

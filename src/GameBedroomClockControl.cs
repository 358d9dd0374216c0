/*
 * Plays the bedroom clock item. After the appear animation and the character's sleep animation, it
 * gives the clock's play and disappear animations to one player while the character plays its
 * after-clock animation. It then starts the smile and calls PlayEnd. Touch is enabled by Play and
 * turned off once the sleep animation ends; in that window each tap plays the touch animation once
 * on the item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameBedroomClockControl : GameButtonAnimationManager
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
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_Appear, true));

        pAniPlayer.Play(false);


        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Sleep));
        // Touch is turned off before the play and disappear animations start, so taps cannot add a
        // touch animation during them.
        mEnableTouch = false;
        pAniPlayer = CCSequencePlayer.Create(mItemGameObject);
        // The play and disappear animations are given to one player, in that order.
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_Play, true),
            new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_Disappear, true));
        pAniPlayer.Play(false);


        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Clock_After));
        StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Smile));

        PlayEnd();
        
        mCharacterAnimationPlayer.PlayStandbyEnable = true;
    }

    public override void PlayTouchAnimation()
    {
        // A new player is made per tap on mItemGameObject, which PlayTap has already checked is
        // not null.
        CCSequencePlayer pAniPlayer = CCSequencePlayer.Create(mItemGameObject);
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_Touch, true));
        pAniPlayer.Play(false);
    }

}

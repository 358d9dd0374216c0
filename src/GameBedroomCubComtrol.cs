/*
 * Plays the bedroom toy item. It loads the item, starts its appear animation, and waits through
 * the character's pre-toy and sleep animations. It then disables touch, plays the disappear
 * animation during the wake-up animation, starts the smile and calls PlayEnd. Taps in the touch
 * window run the touch animation as a coroutine on a fresh player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameBedroomCubComtrol : GameButtonAnimationManager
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

        // The appear animation is started both through Play and through the PlayAnimaton coroutine
        // on the same player.
        pAniPlayer.Play(false);
        StartCoroutine(pAniPlayer.PlayAnimaton(false));


        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Toy_Before));
        // Each character animation is awaited in turn, so the touch window covers both the pre-toy
        // and the sleep animation.
        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Sleep));

        mEnableTouch = false;

        pAniPlayer = CCSequencePlayer.Create(mItemGameObject);
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_Disappear, true));

        pAniPlayer.Play(false);

        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_SleepUp));

        StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Smile));

        PlayEnd();

        // Standby resumes only after PlayEnd has destroyed the item and fired the callbacks.
        mCharacterAnimationPlayer.PlayStandbyEnable = true;
    }


    public override void PlayTouchAnimation()
    {
        CCSequencePlayer pAniPlayer = CCSequencePlayer.Create(mItemGameObject);
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_Touch, true));

        StartCoroutine(pAniPlayer.PlayAnimaton(false));
    }
}

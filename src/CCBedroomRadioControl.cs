/*
 * Plays the bedroom radio item as a scripted sequence. PlayAnimation loads the item, swaps in a
 * separate background track, and steps through the character's sleep, wake-up and smile animations
 * while the item appears and later disappears. Taps during the sequence reach PlayTouchAnimation
 * through the base class and run TouchAnimation, which plays the touch animation and then restarts
 * the appear animation. The bedroom's usual music returns before the wake-up animation, and
 * PlayEnd then destroys the item and fires the completion callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CCBedroomRadioControl : GameButtonAnimationManager
{
    public override void Play()
    {
        base.Play();
        StartCoroutine(PlayAnimation());
    }

    public IEnumerator PlayAnimation()
    {
        // Idle standby animations are held off for the sequence and turned back on at its end.
        mCharacterAnimationPlayer.PlayStandbyEnable = false;

        mItemGameObject = CCTool.LoadGameObject(mButtonAniData.GameObjectName, mAppearPostion);
        if (mItemGameObject == null)
        {
            // When the item fails to load, the sequence ends here.
            yield break;
        }
		CCAudioPlayer.PlayAudio(GameAudioType.Bedroom_Item_Down);
		GameMainController.SharedController.PauseBgMusic();
		GameMainController.SharedController.PlayBgMusic(new GameBgMusicContentInfo("7.03", 1f), false);

        CCSequencePlayer pAniPlayer = CCSequencePlayer.Create(mItemGameObject);
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject,mButtonAniData.mAnimation_Appear,true));

        pAniPlayer.Play(true);

        yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Sleep));

        // Touch is turned off and any running touch coroutine is stopped before the disappear
        // animation, so a tap cannot restart the appear animation on the leaving item.
        mEnableTouch = false;
        StopCoroutine("TouchAnimation");

        pAniPlayer = CCSequencePlayer.Create(mItemGameObject);
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_Disappear, true));

        pAniPlayer.Play(false);

		GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicResourceBySceneID(GameSceneId.Bedroom), true);

        // The item's particle effect, if it has one, is stopped as the item leaves.
        ParticleSystem pParticle = mItemGameObject.GetComponentInChildren<ParticleSystem>();
        if (pParticle != null)
        {
            pParticle.Stop();
        }

    yield return StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_SleepUp));
    // The smile is started without waiting, so PlayEnd runs while it plays.
    StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharacterAnimData_Bedroom_Smile));

        PlayEnd();

        mCharacterAnimationPlayer.PlayStandbyEnable = true;
    }

    public override void PlayTouchAnimation()
    {
        //先停掉之前的点击动画，然后再重新播放
        StopCoroutine("TouchAnimation");
        StartCoroutine("TouchAnimation");
    }

    private IEnumerator TouchAnimation()
    {
        CCSequencePlayer pAniPlayer = CCSequencePlayer.Create(mItemGameObject);
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_Touch, true));
        //这里将点击动画和原本动画串联到一块播放
        yield return StartCoroutine(pAniPlayer.PlayAnimaton(false));

        // A new player is needed here because the first one was set up with the touch animation
        // only.
        pAniPlayer = CCSequencePlayer.Create(mItemGameObject);
        pAniPlayer.InitItems(new CCItemAniData(mItemGameObject, mButtonAniData.mAnimation_Appear, true));
        pAniPlayer.Play(true);
        
    }
}

/*
 * Drives the towel tool. Dragging plays a looping wipe animation on the character, and each body
 * hit fades the water material and, once showering is done, builds progress toward completion. The
 * coroutine handle from drag start is kept so that drag release can stop that loop before playing
 * the wipe-end animation.
 */
using UnityEngine;

public class BathAnimationTowerManager : BathAnimationBtnManager {

    private float TowelProgressValue = 0f;
    private Coroutine mLoopCoroutine;

	public override void OnItemDragStart()
	{
        base.OnItemDragStart();
        Debug.Log("OnDragStart");

        mLoopCoroutine = StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharaterAni_WipeLoop));
	}

	public override void OnItemDragMove()
	{
		GetRayCharacterBody((pHit, isBody) =>
		{
			if (isBody)
			{
				HitFunction(pHit);
			}
		});
	}

	public override void OnItemDragRelease()
	{
        Debug.Log("OnDragRelease");
		base.OnItemDragRelease();

        StopCoroutine(mLoopCoroutine);
        StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharaterAni_WipeEnd));
        CCAudioPlayer.StopAudio(gameObject);
	}

    public void HitFunction(RaycastHit pHit)
    {
        if (mStopTip != null)
        {
            mStopTip();
        }

        if (mEffectDuration < Time.time)
        {
            mEffectDuration = Time.time + 0.626f;

            CCAudioPlayer.PlayAudio(gameObject, GameAudioType.Bathroom_TowelMove, false);
        }

        // Work happens at most every 0.2 s, so progress follows time spent wiping rather than
        // frame rate.
        if (mOperatDuration < Time.time)
        {
            mOperatDuration = Time.time + 0.2f;

            // Water fades even before showering is done; only the progress below waits for the
            // shower step.
            mSceneManager.TurnDownWaterMaterialOpacity();
            //Completed?
            if (!mSceneManager.IsCompleted(GameItemId.Bathroom_Showers))
                return;

            if (IsCompleted) return;

            // Each counted tick adds 0.1, clamped to [0, 1], and completion fires when it reaches
            // 1. That takes about ten ticks, or about 2 s of wiping.
            TowelProgressValue += 0.1f;
            TowelProgressValue = Mathf.Clamp(TowelProgressValue, 0, 1);
            if(TowelProgressValue == 1 && !IsCompleted)
              PlayCompleted();
        }

    }
}

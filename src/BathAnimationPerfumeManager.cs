/*
 * Fills a perfume progress value while the sprayer is dragged over the character's body. It plays
 * a spray particle and sound at random 0.5 to 0.8 s intervals and calls PlayCompleted when the
 * value reaches 1; releasing stops the particle.
 */
using UnityEngine;

public class BathAnimationPerfumeManager : BathAnimationBtnManager
{
    public float PerfumeProgressValue { get; set; }

    public override void OnItemDragMove()
    {
        GetRayCharacterBody((RaycastHit pHit, bool isBody) =>
        {
            if (isBody)
            {
                HitFunction(pHit);
            }
        });
    }

    public override void OnItemDragRelease()
    {
        base.OnItemDragRelease();
        gameObject.GetComponentInChildren<ParticleSystem>().Stop();
    }

    private void HitFunction(RaycastHit pHit)
    {
        if (mStopTip != null)
        {
            mStopTip();
        }

        if (mEffectDuration < Time.time)
        {
            // The random interval varies how long each spray particle burst runs before it is
            // replayed.
            mEffectDuration = Time.time + Random.Range(0.5f, 0.8f);
            gameObject.GetComponentInChildren<ParticleSystem>().Play();
            CCAudioPlayer.PlayAudio(GameAudioType.Bathroom_PerfumeMove);
        }

        if (!IsCompleted)
        {
            if (mOperatDuration < Time.time)
            {
                // Progress rises by 0.1 at most every 0.2 s, so about ten ticks, roughly two
                // seconds on the body, bring it to 1; the clamp keeps it from passing 1.
                mOperatDuration = Time.time + 0.2f;
                PerfumeProgressValue += 0.1f;
                PerfumeProgressValue = Mathf.Clamp(PerfumeProgressValue, 0f, 1f);
                if (PerfumeProgressValue == 1f)
                {
                    PlayCompleted();
                }
            }
        }

    }
}

/*
 * Drives the soap tool in the bathroom. While it is dragged over the character, it plays a
 * throttled scrubbing sound, places a bubble particle on the touched surface, fades the stains,
 * and completes once the scene reports every bubble open. Init must run before dragging, because
 * it caches the sprite and the scene object named ShampooBubbleParticle that the drag handlers
 * use.
 */
using UnityEngine;

public class BathAnimationSpongeManager : BathAnimationBtnManager
{
    private UISprite mBtnSprite;
	private ParticleSystem mShampooParticle;
    private string mNormalIconName = "kitty_bathroom_btn_soap";
    private string mDragIconName = "kitty_bathroom_btn_soap_s";

	public override void Init()
	{
		mBtnSprite = this.gameObject.GetComponent<UISprite>();
        mShampooParticle = GameObject.Find("ShampooBubbleParticle").GetComponent<ParticleSystem>();
	}

    public override void OnItemDragStart()
    {
        base.OnItemDragStart();

        if (mBtnSprite != null)
        {
            mBtnSprite.spriteName = mDragIconName;
        }
    }

    public override void OnItemDragMove()
    {
        //check bubble
        mSceneManager.NearBubble(transform.position);

        // Only hits that the base reports as the character's body reach HitFunction; other hits
        // are ignored.
        GetRayCharacterBody((pHit, isBody)=>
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

        CCAudioPlayer.StopAudio(gameObject);

        // Parks the particle 100 units below the world origin, at (0, -100, 0), so it is out of
        // view without being disabled.
        mShampooParticle.transform.position = Vector3.down * 100f;
    }

    public override void onItemDragBack()
    {
        if (mBtnSprite != null)
        {
            mBtnSprite.spriteName = mNormalIconName;
        }
    }

    
	private void HitFunction(RaycastHit pHit)
	{
		if (mStopTip != null)
		{
			mStopTip();
		}
		
		// mEffectDuration holds the earliest time the next clip may start, so the sound restarts
		// at most once per 0.626 s.
		if (mEffectDuration < Time.time)
		{
			mEffectDuration = Time.time + 0.626f;
			
			CCAudioPlayer.PlayAudio(gameObject, GameAudioType.Bathroom_ShampooMove, false);
		}

        SetShampooPosition(pHit);
		
		// Particle placement and sound continue after completion; only stain fading and the
		// completion check stop.
		if (IsCompleted)	return;

        mSceneManager.TurnDownStainOpacity(0.5f);

        if (mSceneManager.IsAllBubbleOpen())
        {
            PlayCompleted();
        }
       
	}

    private void SetShampooPosition(RaycastHit pHit)
    {
        mShampooParticle.transform.position = pHit.point;
        mShampooParticle.transform.forward = pHit.normal;
        // Moves the particle 0.1 local forward units, which now point along the normal, so it sits
        // just off the surface. For example, a hit at (0, 1, 0) with normal up and unit scale ends
        // at (0, 1.1, 0).
        Vector3 tOffsetPosition = mShampooParticle.transform.TransformPoint(Vector3.forward * 0.1f);
        mShampooParticle.transform.position = tOffsetPosition;
    }



}

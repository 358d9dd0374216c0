using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the rewards that pop up over a room and fly away (the gift box, the race ticket). Each
/// plays by itself; a caller may also run Appear, which plays it only once. Once it has flown to
/// DisappearTransform it reports its end and goes away.
/// </summary>
public abstract class GameRewardEffectBase : MonoBehaviour
{
	protected const float APPEAR_TIME = 0.4f;
	protected const float FLY_TIME = 0.6f;

	public System.Action mOnGiftFinished;

	private Transform mDisappearTransform;
	private bool mIsPlaying = false;

	public Transform DisappearTransform
	{
		set { mDisappearTransform = value; }
	}

	public bool IsGiftEffectHide
	{
		get;
		private set;
	}

	void Start()
	{
		// Park only waits for IsGiftEffectHide, so the effect starts itself.
		StartCoroutine(Appear());
	}

	public abstract IEnumerator Appear();

	// the effect pops up; false when it has played already
	protected bool PopUp()
	{
		if (mIsPlaying)
		{
			return false;
		}
		mIsPlaying = true;
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.zero, "time", APPEAR_TIME, "easetype", iTween.EaseType.easeOutBack));
		return true;
	}

	// starts the flight of FLY_TIME seconds to DisappearTransform; false when there is none
	protected bool StartFlight()
	{
		if (mDisappearTransform == null)
		{
			return false;
		}
		iTween.MoveTo(gameObject, iTween.Hash("position", mDisappearTransform.position, "time", FLY_TIME, "easetype", iTween.EaseType.easeInBack));
		iTween.ScaleTo(gameObject, transform.localScale * 0.3f, FLY_TIME);
		return true;
	}

	// reports the end and goes away
	protected void Finish()
	{
		IsGiftEffectHide = true;
		if (mOnGiftFinished != null)
		{
			mOnGiftFinished();
		}
		Destroy(gameObject);
	}
}

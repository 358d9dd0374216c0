using UnityEngine;
using System.Collections;

/// <summary>
/// The reward shown when a room is completed (prefab "Ticket_Effect"): the ticket pops up, stays a
/// moment, flies to DisappearTransform (the Map or Gift button), then reports its end and goes away.
/// It plays by itself; a caller may also run Appear, which plays it only once.
/// </summary>
public class GameTicketEffect : MonoBehaviour
{
	private const float APPEAR_TIME = 0.4f;
	private const float SHOW_TIME = 1.0f;
	private const float FLY_TIME = 0.6f;

	// the ticket sprite; rooms swap it for the gift picture
	public GameObject mTicketGameObject;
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

	public IEnumerator Appear()
	{
		if (mIsPlaying)
		{
			yield break;
		}
		mIsPlaying = true;

		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.zero, "time", APPEAR_TIME, "easetype", iTween.EaseType.easeOutBack));
		yield return new WaitForSeconds(APPEAR_TIME + SHOW_TIME);

		if (mDisappearTransform != null)
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", mDisappearTransform.position, "time", FLY_TIME, "easetype", iTween.EaseType.easeInBack));
			iTween.ScaleTo(gameObject, transform.localScale * 0.3f, FLY_TIME);
			yield return new WaitForSeconds(FLY_TIME);
		}

		IsGiftEffectHide = true;
		if (mOnGiftFinished != null)
		{
			mOnGiftFinished();
		}
		Destroy(gameObject);
	}
}

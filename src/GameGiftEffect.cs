using UnityEngine;
using System.Collections;

/// <summary>
/// A gift box (the rooms' mGetGiftPrefab): it pops up, waits a moment or until StartGiftDisappear
/// (a tap, the back key, a new gift), then opens into its item, flies to DisappearTransform, hands
/// over the items set with setGiftData, reports its end and goes away. It plays by itself; a caller
/// may also run Appear, which plays it only once.
/// </summary>
public class GameGiftEffect : MonoBehaviour
{
	private const float APPEAR_TIME = 0.4f;
	private const float SHOW_TIME = 1.5f;
	private const float FLY_TIME = 0.6f;

	// optional finger hint, shown while the gift waits
	public GameObject mFingerTips;
	public System.Action mOnGiftFinished;

	private Transform mDisappearTransform;
	private UISprite mItemSprite;
	private GameItemId mItemId;
	private int mItemCount = 0;
	private bool mIsPlaying = false;
	private bool mIsDisappearing = false;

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
		// Park only waits for IsGiftEffectHide, so the gift starts itself.
		StartCoroutine(Appear());
	}

	// the gift holds pCount units of pItemId, shown with the item's sprite
	public void setGiftData(UISprite pSprite, GameItemId pItemId, int pCount)
	{
		mItemSprite = pSprite;
		mItemId = pItemId;
		mItemCount = pCount;
	}

	public IEnumerator Appear()
	{
		if (mIsPlaying)
		{
			yield break;
		}
		mIsPlaying = true;

		iTween.ScaleFrom(gameObject, iTween.Hash("scale", Vector3.zero, "time", APPEAR_TIME, "easetype", iTween.EaseType.easeOutBack));
		if (mFingerTips != null)
		{
			mFingerTips.SetActive(true);
		}
		yield return new WaitForSeconds(APPEAR_TIME + SHOW_TIME);

		yield return StartCoroutine(StartGiftDisappear());
	}

	public IEnumerator StartGiftDisappear()
	{
		if (mIsDisappearing)
		{
			yield break;
		}
		mIsDisappearing = true;

		if (mFingerTips != null)
		{
			mFingerTips.SetActive(false);
		}

		// the box opens into the item it holds
		UISprite giftSprite = GetComponentInChildren<UISprite>();
		if (mItemSprite != null && giftSprite != null)
		{
			giftSprite.atlas = mItemSprite.atlas;
			giftSprite.spriteName = mItemSprite.spriteName;
		}

		if (mDisappearTransform != null)
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", mDisappearTransform.position, "time", FLY_TIME, "easetype", iTween.EaseType.easeInBack));
			iTween.ScaleTo(gameObject, transform.localScale * 0.3f, FLY_TIME);
			yield return new WaitForSeconds(FLY_TIME);
		}

		if (mItemCount > 0)
		{
			GameData.SharedData.AddConsumeRemainingCount(mItemId, mItemCount);
		}

		IsGiftEffectHide = true;
		if (mOnGiftFinished != null)
		{
			mOnGiftFinished();
		}
		Destroy(gameObject);
	}
}

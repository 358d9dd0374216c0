using UnityEngine;
using System.Collections;

/// <summary>
/// A gift box (the rooms' mGetGiftPrefab): it pops up, waits a moment or until StartGiftDisappear
/// (a tap, the back key, a new gift), then opens into its item, flies to DisappearTransform, hands
/// over the items set with setGiftData, reports its end and goes away.
/// </summary>
public class GameGiftEffect : GameRewardEffectBase
{
	private const float SHOW_TIME = 1.5f;

	// optional finger hint, shown while the gift waits
	public GameObject mFingerTips;

	private UISprite mItemSprite;
	private GameItemId mItemId;
	private int mItemCount = 0;
	private bool mIsDisappearing = false;

	// the gift holds pCount units of pItemId, shown with the item's sprite
	public void setGiftData(UISprite pSprite, GameItemId pItemId, int pCount)
	{
		mItemSprite = pSprite;
		mItemId = pItemId;
		mItemCount = pCount;
	}

	public override IEnumerator Appear()
	{
		if (!PopUp())
		{
			yield break;
		}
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

		if (StartFlight())
		{
			yield return new WaitForSeconds(FLY_TIME);
		}

		if (mItemCount > 0)
		{
			GameData.SharedData.AddConsumeRemainingCount(mItemId, mItemCount);
		}
		Finish();
	}
}

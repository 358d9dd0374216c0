// Stand-in for the ad and analytics service the game reaches through TallenorAdRewardController: no ad
// (interstitial, rewarded video, app shelf) is ever ready or shown, no reward is given, and analytics events
// are written to the log.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TallenorAdRewardController
{
	#region "Private Members"
	private static TallenorAdRewardController mSharedController;
	private Dictionary<string, float> mTimedEventStartTimes = new Dictionary<string, float>();
	#endregion

	/// <summary>
	/// Set to false by the game while it waits for an interstitial; true again once the ad is closed.
	/// </summary>
	public bool mInterstitialEnd = true;

	public static TallenorAdRewardController SharedController
	{
		get
		{
			if (mSharedController == null)
			{
				mSharedController = new TallenorAdRewardController();
			}
			return mSharedController;
		}
	}

	public void InitAdReward()
	{
		Debug.Log("[Ads] initialised: no ads are served");
	}

	#region "Analytics"
	public void ActivitiesNumberCount(string pEventName, Dictionary<string, string> pParams)
	{
		List<string> pairs = new List<string>();
		if (pParams != null)
		{
			foreach (KeyValuePair<string, string> pair in pParams)
			{
				pairs.Add(pair.Key + "=" + pair.Value);
			}
		}
		Debug.Log("[Analytics] " + pEventName + " {" + string.Join(", ", pairs.ToArray()) + "}");
	}

	public void ActivitiesTimeCountNotWithPara(string pEventName)
	{
		this .mTimedEventStartTimes[pEventName] = Time.time;
		Debug.Log("[Analytics] timed event started: " + pEventName);
	}

	public void EndActivitiesTimeCountNotWithPara(string pEventName)
	{
		float startTime;
		if (!this .mTimedEventStartTimes.TryGetValue(pEventName, out startTime))
		{
			return;
		}
		this .mTimedEventStartTimes.Remove(pEventName);
		Debug.Log("[Analytics] timed event ended: " + pEventName + " after " + (Time.time - startTime) + " s");
	}
	#endregion

	#region "Ads"
	/// <summary>
	/// Whether a rewarded video is available: never.
	/// </summary>
	public bool IsAdReady()
	{
		return false;
	}

	/// <summary>
	/// Shows an interstitial at pLocation if one is loaded: none ever is, so false.
	/// </summary>
	public bool InterstitialShow(string pLocation)
	{
		Debug.Log("[Ads] no interstitial for " + pLocation);
		return false;
	}

	public bool AppShelfLocationIsReady(string pLocation)
	{
		return false;
	}

	public void AppShelfShow(string pLocation)
	{
		Debug.Log("[Ads] no app shelf for " + pLocation);
	}

	public bool IsAppShelfLocationSucceed
	{
		get { return false; }
	}

	/// <summary>
	/// Calls pOnResult exactly once: false, as no video is played and no reward given.
	/// </summary>
	public IEnumerator PlayRewardVideo(Action<bool> pOnResult)
	{
		yield return null;

		Debug.Log("[Ads] no rewarded video");
		if (pOnResult != null)
		{
			pOnResult(false);
		}
	}
	#endregion
}

// Stand-in for the embedded cross-promotion ad service (index download, ad display, taps): no ad is ever
// shown; the calls go to the log.
using UnityEngine;

namespace RenreRia.EmbeddedAdvertising
{
	public static class TallenorAdController
	{
		public static void InitAd(string pIndexUrl)
		{
			Debug.Log("[Ads] embedded ads not loaded from " + pIndexUrl);
		}

		public static void TouchAd()
		{
			Debug.Log("[Ads] embedded ad touched: no ad shown");
		}
	}
}

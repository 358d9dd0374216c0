// Stand-in for the device's native alert view: the alert prints its text to the log and, standing for the
// player, is dismissed with its cancel button on the next frame.
using System;
using System.Collections;
using UnityEngine;

namespace Device
{
	public static class NativeAlertView
	{
		/// <summary>
		/// Runs while the alert is shown; pOnDismissed gets the index of the button that closed it
		/// (0 = cancel button, 1 = other button).
		/// </summary>
		public static IEnumerator Show(string pTitle, string pMessage, string pCancelButton, string pOtherButton, Action<int> pOnDismissed)
		{
			Debug.Log("[Alert] " + pTitle + ": " + pMessage + " [" + pCancelButton
				+ (string.IsNullOrEmpty(pOtherButton) ? string.Empty : " | " + pOtherButton) + "]");

			yield return null;

			Debug.Log("[Alert] dismissed with [" + pCancelButton + "]");
			if (pOnDismissed != null)
			{
				pOnDismissed(0);
			}
		}
	}
}

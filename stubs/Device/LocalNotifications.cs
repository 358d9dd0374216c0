// Stand-in for the device's local notification service: nothing is delivered; requests go to the log.
using UnityEngine;

namespace Device
{
	public static class LocalNotifications
	{
		/// <summary>
		/// Asks the device to let the app post notifications.
		/// </summary>
		public static void Register()
		{
			Debug.Log("[Notifications] registered");
		}

		/// <summary>
		/// Cancels every scheduled notification and clears the delivered ones and the badge.
		/// </summary>
		public static void CancelAll()
		{
			Debug.Log("[Notifications] all cancelled");
		}
	}
}

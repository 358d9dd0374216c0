using UnityEngine;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// What differs from one device to another: its class, its id, and which asset variants suit
	/// it.
	/// </summary>
	public static class TallenorPlatformSpecialSettings
	{
		#region defines

		private const string UUID_KEY = "TallenorPlatformSpecialSettings_UUID";
		// High-end devices load the "_hd" variant of a resource when there is one.
		private const string HIGH_END_RESOURCE_SUFFIX = "_hd";
		private const int HIGH_END_SCREEN_SIZE = 1536;

		#endregion


		#region device

		public static bool IsLowEndDevice
		{
			get { return System.Environment.ProcessorCount < 2; }
		}

		public static bool IsHighEndDevice
		{
			get
			{
				return System.Environment.ProcessorCount >= 4
					&& Mathf.Max(Screen.width, Screen.height) >= HIGH_END_SCREEN_SIZE;
			}
		}

		/// <summary>
		/// The file extension of saved images.
		/// </summary>
		public static string DefaultImageFormat
		{
			get { return "png"; }
		}

		/// <summary>
		/// The device id. It is made once and kept in the player prefs, so it stays the same from
		/// run to run.
		/// </summary>
		public static string UUID
		{
			get
			{
				if (!PlayerPrefs.HasKey(UUID_KEY))
				{
					PlayerPrefs.SetString(UUID_KEY, System.Guid.NewGuid().ToString("N"));
					PlayerPrefs.Save();
				}
				return PlayerPrefs.GetString(UUID_KEY);
			}
		}

		#endregion


		#region resources

		public static T LoadResourceMatchDevice<T>(string pResName) where T : Object
		{
			T tResource = null;
			if (IsHighEndDevice)
			{
				tResource = Resources.Load(pResName + HIGH_END_RESOURCE_SUFFIX, typeof(T)) as T;
			}
			if (tResource == null)
			{
				tResource = Resources.Load(pResName, typeof(T)) as T;
			}
			return tResource;
		}

		#endregion
	}
}

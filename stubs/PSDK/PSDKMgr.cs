// Stand-in for the TabTale PSDK plug-in (the ad SDK): its manager, whose back-key handling handles nothing.
namespace TabTale.Plugins.PSDK
{
	public class PSDKMgr
	{
		static readonly PSDKMgr sInstance = new PSDKMgr ();

		public static PSDKMgr Instance
		{
			get{ return sInstance; }
		}

		/// <summary>
		/// No ad or SDK screen is ever open, so the back key is never consumed here.
		/// </summary>
		public bool OnBackPressed ()
		{
			return false;
		}
	}
}

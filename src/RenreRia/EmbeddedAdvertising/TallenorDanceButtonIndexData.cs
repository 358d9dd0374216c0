using Boomlagoon.JSON;

namespace RenreRia.EmbeddedAdvertising
{
	/// <summary>
	/// The dance button index read from the embedded ads' index.json.
	/// </summary>
	internal class TallenorDanceButtonIndexData
	{
		private JSONObject mIndex;

		private TallenorDanceButtonIndexData(JSONObject pIndex)
		{
			this .mIndex = pIndex;
		}

		/// <summary>
		/// Builds the index from a parsed object; null when there is none.
		/// </summary>
		public static TallenorDanceButtonIndexData ParseData(JSONObject pJson)
		{
			if (pJson == null)
			{
				return null;
			}
			return new TallenorDanceButtonIndexData(pJson);
		}
	}
}

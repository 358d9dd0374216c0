// Stand-in for the Boomlagoon JSON plug-in: JSONObject.Parse, parsing through Newtonsoft.Json.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Boomlagoon.JSON
{
	/// <summary>
	/// A parsed JSON object. The game only checks that its text parses (TallenorDanceDataManager) and hands the
	/// result on, so no value accessor is called yet.
	/// </summary>
	public class JSONObject
	{
		readonly JObject mRoot;

		JSONObject (JObject pRoot)
		{
			this .mRoot = pRoot;
		}

		/// <summary>
		/// Parses text whose root is an object; returns null when the text is empty, malformed or not an object.
		/// </summary>
		public static JSONObject Parse (string pText)
		{
			if (string.IsNullOrEmpty (pText))
			{
				return null;
			}
			try
			{
				using (JsonTextReader tReader = new JsonTextReader (new StringReader (pText)))
				{
					JObject tRoot = JToken.ReadFrom (tReader) as JObject;
					// Anything but white space after the root is malformed (Read throws on it).
					if (tRoot == null || tReader.Read ())
					{
						return null;
					}
					return new JSONObject (tRoot);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}
}

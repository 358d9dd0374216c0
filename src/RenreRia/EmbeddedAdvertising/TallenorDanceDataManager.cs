/*
 * Reads a JSON index, either over WWW or from a local file, and parses it into
 * TallenorDanceButtonIndexData. DownloadDanceData is a coroutine, so the caller has to run it with
 * StartCoroutine. The result is handed to the callback. A failed download, bad JSON or a failed
 * parse is logged as a warning and yields null.
 */
using UnityEngine;
using System.Collections;
using System;
using Boomlagoon.JSON;
using System.IO;

namespace RenreRia.EmbeddedAdvertising
{
	internal class TallenorDanceDataManager
	{
		public TallenorDanceDataManager()
		{
		}
		
		#region "public functions"
		public IEnumerator DownloadDanceData(string pUrl, System.Action<TallenorDanceButtonIndexData> pEndAction)
		{
			Debug.LogWarning("pUrl is: " + pUrl);
			TallenorDanceButtonIndexData indexData = null;
			if (pUrl.Contains("jar:file") || pUrl.Contains("://"))
			{
			    using (WWW www = new WWW(pUrl))
			    {
			        yield return www;
			        if (!string.IsNullOrEmpty(www.error))
			        {
			            Debug.LogWarning(this.GetType() + "->DownloadIndexData: www error [" + www.error + "]");
			        }
			        else
			        {
						JSONObject jo = JSONObject.Parse(www.text);
						if (jo == null)
						{
							Debug.LogWarning(www.text);
							Debug.LogWarning(this.GetType() + "->DownloadIndexData: json parse failed.");
						}
						else
						{
							indexData = TallenorDanceButtonIndexData.ParseData(jo);
							if (indexData == null)
							{
			            		Debug.LogWarning(this.GetType() + "->DownloadIndexData: index data parse failed.");
							}
						}
			        }
			    }
			} 
			else if (File.Exists(pUrl)) 
			{
				// A path that is neither a URL nor an existing file skips both branches, so
				// indexData stays null.
				string danceConfig = File.ReadAllText(pUrl);
				JSONObject jo = JSONObject.Parse(danceConfig);
				if (jo == null)
				{
					Debug.LogWarning(danceConfig);
					Debug.LogWarning(this.GetType() + "->DownloadIndexData: json parse failed.");
				}
				else
				{
					indexData = TallenorDanceButtonIndexData.ParseData(jo);
					if (indexData == null)
					{
	            		Debug.LogWarning(this.GetType() + "->DownloadIndexData: index data parse failed.");
					}
				}
			}
			
			// The callback runs on every outcome, including failures, so a receiver has to handle
			// a null argument.
			if (pEndAction != null)
			{
				pEndAction(indexData);
			}
		}
		#endregion
	}
}

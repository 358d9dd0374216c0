// Stand-in for the Unity engine: Resources (what the host registered; a blank asset for other missing ones).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object> ();
		static readonly Dictionary<string, Object> sPlaceholders = new Dictionary<string, Object> ();

		/// <summary>The asset registered under pPath, or null.</summary>
		public static Object Load (string pPath)
		{
			Object asset;
			return sAssets.TryGetValue (pPath, out asset) && asset ? asset : null;
		}

		/// <summary>
		/// The registered asset if it is a pType; otherwise a blank asset of pType (the same one for the same
		/// path) when pType is an asset kind (texture, clip, material...), and null for a GameObject or component.
		/// </summary>
		public static Object Load (string pPath, Type pType)
		{
			Object asset = Load (pPath);
			if (asset != null && pType.IsInstanceOfType (asset))
				return asset;
			if (pType == typeof(GameObject) || typeof(Component).IsAssignableFrom (pType) || pType.IsAbstract || !typeof(Object).IsAssignableFrom (pType))
				return null;
			string key = pType.FullName + ":" + pPath;
			if (!sPlaceholders.TryGetValue (key, out asset) || !asset) {
				try {
					asset = (Object)Activator.CreateInstance (pType, true);
				} catch (MissingMethodException) {
					return null;
				}
				int slash = pPath.LastIndexOf ('/');
				asset.name = slash < 0 ? pPath : pPath.Substring (slash + 1);
				sPlaceholders [key] = asset;
			}
			return asset;
		}

		/// <summary>A blank asset is let go; the next Load makes a new one.</summary>
		public static void UnloadAsset (Object pAsset)
		{
			foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>> (sPlaceholders))
				if (ReferenceEquals (pair.Value, pAsset))
					sPlaceholders.Remove (pair.Key);
		}

		/// <summary>Lets the blank assets go (the next Load makes new ones); done at once.</summary>
		public static AsyncOperation UnloadUnusedAssets ()
		{
			sPlaceholders.Clear ();
			return new AsyncOperation ();
		}

		internal static void Register (string pName, Object pAsset)
		{
			sAssets [pName] = pAsset;
		}

		internal static void Clear ()
		{
			sAssets.Clear ();
			sPlaceholders.Clear ();
		}
	}
}

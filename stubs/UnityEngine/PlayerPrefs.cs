// Stand-in for the Unity engine: PlayerPrefs, kept in a file (UNITY_PLAYERPREFS_PATH, or ./playerprefs.txt)
// that every change writes through, so records survive a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static Dictionary<string, object> sValues;

		static Dictionary<string, object> Values {
			get {
				if (sValues == null)
					Reload ();
				return sValues;
			}
		}

		static string FilePath {
			get {
				string path = Environment.GetEnvironmentVariable ("UNITY_PLAYERPREFS_PATH");
				return string.IsNullOrEmpty (path) ? Path.Combine (Environment.CurrentDirectory, "playerprefs.txt") : path;
			}
		}

		#region Get
		public static bool HasKey (string pKey)
		{
			return Values.ContainsKey (pKey);
		}

		public static int GetInt (string pKey)
		{
			return GetInt (pKey, 0);
		}

		public static int GetInt (string pKey, int pDefault)
		{
			object value;
			return Values.TryGetValue (pKey, out value) && value is int ? (int)value : pDefault;
		}

		public static float GetFloat (string pKey)
		{
			object value;
			return Values.TryGetValue (pKey, out value) && value is float ? (float)value : 0f;
		}

		public static string GetString (string pKey)
		{
			object value;
			return Values.TryGetValue (pKey, out value) && value is string ? (string)value : string.Empty;
		}
		#endregion

		#region Set
		public static void SetInt (string pKey, int pValue)
		{
			Set (pKey, pValue);
		}

		public static void SetFloat (string pKey, float pValue)
		{
			Set (pKey, pValue);
		}

		public static void SetString (string pKey, string pValue)
		{
			Set (pKey, pValue ?? string.Empty);
		}

		static void Set (string pKey, object pValue)
		{
			Values [pKey] = pValue;
			Save ();
		}

		/// <summary>One line a key: type letter, key and value, tab-separated, escaped.</summary>
		public static void Save ()
		{
			StringBuilder text = new StringBuilder ();
			foreach (KeyValuePair<string, object> pair in Values) {
				string type = pair.Value is int ? "i" : (pair.Value is float ? "f" : "s");
				string value = pair.Value is float ? ((float)pair.Value).ToString ("R", CultureInfo.InvariantCulture) : Convert.ToString (pair.Value, CultureInfo.InvariantCulture);
				text.Append (type).Append ('\t').Append (Escape (pair.Key)).Append ('\t').Append (Escape (value)).Append ('\n');
			}
			string path = FilePath;
			string dir = Path.GetDirectoryName (Path.GetFullPath (path));
			Directory.CreateDirectory (dir);
			File.WriteAllText (path, text.ToString ());
		}
		#endregion

		#region File
		/// <summary>Reads the values back from the file (EngineLoop.Reset does it).</summary>
		internal static void Reload ()
		{
			sValues = new Dictionary<string, object> ();
			string path = FilePath;
			if (!File.Exists (path))
				return;
			foreach (string line in File.ReadAllLines (path)) {
				string[] parts = line.Split ('\t');
				if (parts.Length != 3)
					continue;
				string key = Unescape (parts [1]), value = Unescape (parts [2]);
				if (parts [0] == "i")
					sValues [key] = int.Parse (value, CultureInfo.InvariantCulture);
				else if (parts [0] == "f")
					sValues [key] = float.Parse (value, CultureInfo.InvariantCulture);
				else
					sValues [key] = value;
			}
		}

		static string Escape (string pText)
		{
			return pText.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n").Replace ("\r", "\\r");
		}

		static string Unescape (string pText)
		{
			StringBuilder result = new StringBuilder ();
			for (int i = 0; i < pText.Length; i++) {
				char c = pText [i];
				if (c == '\\' && i + 1 < pText.Length) {
					char next = pText [++i];
					result.Append (next == 't' ? '\t' : next == 'n' ? '\n' : next == 'r' ? '\r' : next);
				} else
					result.Append (c);
			}
			return result.ToString ();
		}
		#endregion
	}
}

// Stand-in for the Unity engine: Application, Screen, Debug (to standard output) and GUI.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
	}

	public sealed class Application
	{
		/// <summary>The device the game believes it runs on.</summary>
		internal static RuntimePlatform sPlatform = RuntimePlatform.Android;
		static string sLoadedLevel = string.Empty;

		public static RuntimePlatform platform { get { return sPlatform; } }

		/// <summary>Levels load at once here, so never true.</summary>
		public static bool isLoadingLevel { get { return false; } }

		public static string temporaryCachePath { get { return TempDir ("cache"); } }
		public static string dataPath { get { return TempDir ("data"); } }

		static string TempDir (string pName)
		{
			string path = Path.Combine (Path.Combine (Path.GetTempPath (), "unity-standin"), pName);
			Directory.CreateDirectory (path);
			return path;
		}

		/// <summary>There are no scene files: the request is logged and noted.</summary>
		public static void LoadLevel (string pName)
		{
			sLoadedLevel = pName;
			Console.WriteLine ("[Application] LoadLevel " + pName);
		}

		public static void OpenURL (string pUrl)
		{
			Console.WriteLine ("[Application] OpenURL " + pUrl);
		}

		/// <summary>Tells the host to stop (EngineLoop.QuitRequested).</summary>
		public static void Quit ()
		{
			Console.WriteLine ("[Application] Quit");
			EngineLoop.QuitRequested = true;
		}

		internal static void Clear ()
		{
			sPlatform = RuntimePlatform.Android;
			sLoadedLevel = string.Empty;
		}
	}

	public sealed class Screen
	{
		internal static int sWidth = 1024;
		internal static int sHeight = 768;

		public static int width { get { return sWidth; } }
		public static int height { get { return sHeight; } }
	}

	public sealed class Debug
	{
		public static void Log (object pMessage)
		{
			Console.WriteLine ("[Log] " + pMessage);
		}

		public static void LogWarning (object pMessage)
		{
			Console.WriteLine ("[Warning] " + pMessage);
		}

		public static void LogError (object pMessage)
		{
			Console.WriteLine ("[Error] " + pMessage);
		}

		public static void LogException (Exception pException)
		{
			Console.WriteLine ("[Exception] " + pException);
		}

		/// <summary>Nothing is drawn.</summary>
		public static void DrawLine (Vector3 pStart, Vector3 pEnd)
		{
		}

		public static void DrawLine (Vector3 pStart, Vector3 pEnd, Color pColor)
		{
		}
	}

	public class GUI
	{
		/// <summary>Nothing is drawn.</summary>
		public static void Label (Rect pPosition, string pText)
		{
		}
	}
}

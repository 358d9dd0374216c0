// Stand-in for the Unity engine: yield instructions (Coroutine, WaitForSeconds, WaitForEndOfFrame) and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float mSeconds;

		public WaitForSeconds (float pSeconds)
		{
			mSeconds = pSeconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>An operation that here always finishes at once; yielding it waits a frame.</summary>
	public sealed class AsyncOperation : YieldInstruction
	{
		internal AsyncOperation ()
		{
		}
	}

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal enum WaitKind { Frame, Seconds, EndOfFrame, Child }

		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal string mName;
		internal bool mDone;
		internal WaitKind mWait;
		internal int mReadyFrame;
		internal float mResumeTime;
		internal readonly List<Coroutine> mWaiters = new List<Coroutine> ();

		internal Coroutine ()
		{
		}
	}

	/// <summary>
	/// A download: a local file (a path or file:// URL) is read at once; there is no network, so any other URL
	/// ends with an error.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		string mText;
		string mError;

		public WWW (string pUrl)
		{
			string path = pUrl ?? string.Empty;
			if (path.StartsWith ("file://", StringComparison.OrdinalIgnoreCase))
				path = Uri.UnescapeDataString (path.Substring ("file://".Length));
			bool local = path.Length > 0 && path.IndexOf ("://", StringComparison.Ordinal) < 0;
			if (!local) {
				mError = "Couldn't resolve host name: no network";
				mText = string.Empty;
				return;
			}
			try {
				mText = File.ReadAllText (path);
			} catch (Exception e) {
				mError = "Couldn't open file " + path + ": " + e.Message;
				mText = string.Empty;
			}
		}

		public string error { get { return mError; } }
		public string text { get { return mText; } }

		public void Dispose ()
		{
		}
	}
}

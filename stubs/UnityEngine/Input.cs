// Stand-in for the Unity engine: Input (keys, mouse and touches that the host feeds through EngineLoop).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public struct Touch
	{
		readonly int mFingerId;
		readonly Vector2 mPosition;
		readonly Vector2 mDeltaPosition;
		readonly TouchPhase mPhase;

		public Touch (int pFingerId, Vector2 pPosition, TouchPhase pPhase) : this (pFingerId, pPosition, pPhase, Vector2.zero)
		{
		}

		public Touch (int pFingerId, Vector2 pPosition, TouchPhase pPhase, Vector2 pDeltaPosition)
		{
			mFingerId = pFingerId;
			mPosition = pPosition;
			mPhase = pPhase;
			mDeltaPosition = pDeltaPosition;
		}

		public int fingerId { get { return mFingerId; } }
		public Vector2 position { get { return mPosition; } }
		public Vector2 deltaPosition { get { return mDeltaPosition; } }
		public TouchPhase phase { get { return mPhase; } }
	}

	public sealed class Input
	{
		#region State
		static readonly HashSet<KeyCode> sFedKeys = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode> ();
		static Vector3 sFedMouse;
		static Vector3 sMouse;
		static bool sFedDown, sFedUp;
		static bool sDown, sUp, sHeld;
		static Touch[] sTouches = new Touch[0];
		#endregion

		#region Keys
		public static bool GetKeyDown (KeyCode pKey)
		{
			return sKeys.Contains (pKey);
		}

		/// <summary>Unity's key names: "a", "f1", "escape", "space", "return", "backspace".</summary>
		public static bool GetKeyDown (string pName)
		{
			KeyCode key;
			if (!Enum.TryParse (pName.Replace (" ", string.Empty), true, out key))
				throw new ArgumentException ("Input Key named: " + pName + " is unknown");
			return GetKeyDown (key);
		}

		public static bool GetKey (KeyCode pKey)
		{
			// GetKey is the same test as GetKeyDown here, true only in the frame the key was fed;
			// Unity keeps GetKey true for every frame the key is held.
			return sKeys.Contains (pKey);
		}
		#endregion

		#region Mouse
		public static Vector3 mousePosition { get { return sMouse; } }

		public static bool GetMouseButtonDown (int pButton)
		{
			// Only button 0 is tracked, so buttons 1 and 2 always read false here, unlike Unity,
			// which reports the right and middle buttons too.
			return pButton == 0 && sDown;
		}

		public static bool GetMouseButtonUp (int pButton)
		{
			return pButton == 0 && sUp;
		}

		public static bool GetMouseButton (int pButton)
		{
			return pButton == 0 && sHeld;
		}
		#endregion

		#region Touches
		public static int touchCount { get { return sTouches.Length; } }

		public static Touch GetTouch (int pIndex)
		{
			return sTouches [pIndex];
		}

		public static Touch[] touches { get { return (Touch[])sTouches.Clone (); } }
		#endregion

		#region Feeding (EngineLoop)
		internal static void FeedKey (KeyCode pKey)
		{
			sFedKeys.Add (pKey);
		}

		internal static void FeedMouse (Vector3 pPosition, bool pDown, bool pUp)
		{
			sFedMouse = pPosition;
			sFedDown |= pDown;
			sFedUp |= pUp;
		}

		internal static void FeedTouches (Touch[] pTouches)
		{
			sTouches = pTouches != null ? (Touch[])pTouches.Clone () : new Touch[0];
		}

		internal static void BeginFrame ()
		{
			sKeys.Clear ();
			sKeys.UnionWith (sFedKeys);
			sFedKeys.Clear ();
			sMouse = sFedMouse;
			sDown = sFedDown;
			sUp = sFedUp;
			sHeld = (sHeld || sDown) && !sUp;
			if (sDown && sUp)
				sHeld = true;
			sFedDown = sFedUp = false;
		}

		internal static void EndFrame ()
		{
			if (sDown && sUp)
				sHeld = false;
		}

		internal static void Clear ()
		{
			sFedKeys.Clear ();
			sKeys.Clear ();
			sFedMouse = sMouse = Vector3.zero;
			sFedDown = sFedUp = sDown = sUp = sHeld = false;
			sTouches = new Touch[0];
		}
		#endregion
	}
}

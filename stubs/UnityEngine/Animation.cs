// Stand-in for the Unity engine: legacy Animation, AnimationState, AnimationClip, WrapMode and Animator
// (state advanced with the loop; nothing is posed).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	public class TrackedReference
	{
	}

	/// <summary>A clip; a blank one (new, or a missing asset) lasts one second.</summary>
	public sealed class AnimationClip : Object
	{
		float mLength = 1f;
		WrapMode mWrapMode = WrapMode.Default;

		public AnimationClip ()
		{
		}

		public float length { get { return mLength; } }

		public WrapMode wrapMode {
			get { return mWrapMode; }
			set { mWrapMode = value; }
		}
	}

	public sealed class AnimationState : TrackedReference
	{
		internal readonly Animation mAnimation;
		internal readonly AnimationClip mClip;
		internal readonly string mName;
		internal WrapMode mWrapMode;
		internal bool mEnabled;
		float mSpeed = 1f;
		float mTime;

		internal AnimationState (Animation pAnimation, AnimationClip pClip, string pName)
		{
			mAnimation = pAnimation;
			mClip = pClip;
			mName = pName;
			mWrapMode = pClip.wrapMode;
		}

		public string name { get { return mName; } }
		public AnimationClip clip { get { return mClip; } }
		public float length { get { return mClip.length; } }
		public bool enabled { get { return mEnabled; } }

		public float speed {
			get { return mSpeed; }
			set { mSpeed = value; }
		}

		public float time {
			get { return mTime; }
			set { mTime = value; }
		}

		/// <summary>The clip's own mode, or else the Animation's.</summary>
		public WrapMode wrapMode {
			get { return mWrapMode != WrapMode.Default ? mWrapMode : mAnimation.wrapMode; }
			set { mWrapMode = value; }
		}

		internal void Advance (float pDeltaTime)
		{
			mTime += pDeltaTime * mSpeed;
			float length = Math.Max (mClip.length, 1e-4f);
			switch (wrapMode) {
			case WrapMode.Loop:
			// PingPong wraps back to 0 here exactly as Loop does, so a clip of length 1 at time
			// 1.2 shows time 0.2; Unity instead plays a PingPong clip backwards from its end to
			// its start.
			case WrapMode.PingPong:
				mTime = ((mTime % length) + length) % length;
				break;
			case WrapMode.ClampForever:
				mTime = Mathf.Clamp (mTime, 0f, length);
				break;
			default:
				if (mTime >= length || mTime < 0f) {
					mEnabled = false;
					mTime = 0f;
				}
				break;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		#region Fields
		[SerializeField] List<AnimationClip> mClips = new List<AnimationClip> ();
		[SerializeField] List<string> mClipNames = new List<string> ();
		[SerializeField] bool mPlayAutomatically = true;
		[SerializeField] WrapMode mWrapMode = WrapMode.Default;
		List<AnimationState> mStates;
		#endregion

		#region Properties
		public bool playAutomatically {
			get { return mPlayAutomatically; }
			set { mPlayAutomatically = value; }
		}

		public WrapMode wrapMode {
			get { return mWrapMode; }
			set { mWrapMode = value; }
		}

		public bool isPlaying {
			get {
				foreach (AnimationState state in States)
					if (state.mEnabled)
						return true;
				return false;
			}
		}

		public AnimationState this [string pName] {
			get { return Find (pName); }
		}

		List<AnimationState> States {
			get {
				if (mStates == null) {
					mStates = new List<AnimationState> ();
					for (int i = 0; i < mClips.Count; i++)
						mStates.Add (new AnimationState (this, mClips [i], mClipNames [i]));
				}
				return mStates;
			}
		}

		AnimationState Find (string pName)
		{
			foreach (AnimationState state in States)
				if (state.mName == pName)
					return state;
			return null;
		}
		#endregion

		#region Clips
		/// <summary>Gives the component a clip under pName (how a host equips a model).</summary>
		public void AddClip (AnimationClip pClip, string pNewName)
		{
			AnimationState old = Find (pNewName);
			if (old != null) {
				int index = mClipNames.IndexOf (pNewName);
				mClips [index] = pClip;
				States [States.IndexOf (old)] = new AnimationState (this, pClip, pNewName);
				return;
			}
			mClips.Add (pClip);
			mClipNames.Add (pNewName);
			States.Add (new AnimationState (this, pClip, pNewName));
		}

		public AnimationClip GetClip (string pName)
		{
			AnimationState state = Find (pName);
			return state != null ? state.mClip : null;
		}

		public int GetClipCount ()
		{
			return States.Count;
		}

		public IEnumerator GetEnumerator ()
		{
			return States.ToArray ().GetEnumerator ();
		}
		#endregion

		#region Playing
		/// <summary>The first clip.</summary>
		public bool Play ()
		{
			return States.Count > 0 && Play (States [0].mName);
		}

		/// <summary>From the start, stopping the others; false when there is no such clip.</summary>
		public bool Play (string pName)
		{
			AnimationState target = Find (pName);
			if (target == null) {
				Debug.LogWarning ("The animation state " + pName + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState state in States)
				if (state != target)
					state.mEnabled = false;
			target.mEnabled = true;
			target.time = 0f;
			return true;
		}

		/// <summary>Switches to pName (nothing blends); a clip already playing goes on.</summary>
		public void CrossFade (string pName)
		{
			CrossFade (pName, 0.3f);
		}

		public void CrossFade (string pName, float pFadeLength)
		{
			AnimationState target = Find (pName);
			if (target == null) {
				Debug.LogWarning ("The animation state " + pName + " could not be played because it couldn't be found!");
				return;
			}
			bool playing = target.mEnabled;
			foreach (AnimationState state in States)
				state.mEnabled = false;
			target.mEnabled = true;
			if (!playing)
				target.time = 0f;
		}

		public bool IsPlaying (string pName)
		{
			AnimationState state = Find (pName);
			return state != null && state.mEnabled;
		}

		public void Stop ()
		{
			foreach (AnimationState state in States) {
				state.mEnabled = false;
				state.time = 0f;
			}
		}

		public void Stop (string pName)
		{
			AnimationState state = Find (pName);
			if (state != null) {
				state.mEnabled = false;
				state.time = 0f;
			}
		}

		internal override void EngineEnable ()
		{
			if (mPlayAutomatically && !isPlaying)
				Play ();
		}

		internal override void EngineUpdate (float pDeltaTime)
		{
			foreach (AnimationState state in States.ToArray ())
				if (state.mEnabled)
					state.Advance (pDeltaTime);
		}

		internal override void OnCloned (Component pSource)
		{
			mStates = null;
		}
		#endregion
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> mBools = new Dictionary<string, bool> ();

		public bool GetBool (string pName)
		{
			bool value;
			return mBools.TryGetValue (pName, out value) && value;
		}

		/// <summary>
		/// Any name is stored, and GetBool later returns it; Unity's Animator keeps only the
		/// parameters defined in its controller and logs a warning for any other name.
		/// </summary>
		public void SetBool (string pName, bool pValue)
		{
			mBools [pName] = pValue;
		}
	}
}

// Stand-in for the Unity engine: AudioClip, AudioSource (play state advanced with the loop, no sound) and
// Microphone (records silence).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's audio classes without making sound: AudioClip keeps its samples in a float
	/// array made on first access, AudioSource advances its time in EngineUpdate once per frame,
	/// and Microphone creates a silent clip whose position follows a stopwatch.
	/// </summary>
	public sealed class AudioClip : Object
	{
		int mSamples = 44100;
		int mChannels = 1;
		int mFrequency = 44100;
		float[] mData;

		/// <summary>A blank clip: one second of silence.</summary>
		public AudioClip ()
		{
		}

		public float length { get { return (float)mSamples / mFrequency; } }
		public int samples { get { return mSamples; } }

		public static AudioClip Create (string pName, int pLengthSamples, int pChannels, int pFrequency, bool p3D, bool pStream)
		{
			AudioClip clip = new AudioClip ();
			clip.name = pName;
			clip.mSamples = Math.Max (1, pLengthSamples);
			clip.mChannels = Math.Max (1, pChannels);
			clip.mFrequency = Math.Max (1, pFrequency);
			return clip;
		}

		float[] Data {
			get {
				if (mData == null)
					mData = new float[mSamples * mChannels];
				return mData;
			}
		}

		/// <summary>Fills pData with the samples from pOffsetSamples on, wrapping round.</summary>
		public bool GetData (float[] pData, int pOffsetSamples)
		{
			float[] data = Data;
			for (int i = 0; i < pData.Length; i++)
				pData [i] = data [(pOffsetSamples * mChannels + i) % data.Length];
			return true;
		}

		public bool SetData (float[] pData, int pOffsetSamples)
		{
			float[] data = Data;
			for (int i = 0; i < pData.Length; i++)
				data [(pOffsetSamples * mChannels + i) % data.Length] = pData [i];
			return true;
		}

		internal override Object CloneAsset ()
		{
			AudioClip copy = (AudioClip)base.CloneAsset ();
			copy.mData = mData != null ? (float[])mData.Clone () : null;
			return copy;
		}
	}

	public class AudioSource : Behaviour
	{
		#region Fields
		[SerializeField] AudioClip mClip;
		[SerializeField] bool mLoop;
		[SerializeField] bool mMute;
		[SerializeField] float mPitch = 1f;
		[SerializeField] float mVolume = 1f;
		[SerializeField] bool mPlayOnAwake = true;
		bool mPlaying;
		float mTime;
		#endregion

		#region Properties
		public AudioClip clip {
			get { return mClip; }
			set { mClip = value; }
		}

		public bool loop {
			get { return mLoop; }
			set { mLoop = value; }
		}

		public bool mute {
			get { return mMute; }
			set { mMute = value; }
		}

		public float pitch {
			get { return mPitch; }
			set { mPitch = value; }
		}

		public float volume {
			get { return mVolume; }
			set { mVolume = Mathf.Clamp01 (value); }
		}

		public bool playOnAwake {
			get { return mPlayOnAwake; }
			set { mPlayOnAwake = value; }
		}

		public bool isPlaying { get { return mPlaying; } }

		public float time {
			get { return mTime; }
			set { mTime = value; }
		}
		#endregion

		#region Control
		public void Play ()
		{
			if (mClip == null)
				return;
			if (!mPlaying)
				mTime = mTime > 0f && mTime < mClip.length ? mTime : 0f;
			mPlaying = true;
		}

		public void Pause ()
		{
			mPlaying = false;
		}

		public void Stop ()
		{
			mPlaying = false;
			mTime = 0f;
		}

		internal override void EngineEnable ()
		{
			if (mPlayOnAwake && !mPlaying)
				Play ();
		}

		internal override void EngineUpdate (float pDeltaTime)
		{
			if (!mPlaying)
				return;
			if (mClip == null) {
				Stop ();
				return;
			}
			mTime += pDeltaTime * Math.Abs (mPitch);
			if (mTime < mClip.length)
				return;
			if (mLoop)
				mTime %= mClip.length;
			else
				Stop ();
		}
		#endregion
	}

	public sealed class Microphone
	{
		static AudioClip sClip;
		static readonly System.Diagnostics.Stopwatch sRecording = new System.Diagnostics.Stopwatch ();
		static bool sLoop;

		/// <summary>Records silence into a new clip of pLengthSec seconds, in real time as a device does.</summary>
		public static AudioClip Start (string pDeviceName, bool pLoop, int pLengthSec, int pFrequency)
		{
			// The device name is ignored here, whereas Unity records from the named device, or
			// from the default one when the name is null.
			sClip = AudioClip.Create ("Microphone", Math.Max (1, pLengthSec) * pFrequency, 1, pFrequency, false, false);
			sRecording.Reset ();
			sRecording.Start ();
			sLoop = pLoop;
			return sClip;
		}

		/// <summary>The sample the recording has reached (0 when not recording).</summary>
		public static int GetPosition (string pDeviceName)
		{
			if (sClip == null)
				return 0;
			int position = (int)(sRecording.Elapsed.TotalSeconds * sClip.samples / sClip.length);
			return sLoop ? position % sClip.samples : Math.Min (position, sClip.samples);
		}

		public static void End (string pDeviceName)
		{
			sClip = null;
		}
	}
}

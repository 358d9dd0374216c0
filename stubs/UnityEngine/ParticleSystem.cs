// Stand-in for the Unity engine: ParticleSystem (play state and a particle buffer; nothing is emitted or drawn).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Play time is the only thing advanced here. Unity emits and ages particles, but this buffer
	/// holds just what SetParticles copied. A one-shot system drops that buffer the moment its
	/// duration ends.
	/// </summary>
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			Color32 mColor;

			public Color32 color {
				get { return mColor; }
				set { mColor = value; }
			}
		}

		#region Fields
		[SerializeField] bool mLoop = true;
		[SerializeField] bool mPlayOnAwake = true;
		[SerializeField] float mDuration = 5f;
		bool mPlaying;
		float mTime;
		Particle[] mParticles = new Particle[0];
		#endregion

		public bool loop {
			get { return mLoop; }
			set { mLoop = value; }
		}

		public bool isPlaying { get { return mPlaying; } }

		/// <summary>Only what SetParticles put in; a stand-in emits nothing.</summary>
		public int particleCount { get { return mParticles.Length; } }

		public void Play ()
		{
			if (!mPlaying)
				mTime = 0f;
			mPlaying = true;
		}

		public void Stop ()
		{
			mPlaying = false;
		}

		public bool IsAlive ()
		{
			return mPlaying || mParticles.Length > 0;
		}

		public int GetParticles (Particle[] pParticles)
		{
			int count = Math.Min (pParticles.Length, mParticles.Length);
			Array.Copy (mParticles, pParticles, count);
			return count;
		}

		public void SetParticles (Particle[] pParticles, int pSize)
		{
			mParticles = new Particle[Math.Max (0, Math.Min (pSize, pParticles.Length))];
			Array.Copy (pParticles, mParticles, mParticles.Length);
		}

		internal override void EngineAwake ()
		{
			if (mPlayOnAwake)
				Play ();
		}

		/// <summary>A one-shot system stops after its duration.</summary>
		internal override void EngineUpdate (float pDeltaTime)
		{
			if (!mPlaying)
				return;
			mTime += pDeltaTime;
			if (!mLoop && mTime >= mDuration) {
				mPlaying = false;
				mParticles = new Particle[0];
			}
		}
	}
}

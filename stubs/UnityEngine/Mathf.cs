// Stand-in for the Unity engine: Mathf and Random (the math helpers the game calls).
using System;

namespace UnityEngine
{
	public struct Mathf
	{
		#region Constants
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		#endregion

		#region Functions
		public static float Abs (float pValue) { return Math.Abs (pValue); }
		public static int Abs (int pValue) { return Math.Abs (pValue); }
		public static int CeilToInt (float pValue) { return (int)Math.Ceiling (pValue); }
		public static float Sqrt (float pValue) { return (float)Math.Sqrt (pValue); }
		public static float Pow (float pValue, float pPower) { return (float)Math.Pow (pValue, pPower); }

		public static float Clamp (float pValue, float pMin, float pMax)
		{
			return pValue < pMin ? pMin : (pValue > pMax ? pMax : pValue);
		}

		public static int Clamp (int pValue, int pMin, int pMax)
		{
			return pValue < pMin ? pMin : (pValue > pMax ? pMax : pValue);
		}

		public static float Clamp01 (float pValue)
		{
			return Clamp (pValue, 0f, 1f);
		}

		public static float Lerp (float pFrom, float pTo, float pT)
		{
			return pFrom + (pTo - pFrom) * Clamp01 (pT);
		}

		public static float Max (params float[] pValues)
		{
			if (pValues.Length == 0)
				return 0f;
			float max = pValues [0];
			for (int i = 1; i < pValues.Length; i++)
				if (pValues [i] > max)
					max = pValues [i];
			return max;
		}

		public static int Min (int pA, int pB) { return pA < pB ? pA : pB; }

		public static float Min (params float[] pValues)
		{
			if (pValues.Length == 0)
				return 0f;
			float min = pValues [0];
			for (int i = 1; i < pValues.Length; i++)
				if (pValues [i] < min)
					min = pValues [i];
			return min;
		}
		#endregion
	}

	/// <summary>Seedable random numbers; EngineLoop.Reset reseeds them so runs repeat.</summary>
	public sealed class Random
	{
		/// <summary>
		/// Seeded with 0, so every run gives the same numbers until seed is set; Unity seeds its
		/// generator from an arbitrary value when the application starts.
		/// </summary>
		static System.Random mRandom = new System.Random (0);

		public static int seed {
			set { mRandom = new System.Random (value); }
		}

		/// <summary>An int in [pMin, pMax) (pMin when the range is empty).</summary>
		public static int Range (int pMin, int pMax)
		{
			if (pMax <= pMin)
				return pMin;
			return mRandom.Next (pMin, pMax);
		}

		/// <summary>A float in [pMin, pMax], both ends included.</summary>
		public static float Range (float pMin, float pMax)
		{
			double t = mRandom.Next (0, 1000001) / 1000000.0;
			return (float)(pMin + (pMax - pMin) * t);
		}
	}
}

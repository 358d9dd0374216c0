// Stand-in for the Unity engine: Color and Color32.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Color holds float channels that == compares within 1e-5. Color32 holds byte channels and
	/// converts to Color by dividing by 255, and back by rounding and clamping.
	/// </summary>
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float pR, float pG, float pB, float pA) { r = pR; g = pG; b = pB; a = pA; }
		public Color (float pR, float pG, float pB) : this (pR, pG, pB, 1f) { }

		#region Constants
		public static Color white { get { return new Color (1f, 1f, 1f, 1f); } }
		public static Color clear { get { return new Color (0f, 0f, 0f, 0f); } }
		public static Color red { get { return new Color (1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color (0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color (0f, 0f, 1f, 1f); } }
		public static Color yellow { get { return new Color (1f, 0.92156863f, 0.015686275f, 1f); } }
		#endregion

		public static bool operator == (Color pA, Color pB)
		{
			return Math.Abs (pA.r - pB.r) < 1e-5f && Math.Abs (pA.g - pB.g) < 1e-5f && Math.Abs (pA.b - pB.b) < 1e-5f && Math.Abs (pA.a - pB.a) < 1e-5f;
		}

		public static bool operator != (Color pA, Color pB) { return !(pA == pB); }

		public override bool Equals (object pOther)
		{
			return pOther is Color && r.Equals (((Color)pOther).r) && g.Equals (((Color)pOther).g) && b.Equals (((Color)pOther).b) && a.Equals (((Color)pOther).a);
		}

		public override int GetHashCode () { return r.GetHashCode () ^ (g.GetHashCode () << 2) ^ (b.GetHashCode () >> 2) ^ a.GetHashCode (); }
		public override string ToString () { return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	public struct Color32
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32 (byte pR, byte pG, byte pB, byte pA) { r = pR; g = pG; b = pB; a = pA; }

		public static implicit operator Color (Color32 pColor)
		{
			return new Color (pColor.r / 255f, pColor.g / 255f, pColor.b / 255f, pColor.a / 255f);
		}

		public static implicit operator Color32 (Color pColor)
		{
			return new Color32 (ToByte (pColor.r), ToByte (pColor.g), ToByte (pColor.b), ToByte (pColor.a));
		}

		static byte ToByte (float pValue)
		{
			return (byte)Mathf.Clamp ((int)Math.Round (pValue * 255f), 0, 255);
		}
	}
}

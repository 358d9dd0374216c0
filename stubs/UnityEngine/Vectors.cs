// Stand-in for the Unity engine: Vector2, Vector3, Vector4.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float pX, float pY) { x = pX; y = pY; }

		public static Vector2 zero { get { return new Vector2 (0f, 0f); } }

		public static implicit operator Vector3 (Vector2 pValue) { return new Vector3 (pValue.x, pValue.y, 0f); }
		public static implicit operator Vector2 (Vector3 pValue) { return new Vector2 (pValue.x, pValue.y); }
		public static Vector2 operator + (Vector2 pA, Vector2 pB) { return new Vector2 (pA.x + pB.x, pA.y + pB.y); }
		public static Vector2 operator - (Vector2 pA, Vector2 pB) { return new Vector2 (pA.x - pB.x, pA.y - pB.y); }
		public static Vector2 operator * (Vector2 pA, float pD) { return new Vector2 (pA.x * pD, pA.y * pD); }
		public static bool operator == (Vector2 pA, Vector2 pB) { return (pA - pB).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector2 pA, Vector2 pB) { return !(pA == pB); }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }

		public override bool Equals (object pOther) { return pOther is Vector2 && this == (Vector2)pOther; }
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2); }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1})", x, y); }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float pX, float pY, float pZ) { x = pX; y = pY; z = pZ; }
		public Vector3 (float pX, float pY) { x = pX; y = pY; z = 0f; }

		#region Constants
		public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3 (0f, -1f, 0f); } }
		public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }
		#endregion

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		#region Functions
		public static Vector3 Lerp (Vector3 pFrom, Vector3 pTo, float pT)
		{
			pT = Mathf.Clamp01 (pT);
			return pFrom + (pTo - pFrom) * pT;
		}

		public static float Dot (Vector3 pA, Vector3 pB) { return pA.x * pB.x + pA.y * pB.y + pA.z * pB.z; }

		public static Vector3 Cross (Vector3 pA, Vector3 pB)
		{
			return new Vector3 (pA.y * pB.z - pA.z * pB.y, pA.z * pB.x - pA.x * pB.z, pA.x * pB.y - pA.y * pB.x);
		}

		public static Vector3 Scale (Vector3 pA, Vector3 pB) { return new Vector3 (pA.x * pB.x, pA.y * pB.y, pA.z * pB.z); }
		public static float Distance (Vector3 pA, Vector3 pB) { return (pA - pB).magnitude; }
		#endregion

		#region Operators
		public static Vector3 operator + (Vector3 pA, Vector3 pB) { return new Vector3 (pA.x + pB.x, pA.y + pB.y, pA.z + pB.z); }
		public static Vector3 operator - (Vector3 pA, Vector3 pB) { return new Vector3 (pA.x - pB.x, pA.y - pB.y, pA.z - pB.z); }
		public static Vector3 operator - (Vector3 pA) { return new Vector3 (-pA.x, -pA.y, -pA.z); }
		public static Vector3 operator * (Vector3 pA, float pD) { return new Vector3 (pA.x * pD, pA.y * pD, pA.z * pD); }
		public static Vector3 operator * (float pD, Vector3 pA) { return new Vector3 (pA.x * pD, pA.y * pD, pA.z * pD); }
		public static Vector3 operator / (Vector3 pA, float pD) { return new Vector3 (pA.x / pD, pA.y / pD, pA.z / pD); }
		public static bool operator == (Vector3 pA, Vector3 pB) { return (pA - pB).sqrMagnitude < 1e-10f; }
		public static bool operator != (Vector3 pA, Vector3 pB) { return !(pA == pB); }
		#endregion

		public override bool Equals (object pOther) { return pOther is Vector3 && this == (Vector3)pOther; }
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2); }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4 (float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }

		public static Vector4 zero { get { return new Vector4 (0f, 0f, 0f, 0f); } }

		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}

// Stand-in for the Unity engine: Quaternion (rotations, Unity's Z-X-Y Euler order, degrees).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Construction, composition and Euler conversion follow Unity's conventions. Equality here is
	/// approximate even through Equals, and it treats q and -q as the same rotation.
	/// </summary>
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion (float pX, float pY, float pZ, float pW) { x = pX; y = pY; z = pZ; w = pW; }

		public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

		#region Construction
		public static Quaternion AngleAxis (float pAngle, Vector3 pAxis)
		{
			Vector3 n = pAxis.normalized;
			double half = pAngle * Mathf.Deg2Rad * 0.5;
			float s = (float)Math.Sin (half);
			return new Quaternion (n.x * s, n.y * s, n.z * s, (float)Math.Cos (half));
		}

		/// <summary>Rotation about z, then x, then y (Unity's order).</summary>
		public static Quaternion Euler (float pX, float pY, float pZ)
		{
			return AngleAxis (pY, Vector3.up) * AngleAxis (pX, new Vector3 (1f, 0f, 0f)) * AngleAxis (pZ, Vector3.forward);
		}

		public static Quaternion Euler (Vector3 pAngles)
		{
			return Euler (pAngles.x, pAngles.y, pAngles.z);
		}

		public static Quaternion LookRotation (Vector3 pForward)
		{
			return LookRotation (pForward, Vector3.up);
		}

		public static Quaternion LookRotation (Vector3 pForward, Vector3 pUp)
		{
			Vector3 f = pForward.normalized;
			if (f.sqrMagnitude < 1e-10f)
				return identity;
			Vector3 r = Vector3.Cross (pUp, f).normalized;
			if (r.sqrMagnitude < 1e-10f)
				r = Vector3.Cross (new Vector3 (0f, 0f, -1f), f).normalized;
			Vector3 u = Vector3.Cross (f, r);
			// rotation matrix columns r, u, f -> quaternion
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f) {
				float s = (float)Math.Sqrt (trace + 1f) * 2f;
				q = new Quaternion ((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			} else if (m00 > m11 && m00 > m22) {
				float s = (float)Math.Sqrt (1f + m00 - m11 - m22) * 2f;
				q = new Quaternion (0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			} else if (m11 > m22) {
				float s = (float)Math.Sqrt (1f + m11 - m00 - m22) * 2f;
				q = new Quaternion ((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			} else {
				float s = (float)Math.Sqrt (1f + m22 - m00 - m11) * 2f;
				q = new Quaternion ((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
			}
			return q.Normalized ();
		}

		public static Quaternion Inverse (Quaternion pRotation)
		{
			return new Quaternion (-pRotation.x, -pRotation.y, -pRotation.z, pRotation.w);
		}
		#endregion

		#region Interpolation
		public static Quaternion Slerp (Quaternion pFrom, Quaternion pTo, float pT)
		{
			pT = Mathf.Clamp01 (pT);
			float dot = pFrom.x * pTo.x + pFrom.y * pTo.y + pFrom.z * pTo.z + pFrom.w * pTo.w;
			if (dot < 0f) {
				pTo = new Quaternion (-pTo.x, -pTo.y, -pTo.z, -pTo.w);
				dot = -dot;
			}
			float a = 1f - pT, b = pT;
			if (dot < 0.9995f) {
				double theta = Math.Acos (dot);
				double sin = Math.Sin (theta);
				a = (float)(Math.Sin ((1f - pT) * theta) / sin);
				b = (float)(Math.Sin (pT * theta) / sin);
			}
			return new Quaternion (a * pFrom.x + b * pTo.x, a * pFrom.y + b * pTo.y, a * pFrom.z + b * pTo.z, a * pFrom.w + b * pTo.w).Normalized ();
		}
		#endregion

		#region Euler angles
		public Vector3 eulerAngles {
			get {
				// inverse of Euler(x, y, z) = Ry * Rx * Rz
				float sinX = 2f * (w * x - y * z);
				float ex, ey, ez;
				if (Math.Abs (sinX) >= 0.99999f) {
					ex = (float)(Math.Sign (sinX) * Math.PI / 2);
					ey = (float)Math.Atan2 (-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					ez = 0f;
				} else {
					ex = (float)Math.Asin (sinX);
					ey = (float)Math.Atan2 (2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					ez = (float)Math.Atan2 (2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				}
				return new Vector3 (Wrap (ex * Mathf.Rad2Deg), Wrap (ey * Mathf.Rad2Deg), Wrap (ez * Mathf.Rad2Deg));
			}
			set { this = Euler (value); }
		}

		static float Wrap (float pAngle)
		{
			pAngle %= 360f;
			if (pAngle < 0f)
				pAngle += 360f;
			return pAngle >= 359.9995f ? 0f : pAngle;
		}
		#endregion

		Quaternion Normalized ()
		{
			float m = (float)Math.Sqrt (x * x + y * y + z * z + w * w);
			return m < 1e-10f ? identity : new Quaternion (x / m, y / m, z / m, w / m);
		}

		#region Operators
		public static Quaternion operator * (Quaternion pA, Quaternion pB)
		{
			return new Quaternion (
				pA.w * pB.x + pA.x * pB.w + pA.y * pB.z - pA.z * pB.y,
				pA.w * pB.y + pA.y * pB.w + pA.z * pB.x - pA.x * pB.z,
				pA.w * pB.z + pA.z * pB.w + pA.x * pB.y - pA.y * pB.x,
				pA.w * pB.w - pA.x * pB.x - pA.y * pB.y - pA.z * pB.z);
		}

		public static Vector3 operator * (Quaternion pRotation, Vector3 pPoint)
		{
			Vector3 u = new Vector3 (pRotation.x, pRotation.y, pRotation.z);
			Vector3 t = Vector3.Cross (u, pPoint) * 2f;
			return pPoint + t * pRotation.w + Vector3.Cross (u, t);
		}

		public static bool operator == (Quaternion pA, Quaternion pB)
		{
			// The absolute value makes a quaternion equal to its negation. Unity compares the
			// plain dot product, so it does not.
			return Math.Abs (pA.x * pB.x + pA.y * pB.y + pA.z * pB.z + pA.w * pB.w) > 0.999999f;
		}

		public static bool operator != (Quaternion pA, Quaternion pB) { return !(pA == pB); }
		#endregion

		/// <summary>
		/// Unity's Equals compares the four components exactly. This one uses the tolerant == test
		/// instead.
		/// </summary>
		public override bool Equals (object pOther) { return pOther is Quaternion && this == (Quaternion)pOther; }
		public override int GetHashCode () { return x.GetHashCode () ^ (y.GetHashCode () << 2) ^ (z.GetHashCode () >> 2) ^ w.GetHashCode (); }
		public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}

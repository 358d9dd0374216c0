// Stand-in for the Unity engine: Rect, Ray, RaycastHit, Bounds, LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect (float pX, float pY, float pWidth, float pHeight) { x = pX; y = pY; width = pWidth; height = pHeight; }
	}

	public struct Ray
	{
		Vector3 mOrigin;
		Vector3 mDirection;

		public Ray (Vector3 pOrigin, Vector3 pDirection)
		{
			mOrigin = pOrigin;
			mDirection = pDirection.normalized;
		}

		public Vector3 origin { get { return mOrigin; } }
		public Vector3 direction { get { return mDirection; } }

		public Vector3 GetPoint (float pDistance) { return mOrigin + mDirection * pDistance; }
	}

	public struct RaycastHit
	{
		internal Collider mCollider;
		internal Vector3 mPoint;
		internal Vector3 mNormal;
		internal float mDistance;

		public Collider collider { get { return mCollider; } }
		/// <summary>The transform of the collider's Rigidbody if it has one, else the collider's.</summary>
		public Transform transform {
			get {
				if (mCollider == null)
					return null;
				Rigidbody body = mCollider.GetComponentInParent<Rigidbody> ();
				return body != null ? body.transform : mCollider.transform;
			}
		}
		public Vector3 point { get { return mPoint; } }
		public Vector3 normal { get { return mNormal; } }
		public float distance { get { return mDistance; } }
	}

	/// <summary>Axis-aligned box.</summary>
	public struct Bounds
	{
		Vector3 mCenter;
		Vector3 mExtents;

		public Bounds (Vector3 pCenter, Vector3 pSize)
		{
			mCenter = pCenter;
			mExtents = pSize * 0.5f;
		}

		public Vector3 center { get { return mCenter; } }
		public Vector3 extents { get { return mExtents; } }
		public Vector3 size { get { return mExtents * 2f; } }
		public Vector3 min { get { return mCenter - mExtents; } }
		public Vector3 max { get { return mCenter + mExtents; } }

		/// <summary>Slab test; the entry distance (0 when the origin is inside), or false.</summary>
		public bool IntersectRay (Ray pRay, out float pDistance)
		{
			pDistance = 0f;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			float[] o = { pRay.origin.x, pRay.origin.y, pRay.origin.z };
			float[] d = { pRay.direction.x, pRay.direction.y, pRay.direction.z };
			float[] lo = { min.x, min.y, min.z };
			float[] hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs (d [i]) < 1e-8f) {
					if (o [i] < lo [i] || o [i] > hi [i])
						return false;
					continue;
				}
				float t1 = (lo [i] - o [i]) / d [i];
				float t2 = (hi [i] - o [i]) / d [i];
				if (t1 > t2) {
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				tMin = Math.Max (tMin, t1);
				tMax = Math.Min (tMax, t2);
				if (tMin > tMax)
					return false;
			}
			if (tMax < 0f)
				return false;
			pDistance = Math.Max (tMin, 0f);
			return true;
		}
	}

	public struct LayerMask
	{
		static readonly string[] sBuiltinLayers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		static readonly Dictionary<string, int> sLayers = new Dictionary<string, int> ();

		/// <summary>The built-in layers keep their numbers; any other name gets the next free layer from 8 on.</summary>
		public static int NameToLayer (string pName)
		{
			if (string.IsNullOrEmpty (pName))
				return -1;
			int index = Array.IndexOf (sBuiltinLayers, pName);
			if (index >= 0)
				return index;
			int layer;
			// Unity returns -1 for a name not set up in the project. Here, an unknown name is
			// assigned a layer and keeps it for the life of the process, so later calls with that
			// name get the same layer. After 24 such names (layers 8 to 31), it returns -1.
			if (!sLayers.TryGetValue (pName, out layer)) {
				if (sLayers.Count >= 24)
					return -1;
				layer = 8 + sLayers.Count;
				sLayers [pName] = layer;
			}
			return layer;
		}
	}
}

// Stand-in for the Unity engine: Physics (rays against the enabled colliders' world bounds, trigger entry),
// the colliders and Rigidbody.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Every query and overlap test uses axis-aligned world boxes rather than the real shapes.
	/// Bodies move with no collision response, unlike Unity. Trigger pairs get only an entry
	/// message, never a stay or exit message. No collision messages are sent.
	/// </summary>
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5,
	}

	public class Collider : Component
	{
		[SerializeField] bool mEnabled = true;
		[SerializeField] bool mIsTrigger;

		public bool enabled {
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public bool isTrigger {
			get { return mIsTrigger; }
			set { mIsTrigger = value; }
		}

		/// <summary>Axis-aligned world box: the shape's local box moved, scaled (not rotated) by the transform.</summary>
		public Bounds bounds {
			get {
				Vector3 scale = transform.lossyScale;
				Vector3 size = Vector3.Scale (LocalSize (), new Vector3 (Math.Abs (scale.x), Math.Abs (scale.y), Math.Abs (scale.z)));
				return new Bounds (transform.TransformPoint (LocalCenter ()), size);
			}
		}

		internal virtual Vector3 LocalCenter () { return Vector3.zero; }
		/// <summary>
		/// A collider without an override, such as MeshCollider, is a unit box whatever its mesh.
		/// Unity fits the mesh instead.
		/// </summary>
		internal virtual Vector3 LocalSize () { return Vector3.one; }

		internal bool IsLive {
			get { return mEnabled && !mDestroyed && mGameObject != null && mGameObject.IsRunning; }
		}

		public bool Raycast (Ray pRay, out RaycastHit pHit, float pMaxDistance)
		{
			pHit = new RaycastHit ();
			float distance;
			if (!IsLive || !bounds.IntersectRay (pRay, out distance) || distance > pMaxDistance)
				return false;
			pHit.mCollider = this;
			pHit.mDistance = distance;
			pHit.mPoint = pRay.GetPoint (distance);
			// The normal always points back along the ray. Unity returns the surface normal at the
			// hit point.
			pHit.mNormal = -pRay.direction;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 mCenter = Vector3.zero;
		[SerializeField] Vector3 mSize = Vector3.one;

		public Vector3 center {
			get { return mCenter; }
			set { mCenter = value; }
		}

		public Vector3 size {
			get { return mSize; }
			set { mSize = value; }
		}

		internal override Vector3 LocalCenter () { return mCenter; }
		internal override Vector3 LocalSize () { return mSize; }
	}

	/// <summary>Upright capsule (along y), boxed.</summary>
	public class CapsuleCollider : Collider
	{
		[SerializeField] Vector3 mCenter = Vector3.zero;
		[SerializeField] float mRadius = 0.5f;
		[SerializeField] float mHeight = 2f;

		public Vector3 center {
			get { return mCenter; }
			set { mCenter = value; }
		}

		public float radius {
			get { return mRadius; }
			set { mRadius = value; }
		}

		public float height {
			get { return mHeight; }
			set { mHeight = value; }
		}

		internal override Vector3 LocalCenter () { return mCenter; }
		internal override Vector3 LocalSize () { return new Vector3 (mRadius * 2f, Math.Max (mHeight, mRadius * 2f), mRadius * 2f); }
	}

	public class MeshCollider : Collider
	{
		[SerializeField] Mesh mSharedMesh;

		public Mesh sharedMesh {
			get { return mSharedMesh; }
			set { mSharedMesh = value; }
		}
	}

	/// <summary>Moves its object with its velocity (and gravity) each frame.</summary>
	public class Rigidbody : Component
	{
		[SerializeField] bool mUseGravity = true;
		[SerializeField] bool mIsKinematic;
		[SerializeField] float mMass = 1f;
		Vector3 mVelocity;

		public bool useGravity {
			get { return mUseGravity; }
			set { mUseGravity = value; }
		}

		public bool isKinematic {
			get { return mIsKinematic; }
			set { mIsKinematic = value; }
		}

		public Vector3 velocity {
			get { return mVelocity; }
			set { mVelocity = value; }
		}

		/// <summary>
		/// Velocity changes at once, and Force and Acceleration scale by Time.deltaTime. Unity
		/// accumulates forces and applies them on the next physics step over the fixed timestep.
		/// </summary>
		public void AddForce (Vector3 pForce, ForceMode pMode)
		{
			switch (pMode) {
			case ForceMode.VelocityChange:
				mVelocity += pForce;
				break;
			case ForceMode.Impulse:
				mVelocity += pForce / mMass;
				break;
			case ForceMode.Acceleration:
				mVelocity += pForce * Time.deltaTime;
				break;
			default:
				mVelocity += pForce * (Time.deltaTime / mMass);
				break;
			}
		}

		/// <summary>
		/// The position moves straight through other colliders. Unity would stop or push the body.
		/// </summary>
		internal void Simulate (float pDeltaTime)
		{
			if (mIsKinematic)
				return;
			if (mUseGravity)
				mVelocity += Physics.gravity * pDeltaTime;
			if (mVelocity.sqrMagnitude > 0f)
				transform.position += mVelocity * pDeltaTime;
		}
	}

	public sealed class Physics
	{
		/// <summary>Every layer but "Ignore Raycast".</summary>
		const int cDefaultRaycastLayers = ~(1 << 2);
		static readonly HashSet<long> sTouching = new HashSet<long> ();
		static readonly Dictionary<Collider, int> sIds = new Dictionary<Collider, int> (ReferenceComparer.Instance);

		/// <summary>
		/// Gravity is fixed and read-only here. Unity's Physics.gravity is a public, settable value
		/// with this as its default.
		/// </summary>
		internal static Vector3 gravity { get { return new Vector3 (0f, -9.81f, 0f); } }

		#region Rays
		public static bool Raycast (Ray pRay, out RaycastHit pHit)
		{
			return Raycast (pRay, out pHit, Mathf.Infinity, cDefaultRaycastLayers);
		}

		public static bool Raycast (Ray pRay, out RaycastHit pHit, float pMaxDistance)
		{
			return Raycast (pRay, out pHit, pMaxDistance, cDefaultRaycastLayers);
		}

		/// <summary>The nearest live collider on a layer of pLayerMask whose bounds the ray meets.</summary>
		public static bool Raycast (Ray pRay, out RaycastHit pHit, float pMaxDistance, int pLayerMask)
		{
			RaycastHit[] hits = Cast (pRay, pMaxDistance, pLayerMask);
			pHit = hits.Length > 0 ? hits [0] : new RaycastHit ();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll (Vector3 pOrigin, Vector3 pDirection, float pMaxDistance)
		{
			return Cast (new Ray (pOrigin, pDirection), pMaxDistance, cDefaultRaycastLayers);
		}

		/// <summary>A ray with the colliders grown by pRadius.</summary>
		public static bool SphereCast (Ray pRay, float pRadius, out RaycastHit pHit, float pMaxDistance)
		{
			pHit = new RaycastHit ();
			float best = float.PositiveInfinity;
			foreach (Collider collider in Colliders ()) {
				if ((cDefaultRaycastLayers & (1 << collider.gameObject.layer)) == 0)
					continue;
				Bounds b = collider.bounds;
				// The sphere becomes a box grown by its diameter, so box corners reach farther
				// than a real sphere sweep would.
				Bounds grown = new Bounds (b.center, b.size + Vector3.one * (pRadius * 2f));
				float distance;
				if (grown.IntersectRay (pRay, out distance) && distance <= pMaxDistance && distance < best) {
					best = distance;
					pHit.mCollider = collider;
					pHit.mDistance = distance;
					pHit.mPoint = pRay.GetPoint (distance);
					pHit.mNormal = -pRay.direction;
				}
			}
			return (object)pHit.mCollider != null;
		}

		public static bool Linecast (Vector3 pStart, Vector3 pEnd, out RaycastHit pHit)
		{
			return Linecast (pStart, pEnd, out pHit, cDefaultRaycastLayers);
		}

		public static bool Linecast (Vector3 pStart, Vector3 pEnd, out RaycastHit pHit, int pLayerMask)
		{
			return Raycast (new Ray (pStart, pEnd - pStart), out pHit, (pEnd - pStart).magnitude, pLayerMask);
		}

		static RaycastHit[] Cast (Ray pRay, float pMaxDistance, int pLayerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit> ();
			foreach (Collider collider in Colliders ()) {
				if ((pLayerMask & (1 << collider.gameObject.layer)) == 0)
					continue;
				RaycastHit hit;
				if (collider.Raycast (pRay, out hit, pMaxDistance))
					hits.Add (hit);
			}
			hits.Sort ((a, b) => a.distance.CompareTo (b.distance));
			return hits.ToArray ();
		}

		static List<Collider> Colliders ()
		{
			List<Collider> result = new List<Collider> ();
			foreach (GameObject go in EngineLoop.SceneObjects ())
				if (go.IsRunning)
					foreach (Component component in go.mComponents)
						if (component is Collider && ((Collider)component).IsLive)
							result.Add ((Collider)component);
			return result;
		}
		#endregion

		#region Simulation
		/// <summary>
		/// Moves the rigidbodies, then sends OnTriggerEnter to both objects of each pair that starts to
		/// overlap, where one has a Rigidbody and one is a trigger.
		/// </summary>
		internal static void Simulate (float pDeltaTime)
		{
			List<Collider> colliders = Colliders ();
			foreach (GameObject go in EngineLoop.SceneObjects ())
				if (go.IsRunning) {
					Rigidbody body = go.GetComponent<Rigidbody> ();
					if (body != null)
						body.Simulate (pDeltaTime);
				}
			int count = colliders.Count;
			Bounds[] bounds = new Bounds[count];
			bool[] moving = new bool[count];
			List<int> active = new List<int> ();
			for (int i = 0; i < count; i++) {
				bounds [i] = colliders [i].bounds;
				moving [i] = colliders [i].GetComponentInParent<Rigidbody> () != null;
				if (moving [i] || colliders [i].isTrigger)
					active.Add (i);
			}
			HashSet<long> touching = new HashSet<long> ();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>> ();
			foreach (int i in active) {
				Collider a = colliders [i];
				for (int j = 0; j < count; j++) {
					Collider b = colliders [j];
					bool bActive = moving [j] || b.isTrigger;
					if (j == i || (bActive && j < i) || ReferenceEquals (a.gameObject, b.gameObject))
						continue;
					if (!(a.isTrigger || b.isTrigger) || !(moving [i] || moving [j]) || !Overlap (bounds [i], bounds [j]))
						continue;
					long key = ((long)Id (a) << 32) | (uint)Id (b);
					touching.Add (key);
					if (!sTouching.Contains (key))
						entered.Add (new KeyValuePair<Collider, Collider> (a, b));
				}
			}
			sTouching.Clear ();
			sTouching.UnionWith (touching);
			foreach (KeyValuePair<Collider, Collider> pair in entered) {
				EngineLoop.SendTrigger (pair.Key.gameObject, pair.Value);
				EngineLoop.SendTrigger (pair.Value.gameObject, pair.Key);
			}
		}

		static int Id (Collider pCollider)
		{
			int id;
			if (!sIds.TryGetValue (pCollider, out id)) {
				id = sIds.Count + 1;
				sIds [pCollider] = id;
			}
			return id;
		}

		static bool Overlap (Bounds pA, Bounds pB)
		{
			Vector3 aMin = pA.min, aMax = pA.max, bMin = pB.min, bMax = pB.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		internal static void Clear ()
		{
			sTouching.Clear ();
			sIds.Clear ();
		}
		#endregion
	}
}

// Stand-in for the Unity engine: Transform (hierarchy, local and world position/rotation/scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		#region Fields
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform> ();
		internal Vector3 mLocalPosition = Vector3.zero;
		internal Quaternion mLocalRotation = Quaternion.identity;
		internal Vector3 mLocalScale = Vector3.one;
		#endregion

		internal Transform ()
		{
		}

		#region Hierarchy
		public Transform parent {
			get { return mParent; }
			set { SetParent (value, true); }
		}

		public void SetParent (Transform pParent)
		{
			SetParent (pParent, true);
		}

		public void SetParent (Transform pParent, bool pWorldPositionStays)
		{
			if (pParent == mParent)
				return;
			for (Transform t = pParent; t != null; t = t.mParent)
				if (t == this)
					return;
			Vector3 position = this.position;
			Quaternion rotation = this.rotation;
			Vector3 scale = lossyScale;
			bool wasRunning = gameObject.IsRunning;
			if (mParent != null)
				mParent.mChildren.Remove (this);
			mParent = pParent;
			if (pParent != null)
				pParent.mChildren.Add (this);
			if (pWorldPositionStays) {
				this.position = position;
				this.rotation = rotation;
				Vector3 parentScale = pParent != null ? pParent.lossyScale : Vector3.one;
				mLocalScale = new Vector3 (Divide (scale.x, parentScale.x), Divide (scale.y, parentScale.y), Divide (scale.z, parentScale.z));
			}
			bool isRunning = gameObject.IsRunning;
			if (!wasRunning && isRunning)
				EngineLoop.Activate (gameObject);
			else if (wasRunning && !isRunning)
				EngineLoop.Deactivate (gameObject);
		}

		static float Divide (float pValue, float pBy)
		{
			return pBy == 0f ? pValue : pValue / pBy;
		}

		public Transform root {
			get {
				Transform t = this;
				while (t.mParent != null)
					t = t.mParent;
				return t;
			}
		}

		public int childCount { get { return mChildren.Count; } }

		public Transform GetChild (int pIndex)
		{
			return mChildren [pIndex];
		}

		public IEnumerator GetEnumerator ()
		{
			return mChildren.ToArray ().GetEnumerator ();
		}

		/// <summary>A child by name or by path "a/b", inactive ones included.</summary>
		public Transform Find (string pName)
		{
			Transform current = this;
			foreach (string part in pName.Split ('/')) {
				if (part.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform child in current.mChildren)
					if (child.name == part && !child.gameObject.mDestroyed) {
						next = child;
						break;
					}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild (string pName)
		{
			return Find (pName);
		}
		#endregion

		#region Local
		public Vector3 localPosition {
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation {
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale {
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 localEulerAngles {
			get { return mLocalRotation.eulerAngles; }
			set { mLocalRotation = Quaternion.Euler (value); }
		}
		#endregion

		#region World
		public Vector3 position {
			get { return mParent != null ? mParent.TransformPoint (mLocalPosition) : mLocalPosition; }
			set { mLocalPosition = mParent != null ? mParent.InverseTransformPoint (value) : value; }
		}

		public Quaternion rotation {
			get { return mParent != null ? mParent.rotation * mLocalRotation : mLocalRotation; }
			set { mLocalRotation = mParent != null ? Quaternion.Inverse (mParent.rotation) * value : value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		public Vector3 lossyScale {
			get { return mParent != null ? Vector3.Scale (mParent.lossyScale, mLocalScale) : mLocalScale; }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation (value); }
		}

		public Vector3 TransformPoint (Vector3 pPoint)
		{
			Vector3 local = mLocalRotation * Vector3.Scale (mLocalScale, pPoint) + mLocalPosition;
			return mParent != null ? mParent.TransformPoint (local) : local;
		}

		public Vector3 InverseTransformPoint (Vector3 pPoint)
		{
			Vector3 local = mParent != null ? mParent.InverseTransformPoint (pPoint) : pPoint;
			local = Quaternion.Inverse (mLocalRotation) * (local - mLocalPosition);
			return new Vector3 (Divide (local.x, mLocalScale.x), Divide (local.y, mLocalScale.y), Divide (local.z, mLocalScale.z));
		}
		#endregion

		#region Movement
		public void Translate (Vector3 pTranslation)
		{
			position += rotation * pTranslation;
		}

		public void Rotate (Vector3 pEulerAngles)
		{
			mLocalRotation = mLocalRotation * Quaternion.Euler (pEulerAngles);
		}

		public void LookAt (Transform pTarget)
		{
			LookAt (pTarget.position);
		}

		public void LookAt (Vector3 pWorldPosition)
		{
			Vector3 direction = pWorldPosition - position;
			if (direction.sqrMagnitude > 1e-10f)
				rotation = Quaternion.LookRotation (direction);
		}
		#endregion
	}
}

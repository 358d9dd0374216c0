/*
 * Moves this shadow with followingRootTrans in local space, keeping the offset captured in Start.
 * The shadow never takes its height from the root: Update keeps the shadow's own y. Only the
 * IsTiptoe setter shifts y, by tiptoeHeight.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	[AddComponentMenu("RenreRia/Global Common/Common/Scene Object Shadow")]
	public class TallenorSceneObjectShadow : MonoBehaviour 
	{
		#region Inspector settings
		public Transform followingRootTrans;
		public float tiptoeHeight = -0.24f;
		#endregion
		
		#region private
		private bool mNeedUpdate = true;
		private Vector3 mShadowOffsetPos;
		private bool mIsTiptoe = false;
		#endregion
		
		#region "Properties"
		/// <summary>
		/// Gets or sets a value indicating whether this instance need update.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance need update; otherwise, <c>false</c>.
		/// </value>
		public bool NeedUpdate
		{
			get{    return mNeedUpdate; }
			set{    mNeedUpdate = value; }
		}
		#endregion

		#region "MB functions"
		void Start()
		{
			if (followingRootTrans != null)
			{
				// The offset is a difference of local positions, so it only holds when both
				// transforms share the same parent space.
				mShadowOffsetPos = transform.localPosition - followingRootTrans.localPosition;
			}
			transform.localScale = new Vector3(30.0f, 50.0f, 50.0f);
		}
		
		void Update()
		{
			if (mNeedUpdate && followingRootTrans != null)
			{
				Vector3 posTemp = followingRootTrans.localPosition + mShadowOffsetPos;
				// The root's y is always discarded, leaving vertical motion to IsTiptoe alone.
				if (posTemp.y != transform.localPosition.y)
				{
					posTemp.y = transform.localPosition.y;
				}
				transform.localPosition = posTemp;
			}
		}
		#endregion
		
		#region public functions
		/// <summary>
		/// A write-only property. Setting the same value twice is ignored, so the shift is applied
		/// once per change.
		/// </summary>
		public bool IsTiptoe
		{
			set
			{
				if (mIsTiptoe == value) { return; }
				mIsTiptoe = value;
				Vector3 posTemp = transform.localPosition;
				if (mIsTiptoe == true)
				{
					// With the default -0.24, a shadow at y=0 moves to -0.24 on true and returns
					// to 0 on false.
					posTemp.y += tiptoeHeight;
					mShadowOffsetPos.y += tiptoeHeight;
				}
				else
				{
					posTemp.y -= tiptoeHeight;
					mShadowOffsetPos.y -= tiptoeHeight;
				}
				transform.localPosition = posTemp;
			}
		}
		#endregion
	}
}

/*
 * Moves a target transform by an offset given in viewport units, measured from its original
 * position. It recomputes only when evadedOffset changes. Axes that are not enabled keep the
 * transform's current world coordinate.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

[AddComponentMenu("Game/Common/Scene Content Auto-Evade")]
public class GameSceneContentAutoEvade : MonoBehaviour 
{
	public Transform evadedRootTrans;

	public Vector2 evadedOffset = Vector2.zero;

	public bool evadedHorizontally;
	
	public bool evadedVertically;

	private Vector3 mEvadedRootOriginPos;
	
	private Vector3 mEvadedRootOriginViewportPoint;

	private Camera mEvadedRootInCamera;

	private Vector2 mLastOffset = Vector2.zero;
	
	// Use this for initialization
	void Start () 
	{
		// Goes through the setter so that the origin position, camera and viewport point are
		// captured; the target defaults to this object.
		EvadedRootTrans = (evadedRootTrans != null) ? evadedRootTrans : this.transform;
	}

	public Transform EvadedRootTrans
	{
		set
		{
			evadedRootTrans = value;
			
			if (evadedRootTrans != null)
			{
				mEvadedRootOriginPos = evadedRootTrans.position;
				mEvadedRootInCamera = NGUITools.FindCameraForLayer(evadedRootTrans.gameObject.layer);
				// The origin is cached once, so later offsets are always measured from this point
				// rather than added up.
				mEvadedRootOriginViewportPoint = mEvadedRootInCamera.WorldToViewportPoint(mEvadedRootOriginPos);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (evadedRootTrans == null)
		{
			return;
		}
		
		if (evadedOffset == mLastOffset)
		{
			return;
		}
		
		// Example: an origin viewport point of (0.5, 0.5) with an offset of (0.1, 0) gives (0.6,
		// 0.5), which is converted back to world space at the original depth.
		Vector3 evadedViewportPoint = mEvadedRootOriginViewportPoint + (Vector3)evadedOffset;
		
		Vector3 evadedWorldPos = TallenorGlobalDefs.GetWorldPosFromViewport(mEvadedRootInCamera, evadedViewportPoint, mEvadedRootOriginPos.z);
		
		if (evadedHorizontally)
		{
			// A zero offset on an enabled axis snaps back exactly to the original world coordinate
			// rather than the converted one.
			if (evadedOffset.x == 0f)
			{
				evadedWorldPos.x = mEvadedRootOriginPos.x;
			}
		}
		else
		{
			evadedWorldPos.x = evadedRootTrans.position.x;
		}

		if (evadedVertically)
		{
			if (evadedOffset.y == 0f)
			{
				evadedWorldPos.y = mEvadedRootOriginPos.y;
			}
		}
		else
		{
			evadedWorldPos.y = evadedRootTrans.position.y;
		}
		
		evadedRootTrans.position = evadedWorldPos;
		
		mLastOffset = evadedOffset;
	}
}

using UnityEngine;
using System.Collections;

public class GameMapSceneManager : GameSceneManagerBase
{
	// ====================================== members =======================================
	public Transform mFingerGestureTrans;

	// ====================================== functions =======================================
	#region gesture

	public static void SetMapGestureActive (bool pActive)
	{
	}

	public void UpdateFingerGestureTransform (Vector3 pOffset, float pScale)
	{
	}

	#endregion
}

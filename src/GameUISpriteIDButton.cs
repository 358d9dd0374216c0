/*
 * A sprite button that carries a GameButtonId set in the Inspector. It also pans and zooms the map
 * scene's finger-gesture transform from drag and pinch gestures, but only while the Map scene is
 * current.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Sprite Button (ID)")]
public class GameUISpriteIDButton : RenreRia.GlobalCommon.TallenorUISpriteButton, IGameUIButtonIdentifier
{
	public GameButtonId buttonId;

	GameButtonId IGameUIButtonIdentifier.ButtonId
	{
		get
		{
			return buttonId;
		}
	}

	GameMapSceneManager mMapManager;
	Vector3 startDragPos;
	Vector3 startPinchPos;

	void OnPinch(PinchGesture gesture)
	{
		switch (gesture.Phase)
		{
		case ContinuousGesturePhase.Started:

			if (GameMainController.SharedController.CurSceneId == GameSceneId.Map)
				{
					mMapManager = GameObject.Find("scene_manager_map").GetComponent<GameMapSceneManager>();
					startPinchPos = gesture.Position;
				}

			break;

		case ContinuousGesturePhase.Updated:

			if(mMapManager != null)
			{
				// Each update multiplies the current scale by 1 + Delta × 0.002 and clamps the
				// result to 0.5–2. For example, scale 1 with Delta 100 gives 1.2. The movement
				// since the last update is scaled by that value.
				float updateScale = Mathf.Clamp(mMapManager.mFingerGestureTrans.localScale.x * (1 + gesture.Delta * 0.002f), 0.5f, 2f);
				Vector3 updatePinchPos = gesture.Position;
                Vector3 updatePosition = updatePinchPos - startPinchPos;
                // The stored position advances every update, so each call passes an incremental
                // offset rather than the total offset since the gesture started.
                startPinchPos = updatePinchPos;
				mMapManager.UpdateFingerGestureTransform (updatePosition * updateScale, updateScale);
			}

			break;
		}
	}

	void OnDrag(DragGesture gesture)
	{
		switch (gesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			
			if (GameMainController.SharedController.CurSceneId == GameSceneId.Map)
			{
				mMapManager = GameObject.Find("scene_manager_map").GetComponent<GameMapSceneManager>();
				startDragPos = gesture.Position;
			}
			
			break;
			
		case ContinuousGesturePhase.Updated:
			
			if(mMapManager != null)
			{
				Vector3 updateDragPos = gesture.Position;
				Vector3 updatePosition = updateDragPos - startDragPos;
				startDragPos = updateDragPos;
				// A drag moves the map without changing its zoom, passing the current x scale back
				// unchanged.
				mMapManager.UpdateFingerGestureTransform (updatePosition, mMapManager.mFingerGestureTrans.localScale.x);
			}
			
			break;
		}
	}
}

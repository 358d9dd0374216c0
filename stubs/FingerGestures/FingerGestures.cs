// Stand-in for the FingerGestures plug-in: the FingerGestures component, the fingers it reads from the engine's
// Input (touches, else the left mouse button as finger 0), and the base of every recognizer and detector
// (events, SendMessage to the recognizer's own object, picking the touched object).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The object that carries the recognizers; the game adds them to its GameObject.
/// </summary>
public class FingerGestures : MonoBehaviour
{
	#region Fingers

	/// <summary>
	/// Screen positions of the fingers touching now, by finger id.
	/// </summary>
	internal static Dictionary<int, Vector2> ReadFingers ()
	{
		Dictionary<int, Vector2> tFingers = new Dictionary<int, Vector2> ();
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch tTouch = Input.GetTouch (i);
			if (tTouch.phase != TouchPhase.Ended && tTouch.phase != TouchPhase.Canceled)
			{
				tFingers[tTouch.fingerId] = tTouch.position;
			}
		}
		if (Input.touchCount == 0 && Input.GetMouseButton (0))
		{
			tFingers[0] = Input.mousePosition;
		}
		return tFingers;
	}

	internal static Vector2 Centroid (Dictionary<int, Vector2> pFingers)
	{
		Vector2 tSum = Vector2.zero;
		foreach (Vector2 tPosition in pFingers.Values)
		{
			tSum = tSum + tPosition;
		}
		return tSum * (1f / pFingers.Count);
	}

	/// <summary>
	/// The object whose collider a ray from the main camera through the screen position hits first, if any.
	/// </summary>
	internal static GameObject PickObject (Vector2 pScreenPosition)
	{
		Camera tCamera = Camera.main;
		RaycastHit tHit;
		if (tCamera != null && Physics.Raycast (tCamera.ScreenPointToRay (pScreenPosition), out tHit))
		{
			return tHit.transform.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Unity's SendMessage: each behaviour of the object that has the method (private ones too) gets the
	/// call; the parameter type tells apart handlers that share a name (OnDrag(DragGesture), OnDrag(Vector2)).
	/// </summary>
	internal static void SendMessage (GameObject pTarget, string pMessage, object pArgument)
	{
		foreach (MonoBehaviour tBehaviour in pTarget.GetComponents<MonoBehaviour> ())
		{
			MethodInfo tMethod = EngineLoop.FindMessage (tBehaviour.GetType (), pMessage, pArgument);
			if (tMethod != null)
			{
				tMethod.Invoke (tBehaviour, tMethod.GetParameters ().Length == 1 ? new object[] { pArgument } : null);
			}
		}
	}

	#endregion
}

/// <summary>
/// Reads the fingers each frame and hands them to the concrete recognizer.
/// </summary>
public abstract class GestureRecognizer : MonoBehaviour
{
	#region Settings

	/// <summary>
	/// Also send the gesture as a message to this object's behaviours.
	/// </summary>
	public bool UseSendMessage = true;

	/// <summary>
	/// Exclusive: exactly RequiredFingerCount fingers; otherwise at least that many.
	/// </summary>
	public bool IsExclusive = false;

	public int RequiredFingerCount = 1;

	/// <summary>
	/// Screen pixels a finger may move and still count as held still.
	/// </summary>
	protected const float MoveTolerance = 20f;

	#endregion

	#region Frame

	protected void Update ()
	{
		this .ProcessFingers (FingerGestures.ReadFingers ());
	}

	protected abstract void ProcessFingers (Dictionary<int, Vector2> pFingers);

	protected bool FingerCountMatches (int pCount)
	{
		return this .IsExclusive ? pCount == this .RequiredFingerCount : pCount >= this .RequiredFingerCount;
	}

	#endregion
}

/// <summary>
/// A recognizer that reports gestures of type T through OnGesture and the message MessageName.
/// </summary>
public abstract class GestureRecognizerTS<T> : GestureRecognizer where T : Gesture
{
	public event Action<T> OnGesture;

	protected abstract string MessageName { get; }

	protected void Raise (T pGesture)
	{
		if (this .OnGesture != null)
		{
			this .OnGesture (pGesture);
		}
		if (this .UseSendMessage)
		{
			FingerGestures.SendMessage (this .gameObject, this .MessageName, pGesture);
		}
	}
}

/// <summary>
/// Base of the one-shot recognizers (tap, swipe, long press): follows one press from the first finger down to
/// the last finger up.
/// </summary>
public abstract class DiscreteGestureRecognizer<T> : GestureRecognizerTS<T> where T : Gesture, new()
{
	#region Press

	protected bool mPressed;
	protected bool mMoved;
	protected int mMaxFingerCount;
	protected float mStartTime;
	protected Vector2 mStartPosition;
	protected Vector2 mLastPosition;

	protected override void ProcessFingers (Dictionary<int, Vector2> pFingers)
	{
		if (pFingers.Count > 0)
		{
			Vector2 tPosition = FingerGestures.Centroid (pFingers);
			if (!this .mPressed)
			{
				this .mPressed = true;
				this .mMoved = false;
				this .mMaxFingerCount = 0;
				this .mStartTime = Time.time;
				this .mStartPosition = tPosition;
			}
			this .mLastPosition = tPosition;
			this .mMaxFingerCount = Math.Max (this .mMaxFingerCount, pFingers.Count);
			this .mMoved |= (tPosition - this .mStartPosition).magnitude > MoveTolerance;
			this .OnHold (pFingers.Count);
		}
		else if (this .mPressed)
		{
			this .mPressed = false;
			if (this .FingerCountMatches (this .mMaxFingerCount))
			{
				this .OnRelease ();
			}
		}
	}

	protected virtual void OnHold (int pFingerCount)
	{
	}

	protected virtual void OnRelease ()
	{
	}

	/// <summary>
	/// Reports a gesture at the press's last position, with the object under its start.
	/// </summary>
	protected void RaiseAtPress ()
	{
		T tGesture = new T ();
		tGesture.StartPosition = this .mStartPosition;
		tGesture.Position = this .mLastPosition;
		tGesture.Selection = FingerGestures.PickObject (this .mStartPosition);
		this .Raise (tGesture);
	}

	#endregion
}

// Stand-in for the FingerGestures plug-in: the tap, swipe, long-press, drag and pinch recognizers and the
// finger down/up detectors, each fed every frame with the fingers touching the screen.
using System;
using System.Collections.Generic;
using UnityEngine;

#region Discrete gestures

/// <summary>
/// Fingers pressed and lifted without moving.
/// </summary>
public class TapRecognizer : DiscreteGestureRecognizer<TapGesture>
{
	protected override string MessageName
	{
		get{ return "OnTap"; }
	}

	protected override void OnRelease ()
	{
		if (!this .mMoved)
		{
			this .RaiseAtPress ();
		}
	}
}

/// <summary>
/// Fingers lifted at least MinDistance pixels away from where they went down.
/// </summary>
public class SwipeRecognizer : DiscreteGestureRecognizer<SwipeGesture>
{
	const float MinDistance = 50f;

	protected override string MessageName
	{
		get{ return "OnSwipe"; }
	}

	protected override void OnRelease ()
	{
		if ((this .mLastPosition - this .mStartPosition).magnitude >= MinDistance)
		{
			this .RaiseAtPress ();
		}
	}
}

/// <summary>
/// Fingers held still for Duration seconds; reported once per press.
/// </summary>
public class LongPressRecognizer : DiscreteGestureRecognizer<LongPressGesture>
{
	const float Duration = 1f;
	bool mReported;

	protected override string MessageName
	{
		get{ return "OnLongPress"; }
	}

	protected override void ProcessFingers (Dictionary<int, Vector2> pFingers)
	{
		if (pFingers.Count == 0)
		{
			this .mReported = false;
		}
		base.ProcessFingers (pFingers);
	}

	protected override void OnHold (int pFingerCount)
	{
		if (!this .mReported && !this .mMoved && this .FingerCountMatches (pFingerCount)
			&& Time.time - this .mStartTime >= Duration)
		{
			this .mReported = true;
			this .RaiseAtPress ();
		}
	}
}

#endregion

#region Continuous gestures

/// <summary>
/// The required fingers moving together: Started once they leave the tolerance, Updated on each move, Ended
/// when the finger count no longer fits.
/// </summary>
public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
	DragGesture mGesture;
	bool mPending;
	Vector2 mStartPosition;

	protected override string MessageName
	{
		get{ return "OnDrag"; }
	}

	protected override void ProcessFingers (Dictionary<int, Vector2> pFingers)
	{
		if (!this .FingerCountMatches (pFingers.Count))
		{
			this .mPending = false;
			if (this .mGesture != null)
			{
				DragGesture tEnded = this .mGesture;
				this .mGesture = null;
				tEnded.Phase = ContinuousGesturePhase.Ended;
				this .Raise (tEnded);
			}
			return;
		}
		Vector2 tPosition = FingerGestures.Centroid (pFingers);
		if (this .mGesture != null)
		{
			if (tPosition != this .mGesture.Position)
			{
				this .mGesture.Position = tPosition;
				this .mGesture.Phase = ContinuousGesturePhase.Updated;
				this .Raise (this .mGesture);
			}
		}
		else if (!this .mPending)
		{
			this .mPending = true;
			this .mStartPosition = tPosition;
		}
		else if ((tPosition - this .mStartPosition).magnitude > MoveTolerance)
		{
			this .mGesture = new DragGesture ();
			this .mGesture.StartPosition = this .mStartPosition;
			this .mGesture.Position = tPosition;
			this .mGesture.Selection = FingerGestures.PickObject (this .mStartPosition);
			this .mGesture.Phase = ContinuousGesturePhase.Started;
			this .Raise (this .mGesture);
		}
	}
}

/// <summary>
/// Two fingers moving apart or together; Delta is the change of their gap since the last report.
/// </summary>
public class PinchRecognizer : GestureRecognizerTS<PinchGesture>
{
	PinchGesture mGesture;
	bool mPending;
	float mGap;

	public PinchRecognizer ()
	{
		this .RequiredFingerCount = 2;
	}

	protected override string MessageName
	{
		get{ return "OnPinch"; }
	}

	protected override void ProcessFingers (Dictionary<int, Vector2> pFingers)
	{
		if (!this .FingerCountMatches (pFingers.Count))
		{
			this .mPending = false;
			if (this .mGesture != null)
			{
				PinchGesture tEnded = this .mGesture;
				this .mGesture = null;
				tEnded.Phase = ContinuousGesturePhase.Ended;
				tEnded.Delta = 0f;
				this .Raise (tEnded);
			}
			return;
		}
		List<Vector2> tPositions = new List<Vector2> (pFingers.Values);
		float tGap = (tPositions[1] - tPositions[0]).magnitude;
		Vector2 tCentre = (tPositions[0] + tPositions[1]) * 0.5f;
		if (this .mGesture != null)
		{
			if (Math.Abs (tGap - this .mGap) > 0.0001f)
			{
				this .mGesture.Delta = tGap - this .mGap;
				this .mGesture.Position = tCentre;
				this .mGesture.Phase = ContinuousGesturePhase.Updated;
				this .mGap = tGap;
				this .Raise (this .mGesture);
			}
		}
		else if (!this .mPending)
		{
			this .mPending = true;
			this .mGap = tGap;
		}
		else if (Math.Abs (tGap - this .mGap) > MoveTolerance)
		{
			this .mGesture = new PinchGesture ();
			this .mGesture.StartPosition = tCentre;
			this .mGesture.Position = tCentre;
			this .mGesture.Selection = FingerGestures.PickObject (tCentre);
			this .mGesture.Delta = tGap - this .mGap;
			this .mGesture.Phase = ContinuousGesturePhase.Started;
			this .mGap = tGap;
			this .Raise (this .mGesture);
		}
	}
}

#endregion

#region Finger detectors

/// <summary>
/// Compares the fingers touching now with those of the last frame.
/// </summary>
public abstract class FingerEventDetector<T> : MonoBehaviour where T : FingerEvent, new()
{
	Dictionary<int, Vector2> mFingers = new Dictionary<int, Vector2> ();

	protected void Update ()
	{
		Dictionary<int, Vector2> tFingers = FingerGestures.ReadFingers ();
		this .Detect (tFingers, this .mFingers);
		this .mFingers = tFingers;
	}

	/// <summary>
	/// Reports each finger found in pFingers but not in pOthers.
	/// </summary>
	protected void ReportNew (Dictionary<int, Vector2> pFingers, Dictionary<int, Vector2> pOthers, Action<T> pHandler)
	{
		foreach (KeyValuePair<int, Vector2> tFinger in pFingers)
		{
			if (!pOthers.ContainsKey (tFinger.Key) && pHandler != null)
			{
				T tEvent = new T ();
				tEvent.Position = tFinger.Value;
				tEvent.Selection = FingerGestures.PickObject (tFinger.Value);
				pHandler (tEvent);
			}
		}
	}

	protected abstract void Detect (Dictionary<int, Vector2> pNow, Dictionary<int, Vector2> pBefore);
}

public class FingerDownDetector : FingerEventDetector<FingerDownEvent>
{
	public event Action<FingerDownEvent> OnFingerDown;

	protected override void Detect (Dictionary<int, Vector2> pNow, Dictionary<int, Vector2> pBefore)
	{
		this .ReportNew (pNow, pBefore, this .OnFingerDown);
	}
}

/// <summary>
/// Reports each lifted finger at its last position.
/// </summary>
public class FingerUpDetector : FingerEventDetector<FingerUpEvent>
{
	public event Action<FingerUpEvent> OnFingerUp;

	protected override void Detect (Dictionary<int, Vector2> pNow, Dictionary<int, Vector2> pBefore)
	{
		this .ReportNew (pBefore, pNow, this .OnFingerUp);
	}
}

#endregion

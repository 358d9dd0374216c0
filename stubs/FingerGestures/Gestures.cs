// Stand-in for the FingerGestures plug-in: the gesture and finger-event records the recognizers and detectors
// hand to their listeners.
using UnityEngine;

public enum ContinuousGesturePhase
{
	Started,
	Updated,
	Ended
}

/// <summary>
/// A recognized gesture: where it started, where it is, and the object under its start.
/// </summary>
public class Gesture
{
	public Vector2 StartPosition { get; internal set; }
	public Vector2 Position { get; internal set; }
	public GameObject Selection { get; internal set; }
}

/// <summary>
/// A gesture reported over several frames: Started, then Updated while it changes, then Ended.
/// </summary>
public class ContinuousGesture : Gesture
{
	public ContinuousGesturePhase Phase { get; internal set; }
}

public class TapGesture : Gesture
{
}

public class SwipeGesture : Gesture
{
}

public class LongPressGesture : Gesture
{
}

public class DragGesture : ContinuousGesture
{
}

public class PinchGesture : ContinuousGesture
{
	/// <summary>
	/// Change of the gap between the two fingers since the last report, in screen pixels (positive: apart).
	/// </summary>
	public float Delta { get; internal set; }
}

/// <summary>
/// One finger touching or leaving the screen.
/// </summary>
public class FingerEvent
{
	public Vector2 Position { get; internal set; }
	public GameObject Selection { get; internal set; }
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}

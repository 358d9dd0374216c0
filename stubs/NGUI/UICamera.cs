// Stand-in for the NGUI plug-in: UICamera, which finds the collider under the mouse or a touch through the UI
// cameras and sends it NGUI's messages (OnHover, OnPress, OnSelect, OnClick, OnDragStart, OnDrag, OnDragEnd).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Put on a camera that shows UI. Once a frame, the mouse and the touches are read from Input; the object
/// hit by a ray from a UI camera through the point gets the messages, sent to every MonoBehaviour on it as
/// Unity's SendMessage does. A press followed by a move of cDragThreshold pixels starts a drag, which goes on
/// reaching the pressed object until release; a release without a drag over the pressed object is a click.
/// </summary>
public class UICamera : MonoBehaviour
{
	public enum ControlScheme
	{
		Mouse,
		Touch,
		Controller,
	}

	/// <summary>
	/// The mouse or one touch: where it is and what it pressed.
	/// </summary>
	public class MouseOrTouch
	{
		public Vector2 pos;
		internal Vector2 totalDelta;
		internal GameObject pressed;
		internal bool dragStarted;
	}

	#region Fields

	/// <summary>Pixels a press must move to start a drag.</summary>
	const float cDragThreshold = 10f;
	public static ControlScheme currentScheme = ControlScheme.Mouse;
	/// <summary>The mouse or touch whose event is being sent (the last one otherwise).</summary>
	public static MouseOrTouch currentTouch = new MouseOrTouch ();
	/// <summary>The object under the mouse, or under the touch being handled.</summary>
	public static GameObject hoveredObject;

	static List<UICamera> sCameras = new List<UICamera> ();
	static MouseOrTouch sMouse = new MouseOrTouch ();
	static bool sMouseDown = false;
	static Dictionary<int, MouseOrTouch> sTouches = new Dictionary<int, MouseOrTouch> ();
	static GameObject sSelected;

	#endregion

	/// <summary>
	/// How many touches (or mouse presses) are down.
	/// </summary>
	public static int touchCount
	{
		get{ return sTouches.Count + (sMouseDown ? 1 : 0); }
	}

	void OnEnable ()
	{
		sCameras.Add (this);
	}

	void OnDisable ()
	{
		sCameras.Remove (this);
	}

	/// <summary>
	/// The first live UI camera reads the input for all of them.
	/// </summary>
	void Update ()
	{
		sCameras.RemoveAll (c => c == null);
		if (sCameras.Count == 0 || sCameras [0] != this)
		{
			return;
		}
		ProcessTouches ();
		if (sTouches.Count == 0)
		{
			ProcessMouse ();
		}
	}

	#region Input

	static void ProcessTouches ()
	{
		List<int> pSeen = new List<int> ();
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch pTouch = Input.GetTouch (i);
			currentScheme = ControlScheme.Touch;
			MouseOrTouch pPoint;
			bool pKnown = sTouches.TryGetValue (pTouch.fingerId, out pPoint);
			bool pLifted = (pTouch.phase == TouchPhase.Ended || pTouch.phase == TouchPhase.Canceled);
			if (pKnown && pTouch.phase == TouchPhase.Began)
			{
				Release (pPoint);
				pKnown = false;
			}
			if (!pKnown)
			{
				if (pLifted)
				{
					continue;
				}
				pPoint = new MouseOrTouch ();
				sTouches [pTouch.fingerId] = pPoint;
				Press (pPoint, pTouch.position);
			}
			Move (pPoint, pTouch.position);
			if (pLifted)
			{
				sTouches.Remove (pTouch.fingerId);
				Release (pPoint);
			}
			else
			{
				pSeen.Add (pTouch.fingerId);
			}
		}
		// A touch that vanished without ending is released where it was last seen.
		foreach (int pId in new List<int> (sTouches.Keys))
		{
			if (!pSeen.Contains (pId))
			{
				MouseOrTouch pPoint = sTouches [pId];
				sTouches.Remove (pId);
				Release (pPoint);
			}
		}
	}

	static void ProcessMouse ()
	{
		Vector2 pPos = Input.mousePosition;
		if (Input.GetMouseButtonDown (0))
		{
			if (sMouseDown)
			{
				Release (sMouse);
			}
			currentScheme = ControlScheme.Mouse;
			sMouseDown = true;
			Press (sMouse, pPos);
		}
		if (sMouseDown)
		{
			Move (sMouse, pPos);
			if (Input.GetMouseButtonUp (0) || !Input.GetMouseButton (0))
			{
				sMouseDown = false;
				Release (sMouse);
			}
			return;
		}
		// Hover follows the mouse while no button is down.
		sMouse.pos = pPos;
		GameObject pHit = Raycast (pPos);
		if (pHit != hoveredObject)
		{
			currentTouch = sMouse;
			Notify (hoveredObject, "OnHover", false);
			hoveredObject = pHit;
			Notify (hoveredObject, "OnHover", true);
		}
	}

	#endregion

	#region Events

	static void Press (MouseOrTouch pPoint, Vector2 pPos)
	{
		pPoint.pos = pPos;
		pPoint.totalDelta = Vector2.zero;
		pPoint.dragStarted = false;
		pPoint.pressed = Raycast (pPos);
		currentTouch = pPoint;
		hoveredObject = pPoint.pressed;
		if (pPoint.pressed != sSelected)
		{
			Notify (sSelected, "OnSelect", false);
			sSelected = pPoint.pressed;
			Notify (sSelected, "OnSelect", true);
		}
		Notify (pPoint.pressed, "OnPress", true);
	}

	static void Move (MouseOrTouch pPoint, Vector2 pPos)
	{
		Vector2 pDelta = pPos - pPoint.pos;
		if (pDelta.sqrMagnitude == 0f)
		{
			return;
		}
		pPoint.pos = pPos;
		currentTouch = pPoint;
		hoveredObject = Raycast (pPos);
		if (pPoint.pressed == null)
		{
			return;
		}
		pPoint.totalDelta += pDelta;
		if (!pPoint.dragStarted)
		{
			if (pPoint.totalDelta.magnitude < cDragThreshold)
			{
				return;
			}
			// The first drag carries the whole move since the press, so a dragged item stays under the touch.
			pPoint.dragStarted = true;
			pDelta = pPoint.totalDelta;
			Notify (pPoint.pressed, "OnDragStart", null);
		}
		Notify (pPoint.pressed, "OnDrag", pDelta);
	}

	static void Release (MouseOrTouch pPoint)
	{
		currentTouch = pPoint;
		hoveredObject = Raycast (pPoint.pos);
		GameObject pPressed = pPoint.pressed;
		pPoint.pressed = null;
		if (pPoint.dragStarted)
		{
			Notify (pPressed, "OnDragEnd", null);
		}
		Notify (pPressed, "OnPress", false);
		if (!pPoint.dragStarted && pPressed != null && hoveredObject == pPressed)
		{
			Notify (pPressed, "OnClick", null);
		}
	}

	/// <summary>
	/// The object whose collider a ray from the first UI camera that hits anything meets through the screen point.
	/// </summary>
	static GameObject Raycast (Vector2 pPos)
	{
		foreach (UICamera pUICamera in sCameras)
		{
			Camera pCamera = pUICamera.GetComponent<Camera> ();
			RaycastHit pHit;
			if (pCamera != null && Physics.Raycast (pCamera.ScreenPointToRay (pPos), out pHit, Mathf.Infinity, pCamera.cullingMask))
			{
				return pHit.collider.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// Sends pMessage to every MonoBehaviour of an active object, enabled or not, as SendMessage does: the most
	/// derived method of that name taking pArg (or nothing). An exception is logged and the others still run.
	/// </summary>
	static void Notify (GameObject pObject, string pMessage, object pArg)
	{
		if (pObject == null || !pObject.activeInHierarchy)
		{
			return;
		}
		foreach (MonoBehaviour pBehaviour in pObject.GetComponents<MonoBehaviour> ())
		{
			MethodInfo pMethod = EngineLoop.FindMessage (pBehaviour.GetType (), pMessage, pArg);
			if (pMethod == null)
			{
				continue;
			}
			try
			{
				pMethod.Invoke (pBehaviour, (pMethod.GetParameters ().Length == 0) ? null : new object[] { pArg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException (e.InnerException);
			}
		}
	}

	#endregion
}

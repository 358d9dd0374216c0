// Stand-in for the NGUI plug-in: UIEventListener, which turns the messages UICamera sends to a GameObject
// into delegate calls.
using UnityEngine;

/// <summary>
/// Sits on a GameObject and passes UICamera's messages to the delegates set on it.
/// </summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate (GameObject pObject);
	public delegate void BoolDelegate (GameObject pObject, bool pState);
	public delegate void VectorDelegate (GameObject pObject, Vector2 pDelta);

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public VoidDelegate onDragStart;
	public VectorDelegate onDrag;
	public VoidDelegate onDragEnd;

	/// <summary>
	/// The listener of pObject, added on first use.
	/// </summary>
	public static UIEventListener Get (GameObject pObject)
	{
		UIEventListener pListener = pObject.GetComponent<UIEventListener> ();
		if (pListener == null)
		{
			pListener = pObject.AddComponent<UIEventListener> ();
		}
		return pListener;
	}

	#region Messages

	void OnClick ()
	{
		if (this .onClick != null) this .onClick (gameObject);
	}

	void OnPress (bool pIsPressed)
	{
		if (this .onPress != null) this .onPress (gameObject, pIsPressed);
	}

	void OnDragStart ()
	{
		if (this .onDragStart != null) this .onDragStart (gameObject);
	}

	void OnDrag (Vector2 pDelta)
	{
		if (this .onDrag != null) this .onDrag (gameObject, pDelta);
	}

	void OnDragEnd ()
	{
		if (this .onDragEnd != null) this .onDragEnd (gameObject);
	}

	#endregion
}

// Stand-in for the NGUI plug-in: UIDragDropItem, an item the player drags with a touch and drops on a surface.
using UnityEngine;

/// <summary>
/// Follows the touch that drags it. UICamera's OnDragStart starts the drag (OnDragDropStart), each OnDrag
/// moves it (OnDragDropMove), and OnDragEnd drops it on the object under the touch (OnDragDropRelease).
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
	protected Transform mTrans;
	protected Transform mParent;
	protected bool mDragging = false;

	protected void Start ()
	{
		this .mTrans = transform;
		this .mParent = this .mTrans.parent;
	}

	/// <summary>
	/// Nothing to do each frame: the drag is driven by UICamera's messages.
	/// </summary>
	protected void Update ()
	{
	}

	#region Messages

	void OnDragStart ()
	{
		if (enabled && !this .mDragging)
		{
			this .mDragging = true;
			OnDragDropStart ();
		}
	}

	/// <summary>
	/// The touch's movement in screen pixels, in the root's virtual pixels (NGUI's pixelSizeAdjustment).
	/// </summary>
	void OnDrag (Vector2 pDelta)
	{
		if (enabled && this .mDragging)
		{
			UIRoot pRoot = GetComponentInParent<UIRoot> ();
			OnDragDropMove ((pRoot != null) ? pDelta * ((float)pRoot.activeHeight / Screen.height) : pDelta);
		}
	}

	void OnDragEnd ()
	{
		if (enabled && this .mDragging)
		{
			OnDragDropRelease (UICamera.hoveredObject);
		}
	}

	#endregion

	#region Drag and drop

	/// <summary>
	/// The drag has begun (mDragging is already set).
	/// </summary>
	protected virtual void OnDragDropStart ()
	{
	}

	/// <summary>
	/// Moves the item by the touch's movement.
	/// </summary>
	protected virtual void OnDragDropMove (Vector2 pDelta)
	{
		this .mTrans.localPosition += (Vector3)pDelta;
	}

	/// <summary>
	/// Ends the drag and puts the item back under its parent.
	/// </summary>
	protected virtual void OnDragDropRelease (GameObject pSurface)
	{
		this .mDragging = false;
		if (this .mParent != null && this .mTrans.parent != this .mParent)
		{
			this .mTrans.parent = this .mParent;
		}
	}

	#endregion
}

// Stand-in for the NGUI plug-in: the controls the game reads or drives (UIProgressBar, UISlider, UIInput,
// UIGrid, UIButtonColor, UIButton).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bar whose value runs from 0 to 1.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value
	{
		get{ return this .mValue; }
		set{ this .mValue = Mathf.Clamp01 (value); }
	}
}

/// <summary>
/// A progress bar the player can drag.
/// </summary>
public class UISlider : UIProgressBar
{
}

/// <summary>
/// A text field; value is the text typed in.
/// </summary>
public class UIInput : MonoBehaviour
{
	[SerializeField] string mValue = string.Empty;

	public string value
	{
		get{ return this .mValue; }
		set{ this .mValue = value; }
	}
}

/// <summary>
/// Lays its active children out in cells, in name order, on the Update after repositionNow is set.
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Cells per row (or column); 0 puts all in one line.</summary>
	public int maxPerLine = 0;
	public bool repositionNow = false;

	void Update ()
	{
		if (this .repositionNow)
		{
			this .repositionNow = false;
			Reposition ();
		}
	}

	void Reposition ()
	{
		List<Transform> pChildren = new List<Transform> ();
		foreach (Transform pChild in transform)
		{
			if (pChild.gameObject.activeSelf)
			{
				pChildren.Add (pChild);
			}
		}
		pChildren.Sort ((a, b) => string.CompareOrdinal (a.name, b.name));

		for (int i = 0; i < pChildren.Count; i++)
		{
			int pLine = (this .maxPerLine > 0) ? i / this .maxPerLine : 0;
			int pCell = (this .maxPerLine > 0) ? i % this .maxPerLine : i;
			float pZ = pChildren [i].localPosition.z;
			pChildren [i].localPosition = (this .arrangement == Arrangement.Horizontal)
				? new Vector3 (this .cellWidth * pCell, -this .cellHeight * pLine, pZ)
				: new Vector3 (this .cellWidth * pLine, -this .cellHeight * pCell, pZ);
		}
	}
}

/// <summary>
/// Base of UIButton (NGUI tints the target on hover and press; nothing is drawn here).
/// </summary>
public class UIButtonColor : MonoBehaviour
{
}

/// <summary>
/// A button; it takes touches while it is enabled and its collider is on.
/// </summary>
public class UIButton : UIButtonColor
{
	public bool isEnabled
	{
		get
		{
			if (!enabled)
			{
				return false;
			}
			Collider pCollider = GetComponent<Collider> ();
			return (pCollider != null) && pCollider.enabled;
		}
	}
}

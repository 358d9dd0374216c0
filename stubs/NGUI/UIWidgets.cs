// Stand-in for the NGUI plug-in: the drawable widgets (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture,
// UILabel), UIPanel, UIRoot and UIAtlas. Nothing is drawn; each keeps the state the game sets and reads.
using System;
using UnityEngine;

/// <summary>
/// Base of everything NGUI lays out; carries an alpha.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;

	public virtual float alpha
	{
		get{ return this .mAlpha; }
		set{ this .mAlpha = Mathf.Clamp01 (value); }
	}
}

/// <summary>
/// A widget: colour (whose a is the alpha), depth, size and an optional texture.
/// </summary>
public class UIWidget : UIRect
{
	#region Fields

	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth;
	[SerializeField] int mWidth = 100;
	[SerializeField] int mHeight = 100;

	#endregion

	#region Properties

	public Color color
	{
		get{ return this .mColor; }
		set{ this .mColor = value; }
	}

	public override float alpha
	{
		get{ return this .mColor.a; }
		set{ this .mColor.a = Mathf.Clamp01 (value); }
	}

	public int depth
	{
		get{ return this .mDepth; }
		set{ this .mDepth = value; }
	}

	public int width
	{
		get{ return this .mWidth; }
		set{ this .mWidth = Math.Max (value, 2); }
	}

	public int height
	{
		get{ return this .mHeight; }
		set{ this .mHeight = Math.Max (value, 2); }
	}

	/// <summary>
	/// A plain widget shows no texture; UITexture keeps one.
	/// </summary>
	public virtual Texture mainTexture
	{
		get{ return null; }
		set{ }
	}

	#endregion

	/// <summary>
	/// Snaps the widget to whole pixels at scale one; subclasses also take their native size.
	/// </summary>
	public virtual void MakePixelPerfect ()
	{
		Transform pTrans = transform;
		Vector3 pPos = pTrans.localPosition;
		pTrans.localPosition = new Vector3 ((float)Math.Round (pPos.x), (float)Math.Round (pPos.y), pPos.z);
		pTrans.localScale = Vector3.one;
	}
}

/// <summary>
/// A widget drawn from an image, which can be partly filled.
/// </summary>
public abstract class UIBasicSprite : UIWidget
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount
	{
		get{ return this .mFillAmount; }
		set{ this .mFillAmount = Mathf.Clamp01 (value); }
	}
}

/// <summary>
/// A sprite: one named image from an atlas.
/// </summary>
public class UISprite : UIBasicSprite
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get{ return this .mAtlas; }
		set{ this .mAtlas = value; }
	}

	public string spriteName
	{
		get{ return this .mSpriteName; }
		set{ this .mSpriteName = value; }
	}
}

/// <summary>
/// A widget showing a whole texture (or the part uvRect selects).
/// </summary>
public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	[SerializeField] Rect mRect = new Rect (0f, 0f, 1f, 1f);

	public override Texture mainTexture
	{
		get{ return this .mTexture; }
		set{ this .mTexture = value; }
	}

	public Rect uvRect
	{
		get{ return this .mRect; }
		set{ this .mRect = value; }
	}

	/// <summary>
	/// Takes the size of the shown part of the texture.
	/// </summary>
	public override void MakePixelPerfect ()
	{
		base.MakePixelPerfect ();
		if (this .mTexture != null)
		{
			width = (int)Math.Round (this .mTexture.width * this .mRect.width);
			height = (int)Math.Round (this .mTexture.height * this .mRect.height);
		}
	}
}

/// <summary>
/// A text widget.
/// </summary>
public class UILabel : UIWidget
{
	[SerializeField] string mText = string.Empty;
	[SerializeField] int mFontSize = 16;
	[SerializeField] int mSpacingX;

	public string text
	{
		get{ return this .mText; }
		set{ this .mText = value; }
	}

	public int fontSize
	{
		get{ return this .mFontSize; }
		set{ this .mFontSize = value; }
	}

	public int spacingX
	{
		get{ return this .mSpacingX; }
		set{ this .mSpacingX = value; }
	}
}

/// <summary>
/// A panel: the widgets under it are drawn through its clip window, which clipOffset moves.
/// </summary>
public class UIPanel : UIRect
{
	[SerializeField] Vector2 mClipOffset;

	public Vector2 clipOffset
	{
		get{ return this .mClipOffset; }
		set{ this .mClipOffset = value; }
	}
}

/// <summary>
/// The root of a UI: its height in virtual pixels, which it keeps by scaling itself to 2 / activeHeight, so that a UI
/// camera of orthographic size 1 shows activeHeight of them.
/// </summary>
public class UIRoot : MonoBehaviour
{
	public enum Scaling
	{
		PixelPerfect,
		FixedSize,
	}

	public Scaling scalingStyle = Scaling.FixedSize;
	public int manualHeight = 720;

	/// <summary>
	/// A fixed-size root is manualHeight tall whatever the screen; a pixel-perfect one is as tall as the screen.
	/// </summary>
	public int activeHeight
	{
		get{ return (this .scalingStyle == Scaling.FixedSize) ? this .manualHeight : Screen.height; }
	}

	void Update ()
	{
		float pSize = 2f / this .activeHeight;
		transform.localScale = new Vector3 (pSize, pSize, pSize);
	}
}

/// <summary>
/// An atlas: the sprites share one material, whose texture is the atlas texture.
/// </summary>
public class UIAtlas : MonoBehaviour
{
	public Material spriteMaterial;

	public Texture texture
	{
		get{ return (this .spriteMaterial != null) ? this .spriteMaterial.mainTexture : null; }
	}
}

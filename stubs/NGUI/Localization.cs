// Stand-in for the NGUI plug-in: Localization (texts by key for the current language) and UILocalize, which
// puts the text of its key into the label or sprite on its GameObject.
using UnityEngine;

/// <summary>
/// Texts by key. No language file ships with the game here, so no text is loaded and a key stands for itself.
/// </summary>
public static class Localization
{
	public static string Get (string pKey)
	{
		return pKey;
	}
}

/// <summary>
/// Shows the text of key: a label's text, or a sprite's name. It applies when it starts, when it is enabled,
/// and when key changes while it is active.
/// </summary>
public class UILocalize : MonoBehaviour
{
	[SerializeField] string mKey;
	bool mStarted = false;

	public string key
	{
		get{ return this .mKey; }
		set
		{
			this .mKey = value;
			if (this .mStarted && isActiveAndEnabled)
			{
				Apply ();
			}
		}
	}

	void Start ()
	{
		this .mStarted = true;
		Apply ();
	}

	void OnEnable ()
	{
		if (this .mStarted)
		{
			Apply ();
		}
	}

	void Apply ()
	{
		if (string.IsNullOrEmpty (this .mKey))
		{
			return;
		}
		string pText = Localization.Get (this .mKey);
		UILabel pLabel = GetComponent<UILabel> ();
		if (pLabel != null)
		{
			pLabel.text = pText;
			return;
		}
		UISprite pSprite = GetComponent<UISprite> ();
		if (pSprite != null)
		{
			pSprite.spriteName = pText;
		}
	}
}

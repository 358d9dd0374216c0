// Stand-in for the NGUI plug-in: Localization (texts by key for the current language) and UILocalize, which
// puts the text of its key into the label or sprite on its GameObject.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of the loaded language by key; a key with no text stands for itself.
/// </summary>
public static class Localization
{
	static Dictionary<string, string> sTexts = new Dictionary<string, string> ();

	/// <summary>
	/// The language whose texts Set loaded last.
	/// </summary>
	public static string language { get; private set; }

	/// <summary>
	/// Loads the texts of a language in place of the current ones.
	/// </summary>
	public static void Set (string pLanguage, Dictionary<string, string> pTexts)
	{
		language = pLanguage;
		sTexts = new Dictionary<string, string> (pTexts);
	}

	public static string Get (string pKey)
	{
		string pText;
		if (pKey != null && sTexts.TryGetValue (pKey, out pText))
		{
			return pText;
		}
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

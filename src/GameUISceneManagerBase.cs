using UnityEngine;

/// <summary>
/// Base of the scenes that bring their own UI and nothing else (Main, Map, Select, Dress, Photo):
/// the ID buttons of that UI go to the scene's button handlers while the scene is up.
/// </summary>
public abstract class GameUISceneManagerBase : GameSceneManagerBase
{
	#region lifecycle
	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		mOwnedSceneElementTypes |= SceneElementType.UI;
	}

	protected override void InitUI()
	{
		base.InitUI();
		foreach (GameUISpriteIDButton button in GetSceneButtons())
		{
			button.onWidgetClicked += OnSpriteButtonClicked;
			button.onWidgetPressed += OnSpriteButtonPressed;
		}
	}

	protected override void CleanUI()
	{
		foreach (GameUISpriteIDButton button in GetSceneButtons())
		{
			button.onWidgetClicked -= OnSpriteButtonClicked;
			button.onWidgetPressed -= OnSpriteButtonPressed;
		}
		base.CleanUI();
	}
	#endregion

	// the ID buttons of the UI that are active
	protected virtual GameUISpriteIDButton[] GetSceneButtons()
	{
		return mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
	}
}

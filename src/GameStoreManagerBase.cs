using UnityEngine;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

/// <summary>
/// Base of the store popups (the full store and the mini store): their buttons are held while a
/// store-kit request runs and once the store has finished, which it does only once.
/// </summary>
public abstract class GameStoreManagerBase : MonoBehaviour
{
	#region "Protected Members"
	// a store-kit request (or its alert) is running
	protected bool mIsProcessing = false;
	#endregion

	#region "Private Members"
	private List<TallenorUISpriteButton> mButtons = new List<TallenorUISpriteButton>();
	private bool mIsFinished = false;
	#endregion

	/// <summary>
	/// The back key closes the store, unless a store-kit request is running.
	/// </summary>
	public bool ProcessBackEvent()
	{
		if (!this .mIsProcessing)
		{
			this .Close();
		}
		return true;
	}

	#region "Protected Functions"
	// closes the store as its close button does
	protected abstract void Close();

	// a click on a store button while the store is neither busy nor finished
	protected abstract void OnButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton);

	protected void ListenToButton(TallenorUISpriteButton pButton)
	{
		pButton.onWidgetClicked += OnWidgetClicked;
		pButton.onWidgetPressed += OnWidgetPressed;
		this .mButtons.Add(pButton);
	}

	// marks the store finished and lets go of its buttons; false when it had finished already
	protected bool EndStore()
	{
		if (this .mIsFinished)
		{
			return false;
		}
		this .mIsFinished = true;

		foreach (TallenorUISpriteButton button in this .mButtons)
		{
			button.onWidgetClicked -= OnWidgetClicked;
			button.onWidgetPressed -= OnWidgetPressed;
		}
		return true;
	}
	#endregion

	#region "Private Functions"
	private void OnWidgetClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if (this .mIsProcessing || this .mIsFinished)
		{
			return;
		}
		this .OnButtonClicked(pButton);
	}

	private void OnWidgetPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
		if (this .mIsProcessing || this .mIsFinished)
		{
			return;
		}
		pButton.Pressed = pIsDown;
	}
	#endregion
}

/*
 * Base component that runs one popup at a time as a coroutine. ShowPopup turns on the screen mask,
 * creates the prefab under the screen root, hooks its ID buttons and transition player, and then
 * waits each frame until PopupIsProcessing turns false. Clicks and presses reach subclasses only
 * while mPlayStatus is PopupPlay. That state is set when the appear transition ends, or at once if
 * the prefab has no transition. ClosePopup ends play. With a transition, the disappear callback
 * clears PopupIsProcessing so ShowPopup unhooks, removes the mask, runs PopupEnd, destroys the
 * popup object and raises onPopupFinished.
 */
using UnityEngine;
using System.Collections;
using RenreRia.GlobalCommon;

public class GamePopupBase : MonoBehaviour 
{
	// declare delegate
	public delegate void OnPopupFinished();

	protected enum PlayStatus {
		None,
		PopupPlay
	};

	/// <summary>
	/// Gates button input: None until the popup has fully appeared and again once closing starts,
	/// PopupPlay in between.
	/// </summary>
	protected PlayStatus mPlayStatus;

	public OnPopupFinished onPopupFinished;
	
	public GameObject mPopupObjectPrefabs;

	private TallenorUITransitionPlayer mPopupTransition;

	protected GameObject mPopupObject;

	/// <summary>
	/// Set true at the start of ShowPopup, so a second ShowPopup call made before the popup ends
	/// returns at once.
	/// </summary>
	public bool PopupIsProcessing
	{
		get;
		set;
	}

	private void Start()
	{
		mPlayStatus = PlayStatus.None;

		PopupIsProcessing = false;

		Init();
	}
	
	protected virtual void Init()
	{
	}
	
	public IEnumerator ShowPopup()
	{
		if (PopupIsProcessing)
		{
			yield break;
		}

		PopupIsProcessing = true;

		GameMainController mainController = GameMainController.SharedController;

		mainController.ShowScreenMask(true);

		// 1. add child
		mPopupObject = TallenorGlobalDefs.AddChild(mainController.ScreenRootTrans.gameObject, mPopupObjectPrefabs);

		// 2. register button events
		GameUISpriteIDButton[] buttons = mPopupObject.GetComponentsInChildren<GameUISpriteIDButton>();

		foreach (GameUISpriteIDButton button in buttons)
		{
			button.onWidgetClicked += OnPopupButtonClicked;
			button.onWidgetPressed += OnPopupButtonPressed;
		}

		// 3. popup init
		PopupInit(mPopupObject);
		
		// 4. setup transition
		mPopupTransition = mPopupObject.GetComponent<TallenorUITransitionPlayer>();

		if (mPopupTransition != null)
		{
			mPopupTransition.onUIAppeared += OnPopupAppeared;
			mPopupTransition.onUIDisappeared += OnPopupDisappeared;
			
			mPopupTransition.Appear();
		}
		else
		{
			// Without a transition player there is no appear callback, so the popup becomes
			// interactive immediately.
			mPlayStatus = PlayStatus.PopupPlay;
		}

		// In this class, OnPopupDisappeared clears the flag once ShowPopup has set it; without a
		// transition player, ClosePopup does the teardown itself instead.
		while (PopupIsProcessing)
		{
			yield return new WaitForEndOfFrame();
		}
		
		if (mPopupTransition != null)
		{
			mPopupTransition.onUIAppeared -= OnPopupAppeared;
			mPopupTransition.onUIDisappeared -= OnPopupDisappeared;
		}

		foreach (GameUISpriteIDButton button in buttons)
		{
			button.onWidgetClicked -= OnPopupButtonClicked;
			button.onWidgetPressed -= OnPopupButtonPressed;
		}

		mainController.ShowScreenMask(false);

		PopupEnd(mPopupObject);

		Destroy(mPopupObject);

		PopupFinished();
	}
	
	public void ClosePopup()
	{
		// Input is stopped first so no click is handled while the popup disappears.
		mPlayStatus = PlayStatus.None;

		if (mPopupTransition != null)
		{
			mPopupTransition.Disappear();
		}
		else
		{
			// No transition: runs the same teardown ShowPopup does after its loop, then destroys
			// this component's own object as well.
			GameMainController.SharedController.ShowScreenMask(false);
			
			PopupEnd(mPopupObject);

			Destroy(mPopupObject);
			
			PopupFinished();

			Destroy(gameObject);
		}
	}
	
	protected virtual void OnPopupAppeared(TallenorUITransitionPlayer pPanel)
	{
		mPlayStatus = PlayStatus.PopupPlay;
	}
	
	protected virtual void OnPopupDisappeared(TallenorUITransitionPlayer pPanel)
	{	
		PopupIsProcessing = false;

		mPlayStatus = PlayStatus.None;
	}		
	
	protected virtual void PopupFinished()
	{
		if (onPopupFinished != null)
		{
			onPopupFinished();
		}
	}

	protected virtual void PopupInit(GameObject pPopupObj)
	{

	}

	protected virtual void PopupEnd(GameObject pPopupObj)
	{

	}

	protected void OnPopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
	{
		if (mPlayStatus != PlayStatus.PopupPlay)
			return;
		// The cast holds for the buttons wired in ShowPopup, which are all GameUISpriteIDButton.
		GameUISpriteIDButton button = (GameUISpriteIDButton)pItem;

		ProcessButtonClick(button);
	}

	protected virtual void ProcessButtonClick(GameUISpriteIDButton pButton)
	{

	}
	
	protected virtual void OnPopupButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
	{		
		if (mPlayStatus != PlayStatus.PopupPlay)
			return;
		// Mirrors the press state on the widget only while input is allowed.
		pItem.Pressed = pIsDown;
	}
	
	public void ProcessBackEvent()
	{
		// The back key closes the popup only when it is fully shown and interactive.
		if (mPlayStatus != PlayStatus.PopupPlay)
			return;

		ClosePopup();
	}
}

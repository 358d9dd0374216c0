using UnityEngine;
using System.Collections;
using RenreRia.DressOrganization;

/// <summary>
/// Choosing the kitty: Left and Right step through the kitties and dress the character in each
/// one's base dress, a locked kitty leads to the mini store and cannot be chosen, the name popup
/// renames the kitty, and OK goes on to the Map and ends the first open.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Select")]
public class GameSelectSceneManager : GameUISceneManagerBase
{
	#region members
	private GameData mData;
	private TallenorDressController mDressController;
	// the kitty chosen on entry: leaving on a locked kitty goes back to it
	private int mChosenKittyIndex;
	private GameUISelectPuppySpriteButton[] mPuppyButtons;
	private GameUISelectFaceButton mSelectFaceButton;
	// the name popup
	private DisplayName mDisplayName;
	#endregion

	#region lifecycle
	protected override void Init()
	{
		base.Init();
		mData = GameData.SharedData;
		mDressController = TallenorDressController.SharedController;
		mChosenKittyIndex = mData.CurSelectKittyIndex;
	}

	protected override void InitContent()
	{
		base.InitContent();
		mGameMainController.SceneCharacterRootTrans.gameObject.SetActive(true);
		StartCoroutine(DressKitty());
	}

	protected override void InitUI()
	{
		base.InitUI();
		mPuppyButtons = mUiRootTrans.GetComponentsInChildren<GameUISelectPuppySpriteButton>(true);
		mSelectFaceButton = mUiRootTrans.GetComponentInChildren<GameUISelectFaceButton>();
		DisplayName[] displayNames = mUiRootTrans.GetComponentsInChildren<DisplayName>(true);
		if (displayNames.Length > 0)
		{
			mDisplayName = displayNames[0];
			mDisplayName.gameObject.SetActive(false);
		}
		UpdatePuppyButtons();
	}

	// the name popup may start hidden: its buttons are taken too
	protected override GameUISpriteIDButton[] GetSceneButtons()
	{
		return mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>(true);
	}

	protected override void PlayEnd()
	{
		if (!mData.isKittyObtained(mData.KittyID))
		{
			mData.CurSelectKittyIndex = mChosenKittyIndex;
			// the scene is leaving: the dress controller outlives it
			mDressController.StartCoroutine(DressKitty());
		}
		base.PlayEnd();
	}

	public override bool ProcessBackEvent()
	{
		if (base.ProcessBackEvent())
		{
			return true;
		}
		if (mSelectFaceButton != null && mSelectFaceButton.ProcessBackEvent())
		{
			return true;
		}
		if (mDisplayName != null && mDisplayName.gameObject.activeSelf)
		{
			mDisplayName.gameObject.SetActive(false);
			return true;
		}
		return false;
	}

	public override void OnStoreSuccessful()
	{
		base.OnStoreSuccessful();
		foreach (GameUISelectPuppySpriteButton puppyButton in mPuppyButtons)
		{
			puppyButton.setLockEnable();
		}
	}
	#endregion

	#region buttons
	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		switch (pButton.ButtonId)
		{
		case GameButtonId.Select_Kitty_Left:
			SwitchKitty(-1);
			return true;
		case GameButtonId.Select_Kitty_Right:
			SwitchKitty(1);
			return true;
		case GameButtonId.Select_Kitty_Lock:
			StartCoroutine(UpdateProductInfosAndShowMiniStore(GameStoreProductId.Unlock_Kittys));
			return true;
		case GameButtonId.Select_Kitty_OK:
			if (!mData.isKittyObtained(mData.KittyID))
			{
				StartCoroutine(UpdateProductInfosAndShowMiniStore(GameStoreProductId.Unlock_Kittys));
				return true;
			}
			mData.IsFirstOpenGame = false;
			EnterGameScene(GameSceneId.Map);
			return true;
		case GameButtonId.Select_Kitty_ChangeName:
			mDisplayName.mInputName.value = mData.KittyName[mData.KittyID];
			mDisplayName.gameObject.SetActive(true);
			return true;
		case GameButtonId.Select_Kitty_NamePopup_OK:
			mData.KittyName[mData.KittyID] = mDisplayName.mInputName.value;
			mData.saveKittyName();
			mDisplayName.gameObject.SetActive(false);
			return true;
		case GameButtonId.Select_Kitty_NamePopup_Close:
			mDisplayName.gameObject.SetActive(false);
			return true;
		case GameButtonId.SelectFace:
			mSelectFaceButton.ShowSelectFacePopup();
			return true;
		default:
			return base.ProcessButtonClick(pButton);
		}
	}
	#endregion

	#region kitty
	// pStep: +1 the next kitty, -1 the previous one; the order wraps at both ends
	private void SwitchKitty(int pStep)
	{
		int count = mData.KittysOrder.Length;
		mData.CurSelectKittyIndex = (mData.CurSelectKittyIndex + pStep + count) % count;
		UpdatePuppyButtons();
		StartCoroutine(DressKitty());
	}

	private void UpdatePuppyButtons()
	{
		foreach (GameUISelectPuppySpriteButton puppyButton in mPuppyButtons)
		{
			puppyButton.IsSlect = (puppyButton.mPuppyId == mData.KittyID);
		}
	}

	// the current kitty's base dress, and nothing else
	private IEnumerator DressKitty()
	{
		mDressController.PrepareDesignStyleItems(mData.KittyBaseDress[mData.KittyID]);
		mDressController.ResetStyleItemDatas();
		while (!mDressController.AllWillAddedStyleItemsIsReady)
		{
			yield return new WaitForEndOfFrame();
		}
		mDressController.UpdateStyleItems(false, false, true);
	}
	#endregion
}

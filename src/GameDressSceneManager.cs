/*
 * Runs the dress-up flow over shared state taken in Init: the game data, the dress controller and
 * the asset manager. InitUI builds the category grid and the icon grid, then shows step 0.
 * ShowStep rebuilds the category frames and calls ShowCategory, which rebuilds the icons. Icon
 * clicks either dress an item or go through the ad or store unlock, and ProcessButtonClick moves
 * through the steps. Each step's data carries the slots dressed so far into the next step.
 */
using UnityEngine;
using System.Collections.Generic;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;

/// <summary>
/// The dress-up scene. Each step of GameData.DressCategoryStepOrders lists the UI categories of its
/// main category as frames; a frame shows its category's icons and an icon dresses the shared
/// character with its item (a locked one asks for a reward ad or the mini store). Dress_Random
/// dresses at random, the colour bar recolours a dressed item of a colour category, and Common_Next
/// goes on to the next step and after the last one to Photo.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Dress")]
public class GameDressSceneManager : GameUISceneManagerBase
{
	#region members
	// the dress UI's icon and category frame, set in the inspector
	public GameObject dressIconPrefab;
	public GameObject dressCategoryPrefab;

	private GameData mData;
	private TallenorDressController mDressController;
	private TallenorDressAssetManager mDressAssetManager;
	// the scene's UI has the colour bar (the panel tagged UIPanel_Color)
	private bool mHasColorBar;

	/// <summary>
	/// Position in DressCategoryStepOrders. Common_Next compares it with the array length to choose
	/// between the next step and Photo.
	/// </summary>
	private int mCurStepIndex;
	/// <summary>
	/// The shown step. Its DressedSlotInfo is copied into the following step, so icons that clash
	/// with earlier choices are filtered out.
	/// </summary>
	private GameDressUICategoryStepData mCurStepData;
	/// <summary>
	/// The category whose icons are shown. DressIcon uses its name as the design key.
	/// </summary>
	private TallenorUIDressCategoryData mCurUICategoryData;
	private UIGrid mCategoryGrid;
	private UIGrid mIconGrid;
	/// <summary>
	/// The frame and icon buttons created under the grids, kept so that a step or category change
	/// can remove them.
	/// </summary>
	private List<GameUIDressCategoryFrameSpriteButton> mCategoryButtons = new List<GameUIDressCategoryFrameSpriteButton>();
	private List<GameUIDressIconSpriteButton> mIconButtons = new List<GameUIDressIconSpriteButton>();
	// items opened by a reward ad, for this visit
	private HashSet<string> mAdUnlockedItems = new HashSet<string>();
	#endregion

	#region lifecycle
	protected override void Init()
	{
		base.Init();
		this .mData = GameData.SharedData;
		this .mDressController = TallenorDressController.SharedController;
		this .mDressAssetManager = TallenorDressAssetManager.SharedManager;
		// Ad unlocks last only for one visit, so they are emptied each time the scene initialises.
		this .mAdUnlockedItems.Clear();
	}

	protected override void InitUI()
	{
		base.InitUI();

		this .mHasColorBar = GameObject.FindWithTag("UIPanel_Color") != null;
		if (this .mHasColorBar)
		{
			GameDressColorButton.SharedController.Init();
		}

		// The grids must exist before ShowStep, because both ShowStep and ShowCategory add buttons
		// under them.
		this .mCategoryGrid = this .CreateGrid("Grid - Dress Categories");
		this .mIconGrid = this .CreateGrid("Grid - Dress Icons");
		// Cleared so that step 0 begins without dressed slots carried over from an earlier visit.
		this .mCurStepData = null;
		this .ShowStep(0);
	}

	protected override void CleanUI()
	{
		this .mCategoryButtons.Clear();
		this .mIconButtons.Clear();
		base.CleanUI();
	}
	#endregion

	#region steps and categories
	private UIGrid CreateGrid(string pName)
	{
		GameObject tGridObj = new GameObject(pName);
		tGridObj.transform.parent = mUiRootTrans;
		tGridObj.transform.localPosition = Vector3.zero;
		tGridObj.transform.localScale = Vector3.one;
		tGridObj.layer = mUiRootTrans.gameObject.layer;
		return tGridObj.AddComponent<UIGrid>();
	}

	/// <summary>
	/// Collects, for each UI category of the step's main category, the icons that fit what the
	/// earlier steps dressed, shows those categories as frames and opens the first.
	/// </summary>
	private void ShowStep(int pStepIndex)
	{
		// The new step starts from the previous step's dressed slots; IsCompatibleWithIconItemData
		// checks each icon against them.
		GameDressUICategoryStepData tStepData = new GameDressUICategoryStepData();
		if (this .mCurStepData != null)
		{
			tStepData.AddDressedSlotInfo(this .mCurStepData.DressedSlotInfo);
		}
		// Only the keys of the step's sub-category map are used; each one names a UI category
		// through GetCategoryName.
		foreach (GameDressSubCategory tSubCategory in this .mData.DressUISubCategoryInfos(this .mData.DressCategoryStepOrders[pStepIndex]).Keys)
		{
			TallenorUIDressStyleCategoryData tUICategoryData = this .mDressAssetManager.GetUICategoryData(this .mData.GetCategoryName(tSubCategory)) as TallenorUIDressStyleCategoryData;
			// A category that is missing, or isn't a style category (the cast gives null), adds
			// nothing to the step.
			if (tUICategoryData == null)
			{
				continue;
			}
			List<TallenorDressIconCategoryItemData> tIconItemDatas = new List<TallenorDressIconCategoryItemData>();
			foreach (string tStyleCategory in tUICategoryData.StyleCategories)
			{
				foreach (TallenorDressStyleCategoryItemData tItem in this .mDressAssetManager.GetStyleItems(tStyleCategory, true))
				{
					TallenorDressIconCategoryItemData tIconItemData = new TallenorDressIconCategoryItemData();
					tIconItemData.itemInfo = tItem.StyleItemInfo;
					tIconItemData.linkedSlotItemInfo = tItem.LinkedSlotItemInfo;
					// An icon that doesn't fit the earlier dressing is left out, so a category can
					// end up with no icons.
					if (tStepData.IsCompatibleWithIconItemData(tIconItemData))
					{
						tIconItemDatas.Add(tIconItemData);
					}
				}
			}
			tStepData.AddAvailableIconItemDatas(tUICategoryData, tIconItemDatas);
		}
		// Set before any button is rebuilt, because ShowCategory reads mCurStepData for the icons.
		this .mCurStepIndex = pStepIndex;
		this .mCurStepData = tStepData;

		foreach (GameUIDressCategoryFrameSpriteButton tButton in this .mCategoryButtons)
		{
			RemoveDynamicChildObject(tButton.gameObject);
		}
		this .mCategoryButtons.Clear();
		// When no category has icons, the frames stay empty and ShowCategory(null) clears the
		// icons. Common_Next still moves on.
		if (!tStepData.HasAvailableIconItemData)
		{
			this .ShowCategory(null);
			return;
		}
		List<TallenorUIDressCategoryData> tUICategoryDatas = tStepData.AvailableUICategoryDatas;
		foreach (TallenorUIDressCategoryData tUICategoryData in tUICategoryDatas)
		{
			GameUIDressCategoryFrameSpriteButton tButton = AddDynamicChildObject<GameUIDressCategoryFrameSpriteButton>(this .mCategoryGrid.gameObject, this .dressCategoryPrefab);
			tButton.ItemData = tUICategoryData;
			tButton.onWidgetClicked += OnCategoryButtonClicked;
			this .mCategoryButtons.Add(tButton);
		}
		// Tells the NGUI grid to lay out its new children.
		this .mCategoryGrid.repositionNow = true;
		this .ShowCategory(tUICategoryDatas[0]);
	}

	private void ShowCategory(TallenorUIDressCategoryData pUICategoryData)
	{
		this .mCurUICategoryData = pUICategoryData;
		foreach (GameUIDressCategoryFrameSpriteButton tButton in this .mCategoryButtons)
		{
			// Frames are matched by reference, so only the opened category's frame shows as
			// selected.
			tButton.Selected = (tButton.ItemData == pUICategoryData);
		}

		foreach (GameUIDressIconSpriteButton tIcon in this .mIconButtons)
		{
			RemoveDynamicChildObject(tIcon.gameObject);
		}
		this .mIconButtons.Clear();
		if (pUICategoryData == null)
		{
			return;
		}
		foreach (TallenorDressIconCategoryItemData tIconItemData in this .mCurStepData.GetAvailableIconItemDatas(pUICategoryData))
		{
			GameUIDressIconSpriteButton tIcon = AddDynamicChildObject<GameUIDressIconSpriteButton>(this .mIconGrid.gameObject, this .dressIconPrefab);
			tIcon.ItemData = tIconItemData;
			// The lock is worked out for each icon as it is created, using the ad unlocks and the
			// pack state at that moment.
			tIcon.Locked = this .IconItemIsLocked(tIconItemData);
			tIcon.onWidgetClicked += OnIconButtonClicked;
			this .mIconButtons.Add(tIcon);
		}
		this .mIconGrid.repositionNow = true;
		this .UpdateIconSelection();
	}

	private void OnCategoryButtonClicked(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pButton)
	{
		if (!AllowUITouch)
		{
			return;
		}
		this .ShowCategory(((GameUIDressCategoryFrameSpriteButton)pButton).ItemData);
	}
	#endregion

	#region icons
	private bool IconItemIsLocked(TallenorDressIconCategoryItemData pIconItemData)
	{
		string tItemName = pIconItemData.itemInfo.name;
		// An icon is locked only if it wasn't unlocked by an ad in this visit and its linked model
		// pack is locked. Because of the short-circuit, an ad-unlocked item never looks up its
		// pack.
		return !this .mAdUnlockedItems.Contains(tItemName)
			&& this .mDressAssetManager.DressModelPackIsLocked(this .mDressAssetManager.GetStyleItem(tItemName).LinkedPack.Name);
	}

	private void UpdateIconSelection()
	{
		foreach (GameUIDressIconSpriteButton tIcon in this .mIconButtons)
		{
			// An icon counts as selected while the controller holds renderers under its item name,
			// that is, while the item is dressed.
			tIcon.Selected = this .mDressController.mDressedSytleItemLinkedRenderers.ContainsKey(tIcon.ItemData.itemInfo.name);
		}
	}

	private void OnIconButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if (!AllowUITouch)
		{
			return;
		}
		GameUIDressIconSpriteButton tIcon = (GameUIDressIconSpriteButton)pButton;
		// Unlocked icons dress at once. A locked icon that shows its free offer runs the reward
		// ad. Any other locked icon opens the mini store.
		if (!tIcon.Locked)
		{
			this .DressIcon(tIcon);
		}
		else if (tIcon.IsGetFreeShowed)
		{
			StartCoroutine(tIcon.GetComponent<GameUnlockItemController>().ShowRewardAdsUnlockItem(delegate(bool pResult)
			{
				if (pResult)
				{
					// The name is recorded so that the icon stays unlocked when the category is
					// shown again in this visit.
					this .mAdUnlockedItems.Add(tIcon.ItemData.itemInfo.name);
					tIcon.Locked = false;
					this .DressIcon(tIcon);
				}
			}));
		}
		else
		{
			StartCoroutine(UpdateProductInfosAndShowMiniStore(GameStoreProductId.SceneLimitation_Food_Dresses));
		}
	}

	/// <summary>
	/// Puts the icon's item on the character; the colour bar comes up for an item of a colour category.
	/// </summary>
	private void DressIcon(GameUIDressIconSpriteButton pIcon)
	{
		// A one-entry design, keyed by the open UI category, replaces only that category's item.
		// PrepareDesignStyleItems has to come before UpdateStyleItems applies it.
		Dictionary<string, string> tDesign = new Dictionary<string, string>();
		tDesign.Add(this .mCurUICategoryData.UICategoryName, pIcon.ItemData.itemInfo.name);
		this .mDressController.PrepareDesignStyleItems(tDesign);
		this .mDressController.UpdateStyleItems(true, true, true);
		this .UpdateIconSelection();

		if (this .mHasColorBar)
		{
			bool tShowColorBar = this .mData.GetDressSupportChangeColor(this .mCurUICategoryData.UICategoryName);
			if (tShowColorBar)
			{
				// ItemData is set only when the bar will show; for other categories the next line
				// hides the bar.
				GameDressColorButton.SharedController.ItemData = pIcon.ItemData;
			}
			GameDressColorButton.SharedController.ShowColorBar(tShowColorBar);
		}
	}

	public override void OnStoreSuccessful()
	{
		foreach (GameUIDressIconSpriteButton tIcon in this .mIconButtons)
		{
			// After a purchase, only the icons on screen are re-locked here. Others are checked
			// when their category is next opened.
			tIcon.Locked = this .IconItemIsLocked(tIcon.ItemData);
		}
	}
	#endregion

	#region buttons
	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		switch (pButton.ButtonId)
		{
		case GameButtonId.Dress_Random:
			this .mDressController.PrepareRandomStyleItems(false);
			this .mDressController.UpdateStyleItems(true, true, true);
			this .UpdateIconSelection();
			if (this .mHasColorBar)
			{
				// The bar is hidden because a random dress has no single clicked icon to give it
				// ItemData.
				GameDressColorButton.SharedController.ShowColorBar(false);
			}
			return true;
		case GameButtonId.Common_Next:
			// With three steps, Next at index 1 shows step 2, and at index 2 (2 + 1 = 3, which is
			// not below 3) it enters Photo.
			if (this .mCurStepIndex + 1 < this .mData.DressCategoryStepOrders.Length)
			{
				this .ShowStep(this .mCurStepIndex + 1);
			}
			else
			{
				EnterGameScene(GameSceneId.Photo);
			}
			return true;
		case GameButtonId.Common_Map:
			EnterGameScene(GameSceneId.Map);
			return true;
		case GameButtonId.Common_Store:
			mGameMainController.EnterStore();
			return true;
		// Buttons not handled here go to the base scene manager.
		default:
			return base.ProcessButtonClick(pButton);
		}
	}
	#endregion
}

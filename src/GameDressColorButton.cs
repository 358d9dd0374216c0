/*
 * Keeps the colour palette for dressed items as a lazily created singleton. Init must run first:
 * it finds the panel tagged UIPanel_Color and its Animator, subscribes to every ID button in it
 * and records the default button. Setting ItemData looks up the item's SkinnedMeshRenderer in
 * TallenorDressController's linked renderers, stores the item's first-seen _Discolor colour,
 * records its current colour and selects the matching button. A click while the bar is shown
 * writes _Discolor on every material of that renderer, stores the colour per item and reports a
 * Dress_up_colors event. Both colour dictionaries are keyed by the item's itemInfo.name.
 */
using UnityEngine;
using RenreRia.GlobalCommon;
using RenreRia.DressOrganization;
using System.Collections.Generic;


public class GameDressColorButton {
    /// <summary>
    /// Created on the first read of SharedController.
    /// </summary>
    static GameDressColorButton mColorController = null;
    public static GameDressColorButton SharedController {
        get {
            if (mColorController == null)
            {
                mColorController = new GameDressColorButton();
            }
            return mColorController;
        }
        
    }

    private GameObject mDressColorObj;
    private Animator mUiDressColorBarAnimator;
    private SkinnedMeshRenderer mSkinnedMeshRenderer;

    private TallenorDressIconCategoryItemData mItemData;
    /// <summary>
    /// First colour seen per item name; used to restore the default colour.
    /// </summary>
    private Dictionary<string, Color> mStyleItemDefaultColor;
    /// <summary>
    /// Last colour applied or read per item name; used to pick which button shows as selected.
    /// </summary>
    private Dictionary<string, Color> mStyleItemSetColor;
    private TallenorUIWidget<TallenorUISpriteButtonData> mCurrSelectedColorButton;
    private TallenorUIWidget<TallenorUISpriteButtonData> mDefaultColorButton;

    public void Init()
    {
        //Find pallete node;
        mStyleItemDefaultColor = new Dictionary<string, Color>();
        mStyleItemSetColor = new Dictionary<string, Color>();

        mDressColorObj = GameObject.FindWithTag("UIPanel_Color");
        if (mDressColorObj)
        {
            mUiDressColorBarAnimator = mDressColorObj.GetComponentInChildren<Animator>();
        }

        GameUISpriteIDButton[] buttonSet = mDressColorObj.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (var button in buttonSet)
        {
            button.onWidgetClicked += OnSpriteButtonClicked;
            if (button.buttonId == GameButtonId.Dress_Color_Default)
            {
                // The setter also marks this button pressed.
                defaultColorButton = button;
            }
        }
    }

    public TallenorDressIconCategoryItemData ItemData
    {
        get
        {
            return mItemData;
        }
        set
        {
            // Clearing the renderer forces a new lookup, since UpdateSkinnedMeshRenderer only
            // searches while it is null.
            mSkinnedMeshRenderer = null;
            mItemData = value;
            UpdateSkinnedMeshRenderer();
            string itemName = mItemData.itemInfo.name;
            // Added only the first time an item is seen, so a user-chosen colour never replaces
            // the original.
            if (!mStyleItemDefaultColor.ContainsKey(itemName) && mSkinnedMeshRenderer != null)
            {
                mStyleItemDefaultColor.Add(itemName, mSkinnedMeshRenderer.material.GetColor("_Discolor"));
            }
            if(mSkinnedMeshRenderer != null)
            mStyleItemSetColor[mItemData.itemInfo.name] = mSkinnedMeshRenderer.material.GetColor("_Discolor");
            UpdateButtonState();
        }
    }

    bool isBarShow { 
        // The bar's visibility is the Animator bool "isAppear".
        get { return mUiDressColorBarAnimator.GetBool ("isAppear");}
        set { mUiDressColorBarAnimator.SetBool ("isAppear",value);}
    }

        
    public void ShowColorBar(bool pShow)
    {
        // Without Init or a panel Animator, showing or hiding does nothing.
        if (mUiDressColorBarAnimator == null)
        {
            return;
        }

        if (pShow == false)
        {
            // Hiding drops the current item, so the UpdateButtonState call below returns false and
            // leaves the selection as it is.
            mSkinnedMeshRenderer = null;
            mItemData = null;
        }
        UpdateButtonState();
        isBarShow = pShow;
    }

    void ChangeCurrentItemColor(Color pColor)
    {
        UpdateSkinnedMeshRenderer();

        if (mSkinnedMeshRenderer == null)
        {
            Debug.LogWarning("Can't find SkinnedMeshRenderer for ColorSlider");
            return;
        }
        foreach (var material in mSkinnedMeshRenderer.materials)
        {
            material.SetColor("_Discolor", pColor);
        }
        mStyleItemSetColor[mItemData.itemInfo.name] = pColor;
    }

    void UpdateSkinnedMeshRenderer()
    {
        if (mSkinnedMeshRenderer == null && mItemData != null)
        {
            if (
                TallenorDressController.SharedController.mDressedSytleItemLinkedRenderers.ContainsKey(
                    mItemData.itemInfo.name))
            {
                mSkinnedMeshRenderer = TallenorDressController.SharedController.mDressedSytleItemLinkedRenderers[mItemData.itemInfo.name];
            }
        }
    }

    void SwitchColorButton(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (mCurrSelectedColorButton != null)
        {
            mCurrSelectedColorButton.Pressed = false;
            // Child 0 of a button is a label shown only while that button is selected.
            Transform tableLabel = mCurrSelectedColorButton.transform.GetChild(0);
            if (tableLabel)
            {
                tableLabel.gameObject.SetActive(false);
            }
        }

        mCurrSelectedColorButton = pButton;

        if (mCurrSelectedColorButton != null)
        {
            mCurrSelectedColorButton.Pressed = true;
            Transform tableLabel = mCurrSelectedColorButton.transform.GetChild(0);
            if (tableLabel)
            {
                tableLabel.gameObject.SetActive(true);
            }
        }
    }

    protected virtual void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        // Clicks are ignored while the bar is hidden.
        if (!isBarShow)
        {
            return;
        }
        // Selection switches even for buttons without an ID, which then return before any colour
        // change.
        SwitchColorButton(pButton);

        if (!(pButton is IGameUIButtonIdentifier))
        {
            return;
        }

        // Stays "green" for an ID that matches no case; the event is still sent with that value.
        string colorName = "green";

        GameButtonId buttonId = (pButton as IGameUIButtonIdentifier).ButtonId;
        switch (buttonId)
        {
            case GameButtonId.Dress_Color_Green:
                {
                    colorName = "green";
                    ChangeCurrentItemColor(Color.green);
                    break;
                }

            case GameButtonId.Dress_Color_Blue:
                {
                    colorName = "blue";
                    ChangeCurrentItemColor(Color.blue);
                    break;
                }
            case GameButtonId.Dress_Color_Yellow:
                {
                    colorName = "yellow";
                    ChangeCurrentItemColor(Color.yellow);
                    break;
                }

            case GameButtonId.Dress_Color_Red:
                {
                    colorName = "red";
                    ChangeCurrentItemColor(Color.red);
                    break;
                }
            case GameButtonId.Dress_Color_Default:
                {
                    colorName = "default";
                    ChangeCurrentItemColor(GetDefaultColor());
                    break;
                }
        }
        Dictionary<string, string> clickEvent = new Dictionary<string, string>();
        clickEvent.Add("Click", colorName);
        TallenorAdRewardController.SharedController.ActivitiesNumberCount("Dress_up_colors", clickEvent);

    }

    /// <summary>
    /// Returns the stored default with alpha forced to 0, e.g. stored (0.5, 0.3, 0.2, 1) gives
    /// (0.5, 0.3, 0.2, 0); with no stored entry it is (0, 0, 0, 0).
    /// </summary>
    Color GetDefaultColor()
    {
        Color defaultColor;
        defaultColor = new Color();

        if (mItemData != null && mStyleItemDefaultColor.ContainsKey(mItemData.itemInfo.name))
        {
            defaultColor = mStyleItemDefaultColor[mItemData.itemInfo.name];
            defaultColor.a = 0;
        }

        return defaultColor;
    }

    TallenorUIWidget<TallenorUISpriteButtonData> defaultColorButton
    {
        get { return mDefaultColorButton; }
        set
        {
            mDefaultColorButton = value;
            mDefaultColorButton.Pressed = true;
        }
    }

    public bool UpdateButtonState()
    {
        if (mItemData == null)
        {
            return false;
        }

        Color currentColor;
        currentColor = new Color();

        if (mStyleItemSetColor.ContainsKey(mItemData.itemInfo.name))
        {
            currentColor = mStyleItemSetColor[mItemData.itemInfo.name];
        }

        // A colour matching no preset keeps the Default button, so the final default check does
        // not change the outcome.
        GameButtonId displayId = GameButtonId.Dress_Color_Default;

        if (currentColor.Equals(Color.green))
        {
            displayId = GameButtonId.Dress_Color_Green;
        }
        else if (currentColor.Equals(Color.blue))
        {
            displayId = GameButtonId.Dress_Color_Blue;
        }
        else if(currentColor.Equals(Color.yellow))
        {
            displayId = GameButtonId.Dress_Color_Yellow;
        }
        else if(currentColor.Equals(Color.red))
        {
            displayId = GameButtonId.Dress_Color_Red;
        }
        else if(currentColor.Equals(GetDefaultColor()))
        {
            displayId = GameButtonId.Dress_Color_Default;
        }

        // Every button whose ID matches is selected in turn, so the last match ends up selected.
        GameUISpriteIDButton[] buttonSet = mDressColorObj.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (var button in buttonSet)
        {
            if (button.buttonId == displayId)
            {
                SwitchColorButton(button);
            }
        }
        return true;
    }
}

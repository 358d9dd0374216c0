/*
 * Shows the rating popup and remembers whether it should come again. Init reads the choice from
 * PlayerPrefs, forces the popup on the first new-version check, and either starts the popup or
 * closes at once. While the popup plays, the switch toggles mIsShowPopupLater and Rate Now clears
 * it. PopupEnd writes the choice back and destroys the object.
 */
using UnityEngine;

public class GameRetaus : GamePopupBase
{
    public GameObject previewPopupObjectPrefab;
    GameMainController mMainController;

    /// <summary>
    /// True means the popup shows on the next visit; it is stored inverted, as 0 for true.
    /// </summary>
    bool mIsShowPopupLater = true;
    protected override void Init()
    {
        mMainController = GameMainController.SharedController;
        
        // A missing key reads as 0, so the popup shows until 1 is stored.
        mIsShowPopupLater = PlayerPrefs.GetInt("isShowPopupLater") == 0 ? true : false;
        Debug.LogWarning("mIsShowPopupLater :" + mIsShowPopupLater);

        // The flag is cleared here, so only this Init is forced to show the popup.
        if (GameData.SharedData.IsFristCheckNewVersion)
        {
            mIsShowPopupLater = true;
            GameData.SharedData.IsFristCheckNewVersion = false;
        }

        if (mIsShowPopupLater)
        {
            StartCoroutine(ShowPopup());
        }
        else
        {
            ClosePopup();
            PopupFinished();
        }
    }
    
    protected override void PopupInit(GameObject pPopupObj)
    {
        GameUISwitchSpriteIDButton[] switchBtns = pPopupObj.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
        foreach (GameUISwitchSpriteIDButton btn in switchBtns)
        {
            btn.onWidgetClicked += OnPreviewPopupSwitchButtonClicked;
            btn.onWidgetPressed += OnPreviewPopupSwitchButtonPressed;
            btn.isOn = mIsShowPopupLater;
        }
    }
    
    protected override void PopupEnd(GameObject pPopupObj)
    {
        Debug.LogWarning("SetInt :" + mIsShowPopupLater);
        // For example, after Rate Now mIsShowPopupLater is false and 1 is stored, so the next Init
        // skips the popup unless it is the first new-version check.
        PlayerPrefs.SetInt("isShowPopupLater", mIsShowPopupLater ? 0 : 1);
        PlayerPrefs.Save();

        Destroy(gameObject);
    }

    protected override void ProcessButtonClick(GameUISpriteIDButton pButton)
    {
        // Map gestures are turned back on for any button, even one the switch below ignores.
        GameMapSceneManager.SetMapGestureActive(true);
        switch (pButton.buttonId)
        {
         
            case GameButtonId.Gutaus_Close:
                ClosePopup();
                break;
            case GameButtonId.Gutaus_RateLate:
                ClosePopup();
                break;
            case GameButtonId.Gutaus_RateNow:
                mIsShowPopupLater = false;
                ClosePopup();
                Application.OpenURL(GamePluginManager.ShareManager.appLinkUrl);
                break;
            

        }

    }
    
    void OnPreviewPopupSwitchButtonClicked(RenreRia.GlobalCommon.TallenorUIWidget<RenreRia.GlobalCommon.TallenorUISwitchSpriteButtonData> pItem)
    {
        
        // Taps before or after the popup plays are ignored.
        if (mPlayStatus != PlayStatus.PopupPlay)
        {
            return;
        }
        
        GameUISwitchSpriteIDButton btn = (GameUISwitchSpriteIDButton)pItem;
        switch (btn.buttonId)
        {
            case GameButtonId.Gutaus_Point:
                // The saved choice follows the switch, so turning it off stops later showings.
                btn.IsOn = !btn.isOn;
                mIsShowPopupLater = btn.isOn;
                
                break;
        }
    }
    
    void OnPreviewPopupSwitchButtonPressed(RenreRia.GlobalCommon.TallenorUIWidget<RenreRia.GlobalCommon.TallenorUISwitchSpriteButtonData> pItem, bool pIsDown)
    {
        if (mPlayStatus != PlayStatus.PopupPlay)
        {
            return;
        }
        pItem.Pressed = pIsDown;
    }
}

/*
 * Guide popup that plays FirstSelectButtonShow on its button. When that animation ends or a button
 * is clicked, whichever comes first, it closes, hides the app shelf and enters the Select scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GameSelectFaceGuide : GamePopupBase
{
    private bool mEnteredScene = false;

    private float animationLength;

    protected override void ProcessButtonClick(GameUISpriteIDButton pButton)
    {
        //已经进入选择面板的话直接return
        EnterSelecterCharacter();
    }

    protected override void PopupInit(GameObject pPopupObj)
    {
        GameMapSceneManager.SetMapGestureActive(false);
        GameUISpriteIDButton spriteButton = pPopupObj.GetComponentInChildren<GameUISpriteIDButton>();
        if (spriteButton != null)
        {
            spriteButton.animation.Play("FirstSelectButtonShow");
            // Without a button, animationLength stays 0, so EnterScene proceeds with no wait.
            animationLength = spriteButton.animation["FirstSelectButtonShow"].length;
        }

        StartCoroutine(EnterScene());
    }

    IEnumerator EnterScene()
    {
        yield return new WaitForSeconds(animationLength);
        EnterSelecterCharacter();
    }

    private void EnterSelecterCharacter()
    {
        // Keeps the timer and a click from both triggering the scene change.
        if (mEnteredScene)
        {
            return;
        }
        mEnteredScene = true;

        ClosePopup();
        GameMainController.SharedController.ShowOrHideAppShelf(false);
        GameMainController.SharedController.mCurrSceneManager.EnterGameScene(GameSceneId.Select);
    }
}

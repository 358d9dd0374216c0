/*
 * Runs a dialog whose OK, cancel and back actions close it through the main controller's
 * ShowOrHideTip coroutine, and fills its sprite and tip label from the selected kitty.
 */
using UnityEngine;

public class GameDialogController : MonoBehaviour {


    //main controller 
    private GameMainController mMainController;

    public GameObject buttonOkObj;
    public GameObject buttonCancleObj;



    //scene1  puppy sprite
    public UISprite targetPuppySprite;
    //scene1  puppy tip text
    public UILabel targetTipLabel;

    private GameData mData;
    /// <summary>
    /// Latches on the first close request so that any later press or back event is ignored; nothing
    /// in this class resets it.
    /// </summary>
    private bool mIsWork;

    // Use this for initialization
    void Start()
    {
        if (GameMainController.SharedController != null)
        {
            // If no shared controller exists yet, mMainController stays null.
            mMainController = GameMainController.SharedController;
        }
		
		// onPress fires on both press and release, and the handlers act only on release, when
		// pIsDown is false.
		UIEventListener.Get(buttonOkObj).onPress = OnHomeButtonClick;
		UIEventListener.Get(buttonCancleObj).onPress = OnCloseButtonClick;

		mData = GameData.SharedData;
    }


    void OnHomeButtonClick(GameObject pObj, bool pIsDown)
    {
        if (!pIsDown)
        {
			if(mIsWork)
			{return;}
			mIsWork = true;
            //回到主页
            StartCoroutine(mMainController.ShowOrHideTip(false, true, this.gameObject));
        }
    }


    void OnCloseButtonClick(GameObject pObj, bool pIsDown)
    {
        if (!pIsDown)
        {
			if(mIsWork)
			{return;}
			mIsWork = true;
            //關閉
            StartCoroutine(mMainController.ShowOrHideTip(false, false, this.gameObject));
        }
    }


    //當小可的完成度裡面的退出button被按
    public void ProcessBackEvent()
    {
		if(mIsWork)
		{return;}
		mIsWork = true;
        //關閉
        StartCoroutine(mMainController.ShowOrHideTip(false, false, this.gameObject));
    }


    //設定目的地
    public void SetTargetData(string pLabelText)
    {
        // Resolves the sprite in two steps: the selected index picks an entry from KittysOrder,
        // and that entry picks a name from SelectKittyButtonNames.
        targetPuppySprite.spriteName = mData.SelectKittyButtonNames[mData.KittysOrder[mData.CurSelectKittyIndex]];

        // 小可
        targetTipLabel.text = pLabelText;

    }
}

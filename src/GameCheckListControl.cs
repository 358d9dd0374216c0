/*
 * Tracks the current scene's finished items as a pop-up checklist with a progress slider and a
 * percent label. On Start, each tagged child is mapped by its id and shown only if the scene's
 * process data marks it finished. Every later change recounts the active entries and tweens the
 * slider, whose per-frame callback rewrites the label. Showing the list scales it up over a gray
 * backdrop, and hiding it scales it down before deactivating both.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCheckListControl : MonoBehaviour
{

    /// <summary>
    /// Maps item ids to checklist entries; an entry being active means that item is finished.
    /// </summary>
    private Dictionary<GameItemId, GameObject> mListDict;
    //完成度slider
    public UISlider targetProgressSlider;
	//完成度百分比
	public UILabel targetProgressLabel;
	//完成度list的父物件
	public GameObject targetListParentObj;
	//背景pefab
	public GameObject grayPerfab;

    //背景
    private GameObject grayTexture;

    //完成度清單是否出現中
    private bool isCheckListShow = false;
    void Start()
    {
        InitDict();

        //設定slider為0%
        targetProgressSlider.value = 0;
        // The slider value is 0 here, so the label reads "0%".
        targetProgressLabel.text = string.Format("{0}{1}", targetProgressSlider.value, "%");

        //完成度-list的子物件scal為0
        targetListParentObj.transform.localScale = Vector3.one * 0.01f;
        //完成度-list的子物件隱藏
        targetListParentObj.SetActive(false);
    }

    private void InitDict()
    {
        GameProcessData processData = GameData.SharedData.GetProcessData(GameMainController.SharedController.CurSceneId);
        mListDict = new Dictionary<GameItemId, GameObject>();
        // Unity's default call skips inactive objects, so only entries active at Start are
        // collected, including this object if it carries the tag.
        GameCheckItemID[] items = gameObject.GetComponentsInChildren<GameCheckItemID>();

        foreach (GameCheckItemID item in items)
        {
            // Dictionary.Add throws if two children share an item id.
            mListDict.Add(item.itemID, item.gameObject);
            bool isEnable = processData.isItemFinished(item.itemID);
            item.gameObject.SetActive(isEnable);
        }

        UpdateProcess();
    }


    private void TweenSliderValue(float pValue)
    {
        targetProgressSlider.value = pValue;

        // The cast truncates, so 2 of 3 finished (0.6667) shows as 66%.
        int percent = (int)(pValue * 100);
        targetProgressLabel.text = string.Format("{0:}{1}", percent, "%");    //計算百分比
    }


    /// <summary>
    /// Ids with no checklist entry are ignored.
    /// </summary>
    public void ActiveCureStepFinishedObj(GameUIDragDropItem pItem)
    {
        if (mListDict.ContainsKey(pItem.mItemId))
        {
            mListDict[pItem.mItemId].SetActive(true);
            UpdateProcess();
        }
    }

    private void UpdateProcess()
    {
        int finishedCount = 0;

        foreach(KeyValuePair<GameItemId, GameObject> item in mListDict)
        {
            // Counts the entries currently switched on as finished.
            if(item.Value.gameObject.activeSelf)
            {
                finishedCount++;
            }
        }

        // Dividing by the entry count gives a fraction from 0 to 1, for example 3 of 4 gives 0.75.
        float toValue = (float)finishedCount / (float)mListDict.Count;
        // The tween starts from the slider's current value, so a new change continues from where
        // the bar already is.
        float fromValue = targetProgressSlider.value;

        // iTween calls TweenSliderValue by name every frame with the interpolated value, which
        // keeps the slider and the label in step.
        iTween.ValueTo(gameObject, iTween.Hash("from", fromValue, "to", toValue, "time", 0.3f,
            "onupdate", "TweenSliderValue"));
    }

    //顯示或隱藏完成度清單
    public void ShowOrHideCureList(bool pIsShow)
    {
        if (pIsShow)
        {
            isCheckListShow = true;
            targetListParentObj.SetActive(true);
            //彈出完成度清單
            iTween.ScaleTo(targetListParentObj, iTween.Hash("scale", Vector3.one, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack));

            GenreteGrayTexture();
        }
        else
        {
            //縮小完成度清單
            iTween.ScaleTo(targetListParentObj, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.5f,
                "easetype", iTween.EaseType.easeInBack, "oncomplete", "SetCureLisetActive", "oncompletetarget", gameObject));
        }

    }

    //產生灰色底圖
    void GenreteGrayTexture()
    {
        // The backdrop is created once and reused on later shows.
        if (grayTexture == null)
        {
            grayTexture = Instantiate(grayPerfab) as GameObject;
            grayTexture.layer = LayerMask.NameToLayer("UI");
            // It is placed beside the list under the same parent, with depth -1 to draw behind it.
            grayTexture.transform.parent = targetListParentObj.transform.parent;
            grayTexture.GetComponent<UITexture>().depth = -1;
            grayTexture.transform.localPosition = Vector3.zero;
        }
        // The collider is enabled while the list is shown and disabled again in
        // SetCureLisetActive.
        grayTexture.GetComponent<BoxCollider>().enabled = true;
        grayTexture.GetComponent<RenreRia.GlobalCommon.TallenorUIScreenMask>().StartFadeMask(new Color(0, 0, 0, 0.5f), 0.3f);
    }



    //設定完成度清單
    void SetCureLisetActive()
    {
        // Runs as the shrink tween's oncomplete, so isCheckListShow stays true until the list has
        // finished shrinking.
        targetListParentObj.SetActive(false);
        isCheckListShow = false;

        if (grayTexture != null)
        {
            grayTexture.GetComponent<RenreRia.GlobalCommon.TallenorUIScreenMask>().StartFadeMask(new Color(0, 0, 0, 0), 0.3f);
            grayTexture.GetComponent<BoxCollider>().enabled = false;
        }
    }
    //完成度清單是否開啟
    public bool IsCheckListShow
    {
        get
        {
            return isCheckListShow;
        }
    }


}

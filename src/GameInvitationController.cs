/*
 * Drives the invitation popup and its countdown label. InitInvitationData loads and places the
 * invitation prefab and finds the label. A one-second coroutine from Start grants an invitation
 * whenever the daily interval is non-zero. Each frame, Update either hides the countdown while
 * invitations remain or shows the time left until midnight, refreshed once a second. Both popup
 * buttons mark the invitation as shown, and one of them also sets NeedGoPark.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameInvitationController : GamePopupBase
{
    private GameData mData;
    private UILabel mRemainingTimeLabel;
    private GameObject mInvitationParentObj;
    private bool mIsShouldShowRemainingTime;
    private float mNextRefreshTime;
    private string mInvitationPrefabResName = "InvatationPrefab";
    /// <summary>
    /// Static, so it is shared by every instance and kept across scene loads; starting true means
    /// IsInvitationEnable stays false until CheckTime clears it.
    /// </summary>
    private static bool HadShowInvitation = true;
    private bool mIsStartCheck;
    public bool NeedGoPark { get; set; }

    private void Start()
    {
        NeedGoPark = false;
        StartCoroutine(CheckTime());
    }

    private void Update()
    {
        ResetInvitationDatas();
    }

    /// <summary>
    /// mData is assigned only here and CheckTime reads it before its first wait, so this must run
    /// before Start does.
    /// </summary>
    public void InitInvitationData()
    {
        mData = GameData.SharedData;
        GameObject invitationPrefab = Resources.Load(mInvitationPrefabResName, typeof(GameObject)) as GameObject;
        if (invitationPrefab == null)
        {
            Debug.LogWarning("GameInvitationController -> invitation prefab is null !!!");
            return;
        }

        mInvitationParentObj = Instantiate(invitationPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        // The label is looked up by name across the whole scene, so it has to exist once the
        // prefab is instantiated.
        mRemainingTimeLabel = GameObject.Find("Label_Invitation_Time").GetComponent<UILabel>();
        mInvitationParentObj.transform.parent = GameObject.Find("Panel - Sprite Buttons").transform;
        mInvitationParentObj.transform.localPosition = Vector3.zero;
        mInvitationParentObj.transform.localScale = Vector3.one;
        mRemainingTimeLabel.text = string.Empty;
        mRemainingTimeLabel.gameObject.transform.FindChild("Sprite").gameObject.SetActive(false);
    }

    private void ResetInvitationDatas()
    {
        // Hides both the label and its child Sprite and skips the refresh, so the countdown only
        // runs while no invitations remain.
        if (mData.InvitationHasRemainingTimes)
        {
            mIsShouldShowRemainingTime = false;
            mRemainingTimeLabel.gameObject.SetActive(false);
            mRemainingTimeLabel.gameObject.transform.FindChild("Sprite").gameObject.SetActive(false);
            return;
        }


        if (mRemainingTimeLabel != null)
        {
            mRemainingTimeLabel.gameObject.SetActive(true);
            mRemainingTimeLabel.gameObject.transform.FindChild("Sprite").gameObject.SetActive(true);
        }
        mIsShouldShowRemainingTime = true;

        // The next refresh comes one second after the last one.
        if (mIsShouldShowRemainingTime && mNextRefreshTime < Time.time)
        {
            SetRemaingDateTimeData();
            mNextRefreshTime = Time.time + 1.0f;
        }
    }

    private void SetRemaingDateTimeData()
    {
        // Time until the next midnight: at 22:15:30 the label reads 01:44:30, and since the span
        // is under a day the Hours field is enough.
        DateTime tomorrow = DateTime.Today.AddDays(1);
        TimeSpan remainingTime = tomorrow - DateTime.Now;

        mRemainingTimeLabel.text = string.Format("{0:D2}:{1:D2}:{2:D2}", remainingTime.Hours, remainingTime.Minutes,
            remainingTime.Seconds);
    }

    private void StopRemaingTime()
    {
        mIsShouldShowRemainingTime = false;
        mRemainingTimeLabel.text = string.Empty;
    }

    public bool IsInvitationEnable
    {
        get
        {
            // True only after a grant that no button click has acknowledged yet.
            if (mData.InvitationHasRemainingTimes && !HadShowInvitation)
            {
                return true;
            }

            return false;
        }
    }

    private IEnumerator CheckTime()
    {
        while (true)
        {
            // Loops for the component's lifetime, so every one-second tick that finds a non-zero
            // interval grants another invitation and saves.
            if (mData.DailyPresentIntervalDays != 0)
            {
                mData.InvitationAddRemainingTimes(1);
                mData.DailyRaceTicketSaveDate();
                mData.SaveRecord();
                HadShowInvitation = false;
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// 处理按钮点击事件
    /// </summary>
    /// <param name="pButton">GameUISpriteIDButton</param>
    protected override void ProcessButtonClick(GameUISpriteIDButton pButton)
    {
        switch (pButton.buttonId)
        {
            case GameButtonId.Race_Pause_Continue:
                GameMainController.ActivitiesNumberCount("Animation_Scene", "PopUp_Clicks", "Go_Now");
                // Both buttons mark the invitation shown, which turns IsInvitationEnable false
                // until the next grant.
                HadShowInvitation = true;
                NeedGoPark = true;
                ClosePopup();
                break;
            case GameButtonId.Race_Pause_Close:
                GameMainController.ActivitiesNumberCount("Animation_Scene", "PopUp_Clicks", "Later");
                HadShowInvitation = true;
                GameMapSceneManager.SetMapGestureActive(true);
                ClosePopup();
                break;
        }
    }
}

/*
 * Tracks park and race ticket counts stored in GameData and draws the map's three race-ticket
 * slots and counter label. InitTicketNum, GetTicketNum and RaceTicketAnim re-read the counts from
 * GameData, so the private fields act as caches. AddTicket raises the static flags getNewticket
 * and needShowTicketAnim when race tickets are earned; while getNewticket is set the newest slot
 * stays dimmed, and RaceTicketAnim flies a ticket sprite from the scene button saved in
 * mGetTicketSceneId to that slot, clears the flag and redraws. Drawing depends on objects with
 * these exact names existing in the loaded scene.
 */
using UnityEngine;
using System.Collections;

public class GameTicketManger : MonoBehaviour {

    private int mParkTicket;
    private int mRaceTicket;
    /// <summary>
    /// Set by AddTicket and cleared by RaceTicketAnim; while true, UpdateMapRaceTicketNum lights
    /// one slot fewer than the count.
    /// </summary>
    public static bool getNewticket;
    /// <summary>
    /// Set alongside getNewticket; nothing in this class reads or clears it.
    /// </summary>
    public static bool needShowTicketAnim;

    static GameTicketManger mShareTicketManger = null;
    public static GameTicketManger Instance()
    {
        if( mShareTicketManger == null ){
            mShareTicketManger = new GameTicketManger();
        }
        return mShareTicketManger;
    }

    public void InitTicketNum()
    {
        Debug.Log("init Ticket Num start");
        mParkTicket = GameData.SharedData.GetConsumeRemainingCount(GameItemId.Ticket_Park);
        mRaceTicket = GameData.SharedData.GetConsumeRemainingCount(GameItemId.Ticket_Race);
        UpdateMapRaceTicketNum();
    }

    public int GetTicketNum(GameItemId ticketType)
    {
        if( ticketType == GameItemId.Ticket_Park ){
            mParkTicket = GameData.SharedData.GetConsumeRemainingCount(GameItemId.Ticket_Park);
            return mParkTicket;
        }else if( ticketType == GameItemId.Ticket_Race ){
            mRaceTicket = GameData.SharedData.GetConsumeRemainingCount(GameItemId.Ticket_Race);
            return mRaceTicket;
        }
        // Any other item id yields 0 without touching GameData.
        return 0;
    }

    public void AddTicket(GameItemId ticketType,int addnum)
    {
        if( ticketType == GameItemId.Ticket_Park ){
            GameData.SharedData.AddConsumeRemainingCount(GameItemId.Ticket_Park, addnum);
        }
        if( ticketType == GameItemId.Ticket_Race ){
            // The flags follow the requested amount before clamping, so they are raised even when
            // the count is already full and nothing is added.
            if( addnum >= 1 ){
                getNewticket = true;
                needShowTicketAnim = true;
            }
            int tempCount = GameData.SharedData.GetConsumeRemainingCount(GameItemId.Ticket_Race);
            // Caps race tickets at 3: with 2 stored and addnum 3, 2 + 3 >= 3, so addnum becomes 1
            // and the total is 3. Park tickets have no cap.
            if( tempCount + addnum >= 3 )
                addnum = 3 - tempCount;
            GameData.SharedData.AddConsumeRemainingCount(GameItemId.Ticket_Race, addnum);
        //store current scene id
            GameData.SharedData.mGetTicketSceneId = (GameMainController.SharedController.CurSceneId);
        }
    }

    private void UpdateMapRaceTicketNum()
    {
        Debug.Log("Find ticketOne");
        UISprite sp1,sp2,sp3;
        UILabel labelTicket;

        sp1 = UnityEngine.GameObject.Find("Ticke01").GetComponent<UISprite>();
        sp2 = UnityEngine.GameObject.Find("Ticke02").GetComponent<UISprite>();
        sp3 = UnityEngine.GameObject.Find("Ticke03").GetComponent<UISprite>();
        labelTicket = UnityEngine.GameObject.Find("Label - TickeNum").GetComponent<UILabel>();
        
        Debug.Log("update race Ticket num");

        // All three slots start at half alpha and are then lit in order. Example: with 2 tickets
        // and getNewticket false, slots 1 and 2 are lit; with getNewticket true only slot 1 is,
        // leaving the new ticket's slot for the animation.
        UnityEngine.Color color = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        sp1.color = color;
        sp2.color = color;
        sp3.color = color;
        if( !getNewticket ){
            if( mRaceTicket >= 1 ){
                sp1.color = UnityEngine.Color.white;
            }
            if( mRaceTicket >= 2 ){
                sp2.color = UnityEngine.Color.white;
            }
            if( mRaceTicket >= 3 ){
                sp3.color = UnityEngine.Color.white;
            }
        }
        else{
            if( mRaceTicket >= 2 ){
                sp1.color = UnityEngine.Color.white;
            }
            if( mRaceTicket >= 3 ){
                sp2.color = UnityEngine.Color.white;
            }
        }
        labelTicket.text = mRaceTicket.ToString() + "/3";
    }

    public IEnumerator RaceTicketAnim()
    {
        // Map gestures stay off for the whole animation, whose waits add up to 2.3 seconds, and
        // are turned back on at the end.
        GameMapSceneManager.SetMapGestureActive(false);

        mRaceTicket = GameData.SharedData.GetConsumeRemainingCount(GameItemId.Ticket_Race);
        
        //init ticket position,only for the first
        UnityEngine.GameObject animTicket = UnityEngine.GameObject.Find("Sprite_Ticket_FromOneRoomToOther");
        // The sprite starts at the scene button named from mGetTicketSceneId, which AddTicket
        // recorded, and grows from zero to 0.8 scale in 0.8 seconds.
        animTicket.transform.position = UnityEngine.GameObject.Find("UI - Sprite Button (" + GameData.SharedData.mGetTicketSceneId.ToString() +")").transform.position;
        animTicket.transform.localScale = UnityEngine.Vector3.zero;
        animTicket.GetComponent<UISprite>().alpha = 1.0f;

        TweenAlpha anim1 = UnityEngine.GameObject.Find("Ticke01_light").GetComponent<UISprite>().GetComponent<TweenAlpha>();
        TweenAlpha anim2 = UnityEngine.GameObject.Find("Ticke02_light").GetComponent<UISprite>().GetComponent<TweenAlpha>();
        TweenAlpha anim3 = UnityEngine.GameObject.Find("Ticke03_light").GetComponent<UISprite>().GetComponent<TweenAlpha>();
        iTween.ScaleTo(animTicket, iTween.Hash("scale", Vector3.one*0.8f, "time", 0.8f, "easetype", iTween.EaseType.linear));
        
        yield return new WaitForSeconds(0.8f);

        // The target is the slot matching the current count, which is the one left dimmed; a count
        // outside 1 to 3 leaves the sprite in place while it shrinks.
        if( mRaceTicket == 1 ){
            iTween.MoveTo(animTicket, iTween.Hash("position", anim1.transform.position, "time", 1.5f, "easetype", iTween.EaseType.easeInOutExpo));
        }else if( mRaceTicket == 2 ){
            iTween.MoveTo(animTicket, iTween.Hash("position", anim2.transform.position, "time", 1.5f, "easetype", iTween.EaseType.easeInOutExpo));
        }else if( mRaceTicket == 3 ){
            iTween.MoveTo(animTicket, iTween.Hash("position", anim3.transform.position, "time", 1.5f, "easetype", iTween.EaseType.easeInOutExpo));
        }

        iTween.ScaleTo(animTicket, iTween.Hash("scale", Vector3.one*0.3f, "time", 1.5f, "easetype", iTween.EaseType.easeInOutExpo));
        yield return new WaitForSeconds(1.5f);
        
        CCAudioPlayer.PlayAudio(GameAudioType.Button_Complete);
        animTicket.GetComponent<UISprite>().alpha = 0.0f;
        // Clearing the flag before redrawing lights every slot up to the count; the glow tweens
        // are then enabled for each filled slot.
        getNewticket = false;
        UpdateMapRaceTicketNum();
        if( mRaceTicket >= 1 )
            anim1.enabled = true;
        if( mRaceTicket >= 2 )
            anim2.enabled = true;
        if( mRaceTicket >= 3 )
            anim3.enabled = true;
        GameMapSceneManager.SetMapGestureActive(true);
            
    }

    void OnClick()
    {
        Debug.Log("Full Ticket");
        Instance();
        // The cap in AddTicket brings the race count to 3, and because addnum is 3 the new-ticket
        // flag is set, so the redraw in InitTicketNum leaves the last slot dimmed until
        // RaceTicketAnim runs.
        Instance().AddTicket(GameItemId.Ticket_Race, 3);
        Instance().InitTicketNum();
    }


}

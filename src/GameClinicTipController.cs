/*
 * Shows hint visuals: blinking tooltips, arrows, and a finger sprite that slides toward a target.
 * ShowOrStopTips(true) starts a coroutine that places the arrows at initArrowsPos and blinks the
 * tooltips for seven toggles, then hides the arrows. ShowOrStopTips(false) stops the finger and
 * hides everything. The finger object is found by name in Start, so Start must run before any
 * finger method. The finger coroutines are started by name so StopFingerTip can stop them by the
 * same names.
 */
using System.Collections;
using UnityEngine;

public class GameClinicTipController : MonoBehaviour
{
    public GameObject[] targetToolTips;
    public GameObject[] targetArrows;
    public Vector3 initArrowsPos;

    /// <summary>
    /// Loop condition of ShowTipEffect; clearing it ends the blink loop at that coroutine's next
    /// frame check.
    /// </summary>
    private bool mIsShow;
    private int mEffectNum = 0;
    private GameObject fingerObj;

    void Start()
    {
        fingerObj = GameObject.Find("FingerTip");
    }

    public void ShowOrStopTips(bool pIsShow)
    {
        if (pIsShow)
        {
            StartCoroutine(ShowTipEffect());
        }
        else
        {
            StopFingerTip();
            mIsShow = false;
            if (targetToolTips.Length > 0)
            {
                for (int i = 0; i < targetToolTips.Length; i++)
                {
                    targetToolTips[i].SetActive(false);
                }
            }

            for (int i = 0; i < targetArrows.Length; i++)
            {

                if (targetArrows[i] != null)
                    targetArrows[i].SetActive(false);
            }
                
        }
    }

    public bool IsTipShowing
    {
        get { return mIsShow; }
    }

    IEnumerator ShowTipEffect()
    {
        mIsShow = false;
        mEffectNum = 0;
        // Because Time.time has advanced after the first yield, the first toggle fires on the next
        // frame, and it hides the tooltips since pActive starts false.
        float pTime = Time.time;
        bool pActive = false;
        yield return new WaitForEndOfFrame();
        mIsShow = true;
        if (targetArrows != null)
        {
            for (int arr = 0; arr < targetArrows.Length; arr++)
            {
                if (targetArrows[arr] == null)
                    continue;
                targetArrows[arr].SetActive(true);
                targetArrows[arr].transform.localPosition = initArrowsPos;
            }
        }

        while (mIsShow)
        {
            if (pTime < Time.time)
            {
                pTime = Time.time + 0.25f;
                if (targetToolTips.Length > 0)
                {
                    for (int i = 0; i < targetToolTips.Length; i++)
                    {
                        targetToolTips[i].SetActive(pActive);
                    }
                }
                mEffectNum++;
                pActive = !pActive;
             
                // Toggles 1 to 7 set the tooltips false, true, false, true, false, true, false,
                // 0.25 s apart (about 1.5 s), so they end hidden along with the arrows.
                if (mEffectNum == 7)
                {
                    mIsShow = false;
                    for (int arr = 0; arr < targetArrows.Length; arr++)
                    {
                        if (targetArrows[arr] != null)
                            targetArrows[arr].SetActive(false);
                    }
                }
            }
            yield return new WaitForEndOfFrame();
        }
       
    }
	
    public void StartFingerTip(Vector3 pos) {
        StartCoroutine ("FingerTip",pos);
        }
    IEnumerator FingerTip(Vector3 pos){
   
        // Two passes of 1.3 s each: each pass snaps the finger near pos and starts a 0.8 s linear
        // tween.
        int i = 2;
        fingerObj.GetComponentInChildren <UITexture >().enabled = true ;
        while (i >0){
            fingerObj.transform.position = pos - new Vector3(0.2f,0.05f,0);
            // In the clinic scene, one tooltip is the tween target; several send the finger to the
            // object named "Anchor (Center)"; none means no tween. Other scenes tween to
            // initArrowsPos in local space.
            if (GameMainController.SharedController.CurSceneId == GameSceneId.Clinic)
            {
                if (targetToolTips.Length > 0)
                {
                    if (targetToolTips.Length == 1)
                        iTween.MoveTo(fingerObj, iTween.Hash("position", targetToolTips[0].transform.position, "islocal", false, "time", 0.8f, "easetype", iTween.EaseType.linear));
                    else
                        iTween.MoveTo(fingerObj, iTween.Hash("position", GameObject.Find("Anchor (Center)").transform.position, "islocal", false, "time", 0.8f, "easetype", iTween.EaseType.linear));
                }
            }
            else
                iTween.MoveTo(fingerObj, iTween.Hash("position", initArrowsPos, "islocal", true, "time", 0.8f, "easetype", iTween.EaseType.linear));
            yield  return new WaitForSeconds (1.3f);
            i--;
        }
     
         fingerObj.GetComponentInChildren <UITexture >().enabled = false ;

    }
    public void StartOnceFingerTip(Vector3 pos)
    {
        StartCoroutine("OnceFingerTip", pos);
    }

    IEnumerator OnceFingerTip(Vector3 pos)
    {
        fingerObj.GetComponentInChildren<UITexture>().enabled = true;
        // Offset of (-0.2, -0.05, 0) from pos, the same start offset FingerTip uses.
        fingerObj.transform.position = pos - new Vector3(0.2f, 0.05f, 0);
        iTween.MoveTo(fingerObj, iTween.Hash("position", GameObject.Find("Anchor (Center)").transform.position, "islocal", false, "time", 0.8f, "easetype", iTween.EaseType.linear));
        yield return new WaitForSeconds(1f);
        fingerObj.GetComponentInChildren<UITexture>().enabled = false;
        // The single pass also ends the blink effect and hides all tooltips and arrows.
        ShowOrStopTips(false);
    }

    public void StopFingerTip() {
        fingerObj.GetComponentInChildren <UITexture >().enabled = false;
        // Destroying the finger's iTween component halts any tween still moving it.
        if( fingerObj.GetComponent <iTween> () != null )
        Destroy (fingerObj.GetComponent <iTween>());
        StopCoroutine ("FingerTip");
        StopCoroutine("OnceFingerTip");
		}

}

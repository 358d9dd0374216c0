/*
 * Plays a tool's visual effect as a coroutine; only the heartbeat id has one, and other ids finish
 * at once.
 */
using UnityEngine;
using System.Collections;

public class GameClinicPlayToolEffect : MonoBehaviour {	
    public GameObject heartBeatParentObj;    
    public UISprite targetWaveSprite;
    public TweenScale[] targetHeartTweenScales;
    public TweenColor[] targetHeartTweenColors;

    public IEnumerator PlayToolEffect(GameItemId pId)
    {
        switch (pId)
        {
            case GameItemId.Clinic_Heartbeat:
                {
                    // With islocal set, the parent slides to local (0, -120, 0) with an
                    // overshooting ease, then back up to (0, 120, 0) after the beats.
                    iTween.MoveTo(heartBeatParentObj, iTween.Hash(
                        "position", -Vector3.up * 120f,
                        "islocal", true,
                        "time", 0.4f,
                        "easetype", iTween.EaseType.easeOutBack));
                    yield return new WaitForSeconds(0.4f);                    
					float pRandomDuration = Random.Range(0.6f, 1.1f);
					int pHeartBeatingNum = 0;
					// Three beats share one random duration of 0.6 to 1.1 s; each enables the
					// tween pair at the beat's index, so both arrays need at least three entries.
					while (pHeartBeatingNum < 3) {
						targetHeartTweenScales [pHeartBeatingNum].duration = pRandomDuration;
						targetHeartTweenScales [pHeartBeatingNum].enabled = true;
						targetHeartTweenColors [pHeartBeatingNum].duration = pRandomDuration;
						targetHeartTweenColors [pHeartBeatingNum].enabled = true;
						CCAudioPlayer.PlayAudio (GameAudioType.Clinic_HeatBeat);
						// iTween calls ChangeTargetFillAmountValue by name on each update,
						// sweeping the wave sprite's fill from 0 to 1 over the beat.
						iTween.ValueTo (gameObject, iTween.Hash ("from", 0, "to", 1.0f, "time", pRandomDuration, "onupdate", "ChangeTargetFillAmountValue"));
						yield return new WaitForSeconds (pRandomDuration + 0.03f);
						++pHeartBeatingNum;
					}
                    iTween.MoveTo(heartBeatParentObj, iTween.Hash(
                        "position", Vector3.up * 120f,
                        "islocal", true,
                        "time", 0.4f,
                        "easetype", iTween.EaseType.easeInBack));
                    yield return new WaitForSeconds(0.4f);

                    break;
                }
        }

    }
	
	void ChangeTargetFillAmountValue(float pValue)
	{
		targetWaveSprite.fillAmount = pValue;
	}
	
}

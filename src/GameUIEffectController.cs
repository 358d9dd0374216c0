/*
 * Moves a target object along X and Y with iTween value tweens. Each axis goes from its start to a
 * first limit, across to a second limit, then to its end, and each axis takes durationTime in
 * total. PlayTargetEffect also plays the UIPlayTween components. Tween updates call SetPosX and
 * SetPosY on this object by name, and each writes one local axis of targetObj. Pressing Q replays
 * the effect only while testEffectInUpdate is on.
 */
using UnityEngine;

public class GameUIEffectController : MonoBehaviour {
	public UIPlayTween[] targetPlayTween;
	public GameObject targetObj;

	//走的时间
	public float durationTime = 1.0f;
	//控制X坐标移动
	public float fromX;
	public float toX;
	public float leftLimitX;
	public float rightLimitX;
	public float fromY;
	public float toY;
	public float upLimtY; 
	public float downLimitY;
	
	public bool testEffectInUpdate = false;
	// Use this for initialization
	void Start () {
		// Tweens assigned in the inspector are kept; the lookup on this object runs only when the
		// array is empty.
		if(targetPlayTween.Length == 0)
		{
			targetPlayTween = gameObject.GetComponents<UIPlayTween>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!testEffectInUpdate)
		{
			return;
		}
		if(Input.GetKeyDown("q"))
		{
			PlayTargetEffect();
		}
	}
	
	//设置属X性
	void SetPosX(float pValue)
	{
		// localPosition returns a copy of the struct, so the vector is edited and then assigned
		// back.
		Vector3 targetPosition = targetObj.transform.localPosition;
		targetPosition.x = pValue;
		targetObj.transform.localPosition = targetPosition;
	}
	
	//设置属性Y
	void SetPosY(float pValue)
	{
		Vector3 targetPosition = targetObj.transform.localPosition;
		targetPosition.y = pValue;
		targetObj.transform.localPosition = targetPosition;
	}
	
	public void PlayTargetEffect()
	{
		if(targetPlayTween.Length > 0)
		{
			for (int i = 0; i < targetPlayTween.Length; i++) {
				// Play(true) runs each tween forward.
				targetPlayTween [i].Play (true);
			}
		}
		
		// Total path length of the three X legs; each leg gets its share of durationTime. For
		// example, fromX 0, left -100, right 100 and toX 0 give 100 + 200 + 100 = 400, so with
		// durationTime 1 the legs take 0.25, 0.5 and 0.25 seconds.
		float totalX = Mathf.Abs(fromX - leftLimitX) + Mathf.Abs(leftLimitX - rightLimitX) + Mathf.Abs(rightLimitX - toX);
		// A total of 0 means all four points coincide; skipping the tweens avoids dividing by
		// zero.
		if (totalX > 0)
		{
			float durationXTime1 = Mathf.Abs(fromX - leftLimitX) / totalX * durationTime;
			//先到左边
			iTween.ValueTo(gameObject,iTween.Hash("from", fromX, "to", leftLimitX
			                                      , "time", durationXTime1 
			                                      ,"easetype", iTween.EaseType.easeOutQuad
			                                      ,"onupdate","SetPosX"
			                                      ,"onupdatetarget",gameObject));
		
			// This leg is delayed by the first leg's time so the legs run back to back instead of
			// fighting over the same axis.
			float durationXTime2 = Mathf.Abs(leftLimitX - rightLimitX) / totalX * durationTime;
			//再到右边
			iTween.ValueTo(gameObject,iTween.Hash("from",leftLimitX,"to",rightLimitX
			                                      ,"time", durationXTime2
			                                      ,"delay", durationXTime1
			                                      ,"easetype", iTween.EaseType.easeInOutQuad
			                                      ,"onupdate","SetPosX"
			                                      ,"onupdatetarget",gameObject));
			// The last leg waits for both earlier legs; a leg of zero length gets a time of 0.
			float durationXTime3 = Mathf.Abs(rightLimitX - toX) / totalX * durationTime;
			//再回到原点
			iTween.ValueTo(gameObject,iTween.Hash("from",rightLimitX,"to",toX
			                                      ,"time",durationXTime3
			                                      ,"delay" , durationXTime1 + durationXTime2
			                                      ,"easetype", iTween.EaseType.easeInQuad
			                                      ,"onupdate","SetPosX"
			                                      ,"onupdatetarget",gameObject));
		}
		
		//y方向一样处理
		float totalY = Mathf.Abs(fromY - upLimtY) + Mathf.Abs(upLimtY - downLimitY) + Mathf.Abs(toY - downLimitY);
		// The Y legs are timed in the same way, going to upLimtY first and then to downLimitY.
		if (totalY > 0)
		{
			float durationYTime1 = Mathf.Abs(fromY - upLimtY) / totalY * durationTime;
			iTween.ValueTo(gameObject,iTween.Hash("from",fromY,"to",upLimtY
			                                      ,"time",durationYTime1
			                                      ,"easetype", iTween.EaseType.easeOutQuad
			                                      ,"onupdate","SetPosY"
			                                      ,"onupdatetarget",gameObject));
		
			float durationYTime2 = Mathf.Abs(upLimtY - downLimitY) / totalY * durationTime;
			iTween.ValueTo(gameObject,iTween.Hash("from",upLimtY,"to",downLimitY
			                                      ,"time", durationYTime2
			                                      ,"delay", durationYTime1
			                                      ,"easetype", iTween.EaseType.easeInOutQuad
			                                      ,"onupdate","SetPosY"
			                                      ,"onupdatetarget",gameObject));
			// For example, fromY 0, up 50, down -50 and toY 0 give 50 + 100 + 50 = 200, so with
			// durationTime 1 the legs take 0.25, 0.5 and 0.25 seconds.
			float durationYTime3 = Mathf.Abs(toY - downLimitY) / totalY * durationTime;
			iTween.ValueTo(gameObject,iTween.Hash("from",downLimitY,"to",toY
			                                      ,"time", durationYTime3
			                                      ,"delay" , durationYTime1 + durationYTime2
			                                      ,"easetype" , iTween.EaseType.easeInQuad
			                                      ,"onupdate","SetPosY"
			                                      ,"onupdatetarget",gameObject));
		}
	}
}

/*
 * Loops the clips named in animNames on this object's Animation, starting at index 3 and switching
 * once each clip's length has passed.
 */
using UnityEngine;

public class AnimTest : MonoBehaviour
{
    public string[] animNames;
    private float mNextPlayTime = 0;
    private int mIndex = 3;
	// Use this for initialization
	void Start () {
        animation.Play(animNames[mIndex]);
        mNextPlayTime = Time.time + animation[animNames[mIndex]].length;
        mIndex++;
        if (mIndex == animNames.Length) { mIndex = 0; }
	}
	
	// Update is called once per frame
	void Update () {
	    if(mNextPlayTime<Time.time){
            // With 5 names, index 5 wraps back to 0 before playing.
            if (mIndex == animNames.Length) { mIndex = 0; }
            mNextPlayTime = Time.time + animation[animNames[mIndex]].length;
            animation.Play(animNames[mIndex]);
            mIndex++;
	        
	    }
	}
}

/*
 * Holds the animation and sound pairs for a bedroom object, a list of further animations, and the
 * start and end position and rotation of its preparatory move.
 */
using System.Collections.Generic;
using UnityEngine;

public class CCBedroomAniData {
	#region 对应小动画
	public CCAniData mAnimation_Play;
	public CCAniData mAnimation_Appear;
	public CCAniData mAnimation_Disappear;
	public CCAniData mAnimation_Touch;
	public CCAniData mAnimation_GetUp;

	public List<CCAniData> mAnimationList = new List<CCAniData>();
	
	#endregion
	
	#region 准备动画
	public Vector3 StartPosition{ get; set; }
	
	public Vector3 StartRotation{ get ; set ; }
	
	public Vector3 EndRotation{ get ; set ; }
	
	public Vector3 EndPosition{ get ; set; }
	
	private string mGameObjectName;
	
	public string GameObjectName 
    {
        get 
        {
			    return mGameObjectName;
		    }    
        set 
        {
			    // The setter adds a "models/" prefix, so assign the bare name; for example, "Lamp"
			    // reads back as "models/Lamp".
			    mGameObjectName = "models/" + value;
		    }    
	}
	#endregion
}

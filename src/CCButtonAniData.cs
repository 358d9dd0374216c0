/*
 * Groups the animations for a button effect: a character idle animation, and the container,
 * prepare and main animation and sound pairs, plus the resource paths of the container and the
 * object.
 */
using UnityEngine;
using RenreRia.GlobalCommon;
public class CCButtonAniData
{
    #region CCAniData对应小动画
    public TallenorRoleIdleAnimData mAnimation_Charactor;
	public CCAniData mAnimation_Container;
	public CCAniData mAnimation_Prepare;
	public CCAniData mAnimation;
	#endregion 
	
	#region 准备动画
	private string mContainerName;
    public string ContainerName
    {
		get {
			return mContainerName;
		}
		set {
			// Both setters add "models/", so writing a getter's result back in gives
			// "models/models/...".
			mContainerName = "models/" + value;
		}
	}	
	private string mGameObjectName;
    public string GameObjectName
    {
		get {
			return mGameObjectName;
		}
		set {
			mGameObjectName = "models/" + value;
		}
	}	
	#endregion
	public CCButtonAniData ()
	{
		
	}
}

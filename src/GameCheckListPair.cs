/*
 * Pairs an item id with a check-mark object: Show reveals it with a scale-up pop, Hide deactivates
 * it, and a null object is ignored.
 */
using UnityEngine;

[System.Serializable]
public class GameCheckListPair : System.Object
{
	public GameObject mFinishGameObject;
	public GameItemId mItemID;
	public void Show()
	{
		//勾勾
		if( mFinishGameObject != null)
		{
			mFinishGameObject.SetActive(true);
			iTween.ScaleFrom(mFinishGameObject, iTween.Hash("scale", Vector3.one * 0.01f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
		}


	}
	
	public void Hide()
	{
		//勾勾
		if( mFinishGameObject != null)
		{
			mFinishGameObject.SetActive(false);
		}
	}
}

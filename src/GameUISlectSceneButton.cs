/*
 * Scene select button whose Select property swaps the UISprite on the same GameObject between the
 * normal and selected sprite names, looking the sprite up on every set.
 */
using UnityEngine;

public class GameUISlectSceneButton : MonoBehaviour {

	bool mSelect;
	public string mNormalSpriteName;
	public string mSelectSpriteName;
	public GameButtonId mButtonId;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public bool Select
	{
		
		get{
			return mSelect;
		}
		set{
			
			mSelect = value;
			if(mSelect == true)
			{
				this.GetComponent<UISprite>().spriteName = mSelectSpriteName;
			}
			else
			{
				this.GetComponent<UISprite>().spriteName = mNormalSpriteName;
			}
		}
	}
}

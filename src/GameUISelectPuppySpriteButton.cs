/*
 * Puppy selection tile. IsSlect swaps the background and name-background sprites between the
 * normal and selected names set in the inspector. Start shows the lock overlay when the kitty is
 * not obtained. isLock reports the result cached by the last setLockEnable call.
 */
using UnityEngine;

public class GameUISelectPuppySpriteButton : MonoBehaviour {

	private bool mIsSelect;

	public UISprite mPuppyBG;
	public UISprite mPuppyNameBG;
	public string mPuppyBStr;
	public string mPuppyBGSelectStr;
	public string mPuppyNameBGStr;
	public string mPuppyNameBGSelectStr;
	public GameObject mLockGameObject;
	public ParticleSystem mSelectParticle;
	public GameKittyId mPuppyId;
	private bool mObtained;
	// Use this for initialization
	void Start () {
		setLockEnable();
	}

	public bool IsSlect
	{

		get{
			return mIsSelect;
		}
		set
		{
			mIsSelect = value;
			if(mIsSelect == true)
			{
				mPuppyBG.spriteName = mPuppyBGSelectStr;
				Debug.LogWarning(mPuppyBG.spriteName);
				mPuppyNameBG.spriteName = mPuppyNameBGSelectStr;
			}
			else
			{
				mPuppyBG.spriteName = mPuppyBStr;
				mPuppyNameBG.spriteName = mPuppyNameBGStr;
			}
		}
	}

	/// <summary>
	/// Applies the selected sprites without changing mIsSelect, so IsSlect keeps returning its
	/// previous value.
	/// </summary>
	public void setSelectState()
	{
		mPuppyBG.spriteName = mPuppyBGSelectStr;
		Debug.LogWarning(mPuppyBG.spriteName);
		mPuppyNameBG.spriteName = mPuppyNameBGSelectStr;
	}

	public void setLockEnable()
	{
		// Ownership is read only here, so isLock stays stale until this method runs again.
		mObtained = GameData.SharedData.isKittyObtained(mPuppyId);
		if(mObtained)
		{
			mLockGameObject.SetActive(false);
		}
		else
		{
			mLockGameObject.SetActive(true);
		}
	}

	public bool isLock()
	{
		return !mObtained;
	}
}

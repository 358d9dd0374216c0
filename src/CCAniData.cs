/*
 * Pairs an animation clip name with the sound played alongside it, which defaults to none.
 */
using UnityEngine;

public class CCAniData {
	public string mAniName;
	public GameAudioType mSoundType;
	public CCAniData(string pAniName, GameAudioType pSoundType = GameAudioType.None)
    {
        mAniName = pAniName;
        mSoundType = pSoundType;
    }
}

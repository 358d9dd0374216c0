/*
 * Plays game sounds that GameAudioData resolves by type, loading each clip from Resources by that
 * name. The GameObject overload reuses or adds an AudioSource on the object and unloads the
 * previous clip before swapping in the new one. The type-only overload hands the clip to
 * NGUITools.PlaySound. Both overloads return silently when music is off, the name is empty or the
 * clip fails to load. StopAudio clears the clip from the object's source.
 */
using UnityEngine;

public class CCAudioPlayer : MonoBehaviour 
{
	public CCAudioPlayer ()
	{
	}
	public static void PlayAudio(GameObject pGameObject,GameAudioType pTargetType,bool pIsLoop = false)
	{
		if (!RenreRia.GlobalCommon.TallenorGlobalDefs.Settings_MusicIsOn) {
			return;
		}
		string lAudioName = GameAudioData.SharedData.GetAudioName(pTargetType);
		if(lAudioName == string.Empty)
		{
			return ;
		}
		AudioSource lAudioSource = pGameObject.GetComponent<AudioSource>();
		if(lAudioSource == null)
		{
			lAudioSource = pGameObject.AddComponent<AudioSource>();
		}
		AudioClip lAudioClip = Resources.Load(lAudioName,typeof(AudioClip)) as AudioClip;
		if(lAudioClip == null)
		{
			return ;
		}
		// The check matches by clip name, so the same sound requested again while it plays does
		// not restart it.
		if(lAudioSource.clip != null && lAudioSource.clip.name == lAudioName && lAudioSource.isPlaying)
		{
			//音频是原来的音效
			// Asked again while it still plays, as while dragging, it goes on in a loop; once it has
			// ended it starts again below.
			if(lAudioSource.loop == true)
			{
				//do nothing
				return ;
			}
			if(lAudioSource.loop)
			{
				lAudioSource.loop = false;
			}else
			{
				lAudioSource.loop = true;
				if(!lAudioSource.isPlaying)
				{
					lAudioSource.Play();
				}
			}
			return ;
		}
        // The old clip is released with Resources.UnloadAsset before the new one is assigned, so
        // swapping sounds on one object does not keep both clips loaded.
        if (lAudioSource.clip != null)
        {
            Resources.UnloadAsset(lAudioSource.clip);
            lAudioSource.clip = null;
        }
		//否则
		lAudioSource.loop = pIsLoop;
		lAudioSource.clip = lAudioClip;
		lAudioSource.Play();
		
	}
	
	public static void PlayAudio (GameAudioType pTargetType)
	{
		if (!RenreRia.GlobalCommon.TallenorGlobalDefs.Settings_MusicIsOn) {
			return;
		}
		string lAudioName = GameAudioData.SharedData.GetAudioName(pTargetType);
		if(lAudioName == string.Empty)
		{
			return ;
		}
		AudioClip lAudioClip = Resources.Load(lAudioName,typeof(AudioClip)) as AudioClip;
		if(lAudioClip == null)
		{
			return ;
		}		
		NGUITools.PlaySound(lAudioClip);
	}
	
	/// <summary>
	/// Only the clip is cleared; the AudioSource component stays on the object for PlayAudio to
	/// reuse.
	/// </summary>
	public static void StopAudio(GameObject pGameObject)
	{
		AudioSource lAudioSource = pGameObject.GetComponent<AudioSource>();
		if(lAudioSource != null)
		{
            lAudioSource.clip = null;
		}
	}
}

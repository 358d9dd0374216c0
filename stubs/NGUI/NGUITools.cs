// Stand-in for the NGUI plug-in: NGUITools (the helpers the game calls) and RealTime (time that runs while
// the game is paused with Time.timeScale at 0).
using UnityEngine;

public static class NGUITools
{
	static AudioSource sAudioSource;

	/// <summary>
	/// An instance of pPrefab under pParent, at its origin, unrotated, at scale one, on the parent's layer.
	/// </summary>
	public static GameObject AddChild (this GameObject pParent, GameObject pPrefab)
	{
		GameObject pChild = Object.Instantiate (pPrefab) as GameObject;
		if (pChild != null && pParent != null)
		{
			Transform pTrans = pChild.transform;
			pTrans.parent = pParent.transform;
			pTrans.localPosition = Vector3.zero;
			pTrans.localRotation = Quaternion.identity;
			pTrans.localScale = Vector3.one;
			pChild.layer = pParent.layer;
		}
		return pChild;
	}

	/// <summary>
	/// The first active camera (the main one if it qualifies) whose culling mask holds pLayer.
	/// </summary>
	public static Camera FindCameraForLayer (int pLayer)
	{
		int pMask = 1 << pLayer;
		Camera pMain = Camera.main;
		if (pMain != null && (pMain.cullingMask & pMask) != 0)
		{
			return pMain;
		}
		foreach (GameObject pObject in EngineLoop.SceneObjects ())
		{
			Camera pCamera = pObject.GetComponent<Camera> ();
			if (pCamera != null && pCamera.isActiveAndEnabled && (pCamera.cullingMask & pMask) != 0)
			{
				return pCamera;
			}
		}
		return null;
	}

	public static AudioSource PlaySound (AudioClip pClip)
	{
		return PlaySound (pClip, 1f, 1f);
	}

	/// <summary>
	/// Plays the clip on NGUI's own audio source, independent of any object's; returns that source.
	/// </summary>
	public static AudioSource PlaySound (AudioClip pClip, float pVolume, float pPitch)
	{
		if (pClip == null)
		{
			return null;
		}
		if (sAudioSource == null)
		{
			GameObject pObject = new GameObject ("NGUITools Sound");
			Object.DontDestroyOnLoad (pObject);
			sAudioSource = pObject.AddComponent<AudioSource> ();
			sAudioSource.playOnAwake = false;
		}
		sAudioSource.Stop ();
		sAudioSource.clip = pClip;
		sAudioSource.volume = pVolume;
		sAudioSource.pitch = pPitch;
		sAudioSource.Play ();
		return sAudioSource;
	}

	/// <summary>
	/// A random integer from pMin to pMax, both included.
	/// </summary>
	public static int RandomRange (int pMin, int pMax)
	{
		return (pMin == pMax) ? pMin : Random.Range (pMin, pMax + 1);
	}
}

/// <summary>
/// Unscaled time, which runs while the game is paused.
/// </summary>
public static class RealTime
{
	public static float time
	{
		get{ return Time.realtimeSinceStartup; }
	}

	/// <summary>
	/// Unscaled seconds per frame: the engine's fixed frame step.
	/// </summary>
	internal static float deltaTime
	{
		get{ return EngineLoop.cFrameTime; }
	}
}

/*
 * Unlocks an item after a rewarded video: ShowRewardAdsUnlockItem plays the video through the
 * shared ad controller and, on success, starts ShowUnlockEffect, then passes the result to the
 * optional callback either way. The effect replaces any particle effect already under this object
 * with a fresh instance of the prefab, plays it for 2 seconds, with sound only when music is on,
 * and then destroys it.
 */
using UnityEngine;
using System.Collections;

public class GameUnlockItemController : MonoBehaviour {
    public GameObject unlockEffectObjectPrefab  = null;

	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public IEnumerator ShowRewardAdsUnlockItem(System.Action<bool> pAction   = null)
    {
        // Waits one frame before the video starts.
        yield return null;

        yield return StartCoroutine(TallenorAdRewardController.SharedController.PlayRewardVideo((bool pResult)=>
            {
                if(pResult)
                {
                    StartCoroutine(ShowUnlockEffect());
                }
                
                if(pAction != null)
                {
                    pAction(pResult);
                }
                
            }));
    }

    IEnumerator ShowUnlockEffect()
    {
        if (unlockEffectObjectPrefab == null)
        {
            Debug.LogWarning("GameUnlockStyleItemController->DressShowUnlockEffect: dress unlock effect prefab is null, will not show any effect.");
            yield break;
        }

        // Only the first particle system among the children is removed, so a previous effect still
        // playing is cut short rather than stacked.
        ParticleSystem oldEffects = gameObject.GetComponentInChildren<ParticleSystem>();

        if (oldEffects != null)
        {
            oldEffects.Stop();

            if (oldEffects.audio != null)
            {
                oldEffects.audio.Stop();
            }

            Destroy(oldEffects.gameObject);
        }

        GameObject effectObj = Instantiate(unlockEffectObjectPrefab) as GameObject;

        if (effectObj != null)
        {
            // Parenting first makes the zero position, identity rotation and unit scale relative
            // to this object.
            effectObj.transform.parent = transform;
            effectObj.transform.localPosition = Vector3.zero;
            effectObj.transform.localRotation = Quaternion.identity;
            effectObj.transform.localScale = Vector3.one;
        }

        // Searched in the new effect, because Destroy is deferred, so a destroyed old effect could
        // still be found first among this object's children.
        ParticleSystem unlockEffect = (effectObj != null) ? effectObj.GetComponentInChildren<ParticleSystem>() : null;

        if (unlockEffect == null)
        {
            Debug.LogWarning("GameUnlockStyleItemController->DressShowUnlockEffect: unlock effect object not be set, will not show any effect.");
            yield break;
        }

        if ((GameMainController.SharedController.MusicIsOn) && (unlockEffect.audio != null))
        {
            unlockEffect.audio.Play();
        }

        unlockEffect.Play();

        // A fixed 2-second lifetime, regardless of the particle system's own duration.
        yield return new WaitForSeconds(2.0f);

        unlockEffect.Stop();

        if (unlockEffect.audio != null)
        {
            unlockEffect.audio.Stop();
        }

        Destroy(unlockEffect.gameObject);
    }
}

/*
 * Scales a bubble in and out with iTween and retires it on its own after a timeout. A 10 s timer,
 * started in Start and restarted by PlayStartAnimation, shrinks the bubble almost to nothing and
 * then deactivates it. PlayToSmallAnimation cancels that timer when a shrink is requested
 * directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BathroomBubbleAnimationPlay : MonoBehaviour {

    public Vector3 targetScale;

    void Start()
    {
        StartCoroutine("delaySetFalse");
    }

	// Update is called once per frame
	void Update () {
	
	}

    public void PlayStartAnimation()
    {
        // The timer is started by name so it can be stopped by name; restarting it gives the
        // bubble a fresh 10 s.
        StopCoroutine("delaySetFalse");
        StartCoroutine("delaySetFalse");

        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", targetScale,
            "time", 0.9f,
            "easetype", iTween.EaseType.easeOutCubic));
    }

    public IEnumerator PlayToBigAnimation()
    {
        // Pulses the bubble 0.15 larger in x and y for 0.3 s, then eases it back to targetScale
        // over another 0.3 s.
        iTween.ScaleTo(gameObject, iTween.Hash(
           "scale", targetScale + new Vector3(0.15f, 0.15f, 0f),
           "time", 0.3f,
           "easetype", iTween.EaseType.easeOutCubic));

        yield return new WaitForSeconds(0.3f);

        iTween.ScaleTo(gameObject, iTween.Hash(
           "scale", targetScale,
           "time", 0.3f,
           "easetype", iTween.EaseType.easeOutCubic));
    }

    public IEnumerator PlayToSmallAnimation()
    {
        StopCoroutine("delaySetFalse");

        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", new Vector3(0.01f, 0.01f, 1f),
            "time", 1.0f,
			"easetype", iTween.EaseType.easeOutCubic));

        yield return new WaitForSeconds(1.0f);

        // Deactivated, not destroyed, once the 1 s shrink has had time to finish.
        gameObject.SetActive(false);
    }

    IEnumerator delaySetFalse()
    {
        yield return new WaitForSeconds(10f);

        StartCoroutine(PlayToSmallAnimation());
    }


}

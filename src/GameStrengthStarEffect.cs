/*
 * Shows a floating "+value" label: init sets the text and starts MoveUp, which drifts the label 50
 * local units up over 0.5 seconds, begins a 0.5-second fade after 0.3 seconds, and destroys the
 * whole object 0.5 seconds later, about 0.8 seconds after init.
 */
using UnityEngine;
using System.Collections;

public class GameStrengthStarEffect : MonoBehaviour {
    public GameObject pLabel;
    private float animDuration = 0.5f;
	// Use this for initialization
	void Start () {
	
	}
    

    public void init(int value) {
        pLabel.GetComponent<UILabel>().text = string.Format("+{0}",value);
        StartCoroutine(MoveUp());
    }
    
    IEnumerator MoveUp() {
        Vector3 targetPosition = pLabel.transform.localPosition + new Vector3(0, 50, 0);
        iTween.MoveTo(pLabel, iTween.Hash("position", targetPosition, "time", animDuration, "islocal", true));
       
        yield return new WaitForSeconds(0.3f);
        
        TweenAlpha tweenAlpha = pLabel.gameObject.AddComponent<TweenAlpha>();
        tweenAlpha.to = 0;
        tweenAlpha.duration = animDuration;
        tweenAlpha.Play(true);
        
        Destroy(this.gameObject, animDuration);
        
    }
    
	// Update is called once per frame
	void Update () {
        
	}
}

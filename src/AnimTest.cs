using UnityEngine;

public class AnimTest : MonoBehaviour
{
    public string[] animNames;
    private float pTime = 0;
    /// <summary>
    /// Playback starts at the fourth name and wraps to the first after the last.
    /// </summary>
    private int pIdex = 3;
	// Use this for initialization
	void Start () {
        animation.Play(animNames[pIdex]);
        pTime = Time.time + animation[animNames[pIdex]].length;
        pIdex++;
        if (pIdex == animNames.Length) { pIdex = 0; }
	}
	
	// Update is called once per frame
	void Update () {
	    // Plays the next clip when the current one has run its full length.
	    if(pTime<Time.time){
            if (pIdex == animNames.Length) { pIdex = 0; }
            pTime = Time.time + animation[animNames[pIdex]].length;
            animation.Play(animNames[pIdex]);
            pIdex++;
	        
	    }
	}
}

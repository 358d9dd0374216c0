/*
 * Makes the close button grow to 1.1 scale while pressed; on release it restores the scale and
 * asks the shared magnifier animation to hide the kill-bug game.
 */
using UnityEngine;

public class GameClinicMagnifierPlateParent : MonoBehaviour {
    public GameObject targetCloseButton;
    // Use this for initialization
    void Start()
    {
    	UIEventListener.Get(targetCloseButton).onPress = OnItemPressed;        
    }
		
    void OnItemPressed(GameObject pObj, bool pIsPress)
    {
        if (pIsPress)
        {
            targetCloseButton.transform.localScale = Vector3.one * 1.1f;
        }
        else
        {            
            ClinicAnimationMagnifier.SharedControl.HideKillBugGame();
            targetCloseButton.transform.localScale = Vector3.one;
        }
    }

	
}

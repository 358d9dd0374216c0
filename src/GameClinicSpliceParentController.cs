/*
 * Handles the splice game's close button: a press enlarges it to 1.1 and turns on the shield
 * collider to block other input, and a release turns the shield off, hides the bone game through
 * ClinicAnimationXrayMachine and restores the scale.
 */
using UnityEngine;

public class GameClinicSpliceParentController : MonoBehaviour {
    public GameObject mSpliceCloseButton;
    public GameObject mSpliceShieldObj;
    void Start()
    {
        UIEventListener.Get(mSpliceCloseButton).onPress = OnItemPressed;
    }
    void OnItemPressed(GameObject pObj, bool pIsPress)
    {
        if (pIsPress)
        {
            mSpliceShieldObj.collider.enabled = true;
            mSpliceCloseButton.transform.localScale =   Vector3.one *1.1f;
        }
        else
        {
            mSpliceShieldObj.collider.enabled = false;
            ClinicAnimationXrayMachine.SharedControl.HideSpliceBoneGame();
            mSpliceCloseButton.transform.localScale = Vector3.one;
        }

    }

}

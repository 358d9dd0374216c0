/*
 * On start, shows on this object's UISprite the select button sprite for the kitty at
 * CurSelectKittyIndex in KittysOrder.
 */
using UnityEngine;

public class ChangeKittyIcon : MonoBehaviour {


	// Use this for initialization

	void Start () {
        var uiSprite = GetComponent<UISprite>();
        uiSprite.spriteName = GameData.SharedData.SelectKittyButtonNames[GameData.SharedData.KittysOrder[GameData.SharedData.CurSelectKittyIndex]];
	}

    void Update()
    {
	
    }
}

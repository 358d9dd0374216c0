/*
 * Marks a sick area that the tools look for by selfItemType. It can follow a scene object by
 * converting that object's main-camera screen position into the UI camera each frame. It can also
 * randomize its sprite for thorn or scar items.
 */
using UnityEngine;

public class GameClinicSickItemData : MonoBehaviour {	
	public PlayCheckItemType selfItemType;
	public bool isNeedResetPosition;
	public string targetCheckObjName;
	public Vector3 offSetPosition;
	Camera mUICamera;
    Transform mTargetGetPosTrans;
    public bool isNeedRandomType;
    public UISprite selfChildUISprite;

	GameClinicSceneManager mClinicController;
	public int groupType = 0;
	public int[] ThornRandomType { get; set; }
	public int targetSpriteIndex { get; set;}

	void Start () {
		// Each value is 0 or 1, as the int Random.Range excludes 2; groupType picks one of the
		// three, so it must stay 0 to 2, and the array is set before RandomSpriteType reads it.
		ThornRandomType = new int[]{ Random.Range (0, 2), Random.Range (0, 2), Random.Range (0, 2)};
		mClinicController = GameClinicSceneManager.ClinicSharedController;
		mUICamera = transform.GetComponentInParent<Camera>();
		if (isNeedResetPosition) {
			mTargetGetPosTrans = GameObject.Find (targetCheckObjName).transform;
			ResetSelfPosition ();
		}

		if (isNeedRandomType) {
			RandomSpriteType ();
		}
    }

	void Update () {
		if (isNeedResetPosition) {
			ResetSelfPosition();
		}
	}

	void ResetSelfPosition () {
        Vector3 pScreenWorld = Camera.main.WorldToScreenPoint(mTargetGetPosTrans.position);
        // With z at 0, the screen point becomes a world point at zero distance from the UI camera
        // instead of at the main camera's depth.
        pScreenWorld.z = 0;
        transform.position = mUICamera.ScreenToWorldPoint(pScreenWorld);
	}

    void RandomSpriteType()
    {
		int pRandomType = ThornRandomType[groupType];
        UISprite pUseSprite;
        if (selfChildUISprite == null)
            pUseSprite = transform.GetComponent<UISprite>();
        else
            pUseSprite = selfChildUISprite;
        switch (selfItemType)
        {
            case PlayCheckItemType.Clinic_ThornCheck:
                {
					pUseSprite.spriteName = "kitty_clinic_thorn_0" + (pRandomType+1).ToString();
                    pUseSprite.MakePixelPerfect();
					// A random value of 0 gives sprite suffix 01 and index 1; a value of 1 gives
					// 02 and index 2.
					targetSpriteIndex = pRandomType + 1;
                    break;
                }
            case PlayCheckItemType.Clinic_HurtCheck:
                {
					break;
                }
            case PlayCheckItemType.Clinic_ScarCheck:
                {
					pUseSprite.spriteName = "kitty_clinic_scar_0" + (pRandomType+1).ToString();
                    pUseSprite.MakePixelPerfect();
					if(pRandomType == 0)
                        pUseSprite.transform.localPosition = new Vector3(-5,-14,0);
                    else
                        pUseSprite.transform.localPosition = new Vector3(-6,-15,0);
					targetSpriteIndex = pRandomType + 1;
                    break;
                }
        }
    }
}

using UnityEngine;

using RenreRia.EmbeddedAdvertising;

public class TestAd : MonoBehaviour 
{
	void Start () 
	{
		string currPath = Application.dataPath;
		// Drops the last path segment; for example, "/proj/Assets" becomes "/proj/", and appending
		// "Assets/..." rebuilds the full path.
		currPath = currPath.Substring(0, currPath.LastIndexOf("/") + 1);
		TallenorAdController.InitAd("file://" + currPath + "Assets/RenreRia/EmbeddedAdvertising/Test/index.json");
	}
	
	void Update()
	{
		Vector2 touchPos;
		if (IsTouched(out touchPos))
		{
			Ray r = Camera.main.ScreenPointToRay(touchPos);
			RaycastHit hit;
			if (Physics.Raycast(r, out hit))
			{
				TallenorAdFadeDisplay ad = hit.transform.GetComponent<TallenorAdFadeDisplay>();
				if (ad != null)
				{
					TallenorAdController.TouchAd();
				}
			}
		}
	}
	
	private bool IsTouched(out Vector2 pTouchPosition)
	{
		switch (Application.platform)
		{
			case RuntimePlatform.Android:
			case RuntimePlatform.IPhonePlayer:
			{
				// Only exactly one touch counts. Any touch phase qualifies, so a held finger
				// reports a touch every frame.
				if(Input.touchCount == 1)
				{
					pTouchPosition = Input.GetTouch(0).position;
					return true; 
				}
			}break;
			
			default:
			{
				// The mouse counts only on the frame the button goes down.
				if(Input.GetMouseButtonDown(0))
				{
					pTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					return true; 
				}
			}break;
		}
		pTouchPosition = Vector2.zero;
		return false;
	}
}

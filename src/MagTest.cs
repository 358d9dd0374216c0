using UnityEngine;

public class MagTest : MonoBehaviour
{
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            // Moves the camera to a 100x100 pixel view centred where the mouse was pressed.
            camera.pixelRect = new Rect(Input.mousePosition.x - 50, Input.mousePosition.y - 50,100,100);
        }
	}
}

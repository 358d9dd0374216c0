using UnityEngine;

public class DisplayName : MonoBehaviour
{
    public UIInput mInputName;
    public UILabel mLabel;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Copies the input text to the label every frame.
        mLabel.text = mInputName.value;    
	}
}

using UnityEngine;

/// <summary>
/// Empty component.
/// </summary>
public class GameClinicData : MonoBehaviour {		
	// Use this for initialization
	void Start () {
	}
}

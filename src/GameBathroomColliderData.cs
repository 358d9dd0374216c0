using UnityEngine;

/// <summary>
/// Tags a bathroom collider with its type so that other code can tell it apart.
/// </summary>
public class GameBathroomColliderData : MonoBehaviour {
	public BathroomColliderType selfBathroomColliderType;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}

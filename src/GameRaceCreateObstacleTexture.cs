using UnityEngine;

public class GameRaceCreateObstacleTexture : MonoBehaviour {
	//障碍物纹理
	public Material[] mMaterials;
	

	// Use this for initialization
	void Start () {
		// Each obstacle picks one of the materials at random when it starts.
		int lRandomIndex = UnityEngine.Random.Range(0,mMaterials.Length);
		Renderer lRender = this.GetComponent<Renderer>();
		lRender.material = mMaterials[lRandomIndex];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

using UnityEngine;

public class GameRaceCreateObstaclePos : MonoBehaviour {
	//位置集
	public float[] mPositions;
	//模型集
	public GameObject[] mObstacles;

	// Use this for initialization
	void Start () {
		int lObstaclesLength = mPositions.Length;
		int lRandomIndex;
		for(int i = 0;i < mObstacles.Length;i ++)
		{
			// Positions are drawn without repeats by swapping the chosen entry with the last
			// unused one. This needs at least as many positions as obstacles and reorders
			// mPositions.
			lRandomIndex = UnityEngine.Random.Range(0,lObstaclesLength);
			mObstacles[i].transform.localPosition = new Vector3(mPositions[lRandomIndex],0,0);
			mPositions[lRandomIndex] = mPositions[lObstaclesLength - 1];
			lObstaclesLength --;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

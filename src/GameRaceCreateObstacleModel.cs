/*
 * On Start, creates one obstacle prefab as a child at local zero. It uses the tutorial model on
 * the first race entry when that is enabled, and otherwise a prefab picked by weight. The created
 * copy is destroyed along with this component.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

public class GameRaceCreateObstacleModel : MonoBehaviour {
	//障碍物预设体
	public GameObject[] mRaceModels;
	//障碍物比重
	public float[] mRaceModelsWeight;
	//障碍物容器
	private GameObject mRaceModel;
	public bool IsTutorialModel = false;
	public GameObject mTutorialModel;
	// Use this for initialization
	void Start () {
		if(GameData.SharedData.IsFristEnterRace == 1 && IsTutorialModel == true && mTutorialModel != null){
			mRaceModel = Instantiate(mTutorialModel) as GameObject;
			mRaceModel.transform.parent = transform;
			mRaceModel.transform.localPosition = Vector3.zero;
		}else
		{
			// The weights act as ascending cumulative limits out of 100. With weights 30, 70 and
			// 100, a roll of 45 picks index 1. A roll that no limit exceeds falls back to index 0.
			int lRandomValue = UnityEngine.Random.Range(0,100);
			int lRandomIndex = 0;
			for(int i = 0;i < mRaceModelsWeight.Length;i ++)
			{
				if (lRandomValue < mRaceModelsWeight[i])
				{
					lRandomIndex = i;
					break;
				}
			}
			mRaceModel = Instantiate(mRaceModels[lRandomIndex]) as GameObject;
			mRaceModel.transform.parent = transform;
			mRaceModel.transform.localPosition = Vector3.zero;		
		}

	}
	
	// Update is called once per frame
	void Update () {
        
	}
    
    /// <summary>
    /// The child copy is destroyed here so it does not outlive this component.
    /// </summary>
    private void OnDestroy()
    {
        Debug.LogWarning("GameRaceCreateObstacleModel --- OnDestroy()");
        if (mRaceModel != null)
        {
            Destroy(mRaceModel);
            mRaceModel = null;
        }
    }
}

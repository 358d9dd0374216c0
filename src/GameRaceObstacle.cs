/*
 * Reports a Player-tagged collider entering this obstacle through a static callback that all
 * obstacles share, then reacts by type. A fish removes itself, a mushroom plays its default
 * animation, and a bridge or hurdles do nothing more.
 */
using UnityEngine;
using RenreRia.GlobalCommon;

public class GameRaceObstacle : MonoBehaviour {
    ///<summary>
    ///当小乖碰到障碍物后触发的回调函数
    ///</summary>
    public static System.Action<GameRaceObstacleId> onTriggerPuppy;
    ///<summary>
    ///障碍物类型
    ///</summary>
    public GameRaceObstacleId mObstacleId;
    
    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }

    void OnTriggerEnter(Collider other) {
        // Only colliders tagged "Player" count; anything else that enters is ignored.
        if (other.tag != "Player")
        {
        	return;
        }
        if (onTriggerPuppy != null)
        {
            onTriggerPuppy(mObstacleId);
        }
        switch (mObstacleId){
            case GameRaceObstacleId.Obstacle_Fish:
                Destroy(gameObject);
                break;
            case GameRaceObstacleId.Obstacle_Bridge:
				break;
            case GameRaceObstacleId.Obstacle_Hurdles:
                break; 	
            case GameRaceObstacleId.Obstacle_Mushroom:
				gameObject.animation.Play();
                break; 	  
        }
    }
}

/// <summary>
/// Race obstacle kinds numbered 0 to 8; the four tutorial kinds are 5 to 8.
/// </summary>
public enum GameRaceObstacleId
{
    Obstacle_Fish = 0,
    Obstacle_Bridge,
    Obstacle_Hurdles,
    Obstacle_Finished,
    Obstacle_Mushroom,
    Obstacle_Tutorial_01,
    Obstacle_Tutorial_02,
    Obstacle_Tutorial_03,
    Obstacle_Tutorial_04,
    
}

/// <summary>
/// Red-carpet flow clips, with None at 0 and the rest 1 to 7 in order.
/// </summary>
public enum GameRedCarpetFlowClipType
{
    None = 0,
    RedCarpet_CarEnter,
    RedCarpet_OpenDoor,
    RedCarpet_GotoffCar,
    RedCarpet_CloseDoor,
    RedCarpet_ShowPose,
    WallSignIn,
    WallSigning,
    
}

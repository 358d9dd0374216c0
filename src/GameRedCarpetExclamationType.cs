/// <summary>
/// Exclamation kinds with explicit values 0 to 4, None being 0.
/// </summary>
public enum GameRedCarpetExclamationType
{
    None = 0,
    TakePhotos = 1,
    
    FanSigns = 2,
    WallSigns = 3,
    GoToMiniScene =4,
}

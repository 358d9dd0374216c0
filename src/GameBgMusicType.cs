/// <summary>
/// Background music tracks with explicit, unique values 0 to 12; declaration order does not follow
/// those numbers.
/// </summary>
public enum GameBgMusicType
{
    Default = 0,
    
    MapAndHome = 1,
    DressUpScene = 3,
    MakeUpScene = 4,
    PhotoAndStoreScene = 9,
    Spa = 2,
    Store = 10,
    Dance_Music = 5,
    Dance_Select = 7,
    Dance_Entrance = 6,
    Dance_Finished = 8,
    Race = 11,
    
    Bedroom_Radio = 12,
}

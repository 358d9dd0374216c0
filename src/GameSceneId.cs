/// <summary>
/// Scene identifiers: Non is 0, Main 1, then Map through InitPosition at 14.
/// </summary>
public enum GameSceneId
{
    Non = 0,
    Main = 1,
    Map,
    Dress,
    Photo,
    Feed,
    Bedroom,
    Bathroom,
    Clinic,
    Race,
    Park,
    Store,
    Home,
    Select,
    InitPosition,
}

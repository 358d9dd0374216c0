/// <summary>
/// Unlock_All is 0 and the rest count up from it, so Hidden_PrincessBell = 11.
/// </summary>
public enum GameStoreProductId
{
    // Character - Scene can unlock by StoreProductId
    Unlock_All = 0,
    SceneLimitation_Clinic,
    SceneLimitation_Park,
    SceneLimitation_Bath,
    SceneLimitation_Photo,
    SceneLimitation_Food_Dresses,
    
    Unlock_Kittys,
    
    // Character - Character can unlock by StoreProductId	
    RemoveAds,

    Invitations,

    Jewelry_Hair,
    Veils_Gloves_Shoes,

    Hidden_Cinderella,
    Hidden_PrincessBell,
}

/// <summary>
/// Button identifiers, as returned by IGameUIButtonIdentifier.ButtonId. Each section starts at an
/// explicit value and its later members count up from it: Common runs 1 to 17, Map 50 to 59 and
/// Select_Kitty 60 to 66. Some sections leave no gap before the next start. Map ends just below
/// Select_Kitty_OK at 60, SceneLock_LeftTime is 102 beside Invitation_Go at 103, and Gutaus ends at
/// 203 beside FeedBack_Close at 204. A member added to one of these sections would repeat the next
/// section's first value.
/// </summary>
public enum GameButtonId
{
    None = 0,
    
    // Common
    Common_ForParent,
    Common_Music,
    Common_Map,
    Common_Next,
    Common_Shoot,
    Common_Back,
    Common_Close,
    Common_Popup_Close,
    Common_SystemMenu,
    Common_Effect,
    Common_Scene_Down,
    Common_Scene_Feed,
    Common_Scene_Bedroom,
    Common_Scene_Bathroom,
    Common_Store,
    Common_SelectKitty,
    Common_Scene_Up,
    // Common
    
    // Main
    Main_Start = 21,
    // Main
    
    // Map
    Map_Store = 50,
    Map_Dressup,
    Map_Photo,
    Map_Feed,
    Map_Bedroom,
    Map_Bathroom,
    Map_Clinic,
    Map_Park,
    Map_Race,
    Map_Home,
    // Map

    // SelectKitty
    Select_Kitty_OK = 60,
    Select_Kitty_Left,
    Select_Kitty_Right,
    Select_Kitty_ChangeName,
    Select_Kitty_NamePopup_OK,
    Select_Kitty_NamePopup_Close,
    Select_Kitty_Lock,
    // SelectKitty
    
    // Dress
    Dress_Random = 31,
    Dress_Color_Default,
    Dress_Color_Green,
    Dress_Color_Blue,
    Dress_Color_Yellow,
    Dress_Color_Red,
    // Dress
    
    // Photo
    Photo_ModeSwitch = 42,
    Photo_CameraSwitch,
    Photo_ImageAlbum,
    Photo_ImagePrev,
    Photo_ImageNext,
    Photo_Effect,
    Photo_Save,
    // Photo

    // Store
    Store_Restore = 71,
    Store_Preview_Buy,
    Store_Close,
    Store_Shop,
    Store_GodMode,
    Store_Mini_BuySucceed,
    Store_Reset,
    Store_RemoveAds,
    // Store

    // Share
    Share_PhotoAlbum = 81,
    Share_Mail,
    Share_Contest,
    Share_Facebook,
    Share_SinaWeibo,
    Share_Btn,
    Share_Closed,
    // Share
    
	// Award
	Award_SignCenter = 91,
	Award_Tips,
	// Award

    // SceneLock
    SceneLock_UnLock = 101,
    SceneLock_LeftTime,
    // SceneLock
    
    // Invitation
    Invitation_Go = 103,
    Invitation_Later,
    // Invitation
    
    // Race
    Race_Pause = 110,
    Race_Pause_Continue,
    Race_Pause_Map,
    Race_Pause_Close,
    Race_Finish_Close,
    Race_Finish_OK,
    Race_Finish_Reset,
    // Race
    
    // SelectFace
    SelectFace = 130,
    // SelectFace
    
    // Dance Tutorial
    Tutorial_GoDance = 131,
    Tutorial_GoFace = 132,
    Tutorial_Colse = 133,
    // Dance Tutorial
	
    // Gutaus
    Gutaus_RateNow = 200,
    Gutaus_RateLate,
	Gutaus_Close,
	Gutaus_Point,
	//Gutaus


    // Feedback
    FeedBack_Close = 204,
    //Feedback

    // Feed
    Feed_Gift = 205,
    //Feed
    
    //Bathroom
    Bathroom_checklist_Open = 230,
    Bathroom_checklist_Close ,
    //Bathroom

    Feed_Prompt = 250,
}

/*
 * Numbers every sound effect by button, character and scene section. Nearly all members take
 * implicit values counting up from Button_Normal at 1000, so the sections fill 1000 to 1099 in
 * declaration order. The general sounds sit at 1100 to 1104 through explicit values, though they
 * are declared after the sections.
 */
using System;

/// <summary>
/// Serialized enum fields store the number, so inserting a member mid-section shifts every later
/// implicit value and changes what saved numbers mean.
/// </summary>
[System.Serializable]
public enum GameAudioType
{
    None = 0,

    #region Effect
	// (1000 - 1099)
    
    // Button
    Button_Normal = 1000,
    Button_Category,
    Button_Item,
    Button_Photo,
    Button_GetGift,
    Button_StarDrop,
    Button_StarTouch,
    Button_Complete,
    
    // Character
    Character_Standby01,
    Character_Standby02,
    Character_Standby03,
    Character_Standby04,
    Character_Standby05,
    Character_Standby06,
    Character_Licking,
    Character_TouchStroke,
    Character_TouchHead,
    Character_TouchBody_Stand,
    Character_TouchBody_Sit,
    // Character

    // Bathroom
    Bathroom_BrushMove,
    Bathroom_BrushDrop,
    Bathroom_ShampooMove,
    Bathroom_ShowerWork,
    Bathroom_TowelMove,
    Bathroom_PerfumeMove,
    Bathroom_ItemComplete,
    Bathroom_ItemStar,
    Bathroom_TapBubble,
    Character_Bathroom_Towel,
    Character_Bathroom_Shower,
    Character_Bathroom_ShowerFinish,
    Character_Bathroom_Complete,
    // Bathroom

    // Clinic
    Clinic_ClipThorn,
    Clinic_ThornDrop,
    Clinic_Spray,
    Clinic_Injection,
    Clinic_HeatBeat,
    Clinic_SpliceBone_01,
    Clinic_SpliceBone_02,
    Clinic_SpliceBone_03,
    Clinic_XRayWork,
    Clinic_XRayTip,
    Clinic_KillBugs,
    Clinic_ItemComplete,
    Clinic_SprayEffect,
    Clinic_Thermometer,
    Character_Clinic_Medicine,
    Character_Clinic_Pain_1,
    Character_Clinic_Pain_2,
    Character_Clinic_AllComplete,
    Character_Clinic_ItemComplete,
    // Clinic
    
    // Race
    Race_TimeReady,
    Race_TimeGO,
    Race_Jump,
    Race_CollideObstacle,
    Race_GetBone,
    Race_Finished,
    Race_SocreAdding,
    Race_ShowPopup,
    Race_GetGift,
    Race_Win,
    Race_MushroomObstacle,
    // Race
    
    // Park
    Park_FishWater,
    Park_Mouse,
    Park_Recorder,
    Park_MusicBox,
    Character_Park_PlayBall,
    Character_Park_PlayFlower,
    Character_Park_PlayCup,
    Character_Park_PlayCatbar,
    Character_Park_PlayMouse,
    Character_Park_Kiss,
    Character_Park_PlayFish,
    Character_Park_PlayDuck,
    Character_Park_PlayCarton,
    Character_Park_PlayButterfly,
    Character_Park_PlayDandelion,
    Character_Park_PlayOctopus,
    Character_Park_PlayRubberBall,
    // Park
    
    // Feed
    Feed_Pour_Carfood,
    Feed_Pour_Milk,
    Feed_Pour_Fish,
    Feed_Pour_Sausage,
    Feed_Pour_Chicken,
    Character_Feed_Expect,
    Character_Feed_Catfood,
    Character_Feed_Milk,
    Character_Feed_Fish,
    Character_Feed_Sausage,
    Character_Feed_Chicken,
    // Feed
    
    // Bedroom
    Bedroom_Clock_Click,
    Bedroom_Clock_Sound,
    Bedroom_Bear_Click,
    Bedroom_Item_Down,
    Bedroom_PlayMusicBox,
    Character_Bedroom_Standby,
    Character_Bedroom_Sleep,
    Character_Bedroom_Nipple,
    Character_Bedroom_Bear,
    /// <summary>
    /// Ends the implicit run at 1099, which is Button_Normal's 1000 plus 99 members. Any member
    /// added above would push this to 1100, the value of FireWork_Audio, and two names would share
    /// one number.
    /// </summary>
    Character_Bedroom_Clock,
    // Bedroom

    // General
    common_GetGift = 1102,
    common_GiftEffect,
    
    Common_ItemComplete,
    // General
    
    FireWork_Audio = 1100,
    AllCompleteAudio = 1101,
    #endregion
}

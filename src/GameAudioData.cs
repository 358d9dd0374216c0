/*
 * Maps each GameAudioType value to the name of an audio resource and loads the matching AudioClip.
 * A single instance is created lazily through SharedData. Its private constructor fills a
 * dictionary once. GetAudioName looks a type up in that table, and the static LoadAudioClip passes
 * the name it finds to Unity's Resources.Load. Nothing in this class adds or removes entries after
 * construction. Many types share the same name string, so one clip can serve several sections of
 * the game.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameAudioData
{
    /// <summary>
    /// The shared instance stays null until SharedData is first read. After that it is never
    /// replaced.
    /// </summary>
    private static GameAudioData mInstance=null;

    /// <summary>
    /// Lookup from sound type to resource name. Keys are unique, but values repeat; for example,
    /// common_GetGift and Button_Item both map to "1.03".
    /// </summary>
    private Dictionary<GameAudioType, string> mGameAudioData;
    /// <summary>
    /// The constructor is private, so instances come only from SharedData. The table is filled
    /// here, so it is complete before any lookup can run.
    /// </summary>
    private GameAudioData()
    {

        InitAudioData();

    }
    /// <summary>
    /// Builds the instance on the first read. Every later read returns that same object without
    /// rebuilding the table.
    /// </summary>
    public static GameAudioData SharedData
    {
        get
        {
            if(mInstance==null)
            {
                mInstance=new GameAudioData();
            }
            return mInstance;
        } 
    }
    /// <summary>
    /// Creates a new dictionary and fills it. Dictionary.Add throws ArgumentException on a repeated
    /// key, so each GameAudioType may be listed only once below, though a name string may repeat
    /// freely. The order of the Add calls does not matter for lookups. Any type left out here has
    /// no entry and resolves to an empty name.
    /// </summary>
    private void InitAudioData()
    {
        mGameAudioData=new Dictionary<GameAudioType, string>();
        //common
        mGameAudioData.Add(GameAudioType.common_GetGift,"1.03");
        mGameAudioData.Add(GameAudioType.common_GiftEffect,"1.05");
        mGameAudioData.Add(GameAudioType.FireWork_Audio, "1.11");
        mGameAudioData.Add(GameAudioType.Common_ItemComplete, "1.10");
        //UI区------------------------------
        mGameAudioData.Add(GameAudioType.Button_Normal,"1.01");
        mGameAudioData.Add(GameAudioType.Button_Category,"1.02");
        mGameAudioData.Add(GameAudioType.Button_Item,"1.03");
        mGameAudioData.Add(GameAudioType.Button_Photo,"1.04");
        mGameAudioData.Add(GameAudioType.Button_GetGift,"1.05");
        mGameAudioData.Add(GameAudioType.Button_StarDrop,"1.06");
        mGameAudioData.Add(GameAudioType.Button_StarTouch,"1.07");
        mGameAudioData.Add(GameAudioType.Button_Complete,"1.08");
        //character 区--------------------
        mGameAudioData.Add(GameAudioType.Character_Standby01,"2.33");
        mGameAudioData.Add(GameAudioType.Character_Standby02,"2.34");
        mGameAudioData.Add(GameAudioType.Character_Standby03,"2.40");
        mGameAudioData.Add(GameAudioType.Character_Standby04,"2.36");
        mGameAudioData.Add(GameAudioType.Character_Standby05,"2.37");
        mGameAudioData.Add(GameAudioType.Character_Standby06,"2.41");
        mGameAudioData.Add(GameAudioType.Character_Licking,"2.39");
        mGameAudioData.Add(GameAudioType.Character_TouchStroke,"2.21");
        mGameAudioData.Add(GameAudioType.Character_TouchHead,"2.22");
        mGameAudioData.Add(GameAudioType.Character_TouchBody_Stand,"2.23");
        mGameAudioData.Add(GameAudioType.Character_TouchBody_Sit,"2.24");
        //clinic section 区--------------
        mGameAudioData.Add(GameAudioType.Clinic_ClipThorn,"5.01");            
        mGameAudioData.Add(GameAudioType.Clinic_ThornDrop,"5.02");            
        mGameAudioData.Add(GameAudioType.Clinic_Spray,"5.03");                
        mGameAudioData.Add(GameAudioType.Clinic_Injection,"5.04");            
        mGameAudioData.Add(GameAudioType.Clinic_HeatBeat,"5.05");             
        mGameAudioData.Add(GameAudioType.Clinic_SpliceBone_01,"5.06");        
        mGameAudioData.Add(GameAudioType.Clinic_XRayWork,"5.07");             
        mGameAudioData.Add(GameAudioType.Clinic_XRayTip,"5.08");              
        mGameAudioData.Add(GameAudioType.Clinic_KillBugs,"5.10");             
        // Shares "1.08" with Button_Complete, Bathroom_ItemComplete and Race_GetGift, so all four
        // map to the same resource name.
        mGameAudioData.Add(GameAudioType.Clinic_ItemComplete,"1.08");         
        mGameAudioData.Add(GameAudioType.Clinic_SprayEffect,"1.09");   
        mGameAudioData.Add(GameAudioType.Clinic_SpliceBone_02,"5.11");
        mGameAudioData.Add(GameAudioType.Clinic_SpliceBone_03,"5.12");
        mGameAudioData.Add(GameAudioType.Clinic_Thermometer,"5.13");

        //character clinic 区--------------
        mGameAudioData.Add(GameAudioType.Character_Clinic_Medicine,"2.16");        
        mGameAudioData.Add(GameAudioType.Character_Clinic_Pain_1,"2.17");          
        mGameAudioData.Add(GameAudioType.Character_Clinic_Pain_2,"2.18");  
        mGameAudioData.Add(GameAudioType.Character_Clinic_AllComplete,"2.19");     
        mGameAudioData.Add(GameAudioType.Character_Clinic_ItemComplete,"2.38");    
        //bathroom section 区-------------
        mGameAudioData.Add(GameAudioType.Bathroom_BrushMove,"4.01");   
        // Reuses the UI name "1.02" from Button_Category; Bedroom_Clock_Click maps to it as well.
        mGameAudioData.Add(GameAudioType.Bathroom_BrushDrop,"1.02");
        mGameAudioData.Add(GameAudioType.Bathroom_ShampooMove,"4.02");
        mGameAudioData.Add(GameAudioType.Bathroom_ShowerWork,"4.03");  
        // Maps to the same "4.02" resource as Bathroom_ShampooMove.
        mGameAudioData.Add(GameAudioType.Bathroom_TowelMove,"4.02");    
        mGameAudioData.Add(GameAudioType.Bathroom_PerfumeMove,"4.04");  
        mGameAudioData.Add(GameAudioType.Bathroom_ItemComplete,"1.08"); 
        mGameAudioData.Add(GameAudioType.Bathroom_ItemStar,"1.05");
        mGameAudioData.Add(GameAudioType.Bathroom_TapBubble,"1.06");
        //character bathroom 区---------------------
        mGameAudioData.Add(GameAudioType.Character_Bathroom_Towel,"2.01");             
        mGameAudioData.Add(GameAudioType.Character_Bathroom_Shower,"2.02");            
        mGameAudioData.Add(GameAudioType.Character_Bathroom_ShowerFinish,"2.03");      
        mGameAudioData.Add(GameAudioType.Character_Bathroom_Complete,"2.04"); 
        //bedroom section-----------
        mGameAudioData.Add(GameAudioType.Bedroom_Clock_Click,"1.02");   
        mGameAudioData.Add(GameAudioType.Bedroom_Clock_Sound,"7.01");   
        mGameAudioData.Add(GameAudioType.Bedroom_Bear_Click,"7.02");    
        mGameAudioData.Add(GameAudioType.Bedroom_Item_Down,"1.01");     
        mGameAudioData.Add(GameAudioType.Bedroom_PlayMusicBox,"7.03");  
        //character bedroom 区------------
        mGameAudioData.Add(GameAudioType.Character_Bedroom_Standby,"2.05"); 
        mGameAudioData.Add(GameAudioType.Character_Bedroom_Sleep,"2.06");   
        mGameAudioData.Add(GameAudioType.Character_Bedroom_Nipple,"2.08");  
        mGameAudioData.Add(GameAudioType.Character_Bedroom_Bear,"2.07");    
        mGameAudioData.Add(GameAudioType.Character_Bedroom_Clock,"2.09");   
        //park section-----------
        mGameAudioData.Add(GameAudioType.Park_Recorder,"8.03");             
        //character park-------------
        mGameAudioData.Add(GameAudioType.Character_Park_PlayFish,"2.25");          
        mGameAudioData.Add(GameAudioType.Character_Park_PlayCup,"2.26");           
        mGameAudioData.Add(GameAudioType.Character_Park_PlayMouse,"2.27");         
        mGameAudioData.Add(GameAudioType.Character_Park_PlayBall,"2.28");          
        mGameAudioData.Add(GameAudioType.Character_Park_PlayFlower,"2.29");        
        mGameAudioData.Add(GameAudioType.Character_Park_PlayCatbar,"2.30");        
        mGameAudioData.Add(GameAudioType.Character_Park_Kiss,"2.31");       
        mGameAudioData.Add(GameAudioType.Character_Park_PlayCarton,"2.42");          
        mGameAudioData.Add(GameAudioType.Character_Park_PlayRubberBall,"2.44");           
        mGameAudioData.Add(GameAudioType.Character_Park_PlayDandelion,"2.43");              
        mGameAudioData.Add(GameAudioType.Character_Park_PlayOctopus,"2.45");
        mGameAudioData.Add(GameAudioType.Character_Park_PlayButterfly,"2.46");
        //feed section------------------_
        mGameAudioData.Add(GameAudioType.Feed_Pour_Carfood,"6.01");  
        mGameAudioData.Add(GameAudioType.Feed_Pour_Milk,"6.02");     
        mGameAudioData.Add(GameAudioType.Feed_Pour_Fish,"6.03");     
        mGameAudioData.Add(GameAudioType.Feed_Pour_Sausage,"6.04");  
        mGameAudioData.Add(GameAudioType.Feed_Pour_Chicken,"6.05");  
        //character feed--------------------------
        mGameAudioData.Add(GameAudioType.Character_Feed_Expect,"2.15");         
        mGameAudioData.Add(GameAudioType.Character_Feed_Catfood,"2.12");        
        mGameAudioData.Add(GameAudioType.Character_Feed_Milk,"2.14");           
        mGameAudioData.Add(GameAudioType.Character_Feed_Fish,"2.11");           
        mGameAudioData.Add(GameAudioType.Character_Feed_Sausage,"2.13");        
        mGameAudioData.Add(GameAudioType.Character_Feed_Chicken,"2.10"); 
        //race section-----------------
        mGameAudioData.Add(GameAudioType.Race_TimeReady,"3.01");
        mGameAudioData.Add(GameAudioType.Race_TimeGO,"3.07");
        mGameAudioData.Add(GameAudioType.Race_Jump,"3.02");          
        mGameAudioData.Add(GameAudioType.Race_CollideObstacle,"3.03");
        mGameAudioData.Add(GameAudioType.Race_GetBone,"3.04");  
        mGameAudioData.Add(GameAudioType.Race_Finished,"3.05");      
        mGameAudioData.Add(GameAudioType.Race_SocreAdding,"3.06");   
        
        // Shares "1.01" with Button_Normal and Bedroom_Item_Down.
        mGameAudioData.Add(GameAudioType.Race_ShowPopup,"1.01");     
        mGameAudioData.Add(GameAudioType.Race_GetGift,"1.08");       
        
        mGameAudioData.Add(GameAudioType.Race_Win,"2.20");
        mGameAudioData.Add(GameAudioType.Race_MushroomObstacle,"3.08");
    }
    /// <summary>
    /// Returns the mapped name, or string.Empty when pType has no entry. The ContainsKey check
    /// guards the indexer, which would otherwise throw KeyNotFoundException for a missing key.
    /// </summary>
    public string GetAudioName(GameAudioType pType)
    {
        if(mGameAudioData.ContainsKey(pType))
        {
            return mGameAudioData[pType] ;
        }
        return string.Empty;
    }
    /// <summary>
    /// Goes through SharedData, so the first call here also builds the table. The name is loaded
    /// from a Resources folder. The "as" cast gives null when Resources.Load returns null or
    /// returns an object that is not an AudioClip, so callers receive null in those cases rather
    /// than an exception.
    /// </summary>
    public static AudioClip LoadAudioClip(GameAudioType pType)
    {
        return Resources.Load(SharedData.GetAudioName(pType),typeof(AudioClip)) as AudioClip;
        
    }
}

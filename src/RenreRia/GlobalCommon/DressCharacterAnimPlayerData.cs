/*
 * A state machine picks a dress-up character's next idle animation, moving between standing and
 * sitting. The caller supplies basic, special and transition clips through SetStandData,
 * SetSitData and setTurnData, then calls NextAnimData repeatedly. From Non it picks stand or sit
 * at random. In a basic pose with NeedSwitch set, mRandomBool decides whether to repeat the basic
 * clip or play the transition. After a repeat comes a random special clip, then the basic clip
 * again with NeedSwitch re-armed. mRandomBool reads a fixed ten-entry pattern from randList.
 */
using UnityEngine;
using System.Collections.Generic;
namespace RenreRia
{
    namespace GlobalCommon
    {
        public class DressCharacterAnimPlayerData : TallenorRoleIdleAnimPlayerData
        {
            public DressCharacterAnimPlayerData()
            {
                // A ten-entry pattern with five true entries; true repeats the basic pose, false
                // turns to the other pose.
                randList = new List<bool>() { true, false, false, true, false, true, false, true,true,false };
                NeedSwitch = true;
                mStatus = CharacterPlayStatus.Non;



            }
            public bool NeedSwitch { get; set; }
            public TallenorRoleIdleAnimData BasicAnimData_Stand { get; set; }
            public TallenorRoleIdleAnimData BasicAnimData_Sit { get; set; }
            public TallenorRoleIdleAnimData BasicAnimData_StandToSit { get; set; }
            public TallenorRoleIdleAnimData BasicAnimData_SitToStand { get; set; }
            public List<TallenorRoleIdleAnimData> SpecialAnimDatas_Stand { get; set; }
            public List<TallenorRoleIdleAnimData> SpecialAnimDatas_Sit { get; set; }
            /// <summary>
            /// SpecialToBasic counts as not standing; Non and any unlisted state count as standing.
            /// </summary>
            public override bool IsStand
            {
                get
                {
                    switch (mStatus)
                    {
                        case CharacterPlayStatus.Basic_Stand:
                        case CharacterPlayStatus.Basic_SitToStand:
                        case CharacterPlayStatus.Special_Stand:

                            return true;
                        case CharacterPlayStatus.SpecialToBasic:
                        case CharacterPlayStatus.Basic_StandToSit:
                        case CharacterPlayStatus.Basic_Sit:
                        case CharacterPlayStatus.Special_Sit:

                            return false;

                    }
                    return true;
                }
            }



            /// <summary>
            /// curIndex and addTimes start at 0, so reads 1 to 9 return entries 1 to 9 (read 1
            /// gives randList[1], false). Every tenth read resets addTimes and jumps to a random
            /// index 0 to 9, and later reads step on from there, wrapping at 10.
            /// </summary>
            public bool mRandomBool
            {
                get
                {
                    curIndex++;
                    addTimes++;
                    if (addTimes>=10)
                    {
                        addTimes = 0;
                    }

                    if (addTimes == 0)
                    {
                        curIndex = UnityEngine.Random.Range(0, 10);
                    }
                    
                    if (curIndex >= 10)
                    {
                        curIndex = 0;
                    }
                    
                    return randList[curIndex];
                }
            }

            public void SetStandData(TallenorRoleIdleAnimData pBasicAnimData_Stand,  List<TallenorRoleIdleAnimData> pSpecialAnimDatas_Stand)
            {
                BasicAnimData_Stand = pBasicAnimData_Stand;
                SpecialAnimDatas_Stand = pSpecialAnimDatas_Stand;
            }

            public void SetSitData(TallenorRoleIdleAnimData pBasicAnimData_Sit,   List<TallenorRoleIdleAnimData> pSpecialAnimDatas_Sit)
            {
            
                BasicAnimData_Sit = pBasicAnimData_Sit;
                SpecialAnimDatas_Sit = pSpecialAnimDatas_Sit;
            }

            public void setTurnData(TallenorRoleIdleAnimData pBasicAnimData_StandToSit = null, TallenorRoleIdleAnimData pBasicAnimData_SitToStand = null)
            {
                BasicAnimData_StandToSit = pBasicAnimData_StandToSit;
                BasicAnimData_SitToStand = pBasicAnimData_SitToStand;
            }

            public override TallenorRoleIdleAnimData NextAnimData()
            {
                return GetNextAnimData();
            }
            int curIndex = 0;
            public List<bool> randList;
            int addTimes = 0;

            public TallenorRoleIdleAnimData GetNextAnimData()
            {
                // Sound is on unless the chosen case turns it off: first pose, repeated basic
                // clips, and the pose after a transition.
                IsEnableSound = true;
                switch (mStatus)
                {
                    case CharacterPlayStatus.Non:

                        NeedSwitch = true;
                        IsEnableSound = false;

                        // Range(0, 2) yields 0 or 1, so stand and sit are equally likely.
                        int i = UnityEngine.Random.Range(0, 2);

                        if (i == 0)
                        {
                            mStatus = CharacterPlayStatus.Basic_Stand;
                            return BasicAnimData_Stand;
                        }
                        else
                        {
                            mStatus = CharacterPlayStatus.Basic_Sit;
                            return BasicAnimData_Sit;
                        }



                    case CharacterPlayStatus.Basic_Stand:
                        if (NeedSwitch)
                        {
                            // Cleared so the next call in this pose plays a special clip instead
                            // of consulting mRandomBool again.
                            NeedSwitch = false;
                            if(mRandomBool)
                            {
                                IsEnableSound = false;
                                return BasicAnimData_Stand;
                            }
                            else
                            {
               
                                mStatus = CharacterPlayStatus.Basic_StandToSit;
                                return BasicAnimData_StandToSit;
                            }
                        }
                        else
                        {
                            mStatus = CharacterPlayStatus.Special_Stand;
                            // Picks uniformly from the special stand clips; the next call returns
                            // to Basic_Stand.
                            return SpecialAnimDatas_Stand[UnityEngine.Random.Range(0, SpecialAnimDatas_Stand.Count)];
                        }
                    case CharacterPlayStatus.Basic_Sit:
                        if (NeedSwitch)
                        {
                            NeedSwitch = false;
                            if(mRandomBool )
                            {

                                IsEnableSound = false;
                                return BasicAnimData_Sit;
                            }
                            else
                            {
                                mStatus = CharacterPlayStatus.Basic_SitToStand;
                                return BasicAnimData_SitToStand;
                            }
                        }
                        else
                        {
                            mStatus = CharacterPlayStatus.Special_Sit;
                            int j = UnityEngine.Random.Range(0, SpecialAnimDatas_Sit.Count);
                           
                            return SpecialAnimDatas_Sit[j];
                        }
                    case CharacterPlayStatus.Basic_StandToSit:
                        IsEnableSound = false;
                        // NeedSwitch is still false here, so the next call from Basic_Sit plays a
                        // special sit clip.
                        mStatus = CharacterPlayStatus.Basic_Sit;
                        return BasicAnimData_Sit;
                    case CharacterPlayStatus.Basic_SitToStand:
                        IsEnableSound = false;
                        mStatus = CharacterPlayStatus.Basic_Stand;
                        return BasicAnimData_Stand;
                    case CharacterPlayStatus.Special_Stand:
                        // Leaving a special clip re-arms NeedSwitch, so the next basic-pose call
                        // consults mRandomBool again.
                        NeedSwitch = true;
                        mStatus = CharacterPlayStatus.Basic_Stand;
                        return BasicAnimData_Stand;
                    case CharacterPlayStatus.Special_Sit:
                        NeedSwitch = true;
                        mStatus = CharacterPlayStatus.Basic_Sit;
                        return BasicAnimData_Sit;
                    default:
                        // Any other status returns the stand clip and leaves mStatus as it is.
                        return BasicAnimData_Stand;
                }
            }

            void Update()
            {
                // F1 or F2 forces the basic stand or sit state, so the next call continues from
                // that pose.
                if (Input.GetKeyDown(KeyCode.F1))
                {
                    mStatus = CharacterPlayStatus.Basic_Stand;
                }
                if (Input.GetKeyDown(KeyCode.F2))
                {
                    mStatus =  CharacterPlayStatus.Basic_Sit;
                }
            }

        }
    }
}

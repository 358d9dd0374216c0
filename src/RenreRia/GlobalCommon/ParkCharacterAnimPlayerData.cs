/*
 * Chooses the park character's next idle animation with a small state machine over standing and
 * sitting. Callers supply the basic, special and transition clips through SetStandData, SetSitData
 * and setTurnData, then call NextAnimData for each following clip. The current state in mStatus
 * decides which clip comes next and whether its sound is enabled. A fixed ten-entry true/false
 * list, re-entered at a random point every tenth read, decides whether a basic pose repeats or
 * turns into the other. Touch reactions come from shared game data, chosen by whether the
 * character stands or sits.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RenreRia.GlobalCommon
{
    /// <summary>
    /// 主角动画播放数据
    /// </summary>
    public class ParkCharacterAnimPlayerData : TallenorRoleIdleAnimPlayerData
    {
        /// <summary>
        /// Five true and five false entries; mRandomBool reads them in order.
        /// </summary>
        public List<bool> randList;
        private int curIndex;
        private int addTimes;
        private GameParkSceneManager mParkManage;

        public ParkCharacterAnimPlayerData()
        {
            List<bool> list = new List<bool>();
            list.Add(true);
            list.Add(false);
            list.Add(false);
            list.Add(true);
            list.Add(false);
            list.Add(true);
            list.Add(false);
            list.Add(true);
            list.Add(true);
            list.Add(false);
            randList = list;

            NeedSwitch = true;
            // Non makes the first GetNextAnimData call pick stand or sit at random.
            mStatus = CharacterPlayStatus.Non;
        }

        public bool NeedSwitch
        {
            get;
            set;
        }

        public TallenorRoleIdleAnimData BasicAnimData_Stand
        {
            get;
            set;
        }

        public TallenorRoleIdleAnimData BasicAnimData_Sit
        {
            get;
            set;
        }

        public TallenorRoleIdleAnimData BasicAnimData_StandToSit
        {
            get;
            set;
        }

        public TallenorRoleIdleAnimData BasicAnimData_SitToStand
        {
            get;
            set;
        }

        public List<TallenorRoleIdleAnimData> SpecialAnimDatas_Stand
        {
            get;
            set;
        }

        public List<TallenorRoleIdleAnimData> SpecialAnimDatas_Sit
        {
            get;
            set;
        }

        public override bool IsStand
        {
            get
            {
                switch (mStatus)
                {
                    case CharacterPlayStatus.Basic_Stand:
                    case CharacterPlayStatus.Special_Stand:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public override bool IsSit
        {
            get
            {
                switch (mStatus)
                {
                    // SpecialToBasic counts as sitting, while the two stand/sit transition states
                    // and Non count as neither standing nor sitting.
                    case CharacterPlayStatus.SpecialToBasic:
                    case CharacterPlayStatus.Basic_Sit:
                    case CharacterPlayStatus.Special_Sit:
                        return true;
                    default:
                        return false;
                }
            }
        }


        /// <summary>
        /// Reading has side effects: each read moves one step along randList, wrapping after index
        /// 9, and every tenth read jumps to a random index from 0 to 9 instead. From a fresh
        /// instance the first nine reads return entries 1 to 9, and the tenth starts anywhere.
        /// </summary>
        public bool mRandomBool
        {
            get
            {
                curIndex++;
                addTimes++;
                if (addTimes >= 10)
                {
                    addTimes = 0;
                }

                if (addTimes == 0)
                {
                    curIndex = Random.Range(0,10);
                }

                if (curIndex >= 10)
                {
                    curIndex = 0;
                }

                return randList[curIndex];
            }
        }

        public void SetStandData(TallenorRoleIdleAnimData pBasicAnimData_Stand,
            List<TallenorRoleIdleAnimData> pSpecialAnimDatas_Stand)
        {
            BasicAnimData_Stand = pBasicAnimData_Stand;
            SpecialAnimDatas_Stand = pSpecialAnimDatas_Stand;
        }

        public void SetSitData(TallenorRoleIdleAnimData pBasicAnimData_Sit, List<TallenorRoleIdleAnimData> pSpecialAnimDatas_Sit)
        {
            BasicAnimData_Sit = pBasicAnimData_Sit;
            SpecialAnimDatas_Sit = pSpecialAnimDatas_Sit;
        }

        /// <summary>
        /// Both default to null; entering a transition state returns these unchanged, so a null
        /// here reaches the caller.
        /// </summary>
        public void setTurnData(TallenorRoleIdleAnimData pBasicAnimData_StandToSit = null, TallenorRoleIdleAnimData pBasicAnimData_SitToStand = null)
        {
            BasicAnimData_StandToSit = pBasicAnimData_StandToSit;
            BasicAnimData_SitToStand = pBasicAnimData_SitToStand;
        }

        public override TallenorRoleIdleAnimData NextAnimData()
        {
            return GetNextAnimData();
        }

        public TallenorRoleIdleAnimData GetNextAnimData()
        {
            // Sound is on by default and switched off for the opening pick, repeated basic poses
            // and the clip that follows a transition.
            IsEnableSound = true;
            switch (mStatus)
            {
                case CharacterPlayStatus.Non:
                    {
                        NeedSwitch = true;
                        IsEnableSound = false;
                        // Range(0, 2) yields 0 or 1, an even split between starting standing or
                        // sitting.
                        var next = Random.Range(0, 2);
                        if (next == 0)
                        {
                            mStatus = CharacterPlayStatus.Basic_Stand;
                            return BasicAnimData_Stand;
                        }
                        mStatus = CharacterPlayStatus.Basic_Sit;
                        return BasicAnimData_Sit;
                    }

                case CharacterPlayStatus.Basic_Stand:
                    // Trace from standing with NeedSwitch set: a true draw repeats the stand
                    // silently and clears the flag. The next call then plays a random special
                    // stand, and the one after returns to basic stand with the flag set again. A
                    // false draw plays stand-to-sit instead.
                    if (NeedSwitch)
                    {
                        NeedSwitch = false;
                        if (mRandomBool)
                        {
                            IsEnableSound = false;
                            return BasicAnimData_Stand;
                        }
                        mStatus = CharacterPlayStatus.Basic_StandToSit;
                        return BasicAnimData_StandToSit;
                    }
                    mStatus = CharacterPlayStatus.Special_Stand;
                    // The special lists must be non-empty; Random.Range(0, 0) gives 0, and
                    // indexing an empty list throws.
                    return SpecialAnimDatas_Stand[Random.Range(0, SpecialAnimDatas_Stand.Count)];

                case CharacterPlayStatus.Basic_Sit:
                    if (NeedSwitch)
                    {
                        NeedSwitch = false;
                        if (mRandomBool)
                        {
                            IsEnableSound = false;
                            return BasicAnimData_Sit;
                        }
                        mStatus = CharacterPlayStatus.Basic_SitToStand;
                        return BasicAnimData_SitToStand;
                    }
                    mStatus = CharacterPlayStatus.Special_Sit;
                    var index = Random.Range(0, SpecialAnimDatas_Sit.Count);
                    return SpecialAnimDatas_Sit[index];

                case CharacterPlayStatus.Basic_StandToSit:
                    IsEnableSound = false;
                    // NeedSwitch is still false after the transition, so the next call from
                    // Basic_Sit plays a special sit before a new switch decision.
                    mStatus = CharacterPlayStatus.Basic_Sit;
                    return BasicAnimData_Sit;

                case CharacterPlayStatus.Basic_SitToStand:
                    IsEnableSound = false;
                    mStatus = CharacterPlayStatus.Basic_Stand;
                    return BasicAnimData_Stand;

                case CharacterPlayStatus.Special_Stand:
                    NeedSwitch = true;
                    mStatus = CharacterPlayStatus.Basic_Stand;
                    return BasicAnimData_Stand;

                case CharacterPlayStatus.Special_Sit:
                    NeedSwitch = true;
                    mStatus = CharacterPlayStatus.Basic_Sit;
                    return BasicAnimData_Sit;

                default:
                    // States without a case, such as SpecialToBasic, return the basic stand
                    // without changing mStatus.
                    return BasicAnimData_Stand;
            }
        }

        public override TallenorRoleIdleAnimData GetTouchData(CharacterTapPart part)
        {
            // A stroke gets the same reaction in any pose.
            if (part == CharacterTapPart.Character_Stroke)
            {
                return GameData.SharedData.mCharaterTouchStroke;
            }
            if (IsStand)
            {
                switch (part)
                {
                    case CharacterTapPart.Character_Body:
                        return GameData.SharedData.mCharaterTouchBody_Stand;
                    case CharacterTapPart.Character_Head:
                        return GameData.SharedData.mCharaterTouchHead;
                }
            }
            else if (IsSit)
            {
                return GameData.SharedData.mCharaterTouchBody_Seat;
            }
            // Reached when standing with a part other than body or head, or when the state is a
            // transition or Non.
            return BasicAnimData_StandBy;
        }

        void Update()
        {
            // F1 and F2 force the basic stand or sit state; NeedSwitch keeps its current value.
            if (Input.GetKeyDown(KeyCode.F1))
            {
                mStatus = CharacterPlayStatus.Basic_Stand;
            }
            if (Input.GetKeyDown(KeyCode.F2))
            {
                mStatus = CharacterPlayStatus.Basic_Sit;
            }
        }
    }
}

/*
 * Chooses the bedroom character's next idle animation, either a normal or a special standby entry.
 * The choice uses mStatus from the base class and a count of normal plays since the last special
 * one. After a special play the next three plays are always normal; after that, each call picks
 * special with about even odds.
 */
using UnityEngine;
using System;

namespace RenreRia.GlobalCommon
{
    /// <summary>
    /// 卧室角色播放对应数据
    /// </summary>
    public class BedroomCharacterAnimPlayerData : TallenorRoleIdleAnimPlayerData
    {
        private TallenorRoleIdleAnimData mStandbyNormal;
        private TallenorRoleIdleAnimData mStandbySpecial;

        private int mNormalTimes;

        /// <summary>
        /// 设置数据
        /// </summary>
        public void SetStanbyData(TallenorRoleIdleAnimData pStandbyNormal, TallenorRoleIdleAnimData pStandbySpecial)
        {
            mStandbyNormal = pStandbyNormal;
            mStandbySpecial = pStandbySpecial;
        }

        public override TallenorRoleIdleAnimData NextAnimData()
        {
            switch (mStatus)
            {
                case CharacterPlayStatus.Basic_Sit:

                    // Normal plays are guaranteed until three have run since the last special one;
                    // the counter starts at 0. For example, after a special play the Special_Sit
                    // call returns normal with count 1, and counts 1 and 2 return normal. At count
                    // 3 the random choice below starts.
                    if (mNormalTimes < 3)
                    {
                        SetNormalState();
                        return mStandbyNormal;
                    }

                    // A value in [-1, 1] is non-negative about half the time, so normal continues
                    // with roughly even odds.
                    if (UnityEngine.Random.Range(-1f, 1f) >= 0f)
                    {
                        SetNormalState();
                        return mStandbyNormal;
                    }

                    SetSpecialState();
                    return mStandbySpecial;

                case CharacterPlayStatus.Special_Sit:
                    SetNormalState();
                    return mStandbyNormal;

                // Any other status falls back to normal and sets the basic sitting status.
                default:
                    SetNormalState();
                    return mStandbyNormal;
            }
        }

        private void SetNormalState()
        {
            mNormalTimes++;
            mStatus = CharacterPlayStatus.Basic_Sit;
        }

        private void SetSpecialState()
        {
            // Resetting to 0 restarts the run of three guaranteed normal plays.
            mNormalTimes = 0;
            mStatus = CharacterPlayStatus.Special_Sit;
        }

    }
}

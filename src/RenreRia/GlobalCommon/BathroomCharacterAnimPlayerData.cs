/*
 * Supplies the bathroom character's idle animation. NextAnimData returns the normal standby entry
 * set by SetStanbyData whatever the status. SetStanbyData also stores the special list and seeds a
 * counter of normal plays.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace RenreRia.GlobalCommon
{
    /// <summary>
    /// 卫生间角色播放对应数据
    /// </summary>
    public class BathroomCharacterAnimPlayerData : TallenorRoleIdleAnimPlayerData
    {
        private TallenorRoleIdleAnimData mStandbyNormal;
        private List<TallenorRoleIdleAnimData> mStandbySpecial;

        private int mNormalTimes;

        /// <summary>
        /// 设置数据
        /// </summary>
        public void SetStanbyData(TallenorRoleIdleAnimData pStandbyNormal, List<TallenorRoleIdleAnimData> pStandbySpecial)
        {
            mStandbyNormal = pStandbyNormal;
            mStandbySpecial = pStandbySpecial;
            // Random.Range with int bounds excludes the maximum, so the counter starts at 1 or 2.
            mNormalTimes = UnityEngine.Random.Range(1, 3);
        }

        public override TallenorRoleIdleAnimData NextAnimData()
        {
            return mStandbyNormal;
        }

        private void SetNormalState()
        {
            // Counts normal plays down and sets the basic sitting status.
            mNormalTimes--;
            mStatus = CharacterPlayStatus.Basic_Sit;
        }

        private void SetSpecialState()
        {
            // Resets the counter to 1 or 2 and sets the special sitting status.
            mNormalTimes = UnityEngine.Random.Range(1, 3);
            mStatus = CharacterPlayStatus.Special_Sit;
        }

    }
}

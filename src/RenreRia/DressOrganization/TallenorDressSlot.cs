/*
 * Body slots for dress items, numbered Hat 0 through Tail 25 in declaration order.
 */
using UnityEngine;

namespace RenreRia.DressOrganization
{
    public enum TallenorDressSlot
    {
        Hat = 0,
        Hair,
        Face,
        EyeLeft,
        EyeRight,
        EarLeft,
        EarRight,
        Mouth,
        /// <summary>
        /// Ear, at 8, is a slot separate from EarLeft at 5 and EarRight at 6.
        /// </summary>
        Ear,
        Neck,
        Chest,
        Waist,
        Abdomen,
        Back,
        UpperArmLeft,
        UpperArmRight,
        ElbowLeft,
        ElbowRight,
        LowerArmLeft,
        LowerArmRight,
        WristLeft,
        WristRight,
        HandLeft,
        HandRight,
        Foot,
        Tail,
    }
}

/*
 * Two shared character enums: a play status that includes transition states between basic and
 * special and between stand and sit, and the part of the character that was tapped.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
    public enum CharacterPlayStatus
    {
        Non = 0,
        Basic,
        BasicToSpecial,
        Special,
        SpecialToBasic,
        Basic_Stand,
        Basic_StandToSit,
        Basic_Sit,
        Basic_SitToStand,
        Special_Stand,
        Special_Sit,
    }

    public enum CharacterTapPart
    {
        Character_Non = 0,
        
        Character_Body,
        
        Character_Head,
        
        Character_Stroke,
        
    }
}

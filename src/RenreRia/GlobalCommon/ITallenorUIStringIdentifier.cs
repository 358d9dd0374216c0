/*
 * Lets a UI element carry a string identifier that can be read and replaced.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
    public interface ITallenorUIStringIdentifier
    {
        string StringIdentifier {
            get;
            set;
        }
    }
}

using System;
using UnityEngine;

using RenreRia.GlobalCommon;

namespace RenreRia.SceneManagement
{
    /// A bit-mask used for specifying which types of Gestures you're interested in.
	[Flags]
    public enum TallenorGestureType
    {
        /// <summary>
        /// Nothing / No Gesture
        /// </summary>
        None = 0,

        /// <summary>
        /// One finger tap
        /// </summary>
        Tap = 1 << 0,

        /// <summary>
        /// Drag using one finger
        /// </summary>
        Drag = 1 << 1,

        /// <summary>
        /// Pinch using two fingers
        /// </summary>
        Pinch = 1 << 2,

        /// <summary>
        /// Swipe using one finger
        /// </summary>
        Swipe = 1 << 3,

        /// <summary>
        ///  Finger contact with touch surface, on Pressed / Brush Down state
        /// </summary>
        Down = 1 << 5,

        /// <summary>
        ///  Finger contact with touch surface, on Released / Brush up state
        /// </summary>
        Up = 1 << 6,

        /// <summary>
        /// Drag using two fingers
        /// </summary>
        TwoFingerDrag = 1 << 4
    }
}

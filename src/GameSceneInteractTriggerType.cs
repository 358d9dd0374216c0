using System;

/// <summary>
/// Bit flags: combine with | and test with &amp;. All = 3 covers both triggers.
/// </summary>
[System.Flags]
public enum GameSceneInteractTriggerType
{
    // Ignored
    None = 0,
    
    // PlayerInArea
    InArea = 1 << 0, // 1
    
    // Pass
    ReachLocation = 1 << 1, // 2
    
    // All flag
    All = InArea | ReachLocation, // 3
}

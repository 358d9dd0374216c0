using System;

/// <summary>
/// Each bit is 1 shifted by a GameLayer index. Environment is 4096 and Scene is 4096 | 8192 =
/// 12288.
/// </summary>
[System.Flags]
public enum GameLayerMask
{
    None        = 0,
    Environment = 1 << 12,               // GameLayer.Environment
    Scene       = (1 << 12) | (1 << 13), // GameLayer.Environment | GameLayer.SceneContent
}

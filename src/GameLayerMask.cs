/*
 * Bit masks over GameLayer: Environment is 1 << 12 = 4096, and Scene adds SceneContent's bit for
 * 12288.
 */
using System;

[System.Flags]
public enum GameLayerMask
{
    None        = 0,
    Environment = 1 << (int)GameLayer.Environment,
    Scene       = (1 << (int)GameLayer.Environment) | (1 << (int)GameLayer.SceneContent),
}

/*
 * Layer indices; after UI at 8, values count up, so SceneContent is 13.
 */
using System;

public enum GameLayer
{
    Default = 0,
    TransparentFX,
    Ignore_Raycast,
    Water = 4,
    UI = 8,
    Screen,
    Dress_Effect,
    Transition,
    Environment,
    SceneContent,
    InteractArea
}

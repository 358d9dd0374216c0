/*
 * A switch sprite button that carries an Inspector-set GameButtonId and exposes it through
 * IGameUIButtonIdentifier.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Sprite Button (ID) - Switch")]
public class GameUISwitchSpriteIDButton : RenreRia.GlobalCommon.TallenorUISwitchSpriteButton, IGameUIButtonIdentifier
{
    public GameButtonId buttonId;

    GameButtonId IGameUIButtonIdentifier.ButtonId
    {
        get
        {
            return buttonId;
        }
    }
}

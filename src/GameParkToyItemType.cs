/*
 * Tags a park toy with its ParkToyItemType and the Animation to play, defaulting to this object's
 * own.
 */
using UnityEngine;

/// <summary>
/// park玩具类型
/// </summary>
public class GameParkToyItemType : MonoBehaviour
{
    public ParkToyItemType selfItemType;
    public Animation targetChildAnim;

    private void Start()
    {
        if (targetChildAnim == null)
        {
            targetChildAnim = animation;
        }
    }
}

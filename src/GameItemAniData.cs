/*
 * Holds an item object with its animation names and a position, all set once through the
 * constructor.
 */
using UnityEngine;

/// <summary>
///  临时类
/// </summary>
public class GameItemAniData
{
    public GameObject mItem;
    public string[] mItemAnis;
    public Vector3 mItemPos;

    public GameItemAniData(GameObject pItem, string[] pItemAnis, Vector3 pItemPos)
    {
        mItem = pItem;
        mItemAnis = pItemAnis;
        mItemPos = pItemPos;
    }
}

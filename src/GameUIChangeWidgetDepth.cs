/*
 * Raises or restores the NGUI depth of a set of widgets: ChangeUIDepth(true) applies
 * targetUIDepths and false applies resumeUIDepths, index by index.
 */
using UnityEngine;

/// <summary>
/// 改变UI的深度值
/// </summary>
public class GameUIChangeWidgetDepth : MonoBehaviour
{
    public UIWidget[] targetUIWidgets;
    public int[] targetUIDepths;
    public int[] resumeUIDepths;
    // Use this for initialization
	void Start () 
    {
        //使用NGUI提供的通用组件替换原先的组件
        if(targetUIWidgets.Length == 0)
        {
            // With no widgets set in the inspector, falls back to this object's own UIWidget; a
            // depth of 5 becomes 15 when raised and returns to 5 when restored.
            targetUIWidgets = new UIWidget[1];
            targetUIWidgets[0] = transform.GetComponent<UIWidget>();
            targetUIDepths = new int[1];
            targetUIDepths[0] = targetUIWidgets[0].depth + 10;
            resumeUIDepths = new int[1];
            resumeUIDepths[0] = targetUIWidgets[0].depth;
        }
	}

    /// <summary>
    /// 改变UI深度
    /// </summary>
    /// <param name="pIsChangeOrResume">true-改变UI深度到targetUIDepths false-归位UI深度到resumeUIDepths</param>
    public void ChangeUIDepth(bool pIsChangeOrResume)
    {
        // Both depth arrays must be at least as long as targetUIWidgets, or the loop throws.
        int length = targetUIWidgets.Length;
        if (pIsChangeOrResume)
        {
            for (int i = 0; i < length;i++ )
            {
                targetUIWidgets[i].depth = targetUIDepths[i];
            }
        }
        else
        {
            for (int i = 0; i < length; i++)
            {
                targetUIWidgets[i].depth = resumeUIDepths[i];
            }
        }
    }
}

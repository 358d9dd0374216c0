/*
 * Sends an offset vector to the _QOffset shader property of every renderer under this object.
 * SetOffsetX and SetOffsetY each replace one component and keep the rest, so a value set by one
 * call persists through the other; z and w stay 0.
 */
using UnityEngine;

/// <summary>
/// 曲面偏移工具
/// </summary>
public class RaceCurvedTool : MonoBehaviour
{
    private Vector4 mQOffset = Vector4.zero;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetOffsetY(float pOffsetY)
    {
        mQOffset = new Vector4(mQOffset.x, pOffsetY, mQOffset.z, mQOffset.w);
        Renderer[] lRenderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer lRenderer in lRenderers)
        {
            // Only each renderer's first material gets the Y update, whereas SetOffsetX writes
            // every material.
            lRenderer.material.SetVector("_QOffset", mQOffset);
        }
    }

    public void SetOffsetX(float pOffsetX)
    {
        mQOffset = new Vector4(pOffsetX, mQOffset.y, mQOffset.z, mQOffset.w);
        Renderer[] lRenderers = GetComponentsInChildren<Renderer>();
        foreach (Renderer lRenderer in lRenderers)
        {
            for (int i = 0; i < lRenderer.materials.Length; i++)
            {
                lRenderer.materials[i].SetVector("_QOffset", mQOffset);
            }

        }
    }

    public Vector4 QOffset { get { return mQOffset; } }
}

/*
 * While mIsShouldChangeUv is set, scrolls the material's main texture by lowering its X offset by
 * mUvChangeSpeed per second, jumping back to 1 once it drops below 0.
 */
using UnityEngine;

public class GameRaceWindUvEffect : MonoBehaviour
{
    public bool mIsShouldChangeUv = true;
    public float mUvChangeSpeed = 1.0f;

    void Update()
    {
        if (mIsShouldChangeUv)
        {
            ChangeUvEffect();
        }
    }

    private void ChangeUvEffect()
    {
        Vector2 lCurOffset = renderer.material.mainTextureOffset;
        float lOffsetX = lCurOffset.x - Time.deltaTime * mUvChangeSpeed;
        if (lOffsetX < 0)
        {
            lOffsetX = 1;
        }
        // The Y offset is forced to 0 every frame.
        lCurOffset = new Vector2(lOffsetX, 0);
        renderer.material.mainTextureOffset = lCurOffset;
    }
}

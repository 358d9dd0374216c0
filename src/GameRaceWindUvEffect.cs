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
        Vector2 pCurOffset = renderer.material.mainTextureOffset;
        // Scrolls the texture left by mUvChangeSpeed per second, jumping from below 0 back to 1.
        float pOffsetX = pCurOffset.x - Time.deltaTime * mUvChangeSpeed;
        if (pOffsetX < 0)
        {
            pOffsetX = 1;
        }
        // The vertical offset is always reset to 0.
        pCurOffset = new Vector2(pOffsetX, 0);
        renderer.material.mainTextureOffset = pCurOffset;
    }
}

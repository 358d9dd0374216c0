/*
 * Moves a bubble along its own up axis at mMoveSpeed while turning it smoothly to face the camera.
 * A tap message swaps the bubble for a short-lived explosion effect. mMoveSpeed is set by the
 * spawner, and the camera defaults to the main camera when none is assigned.
 */
using UnityEngine;

public class GameObjectLookAtMainCamera : MonoBehaviour
{
    public GameObject selfExplosionPrefab;

    public Transform mCameraTrans;

    public float mLookAtSpeed = 20f;
    public float mMoveSpeed { get; set; }

    void Start()
    {
        if (mCameraTrans != null) return;

        mCameraTrans = Camera.main.transform;
    }

    void Update()
    {
        // Translate uses local space, so the path bends as the object turns toward the camera.
        this.transform.Translate(Vector3.up * this.mMoveSpeed * Time.deltaTime);
        Vector3 targetDir = mCameraTrans.position - this.transform.position;

        float lookSqrMagnitude = targetDir.sqrMagnitude;
        // Turning is skipped within 0.1 units of the camera, where the direction vector is too
        // short to aim by.
        if (lookSqrMagnitude > 0.01f)
        {
            Quaternion lookRotation = Quaternion.LookRotation(targetDir);
            // Turns a fraction of the way each frame: at 60 fps that is 20 × 1/60 ≈ 0.33. Clamp01
            // caps it at a full turn on long frames.
            transform.rotation = Quaternion.Slerp(this.transform.rotation, lookRotation, Mathf.Clamp01(mLookAtSpeed * Time.deltaTime));
        }
    }

    public void GetTapMessage()
    {
        GameObject explosion = Instantiate(selfExplosionPrefab, this.transform.position, Quaternion.identity) as GameObject;
        explosion.particleSystem.Play();
        // The explosion is removed after 1 s; the bubble is deactivated, not destroyed.
        Destroy(explosion, 1f);
        this.gameObject.SetActive(false);
    }
}

/*
 * Spawns bubbles at random points on a flat area at y = 0, parented under this object. While
 * creatOnAwake is set, Update emits one bubble after each random gap of 1–2 s by default, and the
 * W key emits an extra one. Each bubble gets a random movement speed, uniform scale and lifetime,
 * and is destroyed when that lifetime ends.
 */
using UnityEngine;

public class BathroomBubbleEmitController : MonoBehaviour
{
	public bool creatOnAwake = true;
    public GameObject targetBubblePrefab;

    public float minDuration = 1f;
    public float maxDuration = 2f;

    public float minLifeTime = 5f;
    public float maxLifeTime = 8f;

    private float mEmitDuration = 0f;
    private float mLifeTime = 0f;

    public float minTargetScale = 0.1f;
    public float maxTargetScale = 0.3f;
    private float targetScale;

    public float minTargetMoveSpeed = 0.3f;
    public float maxTargetMoveSpeed = 0.8f;

    public Vector2 targetPosX;
    public Vector2 targetPosZ;

    void Start()
    {

    }

    void Update()
    {
		if(creatOnAwake && mEmitDuration < Time.time)
		{
			// mEmitDuration is the time of the next emission: now plus a random gap between
			// minDuration and maxDuration.
			mEmitDuration = Random.Range(minDuration, maxDuration) + Time.time;
			EmitBubble();
		}

		if(Input.GetKeyDown(KeyCode.W))
		{
			EmitBubble();
		}
    }

	private void EmitBubble()
	{
		// The x and y components of targetPosX and targetPosZ serve as the minimum and maximum of
		// each range.
		float posX = Random.Range(targetPosX.x, targetPosX.y);
		float posZ = Random.Range(targetPosZ.x, targetPosZ.y);

		Vector3 targetPos = new Vector3(posX, 0, posZ);

		GameObject targetBubble = Instantiate(targetBubblePrefab, targetPos, Quaternion.identity) as GameObject;
		// Parenting happens after placement, so the world position chosen above is kept.
		targetBubble.transform.parent = this.transform;

		// The prefab is expected to carry GameObjectLookAtMainCamera, whose mMoveSpeed drives the
		// bubble's movement.
		GameObjectLookAtMainCamera lookAtCamera = targetBubble.GetComponent<GameObjectLookAtMainCamera>();
		lookAtCamera.mMoveSpeed = Random.Range(minTargetMoveSpeed, maxTargetMoveSpeed);

		targetScale = Random.Range(minTargetScale, maxTargetScale);
		targetBubble.transform.localScale = Vector3.one * targetScale;
		
		mLifeTime = Random.Range(minLifeTime, maxLifeTime);
		Destroy(targetBubble, mLifeTime);
	}
}

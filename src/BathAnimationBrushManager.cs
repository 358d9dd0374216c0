/*
 * Lets the brush knock leaves off the character. On each drag move it casts a ray from the main
 * camera through the brush's screen position. A leaf hit spawns a star effect, makes the leaf fall
 * and counts toward completion, while a body hit plays a throttled brushing sound. PlayCompleted
 * runs once allLeafNumber leaves have fallen, and Init hides both leaf roots when saved scene data
 * already marks the brush finished.
 */
using UnityEngine;

public class BathAnimationBrushManager : BathAnimationBtnManager
{
    // Leaf Messions
    int leafMessionCompleteNum = 0;
    int allLeafNumber = 4;

    public override void Init()
    {
        base.Init();
        GameMainController tMainController = GameMainController.SharedController;
        GameProcessData tData = GameData.SharedData.GetProcessData(tMainController.CurSceneId);

        // Saved progress marks the brush as finished, so the leaves are already gone and both leaf
        // roots are hidden instead of being shown again.
        if (tData.isItemFinished(GameItemId.Bathroom_Brush))
        {
            GameObject tLeafRoot_Neck = GameObject.Find("LeafRoot_Neck");
            if (tLeafRoot_Neck != null)
            {
                tLeafRoot_Neck.gameObject.SetActive(false);
            }
            GameObject tLeafRoot_Head = GameObject.Find("LeafRoot_Head");
            if (tLeafRoot_Head != null)
            {
                tLeafRoot_Head.gameObject.SetActive(false);
            }
        }
    }

    public override void OnItemDragMove()
    {
        Vector3 tScreenPos = CCTool.GetUIToScreenPos(gameObject.transform.position);
        Ray ray = Camera.main.ScreenPointToRay(tScreenPos);

        RaycastHit tRaycastHit;
        if(!Physics.Raycast(ray, out tRaycastHit, Mathf.Infinity))
        {
            return;
        }

        GameBathroomColliderData tColliderData = tRaycastHit.transform.GetComponent<GameBathroomColliderData>();
        if (tColliderData != null)
        {
            if (mStopTip != null)
            {
                mStopTip();
            }

            if (tColliderData.selfBathroomColliderType == BathroomColliderType.LeafType)
            {
                // The star effect is loaded under the leaf's parent at the leaf's local position,
                // so it appears where the leaf was hanging.
                CCTool.LoadGameObject("Particle_star_BigComplete",
                    tColliderData.transform.parent,
                    tColliderData.transform.localPosition);

                CCAudioPlayer.PlayAudio(GameAudioType.Bathroom_BrushDrop);
                LeafFallEffect(tColliderData.transform);
                leafMessionCompleteNum ++;

                if (leafMessionCompleteNum == allLeafNumber)
                {
                    if (!IsCompleted)
                    {
                        PlayCompleted();
                    }
                }
            }
            else if (tColliderData.selfBathroomColliderType == BathroomColliderType.Body)
            {
                // mEffectDuration is a Time.time deadline, so the sound restarts at most once
                // every 0.456 s. For example, hits at 10.0 and 10.3 play it once and a hit at 10.5
                // plays it again.
                if (mEffectDuration < Time.time)
                {
                    mEffectDuration = Time.time + 0.456f;
                    CCAudioPlayer.PlayAudio(gameObject, GameAudioType.Bathroom_BrushMove, false);
                }
            }
        }
    }

    public override void OnItemDragRelease()
    {
        base.OnItemDragRelease();
        // Stops the brush-move sound that was started on this object during body hits.
        CCAudioPlayer.StopAudio(gameObject);
    }

    private void LeafFallEffect(Transform pLeafTrans)
    {
        // Removes the tip object for this leaf, which is found by the name "tip" followed by the
        // leaf's name.
        if (GameObject.Find("tip" + pLeafTrans.name) != null)
        {
            Destroy(GameObject.Find("tip" + pLeafTrans.name));
        }

        pLeafTrans.parent = null;
        // Disabling the collider keeps later raycasts from hitting the same leaf again, which
        // would count it twice toward leafMessionCompleteNum.
        pLeafTrans.GetComponent<BoxCollider>().enabled = false;
        //add rigidBody
        Rigidbody tRigidbody = pLeafTrans.gameObject.AddComponent<Rigidbody>();
        // VelocityChange gives the leaf an immediate downward speed of 15 whatever its mass, and
        // the object is destroyed half a second later.
        tRigidbody.AddForce(Vector3.down * 15f, ForceMode.VelocityChange);
        Destroy(pLeafTrans.gameObject, 0.5f);
    }
}

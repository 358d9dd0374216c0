/*
 * Animates a clickable bug sprite that cycles four frames every 0.2 seconds. Until clicked, it
 * moves its parent transform toward random points on the edges of a 504 by 324 area, picking a new
 * target every 0.4 to 0.7 seconds. A click stops movement, plays the parent's UIPlayTween,
 * disables its collider and invokes mOnComplete. Start must pick the bug type before Update runs,
 * since Update builds frame names from the type prefix.
 */
using UnityEngine;

public class GameClinicBugData : MonoBehaviour {
    public delegate void OnCompleted();
    /// <summary>
    /// Invoked from the click handler, which then disables the collider so the bug cannot report
    /// twice.
    /// </summary>
    public OnCompleted mOnComplete;
    string targetAnimSpriteName;
    float timeDuration;
    float animDuration = 0.2f;
    UISprite selfUISprite;
    int selfSpriteIndex;
    float moveDirChangeDuration;
    Vector3 moveTargetPos;
    Quaternion moveDirQua;
    Transform moveParentTrans;
    int roadRandomIndex = 5;
    UIPlayTween selfPlayTween;
    bool mIsCanMove = true;
    public float bugMoveSpeed = 0.5f;
    public float bugRotateSpeed = 0.5f;
    bool isNeedRotate = true;
    float mRotateY;
    Vector3[] mCurPositions;

    // Use this for initialization
    void Start()
    {        
        selfPlayTween = transform.GetComponentInParent<UIPlayTween>();        
        moveParentTrans = transform.parent;
        selfUISprite = transform.GetComponent<UISprite>();
        RandomBugType();
		UIEventListener.Get(gameObject).onClick = OnItemClick;
    }

    // Update is called once per frame
    void Update()
    {
        if (timeDuration < Time.time)
        {            
            // The frame index wraps from 3 to 0, so sprite suffixes run 1, 2, 3, 4, 1 and onward.
            ++selfSpriteIndex;
            if (selfSpriteIndex == 4)
            {
                selfSpriteIndex = 0;
            }

            selfUISprite.spriteName = targetAnimSpriteName + (selfSpriteIndex + 1).ToString();            
            timeDuration = Time.time + animDuration;
        }
        
        if (mIsCanMove)
        {
            if (moveDirChangeDuration < Time.time)
            {
                moveDirChangeDuration = Time.time + Random.Range(0.4f, 0.7f);
                
                int roadNewRandom = 5;
                while (roadNewRandom == roadRandomIndex)
                {
                    // The int Random.Range excludes 4, so picks are 0 to 3, one per edge case in
                    // the switch below.
                    roadNewRandom = Random.Range(0, 4);
                }
                roadRandomIndex = roadNewRandom;
                // Cases 0 and 1 pick a point on the bottom or top edge (y -162 or 162), and cases
                // 2 and 3 on the left or right edge (x -252 or 252).
                switch (roadRandomIndex)
                {
                    case 0:
                        moveTargetPos = new Vector3(Random.Range(-252f, 252f),-162,0);
                        break;
                    case 1:
                        moveTargetPos = new Vector3(Random.Range(-252f, 252f),162,0);
                        break;
                    case 2:
                        moveTargetPos = new Vector3(-252,Random.Range(-162f, 162f),0);
                        break;
                    case 3:
                        moveTargetPos = new Vector3(252,Random.Range(-162f, 162f),0);
                        break;
                }

                if (isNeedRotate)
                {
                    Vector3 oldPos = moveParentTrans.position;
                    moveParentTrans.localPosition = moveTargetPos;
                    Vector3 releasePos = moveParentTrans.TransformPoint(Vector3.zero);
                    moveParentTrans.position = oldPos;
                    moveParentTrans.LookAt(releasePos);
                    bugMoveSpeed = Random.Range(0.4f,0.7f);
                }
            }
            else
            {
                // Lerp by deltaTime × speed closes a fraction of the remaining gap each frame, so
                // the bug slows near its target; at speed 0.5 and 60 fps that is about 0.8 % per
                // frame.
                moveParentTrans.localPosition = Vector3.Lerp(moveParentTrans.localPosition, moveTargetPos, Time.deltaTime * bugMoveSpeed);
            }
        }
    }

    void RandomBugType()
    {
        // Random.Range(1, 6) yields bug types 1 to 5.
        int pRandomType = Random.Range(1,6);        
        isNeedRotate = false;
        targetAnimSpriteName = "bugs/kitty_clinic_bugs_0" + pRandomType.ToString() + "_0";
        selfUISprite.spriteName = targetAnimSpriteName + (selfSpriteIndex + 1).ToString();
        selfUISprite.MakePixelPerfect();
    }

    Vector3[] RandomPositions()
    {
        Vector3[] pArray = new Vector3[4];

        for (int i = 0; i < 4; ++i)
        {
            pArray[i] = new Vector3(Random.Range(-252f, 252f), Random.Range(-162f, 162f), 0);
        }

        return pArray;
    }

    void OnItemClick(GameObject pObj)
    {
        mIsCanMove = false;
        selfPlayTween.Play(true);
        CCAudioPlayer.PlayAudio(GameAudioType.Clinic_KillBugs);
        gameObject.collider.enabled = false;
        if (mOnComplete != null)
        {
            mOnComplete();
        }
    }
}

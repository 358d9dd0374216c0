using UnityEngine;
using System.Collections;
using RenreRia.GlobalCommon;
/// <summary>
/// To support AI in race,because the AI is replace of the role.
/// The roleController can be replace easily,so this AIController need the same 
/// interface as the roleController:
/// 
/// public function startRace();
/// public function reset():
/// 
/// plus the endRace's to shud down.
/// </summary>
public class GameAIPlayerController : MonoBehaviour 
{
    /// <summary>
    /// The Min speed when collides with the puppy.
    /// </summary>
    const float Min_Speed = 0.1f;
    /// <summary>
    /// The init speed of this AI.
    /// </summary>
    const float Init_Speed = 1.5f;
    /// <summary>
    /// A call back for on trigger puppy.
    /// </summary>
    public System.Action<GameAIPlayerController> onTriggerPuppy;
    
    /// <summary>
    /// The ai player.
    /// </summary>
    private GameObject mAIPlayer;
    
    /// <summary>
    /// Marked it as finished.
    /// </summary>
    private bool mIsFinished = false;
    
    /// <summary>
    /// The max speed.
    /// </summary>
    private float mMaxSpeed;
    /// <summary>
    /// The current speed.<see cref="mCurSpeed"/> is a auxiliary variable for the mRealSpeed,
    /// so that the update speed for the ai is smoothly.
    /// </summary>
    private float mCurSpeed = Init_Speed;

    /// <summary>
    /// The real speed.
    /// </summary>
    private float mRealSpeed = Min_Speed;
    /// <summary>
    /// The <see cref="GameRaceSceneManager"/> for get the game time info.
    /// </summary>
    private GameRaceSceneManager mRaceController;
    /// <summary>
    /// The shadow of the AI player.
    /// </summary>
    private RenreRia.GlobalCommon.TallenorSceneObjectShadow mShadow;
    /// <summary>
    /// Current AI status.
    /// </summary>
    private AIStatus mCurStatus = AIStatus.AIStatus_None;
    
    /// <summary>
    /// AI Status.
    /// </summary>
    private enum AIStatus
    {
        /// <summary>
        /// None.
        /// </summary>
        AIStatus_None,
        /// <summary>
        /// play.
        /// </summary>
        AIStatus_Play,
        /// <summary>
        /// Finished.
        /// </summary>
        AIStatus_Finished,
    }
    
    /// <summary>
    /// Gets the real speed.
    /// </summary>
    /// <value>The real speed.</value>
    public float RealSpeed
    {
        get{ return mRealSpeed; }
    }
    /// <summary>
    /// Gets the current speed.
    /// </summary>
    /// <value>The current speed.</value>
    public float CurSpeed
    {
        get{ return mCurSpeed; }
    }
    
    /// <summary>
    /// Run event fuction Start, the frequent is as follow:
    /// 
    /// Awake --> OnEnbled --> OnStart --> OnUpdate --> ......
    /// </summary>
    void Start()
    {
        if (GameRaceSceneManager.SharedRaceController != null)
        {
            mRaceController = GameRaceSceneManager.SharedRaceController;
        }
    }

    /// <summary>
    /// Run event fuction Update, the frequent is as follow:
    /// 
    /// --> OnUpdate --> ......
    /// </summary>
    void Update()
    {
        switch (mCurStatus)
        {
            case AIStatus.AIStatus_Play:
                SetAITransform();
                break;
            case AIStatus.AIStatus_Finished:
                // After the finish line the AI keeps running forward while GameOverEffect eases
                // mRealSpeed toward zero; 115 is the speed at which the "run" clip plays at normal
                // rate, so 150 plays it about 1.3 times faster.
                mAIPlayer.animation["run"].speed = mRealSpeed / GameRaceSceneManager.Normal_Speed;
                transform.localPosition += new Vector3(0, 0, mRealSpeed * Time.deltaTime);

            break;
        }
    }

    /// <summary>
    /// code in this fuction will be invoked when the player's collider is collides with this game object's collider 
    /// body.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Debug.LogWarning("GameAIPlayerController --> OnTriggerEnter --> other.name is:" + other.name);
        // Obstacles are identified by GameObject name, so renaming these objects in the scene
        // stops the matching reaction.
        if (other.name == "race_roadblock_001")
        {
            // A roadblock starts a jump instead of slowing the AI down.
            StartCoroutine(this.Jump());
        }
        else if (other.name == "kitty")
        {
            // The puppy hit is handed to the listener, which decides the slowdown, for example
            // through AITriggerPuppy.
            if (onTriggerPuppy != null)
            {
                onTriggerPuppy(this);
            }
        }
        else if (other.name == "race_final_001")
        {
            // Leaving Play status stops SetAITransform, so setSpeed no longer raises the speed
            // while it is being eased down.
            this.mCurStatus = AIStatus.AIStatus_Finished;
            this.StartCoroutine(this.GameOverEffect());
        }
    }

    /// <summary>
    /// Eases the speed to zero over two seconds, then switches to the idle clip once the tween has
    /// finished.
    /// </summary>
    IEnumerator GameOverEffect()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", this.mRealSpeed, "to", 0,
            "time", 2.0f, "onupdate", "CollideSpeedDown"));
        yield return new WaitForSeconds(2.0f);
        this.mAIPlayer.animation.Play("standby");
    }

    /// <summary>
    /// Called by name from iTween's onupdate, so the name must match the string in GameOverEffect.
    /// Once the speed reaches zero it is never written again by this callback.
    /// </summary>
    private void CollideSpeedDown(float pValue)
    {
        if (this.mRealSpeed > 0.0f)
        {
            this.mRealSpeed = pValue;
        }
    }
    
    /// <summary>
    /// Starts the race.
    /// </summary>
    public void startRace()
    {
        // Only startRace enters Play status; until then Update neither moves the AI nor changes
        // its speed.
        mAIPlayer.animation.Play("run");
        mCurStatus = AIStatus.AIStatus_Play;
    }

    /// <summary>
    /// Reset this AI player's position.
    /// </summary>
    public void reset()
    {
        // Only the forward axis is reset; the lane (x) and height (y) are kept.
        this.transform.localPosition = new Vector3(this.transform.localPosition.x,
            this.transform.localPosition.y, 0f);
    }
    
    /// <summary>
    /// End the race.
    /// </summary>
    public void endRace()
    {
        mCurStatus = AIStatus.AIStatus_None;
    }
    
    /// <summary>
    /// Gets or sets the ai player.
    /// </summary>
    /// <value>The ai player.</value>
    public GameObject AIPlayer
    {
        get
        {
            return mAIPlayer;
        }
    }
    
    /// <summary>
    /// Init your the specified pAIPlayer.
    /// </summary>
    /// <param name="pAIPlayer">P AI player.</param>
    public void init(GameObject pAIPlayer)
    {
        // Must run before startRace, initDress and any trigger, since they all use mAIPlayer.
        this.mAIPlayer = pAIPlayer;
        mIsFinished = false;
        AIPlayer.animation.Play("standby");
        mCurStatus = AIStatus.AIStatus_None;
    }

    /// <summary>
    /// Requires init to have been called and the player to have a TallenorSceneObjectShadow child.
    /// Every material is replaced with a new "Custom/Curved" material that keeps only the main
    /// texture and gets the given _QOffset.
    /// </summary>
    public void initDress(Vector4 pQOffset)
    {
        mShadow = mAIPlayer.GetComponentInChildren<TallenorSceneObjectShadow>();
        // Position is handled here: SetAITransform moves the shadow to the player's height each
        // frame.
        mShadow.NeedUpdate = false;
        Renderer[] lRenderers 
            = mAIPlayer.GetComponentsInChildren<Renderer>();
        Shader lRenderShader = Shader.Find("Custom/Curved");
        foreach (var lRenderer in lRenderers)
        {
            Material[] lMaterials = new Material[lRenderer.materials.Length];
            for (int i = 0; i < lRenderer.materials.Length; i++)
            {
                Material lMaterial = new Material(lRenderShader);
                lMaterial.mainTexture = lRenderer.materials[i].mainTexture;

                lMaterial.SetFloat("_Brightness", 3.2f);
                lMaterial.SetVector("_QOffset", pQOffset);
                lMaterials[i] = lMaterial;
            }
            lRenderer.materials = lMaterials;
        }
        mShadow.transform.localPosition = Vector3.zero;
        Renderer lShadowRenderer = mShadow.gameObject.GetComponent<Renderer>();
        lShadowRenderer.material.SetFloat("_Brightness", 0.75f);
    }
    
    /// <summary>
    /// Sets the speed.
    /// </summary>
    void setSpeed()
    {
        if (GameData.SharedData.IsFristEnterRace == 1)
        {
            // On the first race the target speed is zero, so the AI eases to a stop and stays
            // there.
            mMaxSpeed = 0f;//在第一次点击开始游戏时,AI不动
        }
        else
        {
            // A new target is drawn every frame, so the AI's pace jitters between 150 and 200.
            mMaxSpeed = Random.Range(150f, 200f);
        }
        // Two chained lerps smooth the change: mCurSpeed follows the target and mRealSpeed follows
        // mCurSpeed. At 60 fps each step covers about 17% of the gap.
        mCurSpeed = Mathf.Lerp(mCurSpeed, mMaxSpeed, Time.deltaTime * 10f);
        mRealSpeed = Mathf.Lerp(mRealSpeed, mCurSpeed, Time.deltaTime * 10f);
    }

    private void SetAITransform()
    {
        mAIPlayer.animation["run"].speed = mRealSpeed / GameRaceSceneManager.Normal_Speed;
        transform.localPosition += new Vector3(0, 0, mRealSpeed * Time.deltaTime);
        RaycastHit hit;
        // A vertical line from y = 80 down to y = -80 probes for bridge geometry under the AI.
        Vector3 RayStart = new Vector3(transform.position.x, 80, transform.position.z);
        Vector3 RayStop = new Vector3(transform.position.x, -80, transform.position.z);
        //让射线只检测obstacle层
        bool hasHit = Physics.Linecast(RayStart, RayStop, out hit,  1<<LayerMask.NameToLayer("Obstacle"));
        if (hasHit)
        {
            if (hit.transform.name == "race_bridge_001" || hit.transform.name == "race_bridge_002")
            {
                // On a bridge the AI is lifted 0.01 above the hit point so it sits on the surface.
                transform.localPosition = new Vector3(transform.localPosition.x, hit.point.y + 0.01f, transform.localPosition.z);
            }
        }
        else
        {
            // With nothing on the Obstacle layer below, the AI is snapped back to ground level.
            transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
        }

        mShadow.transform.position = new Vector3(mShadow.transform.position.x, transform.position.y, mShadow.transform.position.z);

        setSpeed();
    }

    /// <summary>
    /// Jump for AI.
    /// </summary>
    /// <returns>The jump.</returns>
    IEnumerator Jump()
    {
        AIPlayer.animation.Play("jump");
        // iTween moves the child model, not this transform, so the forward motion in
        // SetAITransform is not affected. It goes up 30 in 0.3 s and back down in 0.3 s.
        iTween.MoveTo(AIPlayer.gameObject, iTween.Hash("y", 30f, "islocal", true, "time", 0.3f , "easetype", iTween.EaseType.easeOutQuad));
        yield return new WaitForSeconds(0.3f);
        iTween.MoveTo(AIPlayer.gameObject, iTween.Hash("y", 0f, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeInQuad));
        yield return new WaitForSeconds(0.3f);
        AIPlayer.animation.Play("run");
    }

    /// <summary>
    /// When the AI Player Trigger the puppy in front.
    /// </summary>
    public void AITriggerPuppy(float pSpeed)
    {
        // The speed drops to zero and then recovers through setSpeed's lerps, starting from
        // Min_Speed. The pSpeed argument is not read.
        mRealSpeed = 0f;
        mCurSpeed = Min_Speed;
    }

}

/*
 * Animates a status-value star that drops in, waits to be collected, and then flies to the object
 * tagged Scene_StatusIcon. init places the star and starts the drop. The drop either tweens
 * straight to the start position or follows a three-point path through a temporary midpoint
 * object. After the drop the star can be pressed, and it shakes every few seconds. Pressing it, or
 * waiting 8 seconds, runs the finish flight. The finish flight raises sendStatusValue with the
 * value, key and removed flag, spawns the strength-star effect, and destroys the star.
 */
using System.Collections;
using UnityEngine;

public class GameUIStatusValueButton : MonoBehaviour
{
    public AudioClip starDropAudio;
    public ParticleSystem shineParticle;
    public GameObject mStatusValueSpr;
    public GameObject mPath;

    public GameObject mStrengthStarEffectPerfab;

    /// <summary>
    /// Static event shared by every star; listeners receive each collected star's value, its key
    /// and its IsRemoved flag.
    /// </summary>
    public static event System.Action<int,Vector3,bool> sendStatusValue;

    public int mStatusValue;
    private Vector3 mInitPos;
    private Vector3 mStartPos;
    private Vector3 mFinishPos = new Vector3(100,100);
    private Vector3 mKey;
    private bool mIsFinished;
    private bool mIsCanPress;
    private bool mIsRemoved;

    private GameObject mPathObj;
    private GameObject mEndPathObj;

    public bool isAdded;

    void Start()
    {
        // The press listener is attached to the sprite child, so presses on that child reach
        // onButtonPress.
        UIEventListener.Get(mStatusValueSpr).onPress = onButtonPress;
    }

    /// <summary>
    /// Must be called after instantiation. Nothing moves, and the star cannot be pressed, until
    /// init starts the drop coroutine.
    /// </summary>
    public void init(Vector3 pInitPos,Vector3 pKey,Vector3 pStartPos,Vector3 pFinishPos,int starValue)
    {
        mInitPos = pInitPos;
        mKey = pKey;
        mStartPos = pStartPos;
        mFinishPos = pFinishPos;

        gameObject.transform.localPosition = mInitPos;

        mStatusValue = starValue;
        mIsFinished = false;
        mIsCanPress = false;

        StartCoroutine(moveStatusValueSpr());
    }

	// Update is called once per frame
	void Update () {
        
	}

    public bool IsRemoved
    {
        get
        {
            return mIsRemoved;
        }
        set
        {
            mIsRemoved = value;
        }
    }

    IEnumerator moveStatusValueSpr()
    {
        shineParticle.Play();
        NGUITools.PlaySound(starDropAudio);

        // A start position with x exactly 0 gets a plain 0.5 s eased move. Any other x follows a
        // curved 0.3 s path.
        if (mStartPos.x == 0)
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", mStartPos, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeOutQuad));
        }
        else
        {
            if(mPathObj == null)
            {
                mPathObj = Instantiate(mPath) as GameObject;
                mPathObj.transform.SetParent(gameObject.transform.parent);
            }
            

			mEndPathObj = Instantiate(mPath) as GameObject;
			mEndPathObj.transform.SetParent(gameObject.transform.parent);
			mEndPathObj.transform.localPosition = mStartPos;
            
            float posx = 0;
            // The midpoint is pushed 0.2 world units left when the target's local x is under 100,
            // otherwise 0.2 right. Its y is fixed at −0.4, which bends the path into an arc.
            if(mEndPathObj.transform.localPosition.x < 100)
            {
                posx = (mEndPathObj.transform.position.x + gameObject.transform.position.x) / 2 - 0.2f;
            }
            else
            {
                posx = (mEndPathObj.transform.position.x + gameObject.transform.position.x) / 2 + 0.2f;
            }
            
            mPathObj.transform.position = new Vector3(posx,-0.4f, gameObject.transform.position.z);
            

			Transform[] paths = new Transform[3]{gameObject.transform,  mPathObj.transform,mEndPathObj.transform};
			Hashtable args = new Hashtable();
			args.Add("path", paths);
			args.Add("islocal", false);
			args.Add("easeType", iTween.EaseType.linear);
			args.Add("time", 0.3f);
			iTween.MoveTo(this.gameObject, args);
        }
        // Only the 0.3 s path duration is waited here, so on the 0.5 s straight move the punch and
        // pressability begin before the move ends.
        yield return new WaitForSeconds(0.3f);

        iTween.PunchPosition(gameObject, new Vector3(0f, 0.05f, 0), 0.5f);
        
        mIsCanPress = true;

        // The end point is only needed while the path tween runs. mPathObj is kept and reused by
        // the finish flight.
        Destroy(mEndPathObj);

        // Started by name so that StopCoroutine with the same string can end the shake loop later.
        StartCoroutine("playShakePosition");
        
        // An uncollected star finishes by itself 8 seconds after landing.
        yield return new WaitForSeconds(8f);    
        showFinishAni(true);
    }


    public void showFinishAni(bool isAutoAdd){

        // mIsFinished makes the finish flight run at most once, whether a press or the timeout
        // triggers it first.
        if (!mIsFinished)
        {
            mIsFinished = true;
            StartCoroutine(moveStatusValueSprFinished());
        }
    }
    
    IEnumerator moveStatusValueSprFinished()
    {
        StopCoroutine("playShakePosition");

        mIsCanPress = false;
        // The midpoint sits halfway between the star and the status icon in x, shifted 0.3 left,
        // at world y 0.
        float posx = (gameObject.transform.position.x + GameObject.FindWithTag("Scene_StatusIcon").transform.position.x)/2;

        if (mPathObj == null)
        {
            mPathObj = Instantiate(mPath) as GameObject;
            mPathObj.transform.SetParent(gameObject.transform.parent);
        }
        else
        {
            mPathObj.transform.localPosition = Vector3.zero;
        }
        mPathObj.transform.position = new Vector3(posx - 0.3f, 0, gameObject.transform.position.z); 

        Transform[] paths = new Transform[3] { gameObject.transform, mPathObj.transform, GameObject.FindWithTag("Scene_StatusIcon").transform };
        Hashtable args = new Hashtable();
        args.Add("path", paths);
        args.Add("islocal", false);
        args.Add("easeType", iTween.EaseType.linear);
        args.Add("time", 0.6f);
        iTween.MoveTo(this.gameObject, args);
        
        yield return new WaitForSeconds(0.6f);
        if (sendStatusValue != null)
        {
            // The value is reported only after the 0.6 s flight, when the star has reached the
            // icon.
            sendStatusValue(mStatusValue, mKey,IsRemoved);
        }

        isAdded = true;

        GameObject addStrengthStar = Instantiate(mStrengthStarEffectPerfab) as GameObject;
        addStrengthStar.transform.parent = GameObject.FindWithTag("Scene_StatusObj").transform;
        addStrengthStar.transform.localPosition = Vector3.zero;
        addStrengthStar.transform.localScale = Vector3.one;
        // The effect object is parented to Scene_StatusObj and reset to local zero position and
        // unit scale before init receives the star's value.
        addStrengthStar.GetComponent<GameStrengthStarEffect>().init(mStatusValue);

        Destroy(mPathObj);

        Destroy(gameObject);
    }

    void onButtonPress(GameObject pObj, bool pPressed)
    {
        Debug.LogWarning("onButtonPress !!!" + pPressed + " mIsCanPress:" + mIsCanPress + " mIsFinished:" + mIsFinished);
        if (!pPressed)
        {
            return;
        }
        // Presses are ignored until the drop has landed. The flag is cleared at once, so a second
        // press cannot restart the finish.
        if (!mIsCanPress)
        {
            return;
        }
        mIsCanPress = false;

        showFinishAni(false);
    }

    IEnumerator playShakePosition(){      
        // Random.Range with integers excludes the upper bound, so the wait is 3 or 4 seconds.
        int time = UnityEngine.Random.Range(3,5);
        yield return new WaitForSeconds(time);
        iTween.PunchPosition(gameObject, new Vector3(0f, 0.01f, 0), 0.5f);

        // The coroutine restarts itself by name, making an endless loop that only the string
        // StopCoroutine call ends.
        StartCoroutine("playShakePosition");
    }
}

/*
 * Feeds a magnifier display with snapshots of the main camera. While isMagnifierOpen is true,
 * FixedUpdate captures at most every 0.05 seconds, rendering the camera into a half-resolution
 * RenderTexture and copying it into a Texture2D shown on targetMagDefaultTex.
 */
using UnityEngine;

public class GameClinicMaginifierData : MonoBehaviour {    
    public UITexture targetMagUiTex;
    int mTexWide;
    int mTexHeigh;    
    Camera mMainCamera;
    Camera mUICamera;    
    float mTime;
    public bool isMagnifierOpen = false;
    RenderTexture mRenderTexture;
    Texture2D mTargetTexture;
    public UITexture targetMagDefaultTex;
    // Use this for initialization
    void Start()
    {
        mMainCamera = Camera.main;
        mUICamera = transform.GetComponentInParent<Camera>();        
        targetMagUiTex.width = Screen.width;
        targetMagUiTex.height = Screen.height;
        targetMagDefaultTex.width = Screen.width;
        targetMagDefaultTex.height = Screen.height;        
        // Captures use half the screen size, so 1280×720 gives 640×360, stretched back over the
        // full-screen textures sized above.
        mTexWide = (int)(Screen.width * 0.5f);
        mTexHeigh = (int)(Screen.height * 0.5f);        
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (!isMagnifierOpen)
            return;

        if (mTime < Time.time)
        {
            mTime = Time.time + 0.05f;
            SetMagUITextures();
        }
    }

    void SetMagUITextures()
    {        
		// A new Texture2D is made on every capture and assigned to the display texture; the one it
		// replaces is destroyed.
		Texture2D pTargetTexture = new Texture2D(mTexWide, mTexHeigh, TextureFormat.RGB24, false);
        mRenderTexture = new RenderTexture(mTexWide, mTexHeigh, 24);
        mMainCamera.targetTexture = mRenderTexture;
        mMainCamera.Render();
        // ReadPixels reads from the active RenderTexture, so it must be set here; the camera
        // target and the active texture are both reset afterwards so the main camera renders to
        // the screen again.
        RenderTexture.active = mRenderTexture;
        pTargetTexture.ReadPixels(new Rect(0,0,mTexWide, mTexHeigh), 0, 0);       
        mMainCamera.targetTexture = null;
        RenderTexture.active = null;
        mRenderTexture.Release();
        Destroy(mRenderTexture);
        pTargetTexture.Apply();        
        Destroy(mTargetTexture);
        mTargetTexture = pTargetTexture;
        targetMagDefaultTex.mainTexture = pTargetTexture;
    
    }

    public bool IsMagnifierOpen { get; set; }

}

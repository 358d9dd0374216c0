/*
 * Drives the shower tool. Drag start swaps the button icon, starts the water particle and looping
 * sound, and starts OnWaterTime, which checks every frame whether the nozzle point hits the
 * character's body. Each body hit plays the wash animation and shake effect and, until completion,
 * fades shampoo particles and stains and raises the water material through mSceneManager. Progress
 * builds only after the sponge item is completed, and PlayCompleted also needs every bubble
 * closed. Release stops the sound, particles and coroutine and queues the wash-end animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BathAnimationShowerManager : BathAnimationBtnManager
{
    UISprite mBtnSprite;
    string mNormalIconName = "kitty_bathroom_btn_shower";
    string mDragIconName = "kitty_bathroom_btn_shower_s";
    ParticleSystem mShampooParticle;
    ParticleSystem mWaterParticle;
    ParticleSystem mWaterShakeParticle;
    float ShowersProgressValue;

    /// <summary>
    /// GameObject.Find returns null for a missing name, so each of the three particle objects must
    /// exist in the scene or the GetComponent call fails.
    /// </summary>
    public override void Init()
    {
        mBtnSprite = gameObject.GetComponent<UISprite>();
        mShampooParticle = GameObject.Find("ShampooBubbleParticle").GetComponent<ParticleSystem>();
        mWaterShakeParticle = GameObject.Find("Particle_Water_Shake").GetComponent<ParticleSystem>();
        mWaterParticle = GameObject.Find("Particle_Water_Shower").GetComponent<ParticleSystem>();
    }

    public override void OnItemDragStart()
    {
        base.OnItemDragStart();

        if (mBtnSprite != null)
        {
            mBtnSprite.spriteName = mDragIconName;
        }

        mWaterParticle.Play();
        CCAudioPlayer.PlayAudio(gameObject, GameAudioType.Bathroom_ShowerWork, true);
        // Started by name so that StopCoroutine with the same string in OnItemDragRelease can stop
        // it; otherwise the loop never ends.
        StartCoroutine("OnWaterTime");
    }

    public override void OnItemDragMove()
    {
        Vector3 tmpScreenPos = CCTool.GetUIToScreenPos(transform.position);
        // Puts the water particle 1.1 units in front of the main camera, under the button's screen
        // position.
        mWaterParticle.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(tmpScreenPos.x, tmpScreenPos.y, 1.1f));

        // The local offset (-135, -150) marks the nozzle point the spray ray starts from;
        // isWaterBody uses the same offset.
        Vector3 tmpRayBeginPosition = transform.TransformPoint(new Vector3(-135f, -150f, 0f));
        Vector3 tmpRayBeginScreenPos = CCTool.GetUIToScreenPos(tmpRayBeginPosition);
        Ray tmpRay = mUICamera.ScreenPointToRay(tmpRayBeginScreenPos);

        RaycastHit tmpRaycastHit;
        // A sphere cast of radius 0.2 also catches bubbles near the ray, not only those directly
        // on it.
        if (Physics.SphereCast(tmpRay, 0.2f, out tmpRaycastHit, Mathf.Infinity))
        {
            // Shrinks only bubbles whose x scale is still above zero and that carry no iTween
            // component.
            if (tmpRaycastHit.transform.GetComponent<BathroomBubbleAnimationPlay>() != null && tmpRaycastHit.transform.localScale.x > 0f && tmpRaycastHit.transform.gameObject.GetComponent<iTween>() == null)
            {
                StartCoroutine(tmpRaycastHit.transform.gameObject.GetComponent<BathroomBubbleAnimationPlay>().PlayToSmallAnimation());
            }
        }
    }

    public override void OnItemDragRelease()
    {
        base.OnItemDragRelease();
        CCAudioPlayer.StopAudio(gameObject);
        mWaterParticle.Stop();
        mWaterShakeParticle.Stop();

        // Queues the wash-end animation on the character once the water stops.
        StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharaterAni_WashEnd));
        StopCoroutine("OnWaterTime");
    }

    public override void onItemDragBack()
    {
        if (mBtnSprite != null)
        {
            mBtnSprite.spriteName = mNormalIconName;
        }
    }



    /// <summary>
    /// Loops until OnItemDragRelease stops it by name and checks once per frame, at the end of the
    /// frame.
    /// </summary>
    public IEnumerator OnWaterTime()
    {
        do
        {
            if (isWaterBody())
            {
                HitFunction();
            }
            yield return new WaitForEndOfFrame();
        }
        while (true);
    }

    private void HitFunction()
    {
        if (mStopTip != null)
        {
            mStopTip();
        }

        // Runs on every frame the water hits the body, so the wash animation is inserted
        // repeatedly while spraying.
        StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharaterAni_Wash));

        if (mEffectDuration < Time.time)
        {
            // The shake particle restarts at most once every 2.033 s while the water keeps hitting
            // the body.
            mEffectDuration = Time.time + 2.033f;
            mWaterShakeParticle.Play();
        }

        if (!IsCompleted)
        {
            // power down shapoo opacitys
            TurnDownShampooOpacity();
            // TurnDown character stain
            mSceneManager.TurnDownStainOpacity(0f);

            // turn UP water Brush
            if (mOperatDuration < Time.time)
            {
                // Every 0.27 s the water opacity steps up. After the sponge is completed, progress
                // also rises by 0.1 per step, so about ten steps (roughly 2.7 s) bring it to 1,
                // and completion still waits until all bubbles are closed.
                mOperatDuration = Time.time + 0.27f;
                mSceneManager.TurnUpWaterMaterialOpacity();
                if (mSceneManager.IsCompleted(GameItemId.Bathroom_Sponge))
                {
                    if (!IsCompleted)
                    {
                        ShowersProgressValue += 0.1f;
                        ShowersProgressValue = Mathf.Clamp(ShowersProgressValue, 0f, 1f);

                        if (ShowersProgressValue == 1f)
                        {
                            if (mSceneManager.IsAllBubbleClose())
                            {
                                PlayCompleted();
                            }
                        }
                    }
                }

            }

        }
    }

    private void TurnDownShampooOpacity()
    {
        if (mShampooParticle == null)
        {
            return;
        }

        // Copies the live particles into an array sized to the current count, edits them, and
        // writes them back with that same count.
        int tParticleCount = mShampooParticle.particleCount;
        ParticleSystem.Particle[] cloudParticles = new ParticleSystem.Particle[tParticleCount];
        mShampooParticle.GetParticles(cloudParticles);

        for (int i = 0; i < cloudParticles.Length; i++)
        {
            Color tColor = (Color)cloudParticles[i].color;
            // Alpha drops by 0.8 per second of hitting, so a fully opaque particle fades out after
            // 1.25 s (1 / 0.8); the clamp keeps alpha between 0 and 1.
            tColor.a -= Time.deltaTime * 0.8f;
            tColor.a = Mathf.Clamp(tColor.a, 0f, 1f);
            cloudParticles[i].color = tColor;
        }
        mShampooParticle.SetParticles(cloudParticles, tParticleCount);
    }

    /// <summary>
    /// Casts the nozzle-point ray from the main camera and returns true only when the hit object
    /// has a Body collider type.
    /// </summary>
    private bool isWaterBody()
    {
        Vector3 tmpRayBeginPosition = transform.TransformPoint(new Vector3(-135f, -150f, 0f));
        Vector3 tmpRayBeginScreenPos = CCTool.GetUIToScreenPos(tmpRayBeginPosition);
        Ray tmpRay = Camera.main.ScreenPointToRay(tmpRayBeginScreenPos);

        RaycastHit tmpRaycastHit;
        if (Physics.SphereCast(tmpRay, 0.2f, out tmpRaycastHit, Mathf.Infinity))
        {
            GameBathroomColliderData colliderData = tmpRaycastHit.transform.GetComponent<GameBathroomColliderData>();
            if (colliderData != null && colliderData.selfBathroomColliderType == BathroomColliderType.Body)
            {
                Debug.Log("not body");
                return true;
            }
        }

        Debug.Log("not body");
        return false;
    }



}

/*
 * Spray tool that fades scars. While the tool is dragged, a per-frame coroutine and the drag-move
 * hook both cast a short line from a fixed point on the tool and lower the alpha of any scar it
 * hits. A scar whose alpha falls below 0.2 is hidden with a sound and a star effect, and the third
 * one completes the tool. Release or completion stops the spray.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClinicAnimationDrugSpray : ClinicAnimationBtnManager
{
	private int sprayCompleteNum =0;
	private bool mStartCure =false;
	private float mPainAnimationDuration = 0f;


	public override void Init()
	{
		base.Init();
		SetColliderEnable(PlayCheckItemType.Clinic_ScarCheck);
	}



	public override void OnItemPressed(bool pIsPress)
	{
		base.OnItemPressed(pIsPress);
	}



	public override void OnItemDragStart()
	{
		base.OnItemDragStart();
		// Tilts the tool 25 degrees and starts particles and looping audio. The coroutine is
		// started by name so that StopCure can stop it by name.
		this.transform.localEulerAngles = Vector3.forward * 25f;
		mStartButton.SelfParticleSystem.Play();
		CCAudioPlayer.PlayAudio(this.gameObject,GameAudioType.Clinic_Spray,true);
		StartCoroutine("StartCure");
	}




	public override void OnItemDragMove()
	{
		if(IsCompleted)
			return ;

		base.OnItemDragMove();
		
		RaycastHit hit;
		// The same line as in StartCure: local z from -20 to 20 at offset (-50, 50).
		Vector3 rayStartPos = transform.TransformPoint(new Vector3(-50f, 50f, -20f));
		Vector3 rayEndPos = transform.TransformPoint(new Vector3(-50f, 50f, 20f));
		Debug.DrawLine(rayStartPos, rayEndPos, Color.red);
		
		if (Physics.Linecast(rayStartPos, rayEndPos, out hit))
		{
			GameClinicSickItemData checkData = hit.transform.GetComponent<GameClinicSickItemData>();
			if (checkData != null && checkData.selfItemType == PlayCheckItemType.Clinic_ScarCheck)
			{
				ClearScarAndHurtProgress(checkData);
			}
		}
	}



	public override void OnItemDragRelease()
	{
		base.OnItemDragRelease();
		StopCure();
	}


	public override void onItemDragBack()
	{
		base.onItemDragBack();
	}



	private IEnumerator StartCure()
	{
		// On a completed tool, the loop is never entered.
		if(IsCompleted)
			yield break;
		
		while (true)
		{
			Vector3 rayStartPos = transform.TransformPoint(new Vector3(-50f, 50f, -20f));
			Vector3 rayEndPos = transform.TransformPoint(new Vector3(-50f, 50f, 20f));
			Debug.DrawLine(rayStartPos, rayEndPos, Color.red);
			
			RaycastHit hit;
			if (Physics.Linecast(rayStartPos, rayEndPos, out hit))
			{
				GameClinicSickItemData checkData = hit.transform.GetComponent<GameClinicSickItemData>();
				if (checkData != null && checkData.selfItemType == PlayCheckItemType.Clinic_ScarCheck)
				{
					ClearScarAndHurtProgress(checkData);
				}
			}

			// Repeats once per frame until it is stopped by name.
			yield return new WaitForEndOfFrame();
		}
	}



	private void ClearScarAndHurtProgress(GameClinicSickItemData pItemData)
	{
		mStartButton.SelfToolTipController.ShowOrStopTips(false);
		float pAlpha = pItemData.selfChildUISprite.alpha;
		// Alpha drops by 1 per second of contact and is clamped to [0.19, 1]. Starting from 1, it
		// passes below 0.2 after about 0.8 s, and the 0.19 floor keeps that threshold reachable.
		pAlpha -= 1f * Time.deltaTime;
				pAlpha = Mathf.Clamp(pAlpha,0.19f,1f);
				pItemData.selfChildUISprite.alpha = pAlpha;
				// Limits the pain animation to one start per 0.833 s, however often scars are hit.
				if (mPainAnimationDuration < Time.time)
				{
				StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharaterAni_Clinic_Pain_02));
				mPainAnimationDuration = Time.time + 0.833f;
				}

				if (pAlpha < 0.2f)
				{
					// A deactivated scar is no longer hit by the line cast, so each scar counts
					// once.
					pItemData.gameObject.SetActive(false);

					CCAudioPlayer.PlayAudio(GameAudioType.Clinic_SprayEffect);
					CCTool.LoadGameObject("Particle_star_SmallComplete",pItemData.transform.parent,pItemData.transform.localPosition);
					sprayCompleteNum++;
					if (sprayCompleteNum == 3)
					{
						PlayCompleted();
					}
				}
	}

	public override void PlayCompleted ()
	{
		// Stops the spray before the base marks completion.
		StopCure();
		base.PlayCompleted();
	}

	private void StopCure()
	{
		StopCoroutine("StartCure");
		this.transform.localEulerAngles = Vector3.zero;
		mStartButton.SelfParticleSystem.Stop();
		CCAudioPlayer.StopAudio(this.gameObject);
	}
}

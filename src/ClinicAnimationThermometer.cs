/*
 * Drives the thermometer tool. A drag that brings the tool's probe over a sick item of the
 * thermometer check type snaps it onto the item and plays the standby animation and a sound. The
 * slider then rises to a random reading before the step completes. The object named "Sprite_top"
 * is hidden while the reading rises and shown again at the end.
 */
using UnityEngine;
using System.Collections;

public class ClinicAnimationThermometer : ClinicAnimationBtnManager
{
	GameClinicSickItemData mCheckData;
	GameObject ThermometerTop;
	public override void Init ()
	{
		base.Init ();
		
		// Found by name once here; StartToolEventProcess toggles it, so Init must run first.
		ThermometerTop = GameObject.Find ("Sprite_top");
		mStartButton.childEffectObj.SetActive (false);
		SetColliderEnable (PlayCheckItemType.Clinic_ThermometerCheck);
		
		if (IsCompleted) {
			mStartButton.SelfUISlider.value = 1.0f;
		}
	}
	
	public override void OnItemPressed (bool pIsPress)
	{
		base.OnItemPressed (pIsPress);
	}

	public override void OnItemDragStart ()
	{
		base.OnItemDragStart ();

		mStartButton.SelfUISprite.enabled = false;
		mStartButton.childEffectObj.SetActive (true);
	}

	public override void OnItemDragMove ()
	{
		if (IsCompleted)
			return;			
		
		base.OnItemDragMove ();

		RaycastHit hit;
		// Unlike the syringe, this line is placed from this component's own transform at local
		// (-60, 60), spanning z -10 to +10.
		Vector3 rayStartPos = transform.TransformPoint (new Vector3 (-60, 60, -10));
		Vector3 rayEndPos = transform.TransformPoint (new Vector3 (-60, 60, 10));					
		Debug.DrawLine (rayStartPos, rayEndPos);
		if (Physics.Linecast (rayStartPos, rayEndPos, out hit)) {
			GameClinicSickItemData checkData = hit.transform.GetComponent<GameClinicSickItemData> ();
			if (checkData != null && checkData.selfItemType == PlayCheckItemType.Clinic_ThermometerCheck) {
				mCheckData = checkData;
				mStartButton.IsUsing = true;
				StartCoroutine (StartToolEventProcess (mStartButton, checkData));
			}
		}
	}
	
	public override void OnItemDragRelease ()
	{
		base.OnItemDragRelease ();
	}
	
	public override void onItemDragBack ()
	{
		base.OnItemDragRelease ();
		mStartButton.SelfUISprite.enabled = true;
		mStartButton.childEffectObj.SetActive (false);
	}

	IEnumerator StartToolEventProcess (GameUIDragDropItem pToolItem, GameClinicSickItemData pItemData)
	{
		pToolItem.IsUsing = true;
		mStartButton.SelfToolTipController.ShowOrStopTips(false);

		StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharaterAni_Clinic_Standby));
		ThermometerTop.SetActive (false);
		iTween.MoveTo (pToolItem.gameObject, iTween.Hash (
			"position", pItemData.transform.TransformPoint (new Vector3 (37.7f, -37.4f, 0)), 
			"time", 0.2f));
		yield return new WaitForSeconds (0.2f);

		CCAudioPlayer.PlayAudio ( GameAudioType.Clinic_Thermometer);
		// The float Random.Range includes both ends, so the reading lands between 0.75 and 1.0.
		float pTargetValue = Random.Range (0.75f, 1.0f);
		while (pToolItem.SelfUISlider.value < pTargetValue) {
			pToolItem.SelfUISlider.value += Time.deltaTime * 0.35f;
			// Rising at 0.35 per second, a climb from 0 to 0.9 takes about 2.6 seconds; clamping
			// to the target makes the last step land on it exactly, so the loop ends.
			pToolItem.SelfUISlider.value = Mathf.Clamp (pToolItem.SelfUISlider.value, 0.0f, pTargetValue);
			yield return new WaitForEndOfFrame ();
		}
		
		ThermometerTop.SetActive (true);
		PlayCompleted ();
	}
}

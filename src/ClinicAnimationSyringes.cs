/*
 * Drives the syringe tool in the clinic scene. Dragging the button over a sick item of the syringe
 * check type snaps the tool onto it and plays a pain animation and an injection sound. It then
 * drains the tool's slider and marks the step complete. Drag start hides the button sprite and
 * shows its child effect, and drag back restores them.
 */
using UnityEngine;
using System.Collections;

public class ClinicAnimationSyringes : ClinicAnimationBtnManager
{
	string ButtonCompleteSpriteName = "kitty_clinic_btn_injector_00";
	public override void Init ()
	{
		base.Init ();
		
		SetColliderEnable (PlayCheckItemType.Clinic_SyringesCheck);
		
		// A step finished earlier keeps showing the completed injector sprite after re-entry.
		if (IsCompleted) {
			mStartButton.SelfUISprite.spriteName = ButtonCompleteSpriteName;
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
		// The line runs along z through local point (-20, -20) of the dragged button, from z -1 to
		// +1, so only an item under that corner of the tool counts as a hit.
		Vector3 rayStartPos = mStartButton.transform.TransformPoint (new Vector3 (-20, -20, -1));
		Vector3 rayEndPos = mStartButton.transform.TransformPoint (new Vector3 (-20, -20, 1));					
		if (Physics.Linecast (rayStartPos, rayEndPos, out hit)) {
			GameClinicSickItemData checkData = hit.transform.GetComponent<GameClinicSickItemData> ();
			if (checkData != null && checkData.selfItemType == PlayCheckItemType.Clinic_SyringesCheck) {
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
		mStartButton.SelfUISprite.enabled = true;
		if (IsCompleted) {
			mStartButton.SelfUISprite.spriteName = ButtonCompleteSpriteName;
		}
		mStartButton.childEffectObj.SetActive (false);
		base.OnItemDragRelease ();
	}

	IEnumerator StartToolEventProcess (GameUIDragDropItem pToolItem, GameClinicSickItemData pItemData)
	{
		// StartCoroutine runs this body up to its first yield at once, so the collider is off
		// before the next drag move and the same item cannot start a second injection.
		pItemData.collider.enabled = false;
		iTween.MoveTo (pToolItem.gameObject, iTween.Hash (
			"position", pItemData.transform.TransformPoint (new Vector3 (50, 50, 0)), 
			"time", 0.2f));
		yield return new WaitForSeconds (0.2f);

		StartCoroutine( mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharaterAni_Clinic_Pain_01));
		CCAudioPlayer.PlayAudio ( GameAudioType.Clinic_Injection);		
		// The slider drains at 0.35 per second and stops at 0.1; from 1.0 that takes about 0.9 /
		// 0.35 ≈ 2.6 seconds.
		while (pToolItem.SelfUISlider.value > 0.1f) {
			pToolItem.SelfUISlider.value -= Time.deltaTime  * 0.35f;
			pToolItem.SelfUISlider.value = Mathf.Clamp (pToolItem.SelfUISlider.value, 0.1f, 1.0f);
			yield return new WaitForEndOfFrame ();
		}
		PlayCompleted ();
	}
}

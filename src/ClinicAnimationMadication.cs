/*
 * Medicine tool. Dragging it onto the medicine target moves it there, plays the character's
 * medicine animation, hides the tool and completes it about two seconds later. A tool that is
 * already completed is hidden at Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClinicAnimationMadication : ClinicAnimationBtnManager
{
	public override void Init()
	{
		base.Init();
		SetColliderEnable(PlayCheckItemType.Clinic_MedicineCheck);
		if (IsCompleted)
		{
			mStartButton.gameObject.SetActive(false);
		}
	}
	
	public override void OnItemPressed(bool pIsPress)
	{
		base.OnItemPressed(pIsPress);
	}
	
	public override void OnItemDragStart()
	{
		base.OnItemDragStart();
	}
	
	
	public override void OnItemDragMove()
	{
		if(IsCompleted)
			return ;

		base.OnItemDragMove();
		RaycastHit hit;
		// Hit test straight through the tool's own origin along its local z axis.
		Vector3 rayStartPos = transform.TransformPoint(new Vector3(0f, 0f, -1f));
		Vector3 rayEndPos = transform.TransformPoint(new Vector3(0f, 0f, 1f));
		if (Physics.Linecast(rayStartPos, rayEndPos, out hit))
		{
			GameClinicSickItemData checkData = hit.transform.GetComponent<GameClinicSickItemData>();
			if (checkData != null && checkData.selfItemType == PlayCheckItemType.Clinic_MedicineCheck)
			{
				mStartButton.IsUsing = true;
				StartCoroutine(StartToolEventProcess(mStartButton,checkData));
			}
		}
	}
	
	
	
	
	public override void OnItemDragRelease()
	{
		base.OnItemDragRelease();
	}
	
	
	public override void onItemDragBack()
	{
		base.OnItemDragRelease();
	}
	
	
	
	private IEnumerator StartToolEventProcess(GameUIDragDropItem pToolItem,GameClinicSickItemData pItemData)
	{
		iTween.MoveTo(pToolItem.gameObject,
		              iTween.Hash("position", pItemData.transform.position,
		           "time",0.2f));
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(mCharacterAnimationPlayer.InsertTargetAnimations(mGameData.mCharaterAni_Clinic_Pain_Medicine));
		// The tool becomes invisible through a clear colour, and after 0.1 s it moves 1000 units
		// up in local space. The 1.9 s wait brings the total after arrival to 2.0 s, or 2.2 s
		// counting the move.
		pToolItem.SelfUISprite.color = Color.clear;

		yield return new WaitForSeconds(0.1f);
		pToolItem.transform.localPosition = Vector3.zero;
		pToolItem.transform.localPosition = Vector3.up * 1000f;

		yield return new WaitForSeconds(1.9f);
		PlayCompleted();

	}
}

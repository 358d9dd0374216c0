/*
 * Heartbeat tool. While dragged, it shows an effect in place of its sprite. When a line cast from
 * 50 units above its origin hits the heartbeat target, the tool moves onto the target, plays its
 * tool effect and completes.
 */
using UnityEngine;
using System.Collections;

public class ClinicAnimationHeartbeat : ClinicAnimationBtnManager
{






	public override void Init()
	{
		base.Init();

		SetColliderEnable(PlayCheckItemType.Clinic_HeartBeatCheck);
	}

	public override void OnItemPressed(bool pIsPress)
	{
		base.OnItemPressed(pIsPress);
	}

	public override void OnItemDragStart()
	{
		base.OnItemDragStart();
		mStartButton.IsBackImmediately = true;
		mStartButton.SelfUISprite.enabled = false;
		mStartButton.childEffectObj.SetActive(true);
	}


	public override void OnItemDragMove()
	{
		if(IsCompleted)
			return ;

		base.OnItemDragMove();
		RaycastHit hit;
		Vector3 rayStartPos = mStartButton.transform.TransformPoint(new Vector3(0f, 50f, -1f));
		Vector3 rayEndPos = mStartButton.transform.TransformPoint(new Vector3(0f, 50f, 1f));
		if (Physics.Linecast(rayStartPos, rayEndPos, out hit))
		{
			GameClinicSickItemData checkData = hit.transform.GetComponent<GameClinicSickItemData>();
			if (checkData != null && checkData.selfItemType == PlayCheckItemType.Clinic_HeartBeatCheck)
			{
				// The coroutine disables the target's collider first, so casts in later frames
				// miss it and the process is not restarted.
				mStartButton.IsUsing = true;
				StartCoroutine(StartToolEventProcess(mStartButton,checkData));
			}
		}
	}




	public override void OnItemDragRelease()
	{
		// Release only hides the effect; the sprite comes back in onItemDragBack.
		mStartButton.childEffectObj.SetActive(false);
	}


	public override void onItemDragBack()
	{
		base.onItemDragBack();
		mStartButton.SelfUISprite.enabled = true;
	}



	private IEnumerator StartToolEventProcess(GameUIDragDropItem pToolItem,GameClinicSickItemData pItemData)
	{
		pItemData.collider.enabled = false;
		// Moves the tool over 0.2 s to 50 units below the target in the target's local space. It
		// then waits out that time and the tool effect before completing.
		iTween.MoveTo(pToolItem.gameObject,
		              iTween.Hash("position", pItemData.transform.TransformPoint(new Vector3(0f,-50f,0f)),
		            "time", 0.2f));
		yield return new WaitForSeconds(0.2f);

		yield return StartCoroutine(pToolItem.SelfPlayToolEffect.PlayToolEffect(pToolItem.mItemId));

		PlayCompleted();
	}
}

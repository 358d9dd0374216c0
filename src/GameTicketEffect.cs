using UnityEngine;
using System.Collections;

/// <summary>
/// The reward shown when a room is completed (prefab "Ticket_Effect"): the ticket pops up, stays a
/// moment, flies to DisappearTransform (the Map or Gift button), then reports its end and goes away.
/// </summary>
public class GameTicketEffect : GameRewardEffectBase
{
	private const float SHOW_TIME = 1.0f;

	// the ticket sprite; rooms swap it for the gift picture
	public GameObject mTicketGameObject;

	public override IEnumerator Appear()
	{
		if (!PopUp())
		{
			yield break;
		}
		yield return new WaitForSeconds(APPEAR_TIME + SHOW_TIME);

		if (StartFlight())
		{
			yield return new WaitForSeconds(FLY_TIME);
		}
		Finish();
	}
}

using System;
using UnityEngine;
using System.Collections;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// Plays a UI panel's appear and disappear transition (a scale pop on real time, so it also
	/// runs while the game is paused) and reports when each has finished.
	/// </summary>
	[AddComponentMenu("RenreRia/Global Common/UI/Transition Player")]
	public class TallenorUITransitionPlayer : MonoBehaviour
	{
		#region members

		private const float TRANSITION_DURATION = 0.3f;
		private static readonly Vector3 HIDDEN_SCALE = new Vector3(0.01f, 0.01f, 1f);

		public event Action<TallenorUITransitionPlayer> onUIAppeared;
		public event Action<TallenorUITransitionPlayer> onUIDisappeared;

		// A new transition takes over from a running one, which then stops without reporting.
		private int mTransitionSerial;

		#endregion


		#region functions

		public void Appear()
		{
			transform.localScale = HIDDEN_SCALE;
			StartCoroutine(this .TransitionProgress(true));
		}

		public void Disappear()
		{
			StartCoroutine(this .TransitionProgress(false));
		}

		private IEnumerator TransitionProgress(bool pIsAppear)
		{
			int tSerial = ++this .mTransitionSerial;
			Vector3 tFromScale = transform.localScale;
			Vector3 tToScale = pIsAppear ? Vector3.one : HIDDEN_SCALE;
			float tStartTime = RealTime.time;
			float tProgress = 0f;
			while (tProgress < 1f)
			{
				yield return null;
				if (tSerial != this .mTransitionSerial)
				{
					yield break;
				}
				tProgress = Mathf.Clamp01((RealTime.time - tStartTime) / TRANSITION_DURATION);
				transform.localScale = Vector3.Lerp(tFromScale, tToScale, tProgress);
			}

			Action<TallenorUITransitionPlayer> tFinished = pIsAppear ? this .onUIAppeared : this .onUIDisappeared;
			if (tFinished != null)
			{
				tFinished(this);
			}
		}

		#endregion
	}
}

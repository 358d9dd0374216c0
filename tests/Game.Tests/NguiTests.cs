/*
 * Checks two NGUI behaviours the game depends on: the strength star effect shows "+5", fades its
 * label to zero alpha and fires the fade's onFinished exactly once, and a mouse press and release
 * on a button's collider gives one click while a press elsewhere gives none.
 */
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The NGUI rules the game's jobs rest on.</summary>
	public class NguiTests
	{
		[Fact]
		public void StrengthStarFadeTweenEndsAtZeroAlphaAndRunsOnFinished ()
		{
			EngineLoop.Reset ();
			UILabel label = new GameObject ("Label").AddComponent<UILabel> ();
			GameStrengthStarEffect effect = new GameObject ("Star").AddComponent<GameStrengthStarEffect> ();
			effect.pLabel = label.gameObject;
			effect.init (5);

			EngineLoop.Frames (10);
			// The fade is looked up after ten frames, while it is still running, so the listener
			// added next is in place for its single finish.
			TweenAlpha fade = label.GetComponent<TweenAlpha> ();
			int finished = 0;
			EventDelegate.Add (fade.onFinished, () => finished++);
			EngineLoop.Frames (20);

			Assert.Equal ("+5", label.text);
			Assert.Equal (0f, label.alpha);
			Assert.False (fade.enabled);
			Assert.Equal (1, finished);
		}

		[Fact]
		public void MouseClickOnAButtonsColliderReachesItsClickEvent ()
		{
			EngineLoop.Reset ();
			TallenorUISpriteButton button = GameWorld.ButtonObject (new Vector3 (100f, 50f, 10f)).AddComponent<TallenorUISpriteButton> ();
			int clicks = 0;
			button.onWidgetClicked += b => clicks++;
			// The camera's orthographic size is half the screen height, so one world unit is one
			// pixel; world (100, 50) is the screen centre plus (100, 50).
			Vector3 onButton = new Vector3 (Screen.width / 2f + 100f, Screen.height / 2f + 50f, 0f);

			EngineLoop.MouseDown (onButton);
			EngineLoop.Step ();
			EngineLoop.MouseUp (onButton);
			EngineLoop.Step ();
			// A press and release at the screen corner miss the collider and must add no click.
			EngineLoop.MouseDown (Vector3.zero);
			EngineLoop.Step ();
			EngineLoop.MouseUp (Vector3.zero);
			EngineLoop.Step ();

			Assert.Equal (1, clicks);
		}
	}
}

/*
 * Tests two button widgets by building each on a world object, stepping the engine loop once so it
 * shows its starting sprite, then touching screen centre and checking the sprite name and what the
 * click handler recorded. Each test calls EngineLoop.Reset before building its button.
 */
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The widget buttons, driven by touches through NGUI's UICamera as on a device.</summary>
	public class WidgetTests
	{
		static readonly Vector2 sOnButton = new Vector2 (Screen.width / 2f, Screen.height / 2f);

		/// <summary>
		/// Sets a single touch with finger id 0 in the given phase and steps once so it is
		/// processed, so a full tap takes a Began call and an Ended call.
		/// </summary>
		static void Tap (TouchPhase pPhase)
		{
			EngineLoop.SetTouches (new Touch (0, sOnButton, pPhase));
			EngineLoop.Step ();
		}

		[Fact]
		public void TapOnIdButtonShowsPressedSpriteWhileDownThenReportsItsId ()
		{
			EngineLoop.Reset ();
			GameUISpriteIDButton button = GameWorld.ButtonObject (new Vector3 (0f, 0f, 10f)).AddComponent<GameUISpriteIDButton> ();
			button.buttonId = GameButtonId.Common_Music;
			button.contentData = new TallenorUISpriteButtonData ("btn_music", "btn_music_down");
			// Starts at Common_Map rather than the button's id, so the check after Began shows no
			// click fired on press alone.
			GameButtonId clicked = GameButtonId.Common_Map;
			button.onWidgetClicked += b => clicked = ((IGameUIButtonIdentifier)b).ButtonId;
			button.onWidgetPressed += (b, pIsDown) => b.Pressed = pIsDown;
			EngineLoop.Step ();
			Assert.Equal ("btn_music", button.target.spriteName);

			Tap (TouchPhase.Began);
			Assert.Equal ("btn_music_down", button.target.spriteName);
			Assert.Equal (GameButtonId.Common_Map, clicked);

			Tap (TouchPhase.Ended);
			Assert.Equal ("btn_music", button.target.spriteName);
			Assert.Equal (GameButtonId.Common_Music, clicked);
		}

		[Fact]
		public void SwitchShowsIsOnSetBeforeStartAndFlipsWithIt ()
		{
			EngineLoop.Reset ();
			GameUISwitchSpriteIDButton button = GameWorld.ButtonObject (new Vector3 (0f, 0f, 10f)).AddComponent<GameUISwitchSpriteIDButton> ();
			button.contentData = new TallenorUISwitchSpriteButtonData { onSprite = "check_on", offSprite = "check_off" };
			// Set before the first Step, so the starting sprite must come from it.
			button.isOn = true;
			// As the game's switch handler does (GameRetaus).
			button.onWidgetClicked += b => ((GameUISwitchSpriteIDButton)b).IsOn = !((GameUISwitchSpriteIDButton)b).isOn;
			EngineLoop.Step ();
			Assert.Equal ("check_on", button.target.spriteName);

			GameWorld.Tap (sOnButton);

			Assert.False (button.IsOn);
			Assert.Equal ("check_off", button.target.spriteName);
		}
	}
}

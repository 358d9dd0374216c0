using System.Collections.Generic;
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
		public void LocalizationGivesTheLoadedTextOrElseTheKey ()
		{
			EngineLoop.Reset ();
			Localization.Set ("English", new Dictionary<string, string> { { "test_ok", "OK" } });

			Assert.Equal ("OK", Localization.Get ("test_ok"));
			Assert.Equal ("txt_prompt_title_info", Localization.Get ("txt_prompt_title_info"));
		}

		[Fact]
		public void MouseClickOnAButtonsColliderReachesItsClickEvent ()
		{
			EngineLoop.Reset ();
			GameObject uiCamera = new GameObject ("UI Camera");
			uiCamera.AddComponent<Camera> ().orthographicSize = Screen.height / 2f;
			uiCamera.AddComponent<UICamera> ();
			GameObject buttonObject = new GameObject ("Button");
			buttonObject.transform.position = new Vector3 (100f, 50f, 10f);
			buttonObject.AddComponent<BoxCollider> ().size = new Vector3 (80f, 40f, 1f);
			buttonObject.AddComponent<UISprite> ();
			TallenorUISpriteButton button = buttonObject.AddComponent<TallenorUISpriteButton> ();
			int clicks = 0;
			button.onWidgetClicked += b => clicks++;
			Vector3 onButton = new Vector3 (Screen.width / 2f + 100f, Screen.height / 2f + 50f, 0f);

			EngineLoop.MouseDown (onButton);
			EngineLoop.Step ();
			EngineLoop.MouseUp (onButton);
			EngineLoop.Step ();
			EngineLoop.MouseDown (Vector3.zero);
			EngineLoop.Step ();
			EngineLoop.MouseUp (Vector3.zero);
			EngineLoop.Step ();

			Assert.Equal (1, clicks);
		}
	}
}

using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The plug-in behaviour the game's jobs rest on: touches become gestures, tweens end with their callback,
	/// JSON text parses or gives null.
	/// </summary>
	public class PluginTests
	{
		class TweenListener : MonoBehaviour
		{
			public bool mCompleted;

			void OnShrunk (bool pCompleted)
			{
				this .mCompleted = pCompleted;
			}
		}

		[Fact]
		public void TouchPressedAndLiftedInPlaceReachesTheTapHandler ()
		{
			EngineLoop.Reset ();
			TapRecognizer tRecognizer = new GameObject ("FingerGestures").AddComponent<TapRecognizer> ();
			tRecognizer.IsExclusive = true;
			TapGesture tTap = null;
			tRecognizer.OnGesture += pGesture => tTap = pGesture;

			EngineLoop.SetTouches (new Touch (0, new Vector2 (120f, 80f), TouchPhase.Began));
			EngineLoop.Step ();
			EngineLoop.SetTouches (new Touch (0, new Vector2 (120f, 80f), TouchPhase.Ended));
			EngineLoop.Step ();

			Assert.NotNull (tTap);
			Assert.Equal (new Vector2 (120f, 80f), tTap.Position);
		}

		[Fact]
		public void TweenReachesItsEndThenCallsOnCompleteAndGoes ()
		{
			EngineLoop.Reset ();
			GameObject tTarget = new GameObject ("popup");
			TweenListener tListener = tTarget.AddComponent<TweenListener> ();

			iTween.ScaleTo (tTarget, iTween.Hash ("scale", Vector3.one * 0.01f, "time", 0.5f, "easetype", iTween.EaseType.easeInBack,
				"oncomplete", "OnShrunk", "oncompleteparams", true));
			EngineLoop.Frames (30);

			Assert.True (tListener.mCompleted);
			Assert.Equal (Vector3.one * 0.01f, tTarget.transform.localScale);
			Assert.Null (tTarget.GetComponent<iTween> ());
		}

		[Fact]
		public void JsonTextParsesAndMalformedTextGivesNull ()
		{
			EngineLoop.Reset ();

			Assert.NotNull (JSONObject.Parse ("{\"phases\": [{\"id\": 3, \"name\": \"intro\"}]}"));
			Assert.Null (JSONObject.Parse ("{\"phases\": [}"));
			Assert.Null (JSONObject.Parse ("{\"phases\": []} trailing"));
		}
	}
}

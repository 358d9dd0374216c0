/*
 * Checks that an iTween scale tween reaches its target scale, sends its oncomplete message with
 * the given parameter, and removes its component. It also checks that JSONObject.Parse returns an
 * object for valid text and null for a broken array or for trailing text.
 */
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The plug-in behaviour the game's jobs rest on: tweens end with their callback, JSON text parses or
	/// gives null.
	/// </summary>
	public class PluginTests
	{
		class TweenListener : MonoBehaviour
		{
			public bool mCompleted;

			/// <summary>
			/// iTween finds this method by the name given under "oncomplete", on the tweened
			/// object, and passes "oncompleteparams" (true) to it.
			/// </summary>
			void OnShrunk (bool pCompleted)
			{
				this .mCompleted = pCompleted;
			}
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
			// The iTween component removes itself once the tween completes.
			Assert.Null (tTarget.GetComponent<iTween> ());
		}

		[Fact]
		public void JsonTextParsesAndMalformedTextGivesNull ()
		{
			EngineLoop.Reset ();

			Assert.NotNull (JSONObject.Parse ("{\"phases\": [{\"id\": 3, \"name\": \"intro\"}]}"));
			Assert.Null (JSONObject.Parse ("{\"phases\": [}"));
			// Text after a complete object also makes the parse give null.
			Assert.Null (JSONObject.Parse ("{\"phases\": []} trailing"));
		}
	}
}

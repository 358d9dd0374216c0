/*
 * Pins down engine behaviour the game relies on, all run through EngineLoop's stepped frames: the
 * order of lifecycle calls, a coroutine resuming after a nested WaitForSeconds, deferred
 * destruction of a replaced CCSequencePlayer, the microphone controller's reading loop, and
 * PlayerPrefs persisting across a Reset. Parallel test runs are turned off for the whole assembly
 * because these tests share one static loop, singletons and one prefs file.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>The engine rules the game's jobs rest on.</summary>
	public class EngineTests
	{
		class LifecycleProbe : MonoBehaviour
		{
			/// <summary>
			/// Records each callback's name in call order, so a single equality assert checks the
			/// whole sequence.
			/// </summary>
			public readonly List<string> mCalls = new List<string> ();

			void Awake () { mCalls.Add ("Awake"); }
			void OnEnable () { mCalls.Add ("OnEnable"); }
			void Start () { mCalls.Add ("Start"); }
			void Update () { mCalls.Add ("Update"); }
		}

		class CoroutineProbe : MonoBehaviour
		{
			/// <summary>
			/// Stays 0 until Outer finishes, which lets the test tell "not yet" from "done".
			/// </summary>
			public int mDoneFrame;

			public IEnumerator Outer ()
			{
				// Yielding the started coroutine suspends Outer until Inner has finished its wait.
				yield return StartCoroutine (Inner ());
				mDoneFrame = Time.frameCount;
			}

			IEnumerator Inner ()
			{
				yield return new WaitForSeconds (0.5f);
			}
		}

		[Fact]
		public void AwakeAndOnEnableRunOnActivation_StartBeforeTheFirstUpdate ()
		{
			EngineLoop.Reset ();
			GameObject go = new GameObject ("probe");
			// Added while inactive, so Awake is held back; the empty list proves it.
			go.SetActive (false);
			LifecycleProbe probe = go.AddComponent<LifecycleProbe> ();
			Assert.Empty (probe.mCalls);

			go.SetActive (true);
			EngineLoop.Frames (2);

			// Awake and OnEnable run inside SetActive, and over two frames Start runs once before
			// the first of two Updates.
			Assert.Equal (new[] { "Awake", "OnEnable", "Start", "Update", "Update" }, probe.mCalls);
		}

		[Fact]
		public void NestedCoroutineResumesWhenItsWaitForSecondsHasPassed ()
		{
			EngineLoop.Reset ();
			CoroutineProbe probe = new GameObject ("probe").AddComponent<CoroutineProbe> ();
			probe.StartCoroutine (probe.Outer ());

			EngineLoop.Frames (14);
			Assert.Equal (0, probe.mDoneFrame);
			EngineLoop.Frames (2);

			// Nothing is done after 14 frames and it is done at frame 15 or 16, which pins how
			// many stepped frames half a second takes.
			Assert.InRange (probe.mDoneFrame, 15, 16);
		}

		[Fact]
		public void ReplacedSequencePlayerStaysUntilTheEndOfTheFrameThenEqualsNull ()
		{
			EngineLoop.Reset ();
			GameObject go = new GameObject ("item");
			CCSequencePlayer first = CCSequencePlayer.Create (go);

			// Creating again on the same object replaces the first player, but the first stays
			// alive until the frame ends.
			CCSequencePlayer second = CCSequencePlayer.Create (go);
			Assert.True (first != null);
			Assert.Equal (2, go.GetComponents<CCSequencePlayer> ().Length);

			EngineLoop.Step ();
			Assert.True (first == null);
			Assert.Same (second, go.GetComponent<CCSequencePlayer> ());
		}

		[Fact]
		public void MicrophoneControllerGetsThroughItsStartAndGoesOnReadingTheLevel ()
		{
			EngineLoop.Reset ();
			GameObject go = new GameObject ("mic");
			go.AddComponent<AudioSource> ();
			MicrophoneController mic = go.AddComponent<MicrophoneController> ();
			// The private field is read by reflection under the name it has in
			// MicrophoneController.
			System.Reflection.FieldInfo readPosition = typeof(MicrophoneController).GetField ("lastReadPositio", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

			EngineLoop.Frames (14);
			int first = (int)readPosition.GetValue (mic);
			// The sleep lets wall-clock time pass between the two readings, so the position has a
			// chance to move past first.
			System.Threading.Thread.Sleep (5);
			EngineLoop.Frames (12);

			Assert.InRange (first, 1, int.MaxValue);
			Assert.InRange ((int)readPosition.GetValue (mic), first + 1, int.MaxValue);
			// Samples already read are not left in recordData.
			Assert.Empty ((IEnumerable)typeof(MicrophoneController).GetField ("recordData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue (mic));
		}

		[Fact]
		public void PlayerPrefsSurviveAReload ()
		{
			EngineLoop.Reset ();
			PlayerPrefs.SetInt ("coins", 42);
			// The tab in the key and the newline in the value check that the prefs file round trip
			// keeps such characters.
			PlayerPrefs.SetString ("name\tline", "Mochi\nPup");

			EngineLoop.Reset ();

			Assert.Equal (42, PlayerPrefs.GetInt ("coins"));
			Assert.Equal ("Mochi\nPup", PlayerPrefs.GetString ("name\tline"));
		}
	}
}

/*
 * Declares the contract of a scene controller. It has five lifecycle callbacks, each given the
 * scene manager, and gesture recognizers and detectors for input. It also exposes the scene's root
 * transforms and cameras, three readiness flags and a music switch.
 */
using UnityEngine;

namespace RenreRia.SceneManagement
{
	public interface ITallenorSceneManagerController
	{
		// Outer event
		void OnSceneWillEnter (TallenorSceneManagerBase pSceneManager);
		void OnSceneDidEnter (TallenorSceneManagerBase pSceneManager);
		void OnSceneWillExit (TallenorSceneManagerBase pSceneManager);
		void OnSceneDidExit (TallenorSceneManagerBase pSceneManager);
		void OnSceneCleanEnd (TallenorSceneManagerBase pSceneManager);
		
		// GestureController
		TapRecognizer GestureTapRecognizer { get; }
		DragRecognizer GestureDragRecognizer { get; }
		PinchRecognizer GesturePinchRecognizer { get; }
		SwipeRecognizer GestureSwipeRecognizer { get; }
		DragRecognizer GestureTwoFingerDragRecognizer { get; }
		FingerDownDetector GestureFingerDownRecognizer { get; }
		FingerUpDetector GestureFingerUpRecognizer { get; }
		
		// Scene
		Transform SceneContentRootTrans { get; }
		Transform SceneBackgroundRootTrans { get; }
		Transform SceneUIRootTrans { get; }
		Camera SceneMainCamera { get; }
		Camera SceneUICamera { get; }
		
		
		/// <summary>
		/// These are three separate readiness flags, one each for init, play and exit, and the
		/// interface fixes no order between them.
		/// </summary>
		bool IsReadyForSceneInit { get; }
		bool IsReadyForScenePlay { get; }
		bool IsReadyForSceneExit { get; }
        /// <summary>
        /// The only settable member, so music can be switched through the controller as well as
        /// read.
        /// </summary>
        bool MusicIsOn { get; set; }
	}
}

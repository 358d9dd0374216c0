using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RenreRia.SceneManagement
{
	/// <summary>
	/// Base of every scene manager. It drives the scene through init, play and exit in step with
	/// its main controller, places the scene's own parts under the controller's roots, and hands
	/// scene gestures to the subclass.
	/// </summary>
	public abstract class TallenorSceneManagerBase : MonoBehaviour
	{
		#region defines

		/// <summary>
		/// The parts of the scene that this manager brings along and removes again on exit.
		/// </summary>
		[Flags]
		public enum SceneElementType
		{
			None = 0,
			UI = 1 << 0,
			Content = 1 << 1,
			Background = 1 << 2,
		}

		private enum SceneStatus
		{
			None,
			Inited,
			Playing,
			Exiting,
			Exited,
		}

		#endregion


		#region members

		protected ITallenorSceneManagerController mMainController;
		protected Camera mMainCamera;
		protected Transform mUiRootTrans;
		protected Transform mBackgroundRootTrans;
		private Transform mContentRootTrans;

		protected SceneElementType mOwnedSceneElementTypes;
		protected TallenorGestureType mValidGestureTypes;
		/// <summary>
		/// While the key gesture is running, the gestures listed for it are ignored.
		/// </summary>
		protected Dictionary<TallenorGestureType, TallenorGestureType[]> mInferiorityGestureMaps;
		private TallenorGestureType mRunningGestureTypes;

		private SceneStatus mSceneStatus = SceneStatus.None;

		#endregion


		#region properties

		public virtual ITallenorSceneManagerController MainController
		{
			get { return this .mMainController; }
			set { this .mMainController = value; }
		}

		/// <summary>
		/// Set by the controller when the scene exits: a retained manager is kept for a later
		/// entry instead of being destroyed.
		/// </summary>
		public bool IsSceneRetained
		{
			get;
			set;
		}

		/// <summary>
		/// Scene gestures are handled only while the scene plays.
		/// </summary>
		protected virtual bool AllowSceneTouch
		{
			get { return this .mSceneStatus == SceneStatus.Playing; }
		}

		#endregion


		#region MB functions

		/// <summary>
		/// The controller sets MainController right after creating the manager, so the scene
		/// starts here and waits for it. A retained manager that is activated again enters anew.
		/// </summary>
		void OnEnable()
		{
			this .mSceneStatus = SceneStatus.None;
			StartCoroutine(this .SceneEnterProgress());
		}

		void Update()
		{
			if (this .mSceneStatus == SceneStatus.Playing)
			{
				this .PlayUpdate();
			}
		}

		#endregion


		#region scene progress

		private IEnumerator SceneEnterProgress()
		{
			while (this .mMainController == null || !this .mMainController.IsReadyForSceneInit)
			{
				yield return null;
			}
			this .Init();
			this .InitContent();
			this .InitUI();
			this .mSceneStatus = SceneStatus.Inited;
			this .ProcessWhenSceneInited();
			this .mMainController.OnSceneWillEnter(this);

			while (!this .mMainController.IsReadyForScenePlay)
			{
				yield return null;
			}
			this .mSceneStatus = SceneStatus.Playing;
			this .PlayStart();
			this .mMainController.OnSceneDidEnter(this);
		}

		private IEnumerator SceneExitProgress()
		{
			while (!this .mMainController.IsReadyForSceneExit)
			{
				yield return null;
			}
			this .CleanUI();
			this .CleanContent();
			this .Clean();
			this .mSceneStatus = SceneStatus.Exited;
			// The controller hides the manager on did-exit, which stops its coroutines, so the
			// clean-end follows in the same call.
			this .mMainController.OnSceneDidExit(this);
			this .mMainController.OnSceneCleanEnd(this);
		}

		#endregion


		#region virtual functions

		protected virtual void Init()
		{
			this .mMainCamera = this .mMainController.SceneMainCamera;

			this .mOwnedSceneElementTypes = SceneElementType.None;
			this .InitSceneElementTypes();
			this .mUiRootTrans = this .AttachSceneElement(SceneElementType.UI, this .mMainController.SceneUIRootTrans);
			this .mContentRootTrans = this .AttachSceneElement(SceneElementType.Content, this .mMainController.SceneContentRootTrans);
			this .mBackgroundRootTrans = this .AttachSceneElement(SceneElementType.Background, this .mMainController.SceneBackgroundRootTrans);

			this .mValidGestureTypes = TallenorGestureType.None;
			this .InitSceneGestureTypes();
			this .mInferiorityGestureMaps = new Dictionary<TallenorGestureType, TallenorGestureType[]>();
			this .InitSceneGestureMaps();
			this .mRunningGestureTypes = TallenorGestureType.None;
			this .SubscribeGestures(true);
		}

		protected virtual void Clean()
		{
			this .SubscribeGestures(false);
			this .mRunningGestureTypes = TallenorGestureType.None;

			this .mUiRootTrans = this .DetachSceneElement(SceneElementType.UI, this .mUiRootTrans);
			this .mContentRootTrans = this .DetachSceneElement(SceneElementType.Content, this .mContentRootTrans);
			this .mBackgroundRootTrans = this .DetachSceneElement(SceneElementType.Background, this .mBackgroundRootTrans);
		}

		protected virtual void InitContent()
		{
		}

		protected virtual void CleanContent()
		{
		}

		protected virtual void InitUI()
		{
		}

		protected virtual void CleanUI()
		{
		}

		protected virtual void InitSceneElementTypes()
		{
		}

		protected virtual void InitSceneGestureTypes()
		{
		}

		protected virtual void InitSceneGestureMaps()
		{
		}

		protected virtual void ProcessWhenSceneInited()
		{
		}

		protected virtual void PlayStart()
		{
		}

		protected virtual void PlayUpdate()
		{
		}

		/// <summary>
		/// Leaves the scene. Only a playing scene can leave, and only once.
		/// </summary>
		protected virtual void PlayEnd()
		{
			if (this .mSceneStatus != SceneStatus.Playing)
			{
				return;
			}
			this .mSceneStatus = SceneStatus.Exiting;
			this .mMainController.OnSceneWillExit(this);
			StartCoroutine(this .SceneExitProgress());
		}

		/// <summary>
		/// Returns true when the back key was handled.
		/// </summary>
		public virtual bool ProcessBackEvent()
		{
			return false;
		}

		/// <summary>
		/// Switches the sounds of the scene's own objects on or off.
		/// </summary>
		public void SwitchSceneSound(bool pIsOn)
		{
			this .MuteAudioSources(transform, pIsOn);
			if ((this .mOwnedSceneElementTypes & SceneElementType.UI) != 0)
			{
				this .MuteAudioSources(this .mUiRootTrans, pIsOn);
			}
			if ((this .mOwnedSceneElementTypes & SceneElementType.Content) != 0)
			{
				this .MuteAudioSources(this .mContentRootTrans, pIsOn);
			}
			if ((this .mOwnedSceneElementTypes & SceneElementType.Background) != 0)
			{
				this .MuteAudioSources(this .mBackgroundRootTrans, pIsOn);
			}
		}

		#endregion


		#region scene elements

		/// <summary>
		/// An owned part is the manager's child named after its type (made empty if the prefab has
		/// none) and moves under the controller's root; a part not owned is the root itself.
		/// </summary>
		private Transform AttachSceneElement(SceneElementType pType, Transform pControllerRoot)
		{
			if ((this .mOwnedSceneElementTypes & pType) == 0)
			{
				return pControllerRoot;
			}
			Transform tElementTrans = transform.Find(pType.ToString());
			if (tElementTrans == null)
			{
				tElementTrans = new GameObject(pType.ToString()).transform;
			}
			if (pControllerRoot != null)
			{
				// NGUI and scene roots are scaled, so the part keeps its local placement.
				Vector3 tLocalPos = tElementTrans.localPosition;
				Vector3 tLocalScale = tElementTrans.localScale;
				tElementTrans.parent = pControllerRoot;
				tElementTrans.localPosition = tLocalPos;
				tElementTrans.localScale = tLocalScale;
				tElementTrans.gameObject.layer = pControllerRoot.gameObject.layer;
			}
			return tElementTrans;
		}

		private Transform DetachSceneElement(SceneElementType pType, Transform pElementTrans)
		{
			if ((this .mOwnedSceneElementTypes & pType) != 0 && pElementTrans != null)
			{
				Destroy(pElementTrans.gameObject);
			}
			return null;
		}

		private void MuteAudioSources(Transform pRootTrans, bool pIsOn)
		{
			if (pRootTrans == null)
			{
				return;
			}
			foreach (AudioSource tSource in pRootTrans.GetComponentsInChildren<AudioSource>())
			{
				tSource.mute = !pIsOn;
			}
		}

		#endregion


		#region gestures

		private void SubscribeGestures(bool pSubscribe)
		{
			TapRecognizer tTap = this .mMainController.GestureTapRecognizer;
			DragRecognizer tDrag = this .mMainController.GestureDragRecognizer;
			DragRecognizer tTwoFingerDrag = this .mMainController.GestureTwoFingerDragRecognizer;
			PinchRecognizer tPinch = this .mMainController.GesturePinchRecognizer;
			FingerDownDetector tFingerDown = this .mMainController.GestureFingerDownRecognizer;
			if (pSubscribe)
			{
				if (tTap != null) tTap.OnGesture += this .OnSceneTap;
				if (tDrag != null) tDrag.OnGesture += this .OnSceneDrag;
				if (tTwoFingerDrag != null) tTwoFingerDrag.OnGesture += this .OnSceneTwoFingerDrag;
				if (tPinch != null) tPinch.OnGesture += this .OnScenePinch;
				if (tFingerDown != null) tFingerDown.OnFingerDown += this .OnSceneFingerDown;
			}
			else
			{
				if (tTap != null) tTap.OnGesture -= this .OnSceneTap;
				if (tDrag != null) tDrag.OnGesture -= this .OnSceneDrag;
				if (tTwoFingerDrag != null) tTwoFingerDrag.OnGesture -= this .OnSceneTwoFingerDrag;
				if (tPinch != null) tPinch.OnGesture -= this .OnScenePinch;
				if (tFingerDown != null) tFingerDown.OnFingerDown -= this .OnSceneFingerDown;
			}
		}

		/// <summary>
		/// A gesture passes when the scene allows touch, every bit of its type is valid, and no
		/// running gesture ranks above it.
		/// </summary>
		private bool GestureIsAccepted(TallenorGestureType pType)
		{
			if (!this .AllowSceneTouch)
			{
				return false;
			}
			if ((this .mValidGestureTypes & pType) != pType)
			{
				return false;
			}
			foreach (KeyValuePair<TallenorGestureType, TallenorGestureType[]> tPair in this .mInferiorityGestureMaps)
			{
				if ((this .mRunningGestureTypes & tPair.Key) != tPair.Key)
				{
					continue;
				}
				foreach (TallenorGestureType tInferior in tPair.Value)
				{
					if ((tInferior & pType) != 0)
					{
						return false;
					}
				}
			}
			return true;
		}

		private void MarkGestureRunning(TallenorGestureType pType, ContinuousGesturePhase pPhase)
		{
			if (pPhase == ContinuousGesturePhase.Started || pPhase == ContinuousGesturePhase.Updated)
			{
				this .mRunningGestureTypes |= pType;
			}
			else
			{
				this .mRunningGestureTypes &= ~pType;
			}
		}

		private void OnSceneTap(TapGesture pGesture)
		{
			if (this .GestureIsAccepted(TallenorGestureType.Tap))
			{
				this .ProcessSceneTapAfterBase(pGesture);
			}
		}

		private void OnSceneDrag(DragGesture pGesture)
		{
			bool tAccepted = this .GestureIsAccepted(TallenorGestureType.Drag);
			this .MarkGestureRunning(TallenorGestureType.Drag, pGesture.Phase);
			if (tAccepted)
			{
				this .ProcessSceneDragAfterBase(pGesture);
			}
		}

		// A two-finger drag goes to the same handler as a one-finger drag.
		private void OnSceneTwoFingerDrag(DragGesture pGesture)
		{
			bool tAccepted = this .GestureIsAccepted(TallenorGestureType.TwoFingerDrag);
			this .MarkGestureRunning(TallenorGestureType.TwoFingerDrag, pGesture.Phase);
			if (tAccepted)
			{
				this .ProcessSceneDragAfterBase(pGesture);
			}
		}

		private void OnScenePinch(PinchGesture pGesture)
		{
			this .MarkGestureRunning(TallenorGestureType.Pinch, pGesture.Phase);
		}

		private void OnSceneFingerDown(FingerDownEvent pEvent)
		{
			if (this .GestureIsAccepted(TallenorGestureType.Down))
			{
				this .ProcessScenePress(pEvent);
			}
		}

		/// <summary>
		/// Called with each accepted tap; returns true when handled.
		/// </summary>
		protected virtual bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
		{
			return false;
		}

		protected virtual bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
		{
			return false;
		}

		protected virtual bool ProcessScenePress(FingerDownEvent pDownEvent)
		{
			return false;
		}

		#endregion
	}
}

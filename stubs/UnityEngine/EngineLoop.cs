// Stand-in for the Unity engine: the player loop and the host's hooks (not Unity API). A host or a test
// builds objects, feeds input, and calls Step() for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		#region Fields
		/// <summary>Every frame lasts this long (unscaled), so runs repeat.</summary>
		internal const float cFrameTime = 1f / 30f;

		static readonly List<GameObject> sObjects = new List<GameObject> ();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine> ();
		static readonly List<Invocation> sInvokes = new List<Invocation> ();
		static readonly List<PendingDestroy> sDestroys = new List<PendingDestroy> ();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> sMessages = new Dictionary<Type, Dictionary<string, MethodInfo>> ();
		static bool sEndOfFramePassed;

		class Invocation
		{
			public MonoBehaviour mOwner;
			public string mName;
			public float mTime;
			public float mRate;
		}

		class PendingDestroy
		{
			public Object mObject;
			public float mTime;
		}
		#endregion

		#region Host hooks
		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; set; }

		/// <summary>
		/// One frame: time advances, input fed since the last frame applies, then Start (for behaviours
		/// not yet started), FixedUpdate and triggers, Update, invokes and coroutines, engine components
		/// (animation, audio, particles), LateUpdate, OnGUI, Start for behaviours created during the frame,
		/// end-of-frame waits, and queued destroys.
		/// </summary>
		public static void Step ()
		{
			Time.Advance ();
			Input.BeginFrame ();
			sEndOfFramePassed = false;
			StartNewBehaviours ();
			ForEachBehaviour (b => b.mStarted, b => Send (b, "FixedUpdate", null, false));
			Physics.Simulate (Time.deltaTime);
			ForEachBehaviour (b => b.mStarted, b => Send (b, "Update", null, false));
			RunInvokes ();
			RunCoroutines (false);
			foreach (GameObject go in SceneObjects ())
				if (go.IsRunning)
					foreach (Component component in go.mComponents.ToArray ())
						if (!component.mDestroyed && (!(component is Behaviour) || ((Behaviour)component).mEnabled))
							Guard (() => component.EngineUpdate (Time.deltaTime));
			ForEachBehaviour (b => b.mStarted, b => Send (b, "LateUpdate", null, false));
			ForEachBehaviour (b => b.mStarted, b => Send (b, "OnGUI", null, false));
			StartNewBehaviours ();
			RunCoroutines (true);
			sEndOfFramePassed = true;
			RunDestroys ();
			Input.EndFrame ();
		}

		/// <summary>Start for behaviours not yet started: those created or enabled during the frame start before its end.</summary>
		static void StartNewBehaviours ()
		{
			ForEachBehaviour (b => !b.mStarted, b => {
				b.mStarted = true;
				object result = Send (b, "Start", null, false);
				if (result is IEnumerator)
					StartCoroutine (b, (IEnumerator)result, null);
			});
		}

		public static void Frames (int pCount)
		{
			for (int i = 0; i < pCount; i++)
				Step ();
		}

		/// <summary>
		/// Starts a new world: every object goes at once (no callbacks), and resources, input, time,
		/// invokes and coroutines are cleared; PlayerPrefs reload from their file; Random is reseeded.
		/// </summary>
		public static void Reset ()
		{
			foreach (GameObject go in sObjects.ToArray ())
				MarkDestroyed (go);
			sObjects.Clear ();
			sCoroutines.Clear ();
			sInvokes.Clear ();
			sDestroys.Clear ();
			Resources.Clear ();
			Input.Clear ();
			Time.Clear ();
			Physics.Clear ();
			Application.Clear ();
			PlayerPrefs.Reload ();
			Random.seed = 0;
			QuitRequested = false;
		}

		/// <summary>
		/// Makes pAsset what Resources.Load(pName) returns. A GameObject becomes a prefab: outside the
		/// scene, receiving no callbacks (register it before adding components, so none runs on it).
		/// </summary>
		public static void RegisterResource (string pName, Object pAsset)
		{
			GameObject go = pAsset as GameObject;
			if (go != null)
				go.mIsAsset = true;
			Resources.Register (pName, pAsset);
		}

		/// <summary>GetKeyDown/GetKey(pKey) are true during the next Step only.</summary>
		public static void KeyDown (KeyCode pKey)
		{
			Input.FeedKey (pKey);
		}

		/// <summary>The left button goes down at pScreenPos during the next Step and stays down until MouseUp.</summary>
		public static void MouseDown (Vector3 pScreenPos)
		{
			Input.FeedMouse (pScreenPos, true, false);
		}

		/// <summary>The left button comes up at pScreenPos during the next Step.</summary>
		public static void MouseUp (Vector3 pScreenPos)
		{
			Input.FeedMouse (pScreenPos, false, true);
		}

		public static void MouseMove (Vector3 pScreenPos)
		{
			Input.FeedMouse (pScreenPos, false, false);
		}

		/// <summary>The touches Input reports from the next Step on, until changed.</summary>
		public static void SetTouches (params Touch[] pTouches)
		{
			Input.FeedTouches (pTouches);
		}

		/// <summary>Sends OnApplicationPause(pPaused) to every running behaviour, as a device does.</summary>
		public static void Pause (bool pPaused)
		{
			ForEachBehaviour (b => b.mAwoken, b => Send (b, "OnApplicationPause", pPaused, true));
		}
		#endregion

		#region Scene
		internal static void Register (GameObject pObject)
		{
			sObjects.Add (pObject);
		}

		/// <summary>A snapshot of the live scene objects (prefabs left out), in creation order.</summary>
		internal static List<GameObject> SceneObjects ()
		{
			List<GameObject> result = new List<GameObject> (sObjects.Count);
			foreach (GameObject go in sObjects)
				if (!go.mDestroyed && !go.IsAsset)
					result.Add (go);
			return result;
		}

		static void ForEachBehaviour (Func<MonoBehaviour, bool> pFilter, Action<MonoBehaviour> pAction)
		{
			foreach (GameObject go in SceneObjects ()) {
				foreach (Component component in go.mComponents.ToArray ()) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					if ((object)behaviour == null || behaviour.mDestroyed || !behaviour.mEnabled || !go.IsRunning || !pFilter (behaviour))
						continue;
					pAction (behaviour);
				}
			}
		}
		#endregion

		#region Lifecycle
		/// <summary>Awake (first time) and OnEnable for the running part of pObject's hierarchy.</summary>
		internal static void Activate (GameObject pObject)
		{
			if (!pObject.IsRunning)
				return;
			foreach (Component component in pObject.mComponents.ToArray ())
				if (!component.mDestroyed && pObject.IsRunning)
					Activate (component);
			foreach (Transform child in pObject.transform.mChildren.ToArray ())
				if (child.gameObject.mActiveSelf)
					Activate (child.gameObject);
		}

		internal static void Activate (Component pComponent)
		{
			if (!pComponent.mAwoken) {
				pComponent.mAwoken = true;
				Send (pComponent, "Awake", null, false);
				Guard (pComponent.EngineAwake);
			}
			Behaviour behaviour = pComponent as Behaviour;
			if ((object)behaviour != null && behaviour.mEnabled && !behaviour.mOnEnabled && !behaviour.mDestroyed && behaviour.mGameObject.IsRunning) {
				behaviour.mOnEnabled = true;
				Send (behaviour, "OnEnable", null, false);
				Guard (behaviour.EngineEnable);
			}
		}

		/// <summary>OnDisable for the part of pObject's hierarchy that just stopped running; its coroutines end.</summary>
		internal static void Deactivate (GameObject pObject)
		{
			foreach (Component component in pObject.mComponents.ToArray ()) {
				Disable (component as Behaviour);
				StopCoroutines (component as MonoBehaviour, null, null, null);
			}
			foreach (Transform child in pObject.transform.mChildren.ToArray ())
				if (child.gameObject.mActiveSelf)
					Deactivate (child.gameObject);
		}

		static void Disable (Behaviour pBehaviour)
		{
			if ((object)pBehaviour == null || !pBehaviour.mOnEnabled)
				return;
			pBehaviour.mOnEnabled = false;
			Send (pBehaviour, "OnDisable", null, false);
		}

		internal static void EnabledChanged (Behaviour pBehaviour)
		{
			if (pBehaviour.mEnabled)
				Activate (pBehaviour);
			else
				Disable (pBehaviour);
		}
		#endregion

		#region Destroy
		internal static void QueueDestroy (Object pObject, float pDelay)
		{
			if (pObject.mDestroyPending && pDelay <= 0f) {
				foreach (PendingDestroy pending in sDestroys)
					if (ReferenceEquals (pending.mObject, pObject))
						pending.mTime = Math.Min (pending.mTime, Time.time);
				return;
			}
			pObject.mDestroyPending = true;
			sDestroys.Add (new PendingDestroy { mObject = pObject, mTime = Time.time + pDelay });
		}

		static void RunDestroys ()
		{
			foreach (PendingDestroy pending in sDestroys.ToArray ()) {
				if (pending.mTime > Time.time)
					continue;
				sDestroys.Remove (pending);
				if (!pending.mObject.mDestroyed)
					DestroyNow (pending.mObject);
			}
		}

		/// <summary>OnDisable and OnDestroy, then the object (with its children) compares equal to null.</summary>
		internal static void DestroyNow (Object pObject)
		{
			GameObject go = pObject as GameObject;
			Component component = pObject as Component;
			if (go != null) {
				if (go.IsRunning)
					Deactivate (go);
				SendDestroy (go);
				if (go.transform.mParent != null)
					go.transform.mParent.mChildren.Remove (go.transform);
				go.transform.mParent = null;
				MarkDestroyed (go);
				sObjects.RemoveAll (o => o.mDestroyed);
			} else if ((object)component != null) {
				if (component is Transform) {
					Debug.LogError ("Destroying the transform component is not allowed.");
					return;
				}
				Disable (component as Behaviour);
				StopCoroutines (component as MonoBehaviour, null, null, null);
				CancelInvokes (component as MonoBehaviour, null);
				if (component.mAwoken && component is MonoBehaviour)
					Send (component, "OnDestroy", null, false);
				if (component.mGameObject != null)
					component.mGameObject.mComponents.Remove (component);
				component.OnEngineDestroy ();
			} else {
				pObject.OnEngineDestroy ();
			}
		}

		static void SendDestroy (GameObject pObject)
		{
			foreach (Component component in pObject.mComponents.ToArray ())
				if (component.mAwoken && component is MonoBehaviour && !component.mDestroyed)
					Send (component, "OnDestroy", null, false);
			foreach (Transform child in pObject.transform.mChildren.ToArray ())
				SendDestroy (child.gameObject);
		}

		static void MarkDestroyed (GameObject pObject)
		{
			foreach (Component component in pObject.mComponents.ToArray ()) {
				StopCoroutines (component as MonoBehaviour, null, null, null);
				CancelInvokes (component as MonoBehaviour, null);
				component.OnEngineDestroy ();
			}
			pObject.OnEngineDestroy ();
			foreach (Transform child in pObject.transform.mChildren.ToArray ())
				MarkDestroyed (child.gameObject);
		}
		#endregion

		#region Messages
		const BindingFlags cMethodFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>
		/// The most derived method pName (private and inherited ones too) taking no parameter or one that
		/// accepts pArg.
		/// </summary>
		internal static MethodInfo FindMessage (Type pType, string pName, object pArg)
		{
			for (Type type = pType; type != null && type != typeof(MonoBehaviour); type = type.BaseType) {
				MethodInfo fallback = null;
				foreach (MethodInfo method in type.GetMethods (cMethodFlags)) {
					if (method.Name != pName || method.IsGenericMethodDefinition)
						continue;
					ParameterInfo[] parameters = method.GetParameters ();
					if (parameters.Length == 1 && (pArg == null ? !parameters [0].ParameterType.IsValueType : parameters [0].ParameterType.IsInstanceOfType (pArg)))
						return method;
					if (parameters.Length == 0)
						fallback = method;
				}
				if (fallback != null)
					return fallback;
			}
			return null;
		}

		/// <summary>A lifecycle message: exactly no parameter, or one when pHasArg.</summary>
		static MethodInfo FindLifecycle (Type pType, string pName, bool pHasArg)
		{
			Dictionary<string, MethodInfo> methods;
			if (!sMessages.TryGetValue (pType, out methods)) {
				methods = new Dictionary<string, MethodInfo> ();
				sMessages [pType] = methods;
			}
			MethodInfo found;
			if (methods.TryGetValue (pName, out found))
				return found;
			for (Type type = pType; found == null && type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (MethodInfo method in type.GetMethods (cMethodFlags))
					if (method.Name == pName && method.GetParameters ().Length == (pHasArg ? 1 : 0) && !method.IsGenericMethodDefinition) {
						found = method;
						break;
					}
			methods [pName] = found;
			return found;
		}

		/// <summary>Calls the message if the component has it; an exception is logged and the loop goes on.</summary>
		static object Send (Component pComponent, string pName, object pArg, bool pHasArg)
		{
			if (!(pComponent is MonoBehaviour))
				return null;
			MethodInfo method = FindLifecycle (pComponent.GetType (), pName, pHasArg);
			if (method == null)
				return null;
			try {
				return method.Invoke (pComponent, pHasArg ? new object[] { pArg } : null);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogException (e);
			}
			return null;
		}

		/// <summary>Sends OnTriggerEnter(pOther) to the behaviours of pObject, disabled ones too (as Unity does).</summary>
		internal static void SendTrigger (GameObject pObject, Collider pOther)
		{
			if (!pObject.IsRunning)
				return;
			foreach (Component component in pObject.mComponents.ToArray ())
				if (!component.mDestroyed)
					Send (component, "OnTriggerEnter", pOther, true);
		}

		static void Guard (Action pAction)
		{
			try {
				pAction ();
			} catch (Exception e) {
				Debug.LogException (e);
			}
		}
		#endregion

		#region Coroutines
		internal static Coroutine StartCoroutine (MonoBehaviour pOwner, IEnumerator pRoutine, string pName)
		{
			if (pRoutine == null)
				return null;
			if (pOwner.mGameObject == null || !pOwner.mGameObject.IsRunning) {
				Debug.LogError ("Coroutine couldn't be started because the the game object '" + pOwner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine { mOwner = pOwner, mRoutine = pRoutine, mName = pName };
			sCoroutines.Add (coroutine);
			Resume (coroutine);
			return coroutine;
		}

		/// <summary>Runs pCoroutine to its next yield and notes what it waits for.</summary>
		static void Resume (Coroutine pCoroutine)
		{
			bool more;
			try {
				more = pCoroutine.mRoutine.MoveNext ();
			} catch (Exception e) {
				Debug.LogException (e);
				more = false;
			}
			if (pCoroutine.mDone)
				return;
			if (!more) {
				Finish (pCoroutine);
				return;
			}
			object current = pCoroutine.mRoutine.Current;
			pCoroutine.mReadyFrame = Time.frameCount + 1;
			pCoroutine.mWait = Coroutine.WaitKind.Frame;
			Coroutine child = current as Coroutine;
			if (current is WaitForSeconds) {
				pCoroutine.mWait = Coroutine.WaitKind.Seconds;
				pCoroutine.mResumeTime = Time.time + ((WaitForSeconds)current).mSeconds;
			} else if (current is WaitForEndOfFrame) {
				pCoroutine.mWait = Coroutine.WaitKind.EndOfFrame;
				pCoroutine.mReadyFrame = sEndOfFramePassed || Time.frameCount == 0 ? Time.frameCount + 1 : Time.frameCount;
			} else if (child != null && !child.mDone) {
				pCoroutine.mWait = Coroutine.WaitKind.Child;
				child.mWaiters.Add (pCoroutine);
			}
		}

		static void Finish (Coroutine pCoroutine)
		{
			pCoroutine.mDone = true;
			sCoroutines.Remove (pCoroutine);
			foreach (Coroutine waiter in pCoroutine.mWaiters.ToArray ())
				if (!waiter.mDone && waiter.mWait == Coroutine.WaitKind.Child)
					Resume (waiter);
			pCoroutine.mWaiters.Clear ();
		}

		static void RunCoroutines (bool pEndOfFrame)
		{
			foreach (Coroutine coroutine in sCoroutines.ToArray ()) {
				if (coroutine.mDone || coroutine.mWait == Coroutine.WaitKind.Child)
					continue;
				if ((coroutine.mWait == Coroutine.WaitKind.EndOfFrame) != pEndOfFrame || coroutine.mReadyFrame > Time.frameCount)
					continue;
				if (coroutine.mWait == Coroutine.WaitKind.Seconds && Time.time < coroutine.mResumeTime)
					continue;
				if (coroutine.mOwner.mDestroyed || !coroutine.mOwner.mGameObject.IsRunning) {
					coroutine.mDone = true;
					sCoroutines.Remove (coroutine);
					continue;
				}
				Resume (coroutine);
			}
		}

		/// <summary>Stops pOwner's coroutines: all, or those started under pName, running pRoutine, or pCoroutine.</summary>
		internal static void StopCoroutines (MonoBehaviour pOwner, string pName, IEnumerator pRoutine, Coroutine pCoroutine)
		{
			if ((object)pOwner == null)
				return;
			foreach (Coroutine coroutine in sCoroutines.ToArray ()) {
				if (!ReferenceEquals (coroutine.mOwner, pOwner))
					continue;
				if (pName != null && coroutine.mName != pName)
					continue;
				if (pRoutine != null && !ReferenceEquals (coroutine.mRoutine, pRoutine))
					continue;
				if (pCoroutine != null && !ReferenceEquals (coroutine, pCoroutine))
					continue;
				coroutine.mDone = true;
				sCoroutines.Remove (coroutine);
			}
		}
		#endregion

		#region Invokes
		internal static void AddInvoke (MonoBehaviour pOwner, string pName, float pTime, float pRate)
		{
			sInvokes.Add (new Invocation { mOwner = pOwner, mName = pName, mTime = Time.time + pTime, mRate = pRate });
		}

		internal static void CancelInvokes (MonoBehaviour pOwner, string pName)
		{
			if ((object)pOwner == null)
				return;
			sInvokes.RemoveAll (i => ReferenceEquals (i.mOwner, pOwner) && (pName == null || i.mName == pName));
		}

		/// <summary>Due invokes run (a repeating one as many times as its rate fits in the time passed).</summary>
		static void RunInvokes ()
		{
			foreach (Invocation invocation in sInvokes.ToArray ()) {
				for (int count = 0; count < 1000 && invocation.mTime <= Time.time && sInvokes.Contains (invocation); count++) {
					if (invocation.mOwner.mDestroyed) {
						sInvokes.Remove (invocation);
						break;
					}
					if (invocation.mRate < 0f)
						sInvokes.Remove (invocation);
					else
						invocation.mTime += Math.Max (invocation.mRate, cFrameTime * 0.5f);
					MethodInfo method = FindLifecycle (invocation.mOwner.GetType (), invocation.mName, false);
					if (method == null)
						Debug.LogError ("Trying to Invoke method: " + invocation.mOwner.GetType ().Name + "." + invocation.mName + " couldn't be called.");
					else
						Send (invocation.mOwner, invocation.mName, null, false);
				}
			}
		}
		#endregion
	}
}

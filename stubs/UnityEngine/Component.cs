// Stand-in for the Unity engine: Component and Behaviour.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Component reaches its GameObject's transform, name and components. Behaviour adds an enabled
	/// flag, and while the object runs each change is passed to EngineLoop. The internal hooks let
	/// the loop advance engine components.
	/// </summary>
	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mAwoken;

		#region Properties
		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject != null ? mGameObject.transform : null; } }

		/// <summary>
		/// This is read-only here, whereas Unity's Component.tag can also be set.
		/// </summary>
		public string tag {
			get { return mGameObject.tag; }
		}

		internal override string GetName ()
		{
			return mGameObject != null ? mGameObject.name : base.GetName ();
		}

		internal override void SetName (string pName)
		{
			if (mGameObject != null)
				mGameObject.name = pName;
			else
				base.SetName (pName);
		}
		#endregion

		#region Legacy shortcuts
		public Animation animation { get { return GetComponent<Animation> (); } }
		public AudioSource audio { get { return GetComponent<AudioSource> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		#endregion

		#region Components
		public T GetComponent<T> () where T : Component
		{
			return mGameObject.GetComponent<T> ();
		}

		/// <summary>The first T on this object or an active descendant (depth first).</summary>
		public T GetComponentInChildren<T> () where T : Component
		{
			T[] found = GetComponentsInChildren<T> (false);
			return found.Length > 0 ? found [0] : null;
		}

		/// <summary>The first T on this object or its ancestors, active objects only.</summary>
		public T GetComponentInParent<T> () where T : Component
		{
			for (Transform t = transform; t != null; t = t.mParent) {
				if (!t.gameObject.activeInHierarchy)
					continue;
				T found = t.gameObject.GetComponent<T> ();
				if (found != null)
					return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			return GetComponentsInChildren<T> (false);
		}

		public T[] GetComponentsInChildren<T> (bool pIncludeInactive) where T : Component
		{
			List<T> result = new List<T> ();
			Collect (transform, pIncludeInactive, result);
			return result.ToArray ();
		}

		static void Collect<T> (Transform pTransform, bool pIncludeInactive, List<T> pResult) where T : Component
		{
			GameObject go = pTransform.gameObject;
			if (go.mDestroyed || (!pIncludeInactive && !go.activeInHierarchy))
				return;
			foreach (Component component in go.mComponents)
				if (component is T && !component.mDestroyed)
					pResult.Add ((T)component);
			foreach (Transform child in pTransform.mChildren.ToArray ())
				Collect (child, pIncludeInactive, pResult);
		}
		#endregion

		#region Engine hooks
		/// <summary>After Awake (or, for engine components, when first running).</summary>
		internal virtual void EngineAwake ()
		{
		}

		internal virtual void EngineEnable ()
		{
		}

		/// <summary>Once a frame while running (engine components advance their state here).</summary>
		internal virtual void EngineUpdate (float pDeltaTime)
		{
		}

		/// <summary>After a clone's fields were copied from pSource.</summary>
		internal virtual void OnCloned (Component pSource)
		{
		}
		#endregion
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		internal bool mOnEnabled;

		public bool enabled {
			get { return mEnabled; }
			set {
				if (mEnabled == value)
					return;
				mEnabled = value;
				if (mGameObject != null && mGameObject.IsRunning)
					EngineLoop.EnabledChanged (this);
			}
		}

		public bool isActiveAndEnabled {
			get { return mEnabled && mGameObject != null && mGameObject.activeInHierarchy; }
		}
	}
}

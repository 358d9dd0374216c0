// Stand-in for the Unity engine: GameObject (components, tags, layers, activation, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		#region Fields
		internal readonly List<Component> mComponents = new List<Component> ();
		internal bool mActiveSelf = true;
		internal bool mDontDestroyOnLoad;
		internal bool mIsAsset;
		string mTag = "Untagged";
		int mLayer;
		readonly Transform mTransform;
		#endregion

		#region Construction
		public GameObject (string pName)
		{
			name = pName;
			mTransform = new Transform ();
			mTransform.mGameObject = this;
			mComponents.Add (mTransform);
			EngineLoop.Register (this);
		}
		#endregion

		#region Properties
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return mTransform; } }

		public string tag {
			get { return mTag; }
			// Any string is accepted here, and null or empty becomes "Untagged"; Unity throws for
			// a tag that is not defined in the project's tag list.
			set { mTag = string.IsNullOrEmpty (value) ? "Untagged" : value; }
		}

		public int layer {
			get { return mLayer; }
			// This stub has no range check; Unity accepts only layers 0 to 31 and reports an error
			// for any other value.
			set { mLayer = value; }
		}

		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy {
			get {
				for (Transform t = mTransform; t != null; t = t.mParent)
					if (!t.gameObject.mActiveSelf)
						return false;
				return !mDestroyed;
			}
		}

		/// <summary>A registered resource (prefab) or a child of one: outside the scene, no callbacks.</summary>
		internal bool IsAsset {
			get { return mTransform.root.gameObject.mIsAsset; }
		}

		/// <summary>Live in the scene and active: its behaviours receive callbacks.</summary>
		internal bool IsRunning {
			get { return !mDestroyed && activeInHierarchy && !IsAsset; }
		}
		#endregion

		#region Legacy shortcuts
		public Animation animation { get { return GetComponent<Animation> (); } }
		public Camera camera { get { return GetComponent<Camera> (); } }
		public Collider collider { get { return GetComponent<Collider> (); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem> (); } }
		#endregion

		#region Activation
		public void SetActive (bool pValue)
		{
			if (mActiveSelf == pValue)
				return;
			bool wasRunning = IsRunning;
			mActiveSelf = pValue;
			if (!wasRunning && IsRunning)
				EngineLoop.Activate (this);
			else if (wasRunning && !IsRunning)
				EngineLoop.Deactivate (this);
		}
		#endregion

		#region Components
		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		internal Component AddComponent (Type pType)
		{
			Component component = (Component)Activator.CreateInstance (pType, true);
			component.mGameObject = this;
			Cloner.InitSerializedFields (component);
			mComponents.Add (component);
			if (IsRunning)
				EngineLoop.Activate (component);
			return component;
		}

		public T GetComponent<T> () where T : Component
		{
			foreach (Component component in mComponents)
				if (component is T && !component.mDestroyed)
					return (T)component;
			return null;
		}

		public T[] GetComponents<T> () where T : Component
		{
			List<T> result = new List<T> ();
			foreach (Component component in mComponents)
				if (component is T && !component.mDestroyed)
					result.Add ((T)component);
			return result.ToArray ();
		}

		public T GetComponentInChildren<T> () where T : Component
		{
			return mTransform.GetComponentInChildren<T> ();
		}

		public T[] GetComponentsInChildren<T> () where T : Component
		{
			return mTransform.GetComponentsInChildren<T> (false);
		}

		public T[] GetComponentsInChildren<T> (bool pIncludeInactive) where T : Component
		{
			return mTransform.GetComponentsInChildren<T> (pIncludeInactive);
		}
		#endregion

		#region Find
		/// <summary>An active object by name, or by path "a/b" (a leading "/" starts at a root).</summary>
		public static GameObject Find (string pName)
		{
			if (string.IsNullOrEmpty (pName))
				return null;
			bool rootOnly = pName [0] == '/';
			string path = rootOnly ? pName.Substring (1) : pName;
			int slash = path.IndexOf ('/');
			string first = slash < 0 ? path : path.Substring (0, slash);
			foreach (GameObject go in EngineLoop.SceneObjects ()) {
				if (go.name != first || !go.activeInHierarchy)
					continue;
				if (rootOnly && go.mTransform.mParent != null)
					continue;
				if (slash < 0)
					return go;
				Transform found = go.mTransform.Find (path.Substring (slash + 1));
				if (found != null && found.gameObject.activeInHierarchy)
					return found.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag (string pTag)
		{
			// A tag that is not defined just gives null here, whereas Unity throws when the tag is
			// not defined in the project.
			foreach (GameObject go in EngineLoop.SceneObjects ())
				if (go.mTag == pTag && go.activeInHierarchy)
					return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag (string pTag)
		{
			return FindWithTag (pTag);
		}
		#endregion
	}
}

// Stand-in for the Unity engine: UnityEngine.Object (null after Destroy, Instantiate, Destroy at the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		#region Fields
		string mName = string.Empty;
		internal bool mDestroyed;
		internal bool mDestroyPending;
		#endregion

		#region Name and null semantics
		public string name {
			get { return GetName (); }
			set { SetName (value); }
		}

		internal virtual string GetName () { return mName; }
		internal virtual void SetName (string pName) { mName = pName ?? string.Empty; }

		static bool IsNull (Object pObject)
		{
			return (object)pObject == null || pObject.mDestroyed;
		}

		public static implicit operator bool (Object pObject)
		{
			return !IsNull (pObject);
		}

		public static bool operator == (Object pA, Object pB)
		{
			bool aNull = IsNull (pA), bNull = IsNull (pB);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals (pA, pB);
		}

		public static bool operator != (Object pA, Object pB)
		{
			return !(pA == pB);
		}

		public override bool Equals (object pOther)
		{
			Object other = pOther as Object;
			if (pOther != null && (object)other == null)
				return false;
			return this == other;
		}

		public override int GetHashCode () { return base.GetHashCode (); }

		public override string ToString ()
		{
			return name + " (" + GetType ().FullName + ")";
		}
		#endregion

		#region Destroy
		public static void Destroy (Object pObject)
		{
			Destroy (pObject, 0f);
		}

		/// <summary>Queued: done at the end of the frame in which the delay has passed.</summary>
		public static void Destroy (Object pObject, float pDelay)
		{
			if (IsNull (pObject) || IsPrefab (pObject))
				return;
			EngineLoop.QueueDestroy (pObject, pDelay);
		}

		public static void DestroyImmediate (Object pObject)
		{
			if (IsNull (pObject) || IsPrefab (pObject))
				return;
			EngineLoop.DestroyNow (pObject);
		}

		/// <summary>A registered prefab (or part of one) is an asset: Unity refuses to destroy it.</summary>
		static bool IsPrefab (Object pObject)
		{
			GameObject go = GameObjectOf (pObject);
			if (go == null || !go.IsAsset)
				return false;
			Debug.LogError ("Destroying assets is not permitted to avoid data loss: " + pObject.name);
			return true;
		}

		public static void DontDestroyOnLoad (Object pObject)
		{
			GameObject go = GameObjectOf (pObject);
			if (go != null)
				go.transform.root.gameObject.mDontDestroyOnLoad = true;
		}

		/// <summary>The GameObject itself, or a component's; null for any other object.</summary>
		static GameObject GameObjectOf (Object pObject)
		{
			Component component = pObject as Component;
			return (object)component != null ? component.mGameObject : pObject as GameObject;
		}

		/// <summary>Called when the object really goes away.</summary>
		internal virtual void OnEngineDestroy ()
		{
			mDestroyed = true;
		}
		#endregion

		#region Find
		public static Object FindObjectOfType (Type pType)
		{
			foreach (GameObject go in EngineLoop.SceneObjects ()) {
				if (!go.activeInHierarchy)
					continue;
				if (pType == typeof(GameObject))
					return go;
				foreach (Component component in go.mComponents)
					if (pType.IsInstanceOfType (component) && !component.mDestroyed)
						return component;
			}
			return null;
		}

		public static T FindObjectOfType<T> () where T : Object
		{
			return (T)FindObjectOfType (typeof(T));
		}
		#endregion

		#region Instantiate
		/// <summary>A copy where the original is; a scene object's copy takes its hierarchy along.</summary>
		public static Object Instantiate (Object pOriginal)
		{
			GameObject go = GameObjectToClone (pOriginal);
			if (go != null)
				return Instantiate (pOriginal, go.transform.position, go.transform.rotation);
			Object copy = pOriginal.CloneAsset ();
			copy.mName = pOriginal.name + "(Clone)";
			return copy;
		}

		public static Object Instantiate (Object pOriginal, Vector3 pPosition, Quaternion pRotation)
		{
			GameObject go = GameObjectToClone (pOriginal);
			if (go == null)
				return Instantiate (pOriginal);
			GameObject clone = Cloner.Clone (go, pPosition, pRotation);
			Component component = pOriginal as Component;
			if ((object)component != null)
				return clone.mComponents [go.mComponents.IndexOf (component)];
			return clone;
		}

		/// <summary>The GameObject that a copy of pOriginal clones; null for an asset (material, texture, clip...).</summary>
		static GameObject GameObjectToClone (Object pOriginal)
		{
			if (IsNull (pOriginal))
				throw new ArgumentException ("The Object you want to instantiate is null.");
			return GameObjectOf (pOriginal);
		}

		/// <summary>Copy of a non-scene asset (material, texture, clip...).</summary>
		internal virtual Object CloneAsset ()
		{
			Object copy = (Object)MemberwiseClone ();
			copy.mDestroyed = false;
			copy.mDestroyPending = false;
			return copy;
		}
		#endregion
	}

	/// <summary>Compares engine objects by reference (== treats all destroyed objects as equal).</summary>
	internal sealed class ReferenceComparer : IEqualityComparer<Object>
	{
		public static readonly ReferenceComparer Instance = new ReferenceComparer ();

		public bool Equals (Object pA, Object pB) { return ReferenceEquals (pA, pB); }
		public int GetHashCode (Object pObject) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (pObject); }
	}

	/// <summary>Marks a private field that a clone copies (like Unity's serialized fields).</summary>
	[AttributeUsage (AttributeTargets.Field)]
	internal sealed class SerializeField : Attribute
	{
	}

	/// <summary>
	/// Clones a GameObject hierarchy: same names, tags, layers and active flags; each component gets the
	/// source's public and [SerializeField] fields (Unity's serialized state), with references to objects
	/// inside the hierarchy pointed at their clones. Awake/OnEnable then run as for a new object.
	/// </summary>
	static class Cloner
	{
		const BindingFlags cFieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static GameObject Clone (GameObject pSource, Vector3 pPosition, Quaternion pRotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object> (ReferenceComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>> ();
			GameObject clone = CloneTree (pSource, null, map, pairs);
			clone.name = pSource.name + "(Clone)";
			clone.transform.position = pPosition;
			clone.transform.rotation = pRotation;
			foreach (KeyValuePair<Component, Component> pair in pairs)
				CopyFields (pair.Key, pair.Value, map);
			EngineLoop.Activate (clone);
			return clone;
		}

		static GameObject CloneTree (GameObject pSource, Transform pParent, Dictionary<Object, Object> pMap, List<KeyValuePair<Component, Component>> pPairs)
		{
			GameObject go = new GameObject (pSource.name);
			go.tag = pSource.tag;
			go.layer = pSource.layer;
			go.mActiveSelf = pSource.mActiveSelf;
			pMap [pSource] = go;
			Transform st = pSource.transform, t = go.transform;
			if (pParent != null) {
				t.mParent = pParent;
				pParent.mChildren.Add (t);
			}
			t.mLocalPosition = st.mLocalPosition;
			t.mLocalRotation = st.mLocalRotation;
			t.mLocalScale = st.mLocalScale;
			pMap [st] = t;
			foreach (Component component in pSource.mComponents) {
				if (component is Transform || component.mDestroyed)
					continue;
				Component copy = (Component)Activator.CreateInstance (component.GetType (), true);
				copy.mGameObject = go;
				go.mComponents.Add (copy);
				pMap [component] = copy;
				pPairs.Add (new KeyValuePair<Component, Component> (component, copy));
			}
			foreach (Transform child in st.mChildren)
				CloneTree (child.gameObject, t, pMap, pPairs);
			return go;
		}

		static void CopyFields (Component pSource, Component pCopy, Dictionary<Object, Object> pMap)
		{
			foreach (FieldInfo field in SerializedFields (pSource.GetType ())) {
				object value = field.GetValue (pSource);
				if (IsCopied (field.FieldType, value))
					field.SetValue (pCopy, Map (value, pMap));
			}
			if (pSource is Behaviour)
				((Behaviour)pCopy).mEnabled = ((Behaviour)pSource).mEnabled;
			pCopy.OnCloned (pSource);
		}

		/// <summary>
		/// As Unity's serializer does for a new component: serialized strings, arrays, lists and [Serializable]
		/// classes left null are made empty, so inspector fields are never null.
		/// </summary>
		internal static void InitSerializedFields (Component pComponent)
		{
			foreach (FieldInfo field in SerializedFields (pComponent.GetType ())) {
				if (field.GetValue (pComponent) != null)
					continue;
				Type fieldType = field.FieldType;
				if (fieldType == typeof(string))
					field.SetValue (pComponent, "");
				else if (fieldType.IsArray)
					field.SetValue (pComponent, Array.CreateInstance (fieldType.GetElementType (), 0));
				else if ((fieldType.IsGenericType && fieldType.GetGenericTypeDefinition () == typeof(List<>))
					|| (fieldType.IsSerializable && fieldType.IsClass && !fieldType.IsAbstract && fieldType != typeof(string)
						&& !typeof(Delegate).IsAssignableFrom (fieldType) && fieldType.GetConstructor (Type.EmptyTypes) != null))
					field.SetValue (pComponent, Activator.CreateInstance (fieldType));
			}
		}

		/// <summary>The fields Unity serializes, the base classes' too: public or [SerializeField], neither readonly nor [NonSerialized].</summary>
		static IEnumerable<FieldInfo> SerializedFields (Type pType)
		{
			for (Type type = pType; type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields (cFieldFlags))
					if (!field.IsInitOnly && !field.IsNotSerialized && (field.IsPublic || field.IsDefined (typeof(SerializeField), true)))
						yield return field;
		}

		/// <summary>Values, strings, engine objects, arrays and lists, and [Serializable] classes are copied.</summary>
		static bool IsCopied (Type pType, object pValue)
		{
			if (pValue == null)
				return false;
			if (typeof(Delegate).IsAssignableFrom (pType))
				return false;
			Type type = pValue.GetType ();
			if (type.IsValueType || type == typeof(string) || pValue is Object || type.IsArray || pValue is IList)
				return true;
			return type.IsSerializable && !(pValue is IEnumerable);
		}

		static object Map (object pValue, Dictionary<Object, Object> pMap)
		{
			Object unityObject = pValue as Object;
			if ((object)unityObject != null) {
				Object mapped;
				return pMap.TryGetValue (unityObject, out mapped) ? mapped : unityObject;
			}
			Array array = pValue as Array;
			if (array != null) {
				Array copy = (Array)array.Clone ();
				if (copy.Rank == 1)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue (Map (copy.GetValue (i), pMap), i);
				return copy;
			}
			IList list = pValue as IList;
			if (list != null && pValue.GetType ().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance (pValue.GetType ());
				foreach (object item in list)
					copy.Add (Map (item, pMap));
				return copy;
			}
			return pValue;
		}
	}
}

// Stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke) and its attributes.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mStarted;

		#region Coroutines
		public Coroutine StartCoroutine (IEnumerator pRoutine)
		{
			return EngineLoop.StartCoroutine (this, pRoutine, null);
		}

		public Coroutine StartCoroutine (string pMethodName)
		{
			return StartCoroutine (pMethodName, null);
		}

		/// <summary>Starts the named IEnumerator method (private or inherited); StopCoroutine(string) can stop it.</summary>
		public Coroutine StartCoroutine (string pMethodName, object pValue)
		{
			MethodInfo method = EngineLoop.FindMessage (GetType (), pMethodName, pValue);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom (method.ReturnType)) {
				Debug.LogError ("Coroutine '" + pMethodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try {
				routine = (IEnumerator)method.Invoke (this, method.GetParameters ().Length == 0 ? null : new object[] { pValue });
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException);
				return null;
			}
			return EngineLoop.StartCoroutine (this, routine, pMethodName);
		}

		public void StopCoroutine (string pMethodName)
		{
			EngineLoop.StopCoroutines (this, pMethodName, null, null);
		}

		public void StopCoroutine (IEnumerator pRoutine)
		{
			EngineLoop.StopCoroutines (this, null, pRoutine, null);
		}

		public void StopCoroutine (Coroutine pCoroutine)
		{
			EngineLoop.StopCoroutines (this, null, null, pCoroutine);
		}
		#endregion

		#region Invoke
		public void Invoke (string pMethodName, float pTime)
		{
			EngineLoop.AddInvoke (this, pMethodName, pTime, -1f);
		}

		public void InvokeRepeating (string pMethodName, float pTime, float pRepeatRate)
		{
			EngineLoop.AddInvoke (this, pMethodName, pTime, pRepeatRate);
		}

		public void CancelInvoke (string pMethodName)
		{
			EngineLoop.CancelInvokes (this, pMethodName);
		}
		#endregion
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		/// <summary>
		/// The menu name is ignored here; Unity keeps it and lists the component under that path in
		/// the editor's Add Component menu.
		/// </summary>
		public AddComponentMenu (string pMenuName)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public abstract class PropertyAttribute : Attribute
	{
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute (float pMin, float pMax)
		{
			min = pMin;
			max = pMax;
		}
	}
}

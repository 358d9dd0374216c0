/*
 * Keeps this object at the average position of the role pivots, with its height fixed at
 * emittPosY. On request it spawns a random particle prefab as a child, so the effect moves with
 * that centre. StopParticleEffect destroys the effect, and OnDestroy calls it.
 */
using UnityEngine;

namespace RenreRia.GlobalCommon
{
	[AddComponentMenu("RenreRia/Global Common/Common/Role Follow Particle Player")]
	public class TallenorRoleFollowParticlePlayer : MonoBehaviour
	{
		#region Insepector settings
		// used for computing pivot
		public Transform[] rolePivotTranses;
		// particle (pos y)
		public float emittPosY;
		public GameObject[] particleEffectPrefabObjects;
		#endregion
		
		#region private
		/// <summary>
		/// Holds the effect instance made by the latest PlayParticleEffect call. It is null when
		/// nothing is playing or after a stop.
		/// </summary>
		private GameObject mCurrPlayingParticleEffectObject;
		#endregion
		
		#region MonoBehaviour functions
		void OnDestroy()
		{
			StopParticleEffect();
		}
		
		void Update()
		{
			if (rolePivotTranses == null){ return; }
			if (rolePivotTranses.Length <= 0) { return; }
			
			Vector3 pivotPos = Vector3.zero;
			foreach (Transform roleTran in rolePivotTranses)
			{
				pivotPos += roleTran.position;
			}
			// For example, pivots at x=0 and x=2 give x=1. Y is then overwritten with emittPosY,
			// so only the horizontal centre is taken from the roles.
			pivotPos /= rolePivotTranses.Length;
			pivotPos.y = emittPosY;
			transform.position = pivotPos;
		}
		#endregion
		
		#region public functions
		public void PlayParticleEffect()
		{
			if (particleEffectPrefabObjects == null) { return; }
			if (particleEffectPrefabObjects.Length <= 0) { return; }
			
			// The integer Random.Range excludes its upper bound, so the index stays within 0 to
			// Length-1.
			int index = Random.Range(0, particleEffectPrefabObjects.Length);
			mCurrPlayingParticleEffectObject = TallenorGlobalDefs.AddChild(gameObject, particleEffectPrefabObjects[index]);
			if (mCurrPlayingParticleEffectObject == null) { return; }
			
			ParticleSystem[] pars = mCurrPlayingParticleEffectObject.GetComponentsInChildren<ParticleSystem>();
			if (pars == null) { return; }
			foreach (ParticleSystem par in pars)
			{
				par.Play();
			}
		}
		
		public void StopParticleEffect()
		{
			if (mCurrPlayingParticleEffectObject == null) { return; }
			Destroy(mCurrPlayingParticleEffectObject);
			mCurrPlayingParticleEffectObject = null;
		}
		#endregion
	}
}

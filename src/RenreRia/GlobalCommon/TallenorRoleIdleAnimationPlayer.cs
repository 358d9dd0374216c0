using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Boomlagoon.JSON;

namespace RenreRia.GlobalCommon
{
	/// <summary>
	/// Supplies the idle and touch animations a role plays; this base always returns the standby
	/// data, and its virtual members let subclasses choose other data.
	/// </summary>
	public class TallenorRoleIdleAnimPlayerData
	{
		public CharacterPlayStatus mStatus = CharacterPlayStatus.Non;
		public TallenorRoleIdleAnimPlayerData()
		{
			mStatus = CharacterPlayStatus.Non;
			IsEnableSound = true;
		}
		
		/// <summary>
		/// get or set a value indicating whether this instance is enable sound.
		/// </summary>
		public bool IsEnableSound
		{
			get; set;
		}
		
		/// <summary>
		/// Gets or sets the standby anim data.
		/// </summary>
		/// <value>The standby anim data.</value>
		public TallenorRoleIdleAnimData BasicAnimData_StandBy
		{
			get; set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is stand.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is stand; otherwise, <c>false</c>.
		/// </value>
		public virtual bool IsStand
		{
			get{ return true; }
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is sit.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is sit; otherwise, <c>false</c>.
		/// </value>
		public virtual bool IsSit
		{
			get{ return false; }
		}
		
		/// <summary>
		/// Gets the next anim data.
		/// </summary>
		/// <returns>The anim data.</returns>
		public virtual TallenorRoleIdleAnimData NextAnimData()
		{
			return BasicAnimData_StandBy;
		}
		
		/// <summary>
		/// Gets the touch data.
		/// </summary>
		/// <returns>The touch data.</returns>
		public virtual TallenorRoleIdleAnimData GetTouchData(CharacterTapPart part)
		{
			return BasicAnimData_StandBy;
		}
		
		/// <summary>
		/// Sets the stanby data.
		/// </summary>
		/// <param name="pStandbyNormal">P standby normal.</param>
		public void SetStanbyData(TallenorRoleIdleAnimData pStandbyNormal)
		{
			BasicAnimData_StandBy = pStandbyNormal;
		}
	}
	
	[AddComponentMenu("RenreRia/Global Common/Common/Role Idle Animation Player")]
	public class TallenorRoleIdleAnimationPlayer : MonoBehaviour 
	{
		#region "private"
		private Queue<TallenorRoleIdleAnimPlayerData> mAnimPlayerDatas;
		private TallenorRoleIdleAnimPlayerData mCurrAnimPlayerData = null;
		private TallenorRoleIdleAnimData mCurrAnimData = null;
		
		// Append Diys
		private List<TallenorRoleIdleAnimData> mAnimDataList;
		private Dictionary<string, TallenorRoleIdleAnimTarget> mAnimTargets = null;
		private List<GameObject> mAppendedObjects = null;
		#endregion
		
		#region "Properties"
		public bool PlayStandbyEnable
		{
			get;set;
		}

		#endregion
		
		#region "MB functions"
		/// <summary>
		/// Both InsertTargetAnimations overloads read mAnimDataList, so they must not run before
		/// Start.
		/// </summary>
		void Start()
		{
			mAnimDataList = new List<TallenorRoleIdleAnimData>();
			if (mAnimTargets == null)
			{
				UpdateAnimationTargets();
			}
		}
		
		void OnDestroy()
		{
			CleanAppendObjectFromTargets(true);
		}
		
		/// <summary>
		/// When the clip has ended, its effects are released before the next clip starts.
		/// AnimationIsPlaying reports true while AutoSwitch is off, so inserted animations are not
		/// replaced here.
		/// </summary>
		void Update()
		{
			if (CanPlayAnimation == false) { return; }
			
			if (AnimationIsPlaying == false)
			{
				CleanAppendObjectFromTargets();
				SwitchAnimation();
			}
		}
		#endregion
		
		#region public functions
		/// <summary>
		/// Replaces the player data and drops whatever was playing. With pUpdateImmediately false
		/// nothing plays until PlayStandby, since CanPlayAnimation needs PlayStandbyEnable.
		/// </summary>
		public void UpdateAnimationDatas(TallenorRoleIdleAnimPlayerData pAnimPlayerData, bool pUpdateImmediately = true)
		{
			if (pAnimPlayerData == null)
			{
				return;
			}
			
			if (mAnimPlayerDatas == null)
			{
				mAnimPlayerDatas = new Queue<TallenorRoleIdleAnimPlayerData>();
			}
			
			// Does nothing when CanPlayAnimation is false, e.g. on the first call.
			StopAnimation();
			mAnimPlayerDatas.Clear();
			mCurrAnimPlayerData = pAnimPlayerData;
			if (pUpdateImmediately == true)
			{
				PlayStandbyEnable = true;
				SwitchAnimation();
			}
			else
			{
				PlayStandbyEnable = false;
			}
			AutoSwitch = true;
		}
		
		/// <summary>
		/// Updates the animation targets.
		/// </summary>
		protected void UpdateAnimationTargets()
		{
			// Find animation targets.
			Animation[] tAnims = GetComponentsInChildren<Animation>(true);
			// Indexes every Animation that has clips by its object name, with its descendant
			// transforms grouped by name so effects attach to every joint sharing a name. Two such
			// objects with the same name make Add throw.
			mAnimTargets = new Dictionary<string, TallenorRoleIdleAnimTarget>(tAnims.Length);
			
			foreach (Animation tAnim in tAnims)
			{
				if (tAnim.GetClipCount() <= 0) { continue; }
				
				Transform [] tTransforms = tAnim.GetComponentsInChildren<Transform>(true);
				Dictionary<string, List<Transform>> tTransformDic = new Dictionary<string, List<Transform>>(tTransforms.Length);
				
				foreach (Transform tTransform in tTransforms)
				{
					List<Transform> tTransformList = null;
					if (tTransformDic.ContainsKey(tTransform.name))
					{
						tTransformList = tTransformDic[tTransform.name];
					}
					else
					{
						tTransformList = new List<Transform>();
						tTransformDic.Add(tTransform.name, tTransformList);
					}
					tTransformList.Add(tTransform);
				}
				
				mAnimTargets.Add(tAnim.name, new TallenorRoleIdleAnimTarget(tAnim, tTransformDic));
			}
		}
		
		/// <summary>
		/// Switches the animation.
		/// </summary>
		public void SwitchAnimation()
		{
			if (mCurrAnimPlayerData == null) { return; }
			
			// A null result leaves mCurrAnimData null, which makes CanPlayAnimation false and
			// stops Update from switching.
			mCurrAnimData = mCurrAnimPlayerData.NextAnimData();
			
			if (mCurrAnimData != null)
			{
				Debug.Log("ani name = " + mCurrAnimData.AnimName);
				PlayAnimationDta(mCurrAnimData);
			}
		}
		#endregion
		
		#region "Animation Players"
		/// <summary>
		/// Plaies the standby.
		/// </summary>
		public void PlayStandby()
		{
			PlayStandbyEnable = true;
			SwitchAnimation();
		}
		
		/// <summary>
		/// Stops the animation.
		/// </summary>
		public void StopAnimation()
		{
			if (CanPlayAnimation == false) { return; }
			
			PlayStandbyEnable = false;
			StopTargetAnimations(mCurrAnimData.AnimName);
			StopAnimAudio();
			CleanAppendObjectFromTargets(true);
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance can play animation.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance can play animation; otherwise, <c>false</c>.
		/// </value>
		public bool CanPlayAnimation
		{
			get
			{
				if (PlayStandbyEnable == false) { return false; }
				return mAnimTargets != null && mCurrAnimData != null;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is auto switch.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is auto switch; otherwise, <c>false</c>.
		/// </value>
		public bool AutoSwitch
		{
			get{    return mAutoSwitch; }
			set{    mAutoSwitch = value; }
		}
		private bool mAutoSwitch = true;
		private bool mPlaySoundEnable = true;

		/// <summary>
		/// Gets a value indicating whether this instance is animation playing.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is animation playing; otherwise, <c>false</c>.
		/// </value>
		public bool AnimationIsPlaying
		{
			get
			{
				if (AutoSwitch == false) { return true; }
				if (!CanPlayAnimation) { return false; }
				
				foreach (TallenorRoleIdleAnimTarget tTarget in mAnimTargets.Values)
				{
					if (tTarget.TargetAnim.IsPlaying(mCurrAnimData.AnimName))
					{
						return true;
					}
				}
				
				return false;
			}
		}
		#endregion
	
		#region "Play animation datas"
		/// <summary>
		/// Plays one animation outside the idle cycle, skipping it if it is already current.
		/// AutoSwitch stays off for the clip length so Update does not replace it; a looping clip
		/// gives a zero wait.
		/// </summary>
		public IEnumerator InsertTargetAnimations(TallenorRoleIdleAnimData pAnimData)
		{
			if (mCurrAnimData == null || mCurrAnimData.AnimName != pAnimData.AnimName)
			{
				mCurrAnimData = pAnimData;
			}
			else
			{
				yield break;
			}
			AutoSwitch = false;
			float delayTime = PlayAnimationDta(pAnimData);
			
			yield return new WaitForSeconds(delayTime);		// wait animation finished.
			// A looping clip inserted while a list still has entries keeps AutoSwitch off, so it
			// keeps running.
			if (mAnimDataList.Count == 0 || mCurrAnimData.mWrapMode != WrapMode.Loop)
			{
				AutoSwitch = true;
			}
		}

		/// <summary>
		/// Plays the list in order with AutoSwitch off, waiting for each entry's clip to end.
		/// </summary>
		public IEnumerator InsertTargetAnimations(List<TallenorRoleIdleAnimData> pAnimDatas)
		{
			AutoSwitch = false;
			mAnimDataList.Clear();
			mAnimDataList.AddRange(pAnimDatas.ToArray());
			
			foreach (TallenorRoleIdleAnimData tAnimData in pAnimDatas)
			{
				mAnimDataList.Remove(tAnimData);	// delete context
				
				mCurrAnimData = tAnimData;					// refresh context
				float delayTime = PlayAnimationDta(tAnimData);
				yield return new WaitForSeconds(delayTime);		// wait animation finished.
			}
			if (mAnimDataList.Count == 0 || mCurrAnimData.mWrapMode != WrapMode.Loop)
			{
				AutoSwitch = true;
			}
		}
		
		/// <summary>
		/// Cross-fades the clip on every target that has it and returns the time to wait: the clip
		/// length, or 0 when it loops or no target has it. Sound and effects are added once per
		/// matching target.
		/// </summary>
		private float PlayAnimationDta(TallenorRoleIdleAnimData pAnimData)
		{
		    float delayTime = 0.0f;
		    if (pAnimData == null) { return delayTime; }
		 	if ( mAnimTargets == null) { return delayTime; }
		    
			if (mCurrAnimData == null ) { return delayTime; }
			foreach (TallenorRoleIdleAnimTarget tTarget in mAnimTargets.Values)
			{
			    AnimationClip clip = tTarget.TargetAnim.GetClip(pAnimData.AnimName);
			    if (clip != null)
			    {
			        clip.wrapMode = pAnimData.mWrapMode;
					tTarget.TargetAnim.wrapMode = pAnimData.mWrapMode;
					tTarget.TargetAnim.CrossFade(pAnimData.AnimName, 0.1f);
					PlayAnimAudio(pAnimData.AnimAudioType);
					// Add Appended Objects
					AddAppendObjectToTargets(pAnimData.AppendContents);
					if(pAnimData.mWrapMode != WrapMode.Loop) //待機時(Loop)のみdelayタイミングを無効化する
						delayTime = clip.length;
				}
			}
			return delayTime;
		}
				
		private void StopTargetAnimations(string pAnimName)
		{
			if (string.IsNullOrEmpty(pAnimName)) { return; }
			foreach (TallenorRoleIdleAnimTarget tTarget in mAnimTargets.Values)
			{
				AnimationClip clip = tTarget.TargetAnim.GetClip(pAnimName);
			    if (clip != null)
			    {
					tTarget.TargetAnim.Stop(pAnimName);
				}
			}
		}
		#endregion
		
		#region "Animations' Audio player
		/// <summary>
		/// Sound plays only while the music setting is on; an AudioSource is added on first use.
		/// </summary>
		private void PlayAnimAudio(GameAudioType pAudioType)
		{
			if (TallenorGlobalDefs.Settings_MusicIsOn == false) { return; }
			if (this.audio == null)
			{
				this.gameObject.AddComponent<AudioSource>();
				this.audio.playOnAwake = false;
			}
			if ( (this.audio == null) || (pAudioType == GameAudioType.None) || (this.audio.enabled == false) )
			{
				return;
			}
			
			CCAudioPlayer.PlayAudio(this.gameObject, pAudioType, false);
		}
		
		private void StopAnimAudio()
		{
			CCAudioPlayer.StopAudio(this.gameObject);
		}
		#endregion

		#region "Append Diys"
		/// <summary>
		/// Places one copy of each content's Resources prefab under every named joint, keeping the
		/// prefab's local pose. mAppendedObjects keeps them with those not yet cleaned; Update cleans
		/// before switching.
		/// </summary>
		private void AddAppendObjectToTargets(List<TallenorRoleIdleAnimAppendContentData> pAppendContentDatas)
		{
			if (pAppendContentDatas == null) { return; }
			{
				if (mAppendedObjects == null)
				{
					mAppendedObjects = new List<GameObject>();
				}
				
				// Add Appended Objects.
				foreach (TallenorRoleIdleAnimAppendContentData appendContentData in pAppendContentDatas)
				{
					GameObject appendObject = Resources.Load(appendContentData.ResourceName, typeof(GameObject)) as GameObject;
					if (appendObject == null){ continue; }
					
					foreach (KeyValuePair<string, string[]> appendTarget in appendContentData.AppendTargets)
					{
						if (!mAnimTargets.ContainsKey(appendTarget.Key)) { continue; }
						Dictionary<string, List<Transform>> tTransformDic = mAnimTargets[appendTarget.Key].TargetTransforms;
						foreach (string tTargetJointName in appendTarget.Value)
						{
							if (!tTransformDic.ContainsKey(tTargetJointName)) { continue; }
							foreach (Transform tTargetTrans in tTransformDic[tTargetJointName])
							{
								GameObject appendObjectTemp = Instantiate(appendObject) as GameObject;
								if (appendObjectTemp == null) { continue; }
								appendObjectTemp.transform.parent = tTargetTrans;
								appendObjectTemp.transform.localPosition = appendObject.transform.localPosition;
								appendObjectTemp.transform.localRotation = appendObject.transform.localRotation;
								appendObjectTemp.transform.localScale = appendObject.transform.localScale;
								mAppendedObjects.Add(appendObjectTemp);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Immediate cleanup, or an object already inactive, is destroyed now; otherwise the object
		/// is left to finish its particles. The list is dropped either way.
		/// </summary>
		private void CleanAppendObjectFromTargets(bool pImmediately = false)
		{
			if (mAppendedObjects == null) { return; }
			{
				foreach (GameObject appendObject in mAppendedObjects)
				{
					if (pImmediately || !appendObject.activeInHierarchy)
					{
						Destroy(appendObject);
					}
					else
					{
						StartCoroutine(CleanAppendObjectWhenNotAlive(appendObject));
					}
				}
				mAppendedObjects = null;
			}
		}
		
		/// <summary>
		/// Unparenting keeps the object where it is and out of the joint's lifetime; looping is
		/// turned off and the object is destroyed once no particle system is alive. With no
		/// particle systems it is destroyed after one frame.
		/// </summary>
		private IEnumerator CleanAppendObjectWhenNotAlive(GameObject pGo)
		{
		    if (pGo == null)
		        yield break;
		    ParticleSystem[] goParticleSystems = pGo.GetComponentsInChildren<ParticleSystem>();
			if (goParticleSystems != null)
			{
			    pGo.transform.parent = null;
				foreach (ParticleSystem parSys in goParticleSystems)
				{
					parSys.loop = false;
				}
				bool parSysIsAlive = true;
				while(parSysIsAlive)
				{
					yield return new WaitForEndOfFrame();
					parSysIsAlive = false;
					foreach (ParticleSystem parSys in goParticleSystems)
					{
						if (parSys.IsAlive())
						{
							parSysIsAlive = true;
							break;
						}
					}
				}
			}
		    Destroy(pGo);
		}
		
		private IEnumerator WaitUntilNoParticleSystem(Transform pTrans)
		{
			while (pTrans.GetComponentInChildren<ParticleSystem>() != null)
			{
				yield return new WaitForEndOfFrame();
			}
		}
		#endregion
		
		#region "Character's States"
		/// <summary>
		/// IsStand, IsSit and GetCharacterState need player data set by UpdateAnimationDatas;
		/// before that they throw.
		/// </summary>
		public bool IsStand
		{
			get { return mCurrAnimPlayerData.IsStand; }
		}

		public bool IsSit
		{
			get { return mCurrAnimPlayerData.IsSit; }
		}
		
		public CharacterPlayStatus GetCharacterState()
		{
			return mCurrAnimPlayerData.mStatus;
		}
		#endregion
		
		#region "Insert Touch Animation"
		/// <summary>
		/// Plays the touch animation for the tapped part from the current player data; start it as
		/// a coroutine to yield until it ends.
		/// </summary>
		public IEnumerator InsertTouchAnimation(CharacterTapPart part = CharacterTapPart.Character_Non)
		{
			TallenorRoleIdleAnimData tData = mCurrAnimPlayerData.GetTouchData(part);
			yield return StartCoroutine(InsertTargetAnimations(tData));
		}
		#endregion
		
	}
	
	internal class TallenorRoleIdleAnimTarget
	{
		public TallenorRoleIdleAnimTarget(Animation pTargetAnim, Dictionary<string, List<Transform>> pTargetTransforms)
		{
			TargetAnim = pTargetAnim;
			TargetTransforms = pTargetTransforms;
		}
		
		public Animation TargetAnim
		{
			get; private set;
		}
		
		public Dictionary<string, List<Transform>> TargetTransforms
		{
			get; private set;
		}
	}
}

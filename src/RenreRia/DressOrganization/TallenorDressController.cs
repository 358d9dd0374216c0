using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

namespace RenreRia.DressOrganization
{
	/// <summary>
	/// Dresses characters with the style items of TallenorDressAssetManager's catalogue. One
	/// character is the current one (SetDressCharacter); style items are first prepared (queued and
	/// their models loaded, one a frame) and then put on by UpdateStyleItems, which binds their
	/// skinned meshes to the character's bones. Each character keeps what it wears; a character
	/// targeted for the first time gets a copy of what the previous one wears.
	/// </summary>
	[AddComponentMenu("RenreRia/Dress Organization/Dress Controller")]
	public class TallenorDressController : MonoBehaviour
	{
		#region "Public Members"
		/// <summary>
		/// The current character's dressed style items: item name to its (first) skinned mesh.
		/// </summary>
		public Dictionary<string, SkinnedMeshRenderer> mDressedSytleItemLinkedRenderers = new Dictionary<string, SkinnedMeshRenderer>();
		public TallenorSceneObjectShadow mCharacterShadow;
		#endregion

		#region "Private Members"
		private class DressedStyleItem
		{
			public TallenorDressStyleCategoryItemData data;
			public List<SkinnedMeshRenderer> renderers = new List<SkinnedMeshRenderer>();
		}

		private class DressCharacter
		{
			public Transform character;
			public string rootBoneName;
			// style category -> the item worn in it
			public Dictionary<string, DressedStyleItem> items = new Dictionary<string, DressedStyleItem>();
			public Dictionary<string, SkinnedMeshRenderer> linkedRenderers = new Dictionary<string, SkinnedMeshRenderer>();
		}

		// A queued change of one style category; no data means the category is taken off.
		private class WillAddedStyleItem
		{
			public TallenorDressStyleCategoryItemData data;
			public GameObject instance;
		}

		private static TallenorDressController mSharedController = null;

		private ParticleSystem mMainCharacterSuitEffect;
		private bool mDressSoundEffectDisabled = false;
		private bool mDressDataPrepareIsReady = false;
		private bool mBasicDressPrepareIsReady = false;

		private List<DressCharacter> mDressCharacters = new List<DressCharacter>();
		private DressCharacter mCurrCharacter = null;

		private Dictionary<string, WillAddedStyleItem> mWillAddedStyleItems = new Dictionary<string, WillAddedStyleItem>();
		private bool mWillAddedStyleItemsIsLoading = false;
		private bool mResetStyleItems = false;
		#endregion

		#region "Properties"
		public static TallenorDressController SharedController
		{
			get
			{
				if (mSharedController == null)
				{
					GameObject tControllerObj = new GameObject("TallenorDressController");
					DontDestroyOnLoad(tControllerObj);
					mSharedController = tControllerObj.AddComponent<TallenorDressController>();
				}
				return mSharedController;
			}
		}

		/// <summary>
		/// Played on the main character when an item of a light-effect category is put on.
		/// </summary>
		public ParticleSystem MainCharacterSuitEffect
		{
			set { this .mMainCharacterSuitEffect = value; }
		}

		/// <summary>
		/// Silences the suit effect's sound.
		/// </summary>
		public bool DressSoundEffectDisabled
		{
			set { this .mDressSoundEffectDisabled = value; }
		}

		public bool AllsDressDataPrepareIsReady
		{
			get { return this .mDressDataPrepareIsReady; }
		}

		public bool AllBasicDressPrepareIsReady
		{
			get { return this .mBasicDressPrepareIsReady; }
		}

		/// <summary>
		/// Every prepared style item has its model loaded.
		/// </summary>
		public bool AllWillAddedStyleItemsIsReady
		{
			get { return NextUnloadedStyleItem() == null; }
		}
		#endregion

		#region "Preparation"
		/// <summary>
		/// Reads the style item catalogue from the model packs; AllsDressDataPrepareIsReady turns
		/// true when it is done.
		/// </summary>
		public void PrepareDressDatas()
		{
			this .mDressDataPrepareIsReady = false;
			StartCoroutine(PrepareDressDatasProgress());
		}

		private IEnumerator PrepareDressDatasProgress()
		{
			yield return StartCoroutine(TallenorDressAssetManager.SharedManager.LoadModelPacks());
			this .mDressDataPrepareIsReady = true;
		}

		/// <summary>
		/// Puts the first free item of every category that must be dressed, and not yet is, on the
		/// current character and starts its idle animation; AllBasicDressPrepareIsReady turns true
		/// when it is done.
		/// </summary>
		public void PrepareBasicDress()
		{
			this .mBasicDressPrepareIsReady = false;
			if (this .mCurrCharacter == null)
			{
				Debug.LogWarning("TallenorDressController: PrepareBasicDress without a dress character.");
				this .mBasicDressPrepareIsReady = true;
				return;
			}

			TallenorDressAssetManager tAssetManager = TallenorDressAssetManager.SharedManager;
			foreach (string tCategory in tAssetManager.StyleCategories)
			{
				if (!tAssetManager.CategoryMustBeDressed(tCategory) || this .mCurrCharacter.items.ContainsKey(tCategory)) { continue; }

				List<TallenorDressStyleCategoryItemData> tItems = tAssetManager.GetStyleItems(tCategory, false);
				if (tItems.Count <= 0)
				{
					Debug.LogWarning("TallenorDressController: no style item for the basic category " + tCategory + ".");
					continue;
				}
				WillAddStyleItem(tCategory, tItems[0]);
			}
			StartCoroutine(PrepareBasicDressProgress());
		}

		private IEnumerator PrepareBasicDressProgress()
		{
			while (!AllWillAddedStyleItemsIsReady)
			{
				yield return null;
			}
			UpdateStyleItems(false, true, true);

			TallenorRoleIdleAnimPlayerData tAnimData = TallenorDressAssetManager.SharedManager.RoleAnimPlayerData;
			TallenorRoleIdleAnimationPlayer tAnimPlayer = CurrentAnimationPlayer;
			if (tAnimData != null && tAnimPlayer != null)
			{
				tAnimPlayer.UpdateAnimationDatas(tAnimData, true);
			}
			this .mBasicDressPrepareIsReady = true;
		}

		/// <summary>
		/// Prepares a random item for every style category, from free packs only unless
		/// pIncludeLocked; a category that may be left bare may also be prepared bare.
		/// </summary>
		public void PrepareRandomStyleItems(bool pIncludeLocked)
		{
			TallenorDressAssetManager tAssetManager = TallenorDressAssetManager.SharedManager;
			foreach (string tCategory in tAssetManager.StyleCategories)
			{
				List<TallenorDressStyleCategoryItemData> tItems = tAssetManager.GetStyleItems(tCategory, pIncludeLocked);
				int tChoiceCount = tItems.Count + (tAssetManager.CategoryMustBeDressed(tCategory) ? 0 : 1);
				if (tChoiceCount <= 0) { continue; }

				int tChoice = UnityEngine.Random.Range(0, tChoiceCount);
				WillAddStyleItem(tCategory, tChoice < tItems.Count ? tItems[tChoice] : null);
			}
		}

		/// <summary>
		/// Prepares the named items (UI category name to style item name); unknown items are skipped.
		/// </summary>
		public void PrepareDesignStyleItems(Dictionary<string, string> pDesign)
		{
			if (pDesign == null) { return; }

			foreach (KeyValuePair<string, string> tPair in pDesign)
			{
				TallenorDressStyleCategoryItemData tItem = TallenorDressAssetManager.SharedManager.GetStyleItem(tPair.Value);
				if (tItem == null)
				{
					Debug.LogWarning("TallenorDressController: no style item " + tPair.Value + " (UI category " + tPair.Key + ") in the model packs; skipped.");
					continue;
				}
				WillAddStyleItem(tItem.StyleItemInfo.category, tItem);
			}
		}

		/// <summary>
		/// The next UpdateStyleItems also takes off every item whose category is not prepared, so
		/// the character wears the prepared items only.
		/// </summary>
		public void ResetStyleItemDatas()
		{
			this .mResetStyleItems = true;
		}

		private void WillAddStyleItem(string pCategory, TallenorDressStyleCategoryItemData pItem)
		{
			WillAddedStyleItem tOldItem = null;
			if (this .mWillAddedStyleItems.TryGetValue(pCategory, out tOldItem) && tOldItem.instance != null)
			{
				Destroy(tOldItem.instance);
			}

			WillAddedStyleItem tItem = new WillAddedStyleItem();
			tItem.data = pItem;
			this .mWillAddedStyleItems[pCategory] = tItem;

			if (pItem != null && !this .mWillAddedStyleItemsIsLoading)
			{
				StartCoroutine(LoadWillAddedStyleItems());
			}
		}

		/// <summary>
		/// Loads the prepared models, one a frame.
		/// </summary>
		private IEnumerator LoadWillAddedStyleItems()
		{
			this .mWillAddedStyleItemsIsLoading = true;
			while (true)
			{
				yield return null;

				WillAddedStyleItem tNextItem = NextUnloadedStyleItem();
				if (tNextItem == null) { break; }
				LoadStyleItemModel(tNextItem);
			}
			this .mWillAddedStyleItemsIsLoading = false;
		}

		// the first prepared item whose model is not loaded yet
		private WillAddedStyleItem NextUnloadedStyleItem()
		{
			foreach (WillAddedStyleItem tItem in this .mWillAddedStyleItems.Values)
			{
				if (tItem.data != null && tItem.instance == null) { return tItem; }
			}
			return null;
		}

		private void LoadStyleItemModel(WillAddedStyleItem pItem)
		{
			pItem.instance = Instantiate(pItem.data.Model) as GameObject;
			pItem.instance.name = pItem.data.StyleItemInfo.name;
			pItem.instance.SetActive(false);
			pItem.instance.transform.parent = transform;
		}

		private void ClearWillAddedStyleItems()
		{
			foreach (WillAddedStyleItem tItem in this .mWillAddedStyleItems.Values)
			{
				if (tItem.instance != null)
				{
					Destroy(tItem.instance);
				}
			}
			this .mWillAddedStyleItems.Clear();
			this .mResetStyleItems = false;
		}
		#endregion

		#region "Dress characters"
		/// <summary>
		/// Makes pCharacter the character dressed from now on; its bones are looked up under the
		/// transform named pRootBoneName. Prepared items not yet put on are dropped.
		/// </summary>
		public void SetDressCharacter(Transform pCharacter, string pRootBoneName)
		{
			if (pCharacter == null) { return; }

			this .mDressCharacters.RemoveAll(tChar => tChar.character == null);
			ClearWillAddedStyleItems();

			DressCharacter tPrevCharacter = this .mCurrCharacter;
			DressCharacter tCharacter = this .mDressCharacters.Find(tChar => tChar.character == pCharacter);
			if (tCharacter == null)
			{
				tCharacter = new DressCharacter();
				tCharacter.character = pCharacter;
				this .mDressCharacters.Add(tCharacter);

				if (tPrevCharacter != null && tPrevCharacter.character != null)
				{
					foreach (KeyValuePair<string, DressedStyleItem> tPair in tPrevCharacter.items)
					{
						WillAddStyleItem(tPair.Key, tPair.Value.data);
					}
				}
			}
			tCharacter.rootBoneName = pRootBoneName;

			this .mCurrCharacter = tCharacter;
			this .mDressedSytleItemLinkedRenderers = tCharacter.linkedRenderers;

			TallenorSceneObjectShadow tShadow = pCharacter.GetComponentInChildren<TallenorSceneObjectShadow>();
			if (tShadow != null)
			{
				this .mCharacterShadow = tShadow;
			}
		}

		/// <summary>
		/// Takes every item off pCharacter and forgets it.
		/// </summary>
		public void CleanDressCharacter(Transform pCharacter)
		{
			DressCharacter tCharacter = this .mDressCharacters.Find(tChar => tChar.character == pCharacter);
			if (tCharacter == null) { return; }

			foreach (string tCategory in new List<string>(tCharacter.items.Keys))
			{
				TakeOffStyleItem(tCharacter, tCategory);
			}
			this .mDressCharacters.Remove(tCharacter);

			if (tCharacter == this .mCurrCharacter)
			{
				ClearWillAddedStyleItems();
				this .mCurrCharacter = null;
				this .mDressedSytleItemLinkedRenderers = new Dictionary<string, SkinnedMeshRenderer>();
			}
		}

		/// <summary>
		/// Puts the prepared items on the current character (a model not loaded yet is loaded now),
		/// then sets updateWhenOffscreen and, with pUseCharacterLayer, the character's layer on all
		/// its dressed meshes. With pPlaySuitEffect, putting on an item of a light-effect category
		/// plays the suit effect.
		/// </summary>
		public void UpdateStyleItems(bool pPlaySuitEffect, bool pUpdateWhenOffscreen, bool pUseCharacterLayer)
		{
			DressCharacter tCharacter = this .mCurrCharacter;
			if (tCharacter == null || tCharacter.character == null)
			{
				Debug.LogWarning("TallenorDressController: UpdateStyleItems without a dress character.");
				ClearWillAddedStyleItems();
				return;
			}

			if (this .mResetStyleItems)
			{
				foreach (string tCategory in new List<string>(tCharacter.items.Keys))
				{
					if (!this .mWillAddedStyleItems.ContainsKey(tCategory))
					{
						TakeOffStyleItem(tCharacter, tCategory);
					}
				}
			}

			TallenorDressAssetManager tAssetManager = TallenorDressAssetManager.SharedManager;
			bool tLightEffectItemAdded = false;
			foreach (KeyValuePair<string, WillAddedStyleItem> tPair in this .mWillAddedStyleItems)
			{
				WillAddedStyleItem tItem = tPair.Value;
				DressedStyleItem tDressedItem = null;
				if (tCharacter.items.TryGetValue(tPair.Key, out tDressedItem))
				{
					if (tItem.data != null && tDressedItem.data == tItem.data) { continue; }
					TakeOffStyleItem(tCharacter, tPair.Key);
				}
				if (tItem.data == null) { continue; }

				if (tItem.instance == null)
				{
					LoadStyleItemModel(tItem);
				}
				if (PutOnStyleItem(tCharacter, tItem) && tAssetManager.IsLightEffectCategory(tPair.Key))
				{
					tLightEffectItemAdded = true;
				}
				tItem.instance = null;
			}
			ClearWillAddedStyleItems();

			foreach (DressedStyleItem tDressedItem in tCharacter.items.Values)
			{
				foreach (SkinnedMeshRenderer tRenderer in tDressedItem.renderers)
				{
					if (tRenderer == null) { continue; }
					tRenderer.updateWhenOffscreen = pUpdateWhenOffscreen;
					if (pUseCharacterLayer)
					{
						tRenderer.gameObject.layer = tCharacter.character.gameObject.layer;
					}
				}
			}

			if (pPlaySuitEffect && tLightEffectItemAdded)
			{
				PlaySuitEffect();
			}
		}

		/// <summary>
		/// Binds the model's skinned meshes to the character's bones of the same names and places
		/// them on the character; the rest of the model is destroyed.
		/// </summary>
		private bool PutOnStyleItem(DressCharacter pCharacter, WillAddedStyleItem pItem)
		{
			GameObject tModel = pItem.instance;
			SkinnedMeshRenderer[] tRenderers = tModel.transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			if (tRenderers.Length <= 0)
			{
				Debug.LogWarning("TallenorDressController: style item " + pItem.data.StyleItemInfo.name + " has no skinned mesh; skipped.");
				Destroy(tModel);
				return false;
			}

			Transform tRootBone = FindRootBone(pCharacter);
			Dictionary<string, Transform> tBones = new Dictionary<string, Transform>();
			foreach (Transform tBone in tRootBone.GetComponentsInChildren<Transform>(true))
			{
				if (!tBones.ContainsKey(tBone.name) && tBone.GetComponent<SkinnedMeshRenderer>() == null)
				{
					tBones.Add(tBone.name, tBone);
				}
			}

			DressedStyleItem tDressedItem = new DressedStyleItem();
			tDressedItem.data = pItem.data;
			bool tModelRootIsKept = false;
			foreach (SkinnedMeshRenderer tRenderer in tRenderers)
			{
				Transform[] tModelBones = tRenderer.bones;
				Transform[] tNewBones = new Transform[tModelBones.Length];
				for (int i = 0; i < tModelBones.Length; i++)
				{
					Transform tBone = null;
					if (tModelBones[i] != null && !tBones.TryGetValue(tModelBones[i].name, out tBone))
					{
						Debug.LogWarning("TallenorDressController: bone " + tModelBones[i].name + " of " + pItem.data.StyleItemInfo.name + " is not on " + pCharacter.character.name + ".");
					}
					tNewBones[i] = tBone ?? tRootBone;
				}
				tRenderer.bones = tNewBones;
				tRenderer.transform.parent = pCharacter.character;
				tRenderer.transform.localPosition = Vector3.zero;
				tRenderer.transform.localRotation = Quaternion.identity;
				tRenderer.gameObject.SetActive(true);
				tModelRootIsKept |= tRenderer.gameObject == tModel;
				tDressedItem.renderers.Add(tRenderer);
			}
			if (!tModelRootIsKept)
			{
				Destroy(tModel);
			}

			pCharacter.items[pItem.data.StyleItemInfo.category] = tDressedItem;
			pCharacter.linkedRenderers[pItem.data.StyleItemInfo.name] = tRenderers[0];
			return true;
		}

		private void TakeOffStyleItem(DressCharacter pCharacter, string pCategory)
		{
			DressedStyleItem tDressedItem = pCharacter.items[pCategory];
			foreach (SkinnedMeshRenderer tRenderer in tDressedItem.renderers)
			{
				if (tRenderer != null)
				{
					Destroy(tRenderer.gameObject);
				}
			}
			pCharacter.items.Remove(pCategory);
			pCharacter.linkedRenderers.Remove(tDressedItem.data.StyleItemInfo.name);
		}

		private Transform FindRootBone(DressCharacter pCharacter)
		{
			foreach (Transform tTrans in pCharacter.character.GetComponentsInChildren<Transform>(true))
			{
				if (tTrans.name == pCharacter.rootBoneName) { return tTrans; }
			}
			return pCharacter.character;
		}

		private void PlaySuitEffect()
		{
			if (this .mMainCharacterSuitEffect == null) { return; }

			this .mMainCharacterSuitEffect.Play();
			if (!this .mDressSoundEffectDisabled && this .mMainCharacterSuitEffect.audio != null)
			{
				this .mMainCharacterSuitEffect.audio.Play();
			}
		}
		#endregion

		#region "Queries"
		/// <summary>
		/// The dressed style item of the current character that a skinned mesh's object belongs to.
		/// </summary>
		public TallenorDressStyleCategoryItemData GetDressStyleCategoryItemData(GameObject pRendererObj)
		{
			if (this .mCurrCharacter == null || pRendererObj == null) { return null; }

			foreach (DressedStyleItem tDressedItem in this .mCurrCharacter.items.Values)
			{
				foreach (SkinnedMeshRenderer tRenderer in tDressedItem.renderers)
				{
					if (tRenderer != null && tRenderer.gameObject == pRendererObj)
					{
						return tDressedItem.data;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The slots taken by what the current character wears in the UI category's style categories.
		/// </summary>
		public TallenorDressSlotItemInfo CollectDressedUICategorySlotInfo(TallenorUIDressCategoryData pUICategoryData)
		{
			TallenorDressSlotItemInfo tSlotInfo = new TallenorDressSlotItemInfo();
			TallenorUIDressStyleCategoryData tStyleCategoryData = pUICategoryData as TallenorUIDressStyleCategoryData;
			if (this .mCurrCharacter == null || tStyleCategoryData == null || tStyleCategoryData.StyleCategories == null)
			{
				return tSlotInfo;
			}

			foreach (string tCategory in tStyleCategoryData.StyleCategories)
			{
				DressedStyleItem tDressedItem = null;
				if (this .mCurrCharacter.items.TryGetValue(tCategory, out tDressedItem))
				{
					tSlotInfo.AddSlotItemInfo(tDressedItem.data.LinkedSlotItemInfo);
				}
			}
			return tSlotInfo;
		}
		#endregion

		#region "Idle animation"
		/// <summary>
		/// Stops the current character's idle animation; with pDisablePlayer its player is also
		/// switched off until someone enables it again.
		/// </summary>
		public void StopCharacterIdleAnimation(bool pDisablePlayer)
		{
			TallenorRoleIdleAnimationPlayer tAnimPlayer = CurrentAnimationPlayer;
			if (tAnimPlayer == null) { return; }

			tAnimPlayer.StopAnimation();
			if (pDisablePlayer)
			{
				tAnimPlayer.enabled = false;
			}
		}

		private TallenorRoleIdleAnimationPlayer CurrentAnimationPlayer
		{
			get
			{
				if (this .mCurrCharacter == null || this .mCurrCharacter.character == null) { return null; }
				return this .mCurrCharacter.character.GetComponent<TallenorRoleIdleAnimationPlayer>();
			}
		}
		#endregion
	}
}

/*
 * Holds one UITexture background bound to a node of CocoAssetRefData and fills it once the asset
 * has downloaded. The constructor and SwitchLinkedAssetDataNode start LoadBackgroundTexture on the
 * photo background controller. That coroutine waits for IsDownloaded, then takes a use of the
 * texture and assigns it, unless the background was cleaned or a newer load has started.
 * CleanBackground drops the assigned texture and releases that use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

class SceneImageBackground {
	private GamePhotoSceneBgController mPhotoBgController;


	private UITexture mUiBackground;
	private LinkedListNode<CocoAssetRefData> mLinkedAssetDataNode;

	/// <summary>
	/// Set by CleanBackground so that a load still waiting for its download shows no texture
	/// afterwards.
	/// </summary>
	private bool mIsCleaned;
	// counts the loads started, so only the latest one may show its texture
	private int mLoadCount;
	// for back ground image
	public SceneImageBackground(GamePhotoSceneBgController pPhotoBgController, UITexture pUiBackground, LinkedListNode<CocoAssetRefData> pLinkedAssetDataNode)
	{
		mUiBackground = pUiBackground;
		mLinkedAssetDataNode = pLinkedAssetDataNode;
		mIsCleaned = false;

		mPhotoBgController = pPhotoBgController;
		
		mPhotoBgController.StartCoroutine(LoadBackgroundTexture());
	}

	public void CleanBackground()
	{
		// Nothing was assigned, so there is no use to release and only the cleaned flag is set.
		if(mUiBackground.mainTexture == null){
			mIsCleaned = true;
			return;
		}
		Debug.Log("mUiBackground.mainTexture.name--"+mUiBackground.mainTexture.name);
		mUiBackground.mainTexture = null;
		CocoAssetRefData assetRefData = mLinkedAssetDataNode.Value;
		if (assetRefData != null)
		{
			if (assetRefData is CocoAssetBundleAssetRefData<Texture2D>)
			{
				CocoAssetBundleAssetRefData<Texture2D> texture2DRefData = assetRefData as CocoAssetBundleAssetRefData<Texture2D>;
				// This release matches the UseAsset or UseTexture call made in
				// UpdateBackgroundTexture.
				texture2DRefData.UnuseAsset();
			}
			else if (assetRefData is CocoTextureRefData)
			{
				CocoTextureRefData textureRefData = assetRefData as CocoTextureRefData;
				textureRefData.UnuseTexture();
			}
			assetRefData.CleanAllUnusedDatas();
		}
		mIsCleaned = true;
	}

	public UITexture UiBackground
	{
		get
		{
			return mUiBackground;
		}
	}

	public LinkedListNode<CocoAssetRefData> LinkedAssetDataNode
	{
		get
		{
			return mLinkedAssetDataNode;
		}
	}

	public bool BackgroundIsUpdated
	{
		get
		{
			return (mUiBackground.mainTexture != null);
		}
	}

	public void SwitchLinkedAssetDataNode(LinkedListNode<CocoAssetRefData> pAssetDataNode)
	{
		// For the same node, the current texture is kept and no reload starts.
		if (pAssetDataNode == mLinkedAssetDataNode)
		{
			return;
		}

		CleanBackground();

		// CleanBackground marks the object cleaned, so the flag is reset to let the new load
		// assign its texture.
		mIsCleaned = false;
		
		mLinkedAssetDataNode = pAssetDataNode;

		mPhotoBgController.StartCoroutine(LoadBackgroundTexture());
	}
	
	private IEnumerator LoadBackgroundTexture()
	{
		// Example: switching nodes twice before the first download finishes starts loads 1 and 2.
		// When load 1 wakes, mLoadCount is 2, so only load 2 assigns.
		int loadId = ++mLoadCount;
		if (mLinkedAssetDataNode == null)
		{
			yield break;
		}
		
		CocoAssetRefData assetData = mLinkedAssetDataNode.Value;
		
		if (assetData == null)
		{
			yield break;
		}
		
		while (!assetData.IsDownloaded)
		{
			yield return new WaitForEndOfFrame();
		}
		
		if (!mIsCleaned && loadId == mLoadCount)
		{
			UpdateBackgroundTexture();	
		}
		
		// Cleanup is requested after every load that reaches this point, whether or not it
		// assigned a texture.
		GameMainController.SharedController.RequestCleanAssets();
	}
	
	private void UpdateBackgroundTexture()
	{
		Texture2D texture = null;
		if (mLinkedAssetDataNode.Value is CocoAssetBundleAssetRefData<Texture2D>)
		{
			CocoAssetBundleAssetRefData<Texture2D> texture2DRefData = (CocoAssetBundleAssetRefData<Texture2D>)mLinkedAssetDataNode.Value;
			texture = texture2DRefData.UseAsset();
		}
		else if (mLinkedAssetDataNode.Value is CocoTextureRefData)
		{
			CocoTextureRefData textureRefData = (CocoTextureRefData)mLinkedAssetDataNode.Value;
			texture = textureRefData.UseTexture();
		}
		
		if (texture != null && mUiBackground != null)
		{
			mUiBackground.mainTexture = texture;
			// Renames the UITexture object after the texture it now shows.
			mUiBackground.name = texture.name;

			TallenorGlobalDefs.NormalizeUITextureUVRect(mUiBackground, false);
		}
	}
}

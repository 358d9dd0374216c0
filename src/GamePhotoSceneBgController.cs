using UnityEngine;
using System.Collections.Generic;
using RenreRia.GlobalCommon;

/// <summary>
/// The Photo scene's backdrop: shows one texture of a ring of backgrounds on a UITexture and steps
/// through them (Photo_ImagePrev / Photo_ImageNext). The SceneImageBackground it drives runs its
/// loading coroutines on this component.
/// </summary>
[AddComponentMenu("Game/Photo/Scene Background Controller")]
public class GamePhotoSceneBgController : MonoBehaviour
{
	public UITexture mUiBackground;
	public string[] mBackgroundResNames;

	private SceneImageBackground mSceneBackground;

	void Start()
	{
		LinkedList<CocoAssetRefData> assetDatas = new LinkedList<CocoAssetRefData>();
		foreach (string resName in mBackgroundResNames)
		{
			assetDatas.AddLast(new CocoTextureRefData(resName));
		}
		if (assetDatas.First != null)
		{
			mSceneBackground = new SceneImageBackground(this, mUiBackground, assetDatas.First);
		}
	}

	void OnDestroy()
	{
		if (mSceneBackground != null)
		{
			mSceneBackground.CleanBackground();
		}
	}

	// pNext: the next background, else the previous one; the ring wraps at both ends
	public void SwitchBackground(bool pNext)
	{
		if (mSceneBackground == null)
		{
			return;
		}
		LinkedListNode<CocoAssetRefData> node = mSceneBackground.LinkedAssetDataNode;
		LinkedListNode<CocoAssetRefData> target = pNext ? (node.Next ?? node.List.First) : (node.Previous ?? node.List.Last);
		mSceneBackground.SwitchLinkedAssetDataNode(target);
	}
}

/*
 * Runs the photo scene: the content step shows the character playing its photo poses, the UI step
 * finds the background controller, and buttons step through backgrounds, shoot, or go to the Map.
 * A shot lives in mShotTexture and its popup in mPhotoContent from Shoot until ClosePhoto, which
 * the back key and CleanUI both call. While a shot exists, a new one is not started.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using RenreRia.GlobalCommon;

/// <summary>
/// The photo studio: the kitty poses, Prev and Next change the background, and Shoot saves the
/// screen to the controller's ScreenshotPath and shows the shot in the photo popup.
/// </summary>
[AddComponentMenu("Game/Global/Scene Manager - Photo")]
public class GamePhotoSceneManager : GameUISceneManagerBase
{
	#region members
	public GameObject mPopupPhotoPrefab;

	private GamePhotoSceneBgController mBgController;
	private GameUIPopupPhotoContent mPhotoContent;
	private Texture2D mShotTexture;
	#endregion

	#region lifecycle
	protected override void InitContent()
	{
		base.InitContent();
		mGameMainController.SceneCharacterRootTrans.gameObject.SetActive(true);
		TallenorRoleIdleAnimationPlayer animPlayer = mGameMainController.SceneCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
		animPlayer.enabled = true;
		animPlayer.UpdateAnimationDatas(GameData.SharedData.CharacterPhotoPoseAnimPlayerData, true);
	}

	protected override void InitUI()
	{
		base.InitUI();
		mBgController = mUiRootTrans.GetComponentInChildren<GamePhotoSceneBgController>();
	}

	protected override void CleanUI()
	{
		// Runs first, so a shot still shown when the scene leaves is released.
		ClosePhoto();
		base.CleanUI();
	}

	public override bool ProcessBackEvent()
	{
		if (base.ProcessBackEvent())
		{
			return true;
		}
		// The back key closes an open shot only after the base handler declines it.
		if (mShotTexture != null)
		{
			ClosePhoto();
			return true;
		}
		return false;
	}
	#endregion

	#region buttons
	protected override bool ProcessButtonClick(IGameUIButtonIdentifier pButton)
	{
		switch (pButton.ButtonId)
		{
		case GameButtonId.Photo_ImagePrev:
			mBgController.SwitchBackground(false);
			return true;
		case GameButtonId.Photo_ImageNext:
			mBgController.SwitchBackground(true);
			return true;
		case GameButtonId.Common_Shoot:
			// mShotTexture doubles as the busy flag: Shoot sets it and only ClosePhoto clears it.
			if (mShotTexture == null)
			{
				StartCoroutine(Shoot());
			}
			return true;
		case GameButtonId.Common_Map:
			EnterGameScene(GameSceneId.Map);
			return true;
		default:
			return base.ProcessButtonClick(pButton);
		}
	}
	#endregion

	#region photo
	private IEnumerator Shoot()
	{
		// the screen is read once the frame is drawn
		yield return new WaitForEndOfFrame();
		// RGB24 without mipmaps at screen size, e.g. 1280 by 720 holds 1280 x 720 x 3 = 2,764,800
		// bytes before PNG encoding.
		mShotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		mShotTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		mShotTexture.Apply();
		// The PNG file is written before the popup opens and replaces any earlier file at the same
		// path.
		File.WriteAllBytes(mGameMainController.ScreenshotPath, mShotTexture.EncodeToPNG());

		mPhotoContent = AddDynamicChildObject<GameUIPopupPhotoContent>(mGameMainController.ScreenRootTrans.gameObject, mPopupPhotoPrefab);
		if (mPhotoContent != null)
		{
			mPhotoContent.TextureContent = mShotTexture;
		}
	}

	private void ClosePhoto()
	{
		if (mPhotoContent != null)
		{
			RemoveDynamicChildObject(mPhotoContent.gameObject);
			mPhotoContent = null;
		}
		if (mShotTexture != null)
		{
			// A Texture2D made at runtime is an engine object and is freed only by Destroy.
			Destroy(mShotTexture);
			mShotTexture = null;
		}
	}
	#endregion
}

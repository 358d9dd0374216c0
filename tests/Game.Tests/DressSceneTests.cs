using RenreRia.DressOrganization;
using UnityEngine;
using Xunit;

/// <summary>
/// The dress scene as the controller creates it from its prefab, played by a tap on an icon.
/// </summary>
public class DressSceneTests
{
	static GameObject Asset(string pName)
	{
		GameObject tAsset = new GameObject(pName);
		EngineLoop.RegisterResource(pName, tAsset);
		return tAsset;
	}

	static T Child<T>(GameObject pParent, string pName) where T : Component
	{
		GameObject tChild = new GameObject(pName);
		tChild.transform.parent = pParent.transform;
		return tChild.AddComponent<T>();
	}

	[Fact]
	public void DressingAnIconPutsItsItemOnThePet()
	{
		// Setup starts with EngineLoop.Reset().
		GameMainController tController = GameStart.Setup();
		// One glasses pack with one item; the dress prefab's icon lies in front of the UI camera.
		Child<SkinnedMeshRenderer>(Asset("model_glass_001"), "glass_001").bones = new Transform[0];
		GameObject tIcon = Asset("Dress Icon");
		tIcon.AddComponent<UISprite>();
		BoxCollider tCollider = tIcon.AddComponent<BoxCollider>();
		tCollider.center = new Vector3(0f, 0f, 10f);
		tCollider.size = new Vector3(80f, 80f, 1f);
		GameUIDressIconSpriteButton tIconButton = tIcon.AddComponent<GameUIDressIconSpriteButton>();
		tIconButton.m_NormalBackground = Child<UITexture>(tIcon, "Normal");
		tIconButton.m_SelectBackground = Child<UITexture>(tIcon, "Selected");
		GameObject tFrame = Asset("Dress Category");
		GameUIDressCategoryFrameSpriteButton tFrameButton = tFrame.AddComponent<GameUIDressCategoryFrameSpriteButton>();
		tFrameButton.target = Child<UISprite>(tFrame, "Icon");
		tFrameButton.frameTarget = Child<UISprite>(tFrame, "Frame");
		GameDressSceneManager tManager = Asset("scene_manager_dress").AddComponent<GameDressSceneManager>();
		tManager.dressIconPrefab = tIcon;
		tManager.dressCategoryPrefab = tFrame;

		EngineLoop.Frames(30);
		tController.mCurrSceneManager.EnterGameScene(GameSceneId.Dress);
		EngineLoop.Frames(200);
		Assert.IsType<GameDressSceneManager>(tController.mCurrSceneManager);
		Assert.False(TallenorDressController.SharedController.mDressedSytleItemLinkedRenderers.ContainsKey("glass_001"));

		Vector2 tCentre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		EngineLoop.SetTouches(new Touch(0, tCentre, TouchPhase.Began));
		EngineLoop.Step();
		EngineLoop.SetTouches(new Touch(0, tCentre, TouchPhase.Ended));
		EngineLoop.Step();

		SkinnedMeshRenderer tDressed = TallenorDressController.SharedController.mDressedSytleItemLinkedRenderers["glass_001"];
		Assert.Same(tController.SceneCharacterTrans, tDressed.transform.parent);
		Assert.True(tController.RootUITrans.GetComponentInChildren<GameUIDressIconSpriteButton>().Selected);
	}
}

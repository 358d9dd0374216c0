/*
 * Starts the game, adds to the loaded prefabs the parts the dress scene needs (a glasses model
 * pack, an icon with its backgrounds and collider, a category frame), then enters the Dress scene
 * and taps the screen centre. It checks that the glasses item gets dressed onto the scene
 * character and that its icon reports itself selected. All prefab setup happens before the first
 * frame runs, so the scenes the controller creates see these parts.
 */
using RenreRia.DressOrganization;
using UnityEngine;
using Xunit;

/// <summary>
/// The dress scene as the controller creates it from its prefab, played by a tap on an icon.
/// </summary>
public class DressSceneTests
{
	[Fact]
	public void DressingAnIconPutsItsItemOnThePet()
	{
		GameMainController tController = GameWorld.Start();
		// One glasses pack with one item; the dress prefab's icon lies in front of the UI camera.
		GameWorld.Child<SkinnedMeshRenderer>(GameWorld.Asset("model_glass_001"), "glass_001").bones = new Transform[0];
		GameObject tIcon = GameWorld.Asset("Dress Icon");
		tIcon.AddComponent<UISprite>();
		BoxCollider tCollider = tIcon.AddComponent<BoxCollider>();
		// The 80 by 80 box is what the screen-centre tap has to hit; its centre is set 10 units
		// along z from the icon.
		tCollider.center = new Vector3(0f, 0f, 10f);
		tCollider.size = new Vector3(80f, 80f, 1f);
		GameUIDressIconSpriteButton tIconButton = tIcon.AddComponent<GameUIDressIconSpriteButton>();
		tIconButton.m_NormalBackground = GameWorld.Child<UITexture>(tIcon, "Normal");
		tIconButton.m_SelectBackground = GameWorld.Child<UITexture>(tIcon, "Selected");
		GameObject tFrame = GameWorld.Asset("Dress Category");
		GameUIDressCategoryFrameSpriteButton tFrameButton = tFrame.AddComponent<GameUIDressCategoryFrameSpriteButton>();
		tFrameButton.target = GameWorld.Child<UISprite>(tFrame, "Icon");
		tFrameButton.frameTarget = GameWorld.Child<UISprite>(tFrame, "Frame");
		// The fields are set on the loaded prefab's manager itself, so the dress scene created
		// from it afterwards uses this icon and category frame.
		GameDressSceneManager tManager = ((GameObject)Resources.Load("scene_manager_dress")).GetComponent<GameDressSceneManager>();
		tManager.dressIconPrefab = tIcon;
		tManager.dressCategoryPrefab = tFrame;

		EngineLoop.Frames(30);
		GameWorld.Enter(GameSceneId.Dress);
		// glass_001 is not dressed before the tap, so the lookup after it shows that the tap did
		// the dressing.
		Assert.False(TallenorDressController.SharedController.mDressedSytleItemLinkedRenderers.ContainsKey("glass_001"));

		GameWorld.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f));

		// The indexer throws when the key is missing, so this line fails the test by itself if the
		// tap dressed nothing.
		SkinnedMeshRenderer tDressed = TallenorDressController.SharedController.mDressedSytleItemLinkedRenderers["glass_001"];
		Assert.Same(tController.SceneCharacterTrans, tDressed.transform.parent);
		Assert.True(tController.RootUITrans.GetComponentInChildren<GameUIDressIconSpriteButton>().Selected);
	}
}

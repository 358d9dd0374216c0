/*
 * Exercises the dress controller, the slot layer rules, the model pack lock and the role idle
 * animation player through the stepped engine loop. Tests that use GameData reset the loop and
 * call Init first, because the data, the dress controller and the asset manager are shared
 * singletons. Asynchronous preparation is awaited with StepUntil, which steps frames until a
 * readiness flag is true. SlotInfo builds a one-slot item for the layer tests, and
 * AlternatingAnimPlayerData gives the idle player a fixed two-clip cycle.
 */
using System;
using System.Collections.Generic;
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

/// <summary>
/// The dress system on GameData's own dress configuration, and the role idle animation player.
/// </summary>
public class DressTests
{
	#region helpers

	/// <summary>
	/// Runs the loop until pDone holds, at most pMaxFrames frames.
	/// </summary>
	static void StepUntil(Func<bool> pDone, int pMaxFrames = 300)
	{
		// pDone is checked before each step, so a condition that already holds costs no frame;
		// with the default limit it gives up after 300 steps.
		for (int i = 0; i < pMaxFrames && !pDone(); i++)
		{
			EngineLoop.Step();
		}
		// Checking once more after the loop makes a timeout fail the test instead of returning as
		// if the condition had been met.
		Assert.True(pDone());
	}

	static TallenorDressSlotItemInfo SlotInfo(TallenorDressSlot pSlot, byte pLayers)
	{
		TallenorDressSlotItemInfo tInfo = new TallenorDressSlotItemInfo();
		// One bit per slot at the slot's enum value; for a slot whose value is 3 the mask is 1 <<
		// 3 = 8.
		tInfo.slotMaskCode = 1 << (int)pSlot;
		// The slot's layer code is stored at the slot's own index, next to the mask bit set above.
		tInfo.slotLayerMaskCodes[(int)pSlot] = pLayers;
		return tInfo;
	}

	/// <summary>
	/// Plays two one-shot clips in turn; their wrap mode is left to the default.
	/// </summary>
	class AlternatingAnimPlayerData : TallenorRoleIdleAnimPlayerData
	{
		/// <summary>
		/// These names must match the clips the test adds to the Animation, or the player has
		/// nothing to play.
		/// </summary>
		private readonly TallenorRoleIdleAnimData[] mClips = { new TallenorRoleIdleAnimData("pose_001"), new TallenorRoleIdleAnimData("pose_002") };
		private int mNext;

		public override TallenorRoleIdleAnimData NextAnimData()
		{
			// mNext keeps counting and the modulo maps it to 0, 1, 0, 1 and so on, giving
			// pose_001, pose_002, pose_001 and so on.
			return mClips[mNext++ % mClips.Length];
		}
	}

	#endregion

	[Fact]
	public void KittyBaseDressIsPutOnTheCharactersBonesAndCleanedOff()
	{
		EngineLoop.Reset();
		GameData tData = GameData.SharedData;
		// Init after Reset rebuilds the shared data for the fresh loop, including the kitty base
		// dress read below.
		tData.Init();

		// Model pack "model_body_001" holds the style item "body_001": a mesh skinned to its own pelvis.
		GameObject tPack = new GameObject("model_body_001");
		// Registering under the pack's name lets a Resources.Load of "model_body_001" return this
		// hierarchy.
		EngineLoop.RegisterResource(tPack.name, tPack);
		GameObject tModel = new GameObject("body_001");
		tModel.transform.parent = tPack.transform;
		// This bone has the same name as the character's pelvis created below; the assert on
		// bones[0] checks that the dressed mesh ends up bound to the character's bone instead of
		// this one.
		GameObject tModelPelvis = new GameObject("Bip001 Pelvis");
		tModelPelvis.transform.parent = tModel.transform;
		GameObject tMesh = new GameObject("body_mesh");
		tMesh.transform.parent = tModel.transform;
		tMesh.AddComponent<SkinnedMeshRenderer>().bones = new Transform[] { tModelPelvis.transform };

		GameObject tCharacter = new GameObject("kitty_character");
		// The root bone uses the name GameData provides, and the same name is passed to
		// SetDressCharacter.
		GameObject tRootBone = new GameObject(tData.CharacterRootBoneName);
		tRootBone.transform.parent = tCharacter.transform;
		GameObject tPelvis = new GameObject("Bip001 Pelvis");
		tPelvis.transform.parent = tRootBone.transform;

		TallenorDressController tController = TallenorDressController.SharedController;
		tController.PrepareDressDatas();
		// Dress data must be ready before a character is set and style items are prepared; the
		// calls below follow that order.
		StepUntil(() => tController.AllsDressDataPrepareIsReady);
		tController.SetDressCharacter(tCharacter.transform, tData.CharacterRootBoneName);
		tController.PrepareDesignStyleItems(tData.KittyBaseDress[GameKittyId.KittyId_Kitty1]);
		StepUntil(() => tController.AllWillAddedStyleItemsIsReady);
		// Only after the items report ready does the update attach them to the character.
		tController.UpdateStyleItems(false, false, true);

		SkinnedMeshRenderer tDressed = tController.mDressedSytleItemLinkedRenderers["body_001"];
		Assert.Same(tCharacter.transform, tDressed.transform.parent);
		Assert.Same(tPelvis.transform, tDressed.bones[0]);
		// The dressed renderer's object maps back to its category data, here the body category.
		Assert.Equal("body", tController.GetDressStyleCategoryItemData(tDressed.gameObject).StyleItemInfo.category);

		tController.CleanDressCharacter(tCharacter.transform);
		// A destroyed object compares equal to null only once the frame ends, so one step is
		// needed before the checks.
		EngineLoop.Step();
		Assert.True(tDressed == null);
		Assert.Empty(tController.mDressedSytleItemLinkedRenderers);
	}

	[Fact]
	public void SlotsConflictOnlyOnACommonLayer()
	{
		// Layer codes are bit masks within a slot: inner is 1 (binary 01) and outer is 2 (binary
		// 10), so they share no bit.
		TallenorDressSlotItemInfo tInner = SlotInfo(TallenorDressSlot.Chest, 1);
		TallenorDressSlotItemInfo tOuter = SlotInfo(TallenorDressSlot.Chest, 2);

		TallenorDressSlotItemInfo tWorn = new TallenorDressSlotItemInfo();
		tWorn.AddSlotItemInfo(tInner);
		// tWorn now holds Chest layer 1 and all of Hat, since that slot's layer code is 0.
		tWorn.AddSlotItemInfo(SlotInfo(TallenorDressSlot.Hat, 0));

		Assert.True(tWorn.IsCompatible(tOuter));
		// 3 (binary 11) shares bit 01 with the worn inner layer, so it conflicts.
		Assert.False(tWorn.IsCompatible(SlotInfo(TallenorDressSlot.Chest, 3)));
		// Layer code 0 takes the whole slot.
		Assert.False(tWorn.IsCompatible(SlotInfo(TallenorDressSlot.Hat, 4)));
	}

	[Fact]
	public void LockedModelPackOpensOnlyWithItsPurchase()
	{
		// Deleting the records first means no earlier purchase can unlock the pack.
		GameWorld.DeleteRecords();
		EngineLoop.Reset();
		GameData tData = GameData.SharedData;
		tData.Init();
		TallenorDressAssetManager tManager = TallenorDressAssetManager.SharedManager;
		Assert.True(tManager.DressModelPackIsLocked("model_dress_002"));

		// Buying another product leaves the pack locked; the Food_Dresses purchase on the next
		// step is what opens it.
		tData.PurchaseStoreProduct(GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Clinic));
		Assert.True(tManager.DressModelPackIsLocked("model_dress_002"));

		tData.PurchaseStoreProduct(GamePluginManager.ShareManager.StoreProductBundleIdentifier(GameStoreProductId.SceneLimitation_Food_Dresses));
		Assert.False(tManager.DressModelPackIsLocked("model_dress_002"));

		// After a restart the configuration locks it again and the kept purchase reopens it.
		EngineLoop.Reset();
		// Init rebuilds the lock from the configuration, and the purchase stored in PlayerPrefs
		// survives the Reset and opens the pack again.
		tData.Init();
		Assert.False(tManager.DressModelPackIsLocked("model_dress_002"));
	}

	[Fact]
	public void IdlePlayerSwitchesWhenAOneShotClipEnds()
	{
		EngineLoop.Reset();
		GameObject tRole = new GameObject("kitty");
		Animation tAnimation = tRole.AddComponent<Animation>();
		tAnimation.AddClip(new AnimationClip(), "pose_001");
		tAnimation.AddClip(new AnimationClip(), "pose_002");
		TallenorRoleIdleAnimationPlayer tPlayer = tRole.AddComponent<TallenorRoleIdleAnimationPlayer>();
		// One step runs the player's own startup before it is given data.
		EngineLoop.Step();

		tPlayer.UpdateAnimationDatas(new AlternatingAnimPlayerData());
		EngineLoop.Step();
		// The first NextAnimData call gives pose_001.
		Assert.True(tAnimation.IsPlaying("pose_001"));

		// When the one-shot pose_001 ends, the player asks for the next data and gets pose_002.
		StepUntil(() => tAnimation.IsPlaying("pose_002"));
		Assert.False(tAnimation.IsPlaying("pose_001"));
	}

	[Fact]
	public void IdlePlayerOnTwoAnimatedPartsWaitsOnceForAClipAndCleansAllItsEffects()
	{
		EngineLoop.Reset();
		GameObject tRole = new GameObject("kitty");
		GameObject tBody = GameWorld.Child(tRole, "body");
		tBody.AddComponent<Animation>().AddClip(new AnimationClip(), "wave");
		Transform tHand = GameWorld.Child(tBody, "hand").transform;
		// Head has its own Animation with a clip of the same name, so two parts play the wave.
		GameWorld.Child(tRole, "head").AddComponent<Animation>().AddClip(new AnimationClip(), "wave");
		GameWorld.Asset("spark");
		TallenorRoleIdleAnimAppendContentData tSpark = new TallenorRoleIdleAnimAppendContentData();
		tSpark.ResourceName = "spark";
		// Keys are part names and values are child names under that part, so the spark goes under
		// body/hand.
		tSpark.AppendTargets = new Dictionary<string, string[]> { { "body", new[] { "hand" } } };
		TallenorRoleIdleAnimData tWave = new TallenorRoleIdleAnimData("wave");
		tWave.AppendContents = new List<TallenorRoleIdleAnimAppendContentData> { tSpark };
		TallenorRoleIdleAnimationPlayer tPlayer = tRole.AddComponent<TallenorRoleIdleAnimationPlayer>();
		EngineLoop.Step();

		// A listed one-second clip is over after a second, however many parts play it.
		tPlayer.StartCoroutine(tPlayer.InsertTargetAnimations(new List<TallenorRoleIdleAnimData> { tWave }));
		EngineLoop.Frames(40);
		Assert.True(tPlayer.AutoSwitch);

		// Replayed as the standby clip, each play's effects are cleaned when it ends, so they do not pile up.
		TallenorRoleIdleAnimPlayerData tData = new TallenorRoleIdleAnimPlayerData();
		tData.SetStanbyData(tWave);
		tPlayer.UpdateAnimationDatas(tData);
		// Over 100 frames the standby wave replays several times, yet the hand ends up with two
		// children.
		EngineLoop.Frames(100);
		Assert.Equal(2, tHand.childCount);
	}
}

/*
 * Exercises the Bathroom and Park rooms from the prefab up. Each test loads the room's prefab
 * through Resources and fills in the children, materials and components its manager reads. It adds
 * a tool bar through ToolBar, buys the room's product and enters the scene. Then it drags the tool
 * onto the kitty's screen position and runs frames until the stars land. Every change to the
 * prefab is made before GameWorld.Enter, because the controller builds the room from that prefab
 * on entering.
 */
using System.Reflection;
using RenreRia.GlobalCommon;
using UnityEngine;
using Xunit;

/// <summary>
/// The Bathroom and the Park, bought, as the controller creates them from their prefabs, played by
/// dragging a tool from the tool bar onto the kitty.
/// </summary>
public class RoomSceneTests
{
	/// <summary>
	/// The room's tool bar, low on the left of the UI, with the tool pItemId; and the pet's base
	/// dress, a body, which the room's kitty wears.
	/// </summary>
	static GameObject ToolBar(GameObject pUI, string pName, GameItemId pItemId)
	{
		// Empties the bone array of the body_001 renderer in the model_body_001 asset before the
		// room dresses the kitty in that body; the bathroom test later expects this body at the
		// kitty's own position.
		GameWorld.Child<SkinnedMeshRenderer>(GameWorld.Asset("model_body_001"), "body_001").bones = new Transform[0];
		GameObject bar = GameWorld.Child(pUI, pName);
		GameObject tool = GameWorld.Child(bar, pItemId.ToString());
		// The 100 by 100 box is the area a touch on the tool hits, sized in the bar's local space.
		tool.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
		tool.AddComponent<UISprite>();
		// Both components carry the same item id, so the item dragged and the item consumed are
		// one and the same.
		tool.AddComponent<GameUIDragDropItem>().mItemId = pItemId;
		tool.AddComponent<GameFeedButtonData>().mConsumeID = pItemId;
		bar.transform.localPosition = new Vector3(-400f, -250f, 0f);
		return tool;
	}

	[Fact]
	public void SpongeDraggedOntoTheKittyInTheTubAddsItsStars()
	{
		GameWorld.Start();
		// Resources.Load returns the prefab asset itself, so every field set and child added below
		// is carried into the copy the controller creates.
		GameObject prefab = (GameObject)Resources.Load("scene_manager_bathroom");
		GameBathroomSceneManager manager = prefab.GetComponent<GameBathroomSceneManager>();
		manager.mPuppyPrefab = GameWorld.Asset("kitty");
		manager.mPuppyPrefab.AddComponent<TallenorRoleIdleAnimationPlayer>();
		// Builds the chain Pelvis, Neck, Head under the kitty prefab, innermost call first.
		GameWorld.Child(GameWorld.Child(GameWorld.Child(manager.mPuppyPrefab, "Bip001 Pelvis"), "Bip001 Neck"), "Bip001 Head");
		manager.waterMaterialResName = new Material(Shader.Find("water"));
		manager.stainMaterialResName = new Material(Shader.Find("stain"));
		GameObject content = GameWorld.Child(prefab, "Content");
		GameWorld.Child<BathroomBubbleEmitController>(content, "Bubble Emitter").creatOnAwake = false;
		GameWorld.Child<ParticleSystem>(content, "FinishedParticle");
		GameWorld.Child<ParticleSystem>(content, "ShampooBubbleParticle");
		GameObject ui = GameWorld.RoomUIPart("scene_manager_bathroom");
		GameWorld.Child(ui, "Bath_Sprite_ToolShield");
		GameWorld.Child<Animation>(ui, "BathroomUI - Sprite Button (Id) - Checklist");
		GameCheckListControl checkList = GameWorld.Child<GameCheckListControl>(ui, "Checklist");
		checkList.targetProgressSlider = GameWorld.Child<UISlider>(ui, "Progress");
		checkList.targetProgressLabel = GameWorld.Child<UILabel>(ui, "Percent");
		checkList.targetListParentObj = GameWorld.Child(ui, "List");
		GameWorld.Child(ui, "BigCompleteParticles");
		GameWorld.Child(ui, "SmallCompleteParticles");
		GameBathroomTipController tip = GameWorld.Child<GameBathroomTipController>(ui, "Tip");
		tip.fingerObj = GameWorld.Child(ui, "Finger");
		tip.targetTipObj = GameWorld.Child(ui, "Target");
		// The sponge's own animation manager sits on the tool, beside the drag and feed components
		// from ToolBar.
		ToolBar(ui, "Tools", GameItemId.Bathroom_Sponge).AddComponent<BathAnimationSpongeManager>();
		// Entering is limited by this product, so it is bought before the scene is entered.
		GameWorld.Buy(GameStoreProductId.SceneLimitation_Bath);
		GameWorld.Enter(GameSceneId.Bathroom);

		// the kitty in the tub wears its body
		Transform kitty = GameObject.Find("kitty_no_clothes").transform;
		Transform body = kitty.Find("body_001");
		Assert.Equal(kitty.position, body.position);

		// The drop point is the body's world position projected through the main camera, which
		// puts it on the kitty.
		GameWorld.Drag("Bathroom_Sponge", Camera.main.WorldToScreenPoint(body.position));
		EngineLoop.Frames(300);

		// The game starts with empty records, so after one sponge use the Bathroom count equals
		// exactly that item's Profit.
		Assert.Equal(GameData.SharedData.getConsumeItemData(GameItemId.Bathroom_Sponge).Profit, GameData.SharedData.GetStatusCount(GameSceneId.Bathroom));
	}

	[Fact]
	public void ToyDraggedOntoTheKittyFillsTheMeterForARaceTicket()
	{
		GameMainController controller = GameWorld.Start();
		GameObject prefab = (GameObject)Resources.Load("scene_manager_park");
		GameParkSceneManager manager = prefab.GetComponent<GameParkSceneManager>();
		manager.waterMater = new Material(Shader.Find("water"));
		manager.mFireWorkPrefab = GameWorld.Asset("firework");
		GameObject content = GameWorld.Child(prefab, "Content");
		GameWorld.Child<ParticleSystem>(content, "FinishedParticle");
		GameWorld.Child(content, "Bip001 Neck1");
		// one toy object stands for every toy
		GameToysParentController toys = GameWorld.Child<GameToysParentController>(content, "Toys");
		GameObject toy = GameWorld.Child<Animation>(content, "Toy").gameObject;
		// GetFields returns only public fields; every one of them of type GameObject is pointed at
		// the same toy.
		foreach (FieldInfo field in typeof(GameToysParentController).GetFields())
		{
			if (field.FieldType == typeof(GameObject))
			{
				field.SetValue(toys, toy);
			}
		}
		GameObject ui = GameWorld.RoomUIPart("scene_manager_park");
		GameWorld.Child(ui, "Panel_Gift_parent");
		GameWorld.Child(ui, "ToolsShield").AddComponent<BoxCollider>();
		GameWorld.Child<GameClinicTipController>(ui, "Tip");
		GameWorld.Child<UITexture>(GameWorld.Child(ui, "FingerTip"), "Finger");
		// The Park's bar has its own name and carries the ball plus a widget depth changer.
		ToolBar(ui, "UI - Obj - Toys", GameItemId.Park_Ball).AddComponent<GameUIChangeWidgetDepth>();
		GameWorld.Buy(GameStoreProductId.SceneLimitation_Park);
		// the ball's stars fill the meter
		GameData.SharedData.SetStatusCount(GameSceneId.Park, 100 - GameData.SharedData.getConsumeItemData(GameItemId.Park_Ball).Profit);
		// With a Profit of 15, for example, the count starts at 85, and one ball brings it to 100.
		GameWorld.Enter(GameSceneId.Park);

		// The ball is dropped on the screen point of the controller's character root rather than
		// on a named body part.
		GameWorld.Drag("Park_Ball", Camera.main.WorldToScreenPoint(controller.SceneCharacterRootTrans.position));
		EngineLoop.Frames(600);

		// A full meter pays one race ticket and sends the game back to the Map, hence the longer
		// run of 600 frames.
		Assert.Equal(1, GameTicketManger.Instance().GetTicketNum(GameItemId.Ticket_Race));
		Assert.Equal(GameSceneId.Map, controller.CurSceneId);
	}
}

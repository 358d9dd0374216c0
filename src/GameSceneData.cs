/// <summary>
/// One entry of the scene table: which scene, the Resources name of its manager prefab, and whether
/// the scene being left stays alive when this one is entered.
/// </summary>
public class GameSceneData
{
	public readonly GameSceneId sceneId;
	public readonly string managerNameInResources;
	public readonly bool isAdditive;

	public GameSceneData(GameSceneId pSceneId, string pManagerNameInResources, bool pIsAdditive)
	{
		sceneId = pSceneId;
		managerNameInResources = pManagerNameInResources;
		isAdditive = pIsAdditive;
	}
}

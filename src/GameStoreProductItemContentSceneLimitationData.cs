/*
 * Store content item that unlocks entry to a set of game scenes. It counts as obtained only when
 * every listed scene already allows entry.
 */
using RenreRia.GlobalCommon;

public class GameStoreProductItemContentSceneLimitationData : TallenorStoreProductItemContentBaseData
{
    private GameSceneId[] mSceneIds;

    public GameStoreProductItemContentSceneLimitationData(params GameSceneId[] sceneIds)
    {
        mSceneIds = sceneIds;
    }
    /// <summary>
    /// A null or empty scene list counts as obtained, and the check stops at the first scene that
    /// still blocks entry.
    /// </summary>
    public override bool IsObtained()
    {
        if (mSceneIds != null)
        {
            foreach (GameSceneId sceneId in mSceneIds)
            {
                if (!GameData.SharedData.IsSceneReleasedAllowEnter(sceneId))
                {
                    return false;
                }
            }
        }

        return true;
    }
    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.ReleaseSceneAllowEnter(mSceneIds, true);
    }
}

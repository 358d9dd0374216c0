/*
 * Store content item that grants a set of dress model packs through TallenorDressAssetManager. It
 * counts as obtained only when none of its packs is locked.
 */
using RenreRia.DressOrganization;
using RenreRia.GlobalCommon;

public class GameStoreProductItemContentDressModelPackData : TallenorStoreProductItemContentBaseData
{
    private string[] mModelPacks;

    public GameStoreProductItemContentDressModelPackData(params string[] pModelPacks)
    {
        mModelPacks = pModelPacks;
    }
    /// <summary>
    /// A null or empty pack list counts as obtained, and the check returns false at the first
    /// locked pack it finds.
    /// </summary>
    public override bool IsObtained()
    {
        if (mModelPacks != null)
        {
            TallenorDressAssetManager tallenorDressAssetManager = TallenorDressAssetManager.SharedManager;
            foreach (string pack in mModelPacks)
            {
                if (tallenorDressAssetManager.DressModelPackIsLocked(pack))
                {
                    return false;
                }
            }
        }

        return true;
    }
    public override void Obtain(bool pIsPurchasedNew)
    {
        // Hands the whole pack array and the new-purchase flag straight to the manager.
        TallenorDressAssetManager.SharedManager.UnlockDressModelPack(mModelPacks, pIsPurchasedNew);
    }
}

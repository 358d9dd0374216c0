/*
 * Store content item reported as obtained by GameData.isKittyObtained and granted by
 * UnlockAllKitty; pIsPurchasedNew is not used.
 */
using RenreRia.GlobalCommon;

public class GameStoreProductItemPuppyData : TallenorStoreProductItemContentBaseData
{
    public GameStoreProductItemPuppyData()
    {
    }

    public override bool IsObtained()
    {
        return GameData.SharedData.isKittyObtained();
    }
    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.UnlockAllKitty();
    }
}

/*
 * Store content item for ad removal: it is obtained when GameData reports ads removed, and Obtain
 * removes them regardless of pIsPurchasedNew.
 */
using RenreRia.GlobalCommon;

public class GameStoreProductItemContentRemoveAdsData : TallenorStoreProductItemContentBaseData
{
    public GameStoreProductItemContentRemoveAdsData()
    {
    }
    public override bool IsObtained()
    {
        return GameData.SharedData.AdsIsRemoved;
    }
    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.RemoveAds();
    }
}

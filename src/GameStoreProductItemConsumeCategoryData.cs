/*
 * Store content item whose ownership is the released all-counts consume limit in GameData. Obtain
 * releases that limit and ignores pIsPurchasedNew.
 */
using RenreRia.GlobalCommon;

public class GameStoreProductItemConsumeCategoryData : TallenorStoreProductItemContentBaseData
{
    public GameStoreProductItemConsumeCategoryData()
    {
    }

    public override bool IsObtained()
    {
        return GameData.SharedData.ConsumeAllCountsLimitationIsReleased();
    }
    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.ConsumeReleaseAllRemainingCountsLimitation();
    }
}

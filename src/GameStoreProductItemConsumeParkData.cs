/*
 * Store content item tied to the park toy consume limit in GameData: IsObtained reports whether
 * that limit is released, and Obtain releases it.
 */
using RenreRia.GlobalCommon;

public class GameStoreProductItemConsumeParkData : TallenorStoreProductItemContentBaseData
{
    public GameStoreProductItemConsumeParkData()
    {
    }

    public override bool IsObtained()
    {
        return GameData.SharedData.ConsumeParkToyLimitationIsReleased();
    }
    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.ConsumeReleaseParkToyLimitation();
    }
}

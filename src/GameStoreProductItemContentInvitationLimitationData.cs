/*
 * Store content item whose purchase lifts the remaining-times limit on invitations in GameData. It
 * counts as obtained once that limit is released.
 */
using RenreRia.GlobalCommon;

public class GameStoreProductItemContentInvitationLimitationData : TallenorStoreProductItemContentBaseData
{
    public GameStoreProductItemContentInvitationLimitationData()
        : base()
    {
    }

    public override bool IsObtained()
    {
        return GameData.SharedData.InvitationTimesLimitationIsReleased;
    }
    public override void Obtain(bool pIsPurchasedNew)
    {
        GameData.SharedData.InvitationReleaseRemainingTimesLimitation();
    }
}

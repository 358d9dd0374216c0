/// <summary>
/// Six kitties, numbered 0 to 5 in declaration order.
/// </summary>
public enum GameKittyId
{
    KittyId_Kitty1 = 0,
    KittyId_Kitty2,
    KittyId_Kitty3,
    KittyId_Kitty4,
    KittyId_Kitty5,
    KittyId_Kitty6,
}

/// <summary>
/// Top-level dress categories, with Non at 0 and the rest numbered 1 to 5.
/// </summary>
public enum GameDressMainCategory
{
    Non = 0,
    Dressup = 1,
    Makeup,
    Skins,
    Spa,
    Base,
}

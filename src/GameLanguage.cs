/// <summary>
/// Supported languages, English at 0 through Russia at 5, in declaration order.
/// </summary>
public enum GameLanguage
{
    English = 0,
    ChineseSimplified,
    Japanese,
    Korean,
    ChineseTraditional,
	Russia,
}

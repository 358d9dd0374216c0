/// <summary>
/// Whether a consumable's button shows its remaining count (GameFeedButtonData) or keeps it hidden.
/// </summary>
public enum ConsumeShowType
{
	HasShowCount,
	HasHideCount,
}

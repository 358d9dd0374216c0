/// <summary>
/// Lets a UI component report, read-only, which GameButtonId it stands for.
/// </summary>
public interface IGameUIButtonIdentifier
{
	GameButtonId ButtonId {
		get;
	}
}

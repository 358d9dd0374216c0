/// <summary>
/// Content kinds: None at 0 and Scene at 1.
/// </summary>
public enum GameTtaiContentType
{
    None = 0,
	Scene,
}

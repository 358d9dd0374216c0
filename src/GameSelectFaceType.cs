/// <summary>
/// Face choices Face1 to Face4 are valued 1 to 4, and None is 0.
/// </summary>
public enum GameSelectFaceType
{
    None = 0,
	
	Face1,
	Face2,
	Face3,
	Face4
}

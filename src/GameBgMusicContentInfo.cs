/*
 * Read-only pairing of a background music name with its volume, which defaults to 0.7.
 */
using UnityEngine;
public class GameBgMusicContentInfo
{
    #region Local Fields
    private string mBgMusicName;
    private float mBgMusicVolum = 0.7f;
    #endregion
    #region Constructor
    /// <summary>
    /// Neither value is checked here, so an empty name or an out-of-range volume passes through as
    /// given.
    /// </summary>
    public GameBgMusicContentInfo(string pBgMusicName, float pBgMusicVolum = 0.7f)
    {
        mBgMusicName = pBgMusicName;
        mBgMusicVolum = pBgMusicVolum;
    }
    #endregion
    #region Accessor
    public string BgMusicName
    {
        get { return mBgMusicName; }
    }

    public float BgMusicVolum
    {
        get { return mBgMusicVolum; }
    }

    #endregion
}

/*
 * Replaces this object's UITexture image with the one for the current game language. Start maps
 * each of six languages to a resource name set in the inspector. The image for the language the
 * plugin manager reports is then loaded from Resources and resized pixel-perfect, and the
 * transform's original scale is put back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// NGUI多语言控制脚本挂在选中的UITexture上，游戏运行直接读取对应语言包中的UITexture设置到选中的UITexture
/// </summary>
public class GameNGUIMultiLanguageController : MonoBehaviour
{
    public string targetEnResName;
    public string targetChsResName;
    public string targetChtResName;
    public string targetJapResName;
    public string targetKorResName;
    public string targetRusResName;

    private Dictionary<GameLanguage,string> selfResData;
    private UITexture selfUITexture;
    private Vector3 selfRecordScale;

	// Use this for initialization
	void Start () 
    {
        // Recorded before any texture change so the scale can be restored after MakePixelPerfect.
        selfRecordScale = transform.localScale;

        selfResData = new Dictionary<GameLanguage, string>();
        selfResData.Add(GameLanguage.English,targetEnResName);
        selfResData.Add(GameLanguage.ChineseSimplified, targetChsResName);
        selfResData.Add(GameLanguage.ChineseTraditional, targetChtResName);
        selfResData.Add(GameLanguage.Japanese, targetJapResName);
        selfResData.Add(GameLanguage.Korean, targetKorResName);
        selfResData.Add(GameLanguage.Russia,targetRusResName);


        selfUITexture = transform.GetComponent<UITexture>();
        SetTargetLangeuageRes();
	}

    /// <summary>
    /// 通过当前语言环境读取特定语言的图片替换UITextureResource
    /// </summary>
    private void SetTargetLangeuageRes()
    {
        GameLanguage language = GamePluginManager.ShareManager.Language;
        // Languages outside the six mapped ones leave the texture untouched.
        if (!selfResData.ContainsKey(language))
        {
            return;
        }
        string targetResName = selfResData[language];
        // If no resource matches the name, Resources.Load returns null and the texture is cleared.
        selfUITexture.mainTexture = Resources.Load(targetResName, typeof(Texture2D)) as Texture;
        selfUITexture.MakePixelPerfect();
		transform.localScale = selfRecordScale;
    }
}

/*
 * Fills a store product preview. The texture is applied and resized to native size, and the title
 * goes into a label. If the inspector field is empty, each one falls back to the first matching
 * child component.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Popup StoreProduct - Content")]
public class GameUIPopupStoreProductContent : MonoBehaviour 
{

    public UITexture previewTexture;
    
    public Texture ContentTexture
    {
        set
        {
            if(previewTexture == null) previewTexture = GetComponentInChildren<UITexture>();
            previewTexture.mainTexture = value;
            previewTexture.MakePixelPerfect();
        }
    }

    public UILabel titleLabel;

    public string ContentTitle 
    { 
        set
        {
            if(titleLabel == null) titleLabel = GetComponentInChildren<UILabel>();
            titleLabel.text = value;
        }
    }
}

/*
 * Shows a photo in a UITexture and stretches the widget's width to match the photo's aspect ratio,
 * then sizes the surrounding background frame to fit it.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Popup Photo - Content")]
public class GameUIPopupPhotoContent : MonoBehaviour 
{
    public GameObject photoBackground;
    UITexture mUITexture;

    public Texture TextureContent
    {
        set
        {
            if(null == mUITexture) mUITexture = GetComponent<UITexture>();
            mUITexture.mainTexture = value;

                float textureWidth;
                float textureHeight;
            if(value != null) 
            {
                textureWidth = value.width;
                textureHeight = value.height;
            }
            else 
            {
                textureWidth = Screen.width;
                textureHeight = Screen.height;
            }

            // The ratio is (widget height × texture width) / (widget width × texture height). For
            // a 400×300 widget showing a 1024×512 photo, that is 300×1024/(400×512) = 1.5, so the
            // width becomes 600 and the height stays 300. A null texture uses the screen's aspect
            // ratio instead.
            StretchBorders(mUITexture.height * textureWidth / (mUITexture.width * textureHeight)) ;
        }
    }
    
    void StretchBorders(float pStretchRatio)
    {
        // When the ratio is exactly 1, both the widget and the background keep their current
        // sizes.
        if(pStretchRatio == 1.0f) return;
        
        mUITexture.width = (int)(pStretchRatio * mUITexture.width);
        UIWidget photoBackgroundWidget = photoBackground.transform.GetComponent<UIWidget>();
        // The background adds margins of 130 in width and 170 in height around the photo.
        photoBackgroundWidget.width = mUITexture.width + 130;
        photoBackgroundWidget.height = mUITexture.height + 170;
    }
}

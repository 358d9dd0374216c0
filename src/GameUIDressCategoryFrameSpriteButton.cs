/*
 * Adapts a frame sprite button to act as a dress category widget. Setting the atlas applies it to
 * both the content sprite and its frame. Setting the category data copies three sprite names from
 * the data's UI item into contentData, then shows the content sprite and the normal frame sprite.
 * Selection is stored as the button's pressed state.
 */
using UnityEngine;
using RenreRia.DressOrganization;

using RenreRia.GlobalCommon;
[AddComponentMenu("Game/UI/Dress Item - (Button) Category")]
public class GameUIDressCategoryFrameSpriteButton : TallenorUIFrameSpriteButton, ITallenorUIDressCategoryWidget {




	public UIAtlas ItemUiAtlas 
    { 
        // The content sprite's atlas wins, and the frame's atlas is used only when the content
        // sprite has none.
        get { return target.atlas ?? frameTarget.atlas; }
        set 
        { 
            if(target.atlas != value)
            { 
                target.atlas = value; 
            }
            
            if(frameTarget.atlas != value)
            {
                frameTarget.atlas = value;
            }
        } 
    }
	
    private TallenorUIDressCategoryData mUICategoryData;
    public TallenorUIDressCategoryData ItemData 
    {
        get { return mUICategoryData; }
        set 
        {
            mUICategoryData = value;

            // The value must be non-null, and its UIItemData must be a
            // TallenorUIFrameSpriteButtonData, or this cast throws.
            TallenorUIFrameSpriteButtonData buttonData = (TallenorUIFrameSpriteButtonData)mUICategoryData.UIItemData;
            contentData.sprite = buttonData.sprite;
            contentData.frameNormalSprite = buttonData.frameNormalSprite;
            contentData.frameSelectedSprite = buttonData.frameSelectedSprite;

            target.spriteName = contentData.sprite;
            frameTarget.spriteName = contentData.frameNormalSprite;
            
            // With pixel snapping on, both sprites are resized to the native size of the sprite
            // names just assigned.
            if(pixelSnap)
                {
                    target.MakePixelPerfect();
                    frameTarget.MakePixelPerfect();
                }
        }
    }


	
	public bool Selected 
    {
        get { return this.Pressed; } 
        set { this.Pressed = value; }
    }
	
}

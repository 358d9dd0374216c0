/*
 * A store product button that shows its product's sprite, price and title. The price label reads
 * "unlocked" text, blank, or the currency symbol followed by the price, depending on ownership and
 * whether a price is known. An owned product with a non-empty obtained title hides the price and
 * shows that title instead.
 */
using UnityEngine;

public class GameUIStoreProductSpriteButton : RenreRia.GlobalCommon.TallenorUISpriteButton
{
    public UILabel priceLabel;
    public UILabel titleLabel;
    
    RenreRia.GlobalCommon.TallenorStoreProductItemData mProductData;
    public RenreRia.GlobalCommon.TallenorStoreProductItemData StoreProductData
    {
        get
        {
            return mProductData;
        }
        set
        {
            // value must not be null, and its UIData must be a TallenorUISpriteButtonData, or the
            // cast throws.
            mProductData = value;
            // The sprite comes from the normal sprite in the product's UI data, and the labels are
            // refreshed right away.
            contentData = (RenreRia.GlobalCommon.TallenorUISpriteButtonData)mProductData.UIData;
            target.spriteName = contentData.normalSprite;
            UpdatePriceLabel();
        }
    }
    
    public void UpdatePriceLabel()
    {
        if (mProductData == null)
        {
            return;
        }
        if (priceLabel == null)
        {
            return;
        }
        // Ownership takes priority over the price, so an owned product never shows a price.
        if (mProductData.IsContentsObtained)
        {
            priceLabel.text = Localization.Get("txt_store_product_unlocked");
            priceLabel.spacingX = 0;
        }
        else if (string.IsNullOrEmpty(mProductData.Price))
        {
            priceLabel.text = string.Empty;
        }
        else
        {
            // For example, symbol "$" and price "0.99" give "$0.99".
            priceLabel.text = mProductData.CurrencySymbol + mProductData.Price;
        }
        priceLabel.MakePixelPerfect();
        // When the label text equals this exact string, its font size is set to 20.
        if (priceLabel.text == "もう買った")
        {
            priceLabel.fontSize = 20;
        }

        if (titleLabel != null)
        {
            string titleText = Localization.Get(mProductData.Title);
            titleLabel.text = titleText;
            // The obtained title applies only to GameStoreProductItemData products and only when
            // its localized text is non-empty.
            if (mProductData.IsContentsObtained && mProductData is GameStoreProductItemData)
            {
                GameStoreProductItemData gameProductData = (GameStoreProductItemData)mProductData;
                string obtainedTitleText = Localization.Get(gameProductData.obtainedTitle);
                if (!string.IsNullOrEmpty(obtainedTitleText))
                {
                    priceLabel.gameObject.SetActive(false);
                    titleText = obtainedTitleText;
                }
            }
            titleLabel.text = titleText;
        }
    }

    public override int Depth
	{
		get
		{
			return base.Depth;
		}
		
		set
		{
			base.Depth = value;
			if (priceLabel != null)
			{
				// Both labels sit one depth above the button so they draw over its sprite.
				priceLabel.depth = value + 1;
			}
			if (titleLabel != null)
			{
				titleLabel.depth = value + 1;
			}
		}
	}
	
	public UIAtlas UiAtlas
	{
		set
		{
			target.atlas = value;
		}
	}
	
	protected override void Init()
	{
		base.Init();
        // The children are searched for labels only when no price label is assigned. The first
        // label whose lower-cased name contains "price" becomes the price label, and the first
        // other label containing "title" becomes the title label.
        if (priceLabel == null)
        {
            UILabel[] labels = GetComponentsInChildren<UILabel>();
            foreach (var label in labels)
            {
                string lowerName = label.name.ToLower();
                if (priceLabel == null && lowerName.Contains("price"))
                {
                    priceLabel = label;
                }
                else if (titleLabel == null && lowerName.Contains("title"))
                {
                    titleLabel = label;
                }
            }            
        }
	}
}

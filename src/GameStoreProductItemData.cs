/// <summary>
/// Store product data extended with obtainedTitle, a localization key that the product button shows
/// as its title once the product's contents are obtained.
/// </summary>
internal class GameStoreProductItemData : RenreRia.GlobalCommon.TallenorStoreProductItemData
{
	public string obtainedTitle;
	
	public GameStoreProductItemData(
		string pPrefix, 
		string pBundleId, 
		string pTitle, 
		RenreRia.GlobalCommon.TallenorUIWidgetData pUiData, 
		string pUiPreviewTexture, 
		RenreRia.GlobalCommon.TallenorStoreProductItemContentBaseData[] pContents,
		string pObtainedTitle
	) : base(pPrefix, pBundleId, pTitle, pUiData, pUiPreviewTexture, pContents)
	{
		obtainedTitle = pObtainedTitle;
	}
}

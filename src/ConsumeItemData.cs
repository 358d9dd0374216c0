/*
 * Describes a consumable item with values fixed in the constructor: its category, profit, starting
 * count, display style and whether it may be got free.
 */
using RenreRia.GlobalCommon;

public class ConsumeItemData{
	/// <summary>
	/// When left out, the count is 0, the item shows a count and getting it free is allowed.
	/// </summary>
	public ConsumeItemData (GameItemId pCategory ,int pProfit ,int pDefaultCount = 0 ,ConsumeShowType type = ConsumeShowType.HasShowCount,bool pAllowGetfree = true) {
		Category = pCategory;
		Profit = pProfit;
		ShowType = type;
		AllowGetfree = pAllowGetfree;
		DefaultCount = pDefaultCount;
	}
	public int DefaultCount {get; private set;}
	public int Profit {get; private set;}
	public bool AllowGetfree {get; private set;}
	public GameItemId Category {get; private set;}
	public ConsumeShowType ShowType {get; private set;}
}

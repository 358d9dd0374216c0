/*
 * Holds one run's progress: two integer counters and a list of finished GameItemId values. clear
 * resets all three, and the other methods append to, replace or search the list.
 */
using System.Collections.Generic;

public class GameProcessData
{
    public int StatusValues=0;
    public int MoveValues=0;

    public List<GameItemId> FinishedItemList = new List<GameItemId>();
	public GameProcessData() {}

    public void clear()
    {
        StatusValues=0;
        MoveValues=0;
        FinishedItemList.Clear();
    }
    //增加完成项目
    public void AddFinishedItem(GameItemId ID)
    {
        // Duplicates are kept; no check is made before adding.
        FinishedItemList.Add(ID);
    }
    //设置完成项目
    public void SetFinishedItem(GameItemId[] items)
    {
        FinishedItemList.Clear();
        FinishedItemList.AddRange(items);
    }
    //检查是否完成项目
    public bool isItemFinished(GameItemId ID)
    {
        return FinishedItemList.Contains(ID);
    }
}

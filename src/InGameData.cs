/// <summary>
/// Sizes of the in-game lists. ItemItemCount is the length of the item lists, the three items
/// of DataManager.ITEM_COUNT.
/// </summary>
public enum InGameData
{
	ItemItemCount = DataManager.ITEM_COUNT
}

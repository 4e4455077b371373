/// <summary>
/// A team slot on the main screen. The values are the slot's slotlock: 0 free and empty, 1 locked
/// behind gold, 2 locked behind cash, 3 holding a card; they also index PlayerInfo.sprName.
/// </summary>
public enum PlayerSlot
{
	NormalSlot,
	GoldSlot,
	CashSlot,
	OpenSlot
}

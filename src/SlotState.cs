/// <summary>
/// Whether a card slot in my cards is empty (CloseSlot) or holds a card (OpenSlot). The values
/// are the sprName index CharInfo shows for each: 0 empty, 1 a card.
/// </summary>
public enum SlotState
{
	CloseSlot,
	OpenSlot
}

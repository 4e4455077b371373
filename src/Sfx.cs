/// <summary>
/// Indexes of SystemManager.soundSfx for PlaySfx. UI_cash is 4, the paying sound Item plays when
/// an item is bought; PopUp takes the free slot 9.
/// </summary>
public static class Sfx
{
	public const int PopUp = 9;
	public const int UI_cash = 4;
}

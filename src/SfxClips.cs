/// <summary>
/// Indexes of SystemManager.soundSfx for PlaySfx: the two menu sounds, select (a card drawn) and
/// confirm (a team slot pressed), in the free slots 0 and 1.
/// </summary>
public static class SfxClips
{
	public const int worldSelect = 0;
	public const int worldConfirm = 1;
}

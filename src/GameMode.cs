/// <summary>
/// What the next Game scene plays: a stage of the map, a versus match against a ranked player, or
/// infinite mode. SingleGame is 0, the value PlayerFSM tests by number.
/// </summary>
public enum GameMode
{
	SingleGame,
	VsGame,
	InfiniteGame
}

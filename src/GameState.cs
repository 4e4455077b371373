/// <summary>
/// The game background's Animator "state" set by GameManager.SetGameBgState: 0 normal, 1 while a
/// skill plays (fever, 2, is set by GameManager itself). Not GameManager.GameState.
/// </summary>
public enum GameState
{
	NORMAL,
	SKILL
}

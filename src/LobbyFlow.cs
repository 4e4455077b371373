/// <summary>
/// Lobby slots the lobby moves to by name. Play is the main screen (slot 0), where the game is
/// started from; it is where the online flow falls back to when the server can't be reached.
/// </summary>
public enum LobbyFlow
{
	Play = 0
}

/// <summary>
/// Lobby slots compared with LobbyManager.LobbyState. World is the main screen, slot 0, the one
/// with no back button.
/// </summary>
public static class LobbyState
{
	public const int World = 0;
}
